/*
 * Runs the in-game tablet: mail, note, diary and quest lists, a text panel and the camera, UV and
 * night-vision tools. Awake reads the entries once from the localisation keys, and each OpenTablet
 * clears and rebuilds the lists, filtering mails, diary entries and quests by the model's active
 * states. List buttons call the Open methods, which show the text, unhighlight the button's
 * siblings and play the spoken version. Picking a tool stores it on MONController and closes the
 * tablet.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MeldeTroLib.Text;

public class TabletManager : MonoBehaviour {

	public bool m_tabletOpen;

	[SerializeField] private Animation m_animation;
	[SerializeField] private UILabel m_textLabel;
	[SerializeField] private GameObject m_mailButtonPrefab;
	[SerializeField] private UIGrid m_mailList;
	[SerializeField] private GameObject m_noteButtonPrefab;
	[SerializeField] private UIGrid m_sarahNoteList;
	[SerializeField] private UIGrid m_adlerNoteList;
	[SerializeField] private GameObject m_questEntryPrefab;
	[SerializeField] private GameObject m_currentQuestList;
	[SerializeField] private GameObject m_doneQuestList;
	[SerializeField] private GameObject m_nightVisionButton;
	[SerializeField] private GameState m_nightVisionState;

	// the mails sent from Sarah's tablet: their texts are signed by her (31010 by Adler)
	private List<int> m_sentMails = new List<int> { 20007, 20022, 30042, 30062, 30092, 30114, 30224, 31001, 31010, 60011, 60039 };

	private List<EMail> m_mails = new List<EMail>();
	private List<Note> m_sarahNotes = new List<Note>();
	private List<Note> m_adlerNotes = new List<Note>();
	private List<Quest> m_quests = new List<Quest>();

	private MONController m_controller;

	void Awake() {
		m_controller = MONController.Instance;

		// Each number after Email_Title_ yields one mail whose sender, title and text keys share
		// it; numbers in m_sentMails are flagged as sent.
		foreach (int id in KeyNumbers("Email_Title_")) {
			m_mails.Add(new EMail(id, "Email_Dispatcher_" + id, "Email_Title_" + id, m_sentMails.Contains(id), "Email_Text_" + id));
		}
		foreach (int id in KeyNumbers("NoteSarah_Title_")) {
			m_sarahNotes.Add(new Note(id, "NoteSarah_Title_" + id, "NoteSarah_Text_" + id));
		}
		foreach (int id in KeyNumbers("NoteAdler_Title_")) {
			m_adlerNotes.Add(new Note(id, "NoteAdler_Title_" + id, "NoteAdler_Text_" + id));
		}
		// a quest starts with its state and is done when the next one starts
		List<int> quests = KeyNumbers("Quest_");
		for (int i = 0; i < quests.Count; i++) {
			// Worked example: keys Quest_10 and Quest_20 give quest 10, done once state 20 is
			// active, and quest 20, whose done state is 0.
			m_quests.Add(new Quest("Quest_" + quests[i], quests[i], i + 1 < quests.Count ? quests[i + 1] : 0));
		}
	}

	/// <summary>
	/// Collects the integer after the prefix from each localisation key and skips keys whose rest
	/// is not a number, so Email_Title_20007 gives 20007. The ascending sort fixes the list order
	/// and the quest chain built in Awake.
	/// </summary>
	private List<int> KeyNumbers(string prefix) {
		List<int> numbers = new List<int>();
		int number;
		foreach (string key in DIContainer.LocaConfig.Texts.Keys) {
			if (key.StartsWith(prefix) && int.TryParse(key.Substring(prefix.Length), out number)) {
				numbers.Add(number);
			}
		}
		numbers.Sort();
		return numbers;
	}

	public void OpenTablet() {
		m_tabletOpen = true;
		FillLists();
		m_animation.Play("Enter");
	}

	public void ExitTablet() {
		m_tabletOpen = false;
		m_animation.Play("Leave");
	}

	private void FillLists() {
		foreach (GameObject list in new GameObject[] { m_mailList.gameObject, m_sarahNoteList.gameObject, m_adlerNoteList.gameObject, m_currentQuestList, m_doneQuestList }) {
			foreach (Transform child in list.transform) {
				Destroy(child.gameObject);
			}
		}

		foreach (EMail mail in m_mails) {
			// A mail is listed only once the state with its own ID is active, while the notes
			// below are always listed in full.
			if (m_controller.Model.StateActive(mail.ID)) {
				NewEntry(m_mailButtonPrefab, m_mailList.gameObject).GetComponent<TabletMailButton>().Initialize(mail.ID, mail.Person, mail.Title, mail.SendByYou, this);
			}
		}
		foreach (Note note in m_sarahNotes) {
			NewEntry(m_noteButtonPrefab, m_sarahNoteList.gameObject).GetComponent<TabletNoteButton>().Initialize(note.ID, note.Title, note.Text, this);
		}
		foreach (Note note in m_adlerNotes) {
			NewEntry(m_noteButtonPrefab, m_adlerNoteList.gameObject).GetComponent<TabletNoteButton>().Initialize(note.ID, note.Title, note.Text, this);
		}
		m_mailList.repositionNow = m_sarahNoteList.repositionNow = m_adlerNoteList.repositionNow = true;

		// Diary entries are not created here; they are found among the tablet's children, inactive
		// ones included, and switched on by their state.
		foreach (TabletDiaryEntryButton entry in GetComponentsInChildren<TabletDiaryEntryButton>(true)) {
			entry.Initialize(this);
			entry.SetEntryActive(m_controller.Model.StateActive(entry.State));
		}

		// Quest entries are stacked by hand in two columns, each at its list's running y, which
		// then drops by the entry's height: heights 40 and 30 put entries at 0 and -40, and the
		// next at -70.
		float currentY = 0, doneY = 0;
		foreach (Quest quest in m_quests) {
			if (m_controller.Model.StateActive(quest.RequiredState)) {
				bool done = m_controller.Model.StateActive(quest.AccomplishedState);
				TabletQuestEntry entry = NewEntry(m_questEntryPrefab, done ? m_doneQuestList : m_currentQuestList).GetComponent<TabletQuestEntry>();
				entry.Initialize(quest.Text);
				entry.SetDone(done);
				entry.transform.localPosition = new Vector3(0, done ? doneY : currentY, 0);
				if (done) { doneY -= entry.Height; } else { currentY -= entry.Height; }
			}
		}

		m_nightVisionButton.SetActive(m_controller.Model.StateActive(m_nightVisionState.StateID));
	}

	private GameObject NewEntry(GameObject prefab, GameObject list) {
		GameObject entry = (GameObject)Instantiate(prefab);
		entry.transform.parent = list.transform;
		return entry;
	}

	public void OpenMail(int id, GameObject button) {
		m_controller.Model.SetEmailRead(id);
		ShowText(button, "Email_Text_" + id);
		DIContainer.AudioManager.PlaySpokenText(id, SpokenTextType.Mails, "TabletManager");
	}

	public void OpenNote(int id, GameObject button, string text) {
		ShowText(button, text);
		// The audio group comes from the text key: NoteSarah keys play as Sarah's notes, and any
		// other key plays as Adler's.
		DIContainer.AudioManager.PlaySpokenText(id, text.StartsWith("NoteSarah") ? SpokenTextType.SarahNotes : SpokenTextType.AdlerNotes, "TabletManager");
	}

	public void OpenDiaryEntry(int locaID, GameObject button, string text) {
		ShowText(button, text);
		DIContainer.AudioManager.PlaySpokenText(text, SpokenTextType.LudwigDiary, "TabletManager");
	}

	/// <summary>
	/// SendMessage's default requires a receiver, so every child of the button's list needs an
	/// Unhighlight method.
	/// </summary>
	private void ShowText(GameObject button, string locaIdent) {
		foreach (Transform other in button.transform.parent) {
			if (other.gameObject != button) {
				other.gameObject.SendMessage("Unhighlight");
			}
		}
		m_textLabel.text = LocaHelper.Tr(locaIdent, "." + locaIdent);
	}

	public void UseCamera() {
		UseDevice(TabletTool.Camera);
	}

	public void UseUV() {
		UseDevice(TabletTool.UV);
	}

	public void UseNightVision() {
		UseDevice(TabletTool.NightVision);
	}

	private void UseDevice(TabletTool tool) {
		m_controller.CurrentTool = tool;
		ExitTablet();
	}

	public void CancelDevice() {
		m_controller.CurrentTool = TabletTool.None;
	}

	/// <summary>
	/// A coroutine that sets the night-vision state at once, then yields each frame while a dialog
	/// is active or a fade runs. The button appears on the next FillLists.
	/// </summary>
	public IEnumerator gotNightVisionDevice() {
		m_controller.Model.SetStateActive(m_nightVisionState.StateID);
		while (m_controller.DialogActive || DIContainer.TransitionManager.IsFading()) {
			yield return null;
		}
	}
}
