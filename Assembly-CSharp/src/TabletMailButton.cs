using UnityEngine;

/// <summary>
/// One row per mail whose state is active, instantiated by TabletManager.FillLists; OnLocalize
/// reruns Initialize with the stored keys.
/// </summary>
public class TabletMailButton : MonoBehaviour
{
	int m_id;
	bool m_isDispatcher;

	[SerializeField] UILabel m_personLabel;
	[SerializeField] UILabel m_titleLabel;

	[SerializeField] GameObject m_directionArrow;
	[SerializeField] UISprite m_mailRead;

	[SerializeField] UISprite m_background;

	string m_dispatcher = "Max Mustermann";
	string m_titleLocaIdent = string.Empty;

	TabletManager m_manager;

	string m_bgSpriteDefault;
	bool m_isOpen;

	MONController m_controller;

	public int State{
		get { return m_id; }
	}

	void Awake(){
		m_controller = MONController.Instance;	
		// Read in Awake, before any Highlight can replace the prefab's sprite.
		m_bgSpriteDefault = m_background.spriteName;
	}

	public void Initialize(int id, string person, string title, bool isSender, TabletManager manager){
		m_id = id;
		m_dispatcher = person;
		m_isDispatcher = isSender;
		m_titleLocaIdent = title;

		string personLoca = MeldeTroLib.Text.LocaHelper.Tr(m_dispatcher,"."+m_dispatcher);
		// Names longer than 10 characters keep 9 plus "...": an 11-character name becomes 12
		// characters.
		if (personLoca.Length > 10) {
			personLoca = personLoca.Substring(0, 9) + "...";
		}
		if (! m_isDispatcher) {
			m_personLabel.text = MeldeTroLib.Text.LocaHelper.Tr("Email_From", ".Email_From") + ": " + personLoca;
		} else {
			// the arrow turns on the first Initialize only, not again on a relocalize
			if (m_manager == null) {
				m_directionArrow.transform.Rotate(gameObject.transform.up, 180);
			}
			m_personLabel.text = MeldeTroLib.Text.LocaHelper.Tr("Email_To", ".Email_To") + ": " + personLoca;
		}

		m_titleLabel.text = MeldeTroLib.Text.LocaHelper.Tr(title,"."+title);

		// Must stay after the arrow check above; assigning it earlier would stop the arrow from
		// ever turning.
		m_manager = manager;

		// Sent mails always render as read. Nothing here turns the grey back except Highlight,
		// which whitens only the background.
		if ((m_controller != null && m_controller.Model.IsEmailRead(m_id)) || m_isDispatcher) {
			m_mailRead.spriteName = "Icon_Mail";
			m_mailRead.color = Color.grey;
			m_background.color = Color.grey;
			m_titleLabel.color = Color.grey;
			m_personLabel.color = Color.grey;
		}
	}

	void OnLocalize(){
		Initialize (m_id, m_dispatcher, m_titleLocaIdent, m_isDispatcher, m_manager);
	}

	public void OpenMail(){
		if (m_isOpen)
			return;

		m_isOpen = true;
		m_manager.OpenMail (m_id, this.gameObject);
		// Colours change only on the next Unhighlight, which reads the read flag
		// TabletManager.OpenMail sets.
		m_mailRead.spriteName = "Icon_Mail";

		Highlight ();
	}

	public void Unhighlight()
	{
		m_isOpen = false;
		m_background.spriteName = m_bgSpriteDefault;

		if ((m_controller != null && m_controller.Model.IsEmailRead(m_id)) || m_isDispatcher){
			m_background.color = Color.grey;
			m_mailRead.color = Color.grey;
			m_titleLabel.color = Color.grey;
			m_personLabel.color = Color.grey;
		}
	}

	public void Highlight()
	{
		m_background.spriteName = "Slot_Mail_Selected";
		m_background.color = Color.white;
	}
}
