/*
 * Quest list row that shows a translated quest text, translates it again from the stored key on
 * localize, and turns the label grey when marked done.
 */
using UnityEngine;
using MeldeTroLib.Text;

public class TabletQuestEntry : MonoBehaviour {

	[SerializeField] private UILabel m_questTextLabel;

	private string m_questLabelLocaIdent = string.Empty;

	public float Height {
		get { return m_questTextLabel.height; }
	}

	public void Initialize(string locaIdent) {
		m_questLabelLocaIdent = locaIdent;
		m_questTextLabel.text = LocaHelper.Tr(locaIdent, "."+locaIdent);
	}
	
	private void OnLocalize() {
		Initialize(m_questLabelLocaIdent);
	}

	public void SetDone(bool value) {
		if (value) { m_questTextLabel.color = Color.grey; }
	}
}
