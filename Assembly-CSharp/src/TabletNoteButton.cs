/*
 * Tablet list button for one note. Initialize stores the ID, text and title key and shows the
 * translated title. OpenNote forwards to TabletManager only while the button is not already open,
 * then highlights it. Unhighlight clears the open flag and restores the background sprite captured
 * in Awake, and OnEnable calls it so each re-enable starts unselected.
 */
using UnityEngine;
using MeldeTroLib.Text;

public class TabletNoteButton : MonoBehaviour {

	private int m_id;
	[SerializeField] private UILabel m_titleLabel;
	[SerializeField] private UISprite m_background;
	private TabletManager m_manager;
	private string m_text = "no text";
	private string m_bgSpriteDefault;
	private bool m_isOpen;

	private string m_titleLocaIdent = string.Empty;

	public int State { get { return m_id; } }

	void Awake () {
		m_bgSpriteDefault = m_background.spriteName;
	}

	void OnEnable () {
		Unhighlight();
	}

	public void Initialize(int id, string title, string text, TabletManager manager) {
		m_id = id;
		m_text = text;
		m_titleLocaIdent = title;
		
		m_titleLabel.text = LocaHelper.Tr(title, "."+title);
		
		m_manager = manager;
	}
	
	/// <summary>
	/// Re-runs Initialize with the stored values so the title is translated again.
	/// </summary>
	private void OnLocalize() {
		Initialize(m_id, m_titleLocaIdent, m_text, m_manager);
	}

	public void OpenNote() {
		if (m_isOpen) {
			return;
		}

		m_isOpen = true;
		m_manager.OpenNote(m_id, gameObject, m_text);
		Highlight();
	}

	public void Unhighlight() {
		m_isOpen = false;
		m_background.spriteName = m_bgSpriteDefault;
	}

	public void Highlight() {
		m_background.spriteName = "Slot_Mail_Selected";
	}
}
