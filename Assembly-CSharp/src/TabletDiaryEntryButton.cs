/*
 * Runs one diary entry button on the tablet. Its title reads "???" until the model reports its
 * required state as active, and after that it shows the localized date. A click opens the entry
 * once through the manager and then highlights the button. Enabling the button or calling
 * Unhighlight resets the open flag and the background. Initialize must run before OpenEntry.
 */
using UnityEngine;

public class TabletDiaryEntryButton : MonoBehaviour
{
	[SerializeField] int m_locaID;
	[SerializeField] int m_requiredState;

	[SerializeField] UILabel m_titleLabel;

	[SerializeField] UISprite m_background;

	string m_text = "no text";

	TabletManager m_manager;
	bool m_isOpen;

	string m_bgSpriteDefault = "Slot_Mail";
	string m_bgSpriteHighlighted = "Slot_Mail_Selected";

	Color m_originColor = new Color32(137, 167, 231, 255);

	MONController m_controller;

	public int LocaID{
		get { return m_locaID; }
	}

	public int State{
		get { return m_requiredState;}
	}

	void Awake(){
		m_controller = MONController.Instance;	
	}

	void OnEnable()
	{
		Unhighlight();
	}

	void RefreshLoca(){
		// If Awake found no controller, the entry is treated as unlocked.
		if (m_controller != null && ! m_controller.Model.StateActive (m_requiredState)) {
			m_titleLabel.text = "???";
		}
		else{
			// Pads single-digit IDs, so 7 gives "Diary_07" and 12 gives "Diary_12".
			string textID = "Diary_" + ( m_locaID < 10 ? "0" : string.Empty ) +  m_locaID;
			string dateID = textID + "_Date";
			// Keeps the text key for OpenEntry; it stays "no text" while the entry is still
			// locked.
			m_text = textID;

			m_titleLabel.text = MeldeTroLib.Text.LocaHelper.Tr(dateID,"."+dateID);
		}
	}

	void OnLocalize(){
		RefreshLoca ();
	}

	public void Initialize(TabletManager manager){
		m_manager = manager;
	}

	public void OpenEntry(){
		// Ignores repeated clicks until Unhighlight clears the flag.
		if (m_isOpen)
			return;

		m_isOpen = true;
		m_manager.OpenDiaryEntry (m_locaID, this.gameObject, m_text);

		Highlight ();
	}

	public void Unhighlight()
	{
		RefreshLoca ();
		m_isOpen = false;
		if (m_background.spriteName != m_bgSpriteDefault) {
			m_background.spriteName = m_bgSpriteDefault;
			m_background.height = 50;
		}
	}

	public void Highlight()
	{
		if (m_background.spriteName != m_bgSpriteHighlighted) {
			m_background.spriteName = m_bgSpriteHighlighted;
		}
	}

	public void SetEntryActive(bool value){
		RefreshLoca ();
		// Turns clicks on or off for this button, and a grey label marks it as inactive.
		GetComponent<BoxCollider> ().enabled = value;
		m_titleLabel.color = value ? m_originColor : Color.grey;
	}
}
