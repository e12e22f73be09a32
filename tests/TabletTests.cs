/*
 * Builds the tablet, its item prefabs and the device panel in code, the way a scene would wire
 * them, and tests them against states in the model. The tests cover listing and opening mails,
 * notes, diary and quests, keeping mails read, using the UV and camera devices, cancelling with
 * Escape or CancelDevice, and unlocking night vision. Wire adds each component to an inactive
 * object, sets its fields from name/value pairs, then activates it. The tests find UI parts by
 * transform path, so the object names given in MakeTablet and MakeMenuGame must match the Find
 * calls.
 */
using System.Collections.Generic;
using MeldeTroLib.Text;
using UnityEngine;
using Xunit;

/// <summary>Builds the tablet, its devices and Menu_Game the way their level holds them.</summary>
public abstract class TabletTest : GameTest
{
	/// <summary>Adds the component to the object while it is inactive, sets its fields like a scene, then wakes it.</summary>
	protected static T Wire<T>(GameObject go, params object[] fields) where T : MonoBehaviour
	{
		// Unity holds back Awake and OnEnable for a component added to an inactive object. This
		// lets the fields be set before those methods run.
		go.SetActive(false);
		T component = go.AddComponent<T>();
		Wire(component, fields);
		go.SetActive(true);
		return component;
	}

	/// <summary>
	/// Creates a child object named name under parent and adds T to it.
	/// </summary>
	protected T Widget<T>(string name, GameObject parent) where T : Component
	{
		return Make(name, parent).AddComponent<T>();
	}

	protected TabletManager MakeTablet(GameObject parent)
	{
		// The mail, note and quest objects are made without a parent and passed to the tablet as
		// prefabs. Searches under Mails therefore find only the buttons the tablet creates.
		GameObject mail = Make("MailButton");
		UISprite background = Widget<UISprite>("Background", mail);
		// The first test checks that this sprite name is kept after another mail is opened.
		background.spriteName = "Slot_Mail";
		Wire<TabletMailButton>(mail, "m_personLabel", Widget<UILabel>("Person", mail), "m_titleLabel", Widget<UILabel>("Title", mail),
			"m_directionArrow", Make("Arrow", mail), "m_mailRead", Widget<UISprite>("Read", mail), "m_background", background);
		GameObject note = Make("NoteButton");
		Wire<TabletNoteButton>(note, "m_titleLabel", Widget<UILabel>("Title", note), "m_background", Widget<UISprite>("Background", note));
		GameObject quest = Make("QuestEntry");
		Wire<TabletQuestEntry>(quest, "m_questTextLabel", Widget<UILabel>("Text", quest));

		GameObject tablet = Make("Tablet", parent);
		GameObject diary = Make("Diary_01", Make("Diary", tablet));
		// The first test checks that this collider is enabled once state 30000 is active.
		diary.AddComponent<BoxCollider>();
		Wire<TabletDiaryEntryButton>(diary, "m_locaID", 1, "m_requiredState", 30000, "m_titleLabel", Widget<UILabel>("Date", diary),
			"m_background", Widget<UISprite>("Background", diary));
		// The names Text, Mails, SarahNotes, AdlerNotes, Current, Done and NightVision are the
		// paths the tests look up. The night vision state 40001 is asserted after GotNightVision.
		return Wire<TabletManager>(tablet, "m_animation", Anim(tablet, "Enter", "Leave"), "m_textLabel", Widget<UILabel>("Text", tablet),
			"m_mailButtonPrefab", mail, "m_mailList", Widget<UIGrid>("Mails", tablet), "m_noteButtonPrefab", note,
			"m_sarahNoteList", Widget<UIGrid>("SarahNotes", tablet), "m_adlerNoteList", Widget<UIGrid>("AdlerNotes", tablet),
			"m_questEntryPrefab", quest, "m_currentQuestList", Make("Current", tablet), "m_doneQuestList", Make("Done", tablet),
			"m_nightVisionButton", Make("NightVision", tablet), "m_nightVisionState", new GameState { StateID = 40001 });
	}

	/// <summary>Menu_Game with the tablet and the devices (ToolsManager) as MenuGame holds them.</summary>
	protected MenuGame MakeMenuGame(out TabletManager tablet, out ToolsManager tools)
	{
		GameObject menu = Make("Menu_Game");
		tablet = MakeTablet(menu);
		GameObject devices = Make("Devices", menu);
		UISprite focus = Widget<UISprite>("Focus", devices);
		// The camera test expects this alpha to be 1 once the camera device is in use.
		focus.alpha = 0f;
		tools = Wire<ToolsManager>(devices, "m_inputBlocker", devices.AddComponent<BoxCollider>(),
			"m_camera", Device("Camera", devices, "Camera_In", "Camera_Out", "Photo_Taken"), "m_uv", Device("UV", devices, "UV_In", "UV_Out"),
			"m_nightvision", Device("NightVision", devices, "NightVision_In", "NightVision_Out", "NightVision_Loop"),
			"m_cameraFocus", focus, "m_DeviceCancelButton", Anim(Make("CancelDevice", devices), "Enter", "Leave"));
		// The tablet goes under Menu_Game and the device panel goes under Devices, the way
		// MenuGame holds them.
		return Wire<MenuGame>(menu, "m_tablet", tablet.gameObject, "m_HintTimerFill", Widget<UISprite>("HintFill", menu), "DeviceManager", tools);
	}

	/// <summary>
	/// Each device gets its animation clips and starts inactive, so the tests can tell use from
	/// cancel by its activeSelf.
	/// </summary>
	private GameObject Device(string name, GameObject parent, params string[] clips)
	{
		GameObject device = Make(name, parent);
		Anim(device, clips);
		device.SetActive(false);
		return device;
	}
}

public class TabletTests : TabletTest
{
	[Fact]
	public void TheTabletListsAndOpensMailsNotesDiaryAndQuestsAndAReadMailStaysRead()
	{
		MONController controller = Boot();
		controller.Model.CurrentProfile = "Anna";
		// Mails 20007, 21011 and 20046 are activated out of order, yet the list is asserted in
		// ascending order. 21000 becomes the current quest, 20046 the done one, and 30000 unlocks
		// the diary entry.
		foreach (int state in new[] { 20007, 21011, 20046, 21000, 30000 })
		{
			controller.Model.SetStateActive(state);
		}
		TabletManager tablet = MakeTablet(null);
		Transform ui = tablet.transform;

		tablet.OpenTablet();

		Assert.True(tablet.m_tabletOpen);
		TabletMailButton[] mails = ui.Find("Mails").GetComponentsInChildren<TabletMailButton>();
		Assert.Equal(new[] { 20007, 20046, 21011 }, System.Array.ConvertAll(mails, m => m.State));
		Assert.Equal("to: Elisabeth...", mails[0].transform.Find("Person").GetComponent<UILabel>().text);
		Assert.Equal("from: Historica...", mails[2].transform.Find("Person").GetComponent<UILabel>().text);
		Assert.Equal("rock analysis", mails[2].transform.Find("Title").GetComponent<UILabel>().text);
		Assert.Equal(6, ui.Find("SarahNotes").childCount);
		Assert.Equal(20, ui.Find("AdlerNotes").childCount);
		Assert.Equal(LocaHelper.Tr("Diary_01_Date", ""), ui.Find("Diary/Diary_01/Date").GetComponent<UILabel>().text);
		Assert.True(ui.Find("Diary/Diary_01").GetComponent<BoxCollider>().enabled);
		UILabel current = ui.Find("Current").GetComponentInChildren<UILabel>();
		UILabel done = ui.Find("Done").GetComponentInChildren<UILabel>();
		Assert.Equal(LocaHelper.Tr("Quest_21000", ""), current.text);
		Assert.Equal(LocaHelper.Tr("Quest_20046", ""), done.text);
		// Done quests are drawn grey.
		Assert.Equal(Color.grey, done.color);
		Assert.Equal(1, ui.Find("Current").childCount);

		UILabel text = ui.Find("Text").GetComponent<UILabel>();
		// Opening a mail shows its text, marks it read in the model and starts its spoken text.
		mails[2].OpenMail();
		Assert.StartsWith("Dear Ms. Hamilton", text.text);
		Assert.True(controller.Model.IsEmailRead(21011));
		Assert.True(DIContainer.AudioManager.IsSpokenTextPlaying);
		mails[0].OpenMail();
		Assert.Equal("Slot_Mail", mails[2].transform.Find("Background").GetComponent<UISprite>().spriteName);
		ui.Find("SarahNotes").GetChild(0).GetComponent<TabletNoteButton>().OpenNote();
		Assert.Equal(LocaHelper.Tr("NoteSarah_Text_1", ""), text.text);
		ui.Find("Diary/Diary_01").GetComponent<TabletDiaryEntryButton>().OpenEntry();
		Assert.Equal(LocaHelper.Tr("Diary_01", ""), text.text);
		Assert.True(DIContainer.AudioManager.IsSpokenTextPlaying);

		tablet.ExitTablet();
		// The profile is set again before reopening, and one frame is ticked so the rebuilt mail
		// list can show its read marks.
		controller.Model.CurrentProfile = "Anna";
		tablet.OpenTablet();
		Engine.Tick(0.02f);

		// Index 2 is mail 21011, the one opened above. Its Read sprite is grey because its read
		// state outlived the close and reopen.
		TabletMailButton reloaded = ui.Find("Mails").GetComponentsInChildren<TabletMailButton>()[2];
		Assert.Equal(Color.grey, reloaded.transform.Find("Read").GetComponent<UISprite>().color);
	}

	[Fact]
	public void DevicesRevealUvObjectsAndTakePhotosAndEscapeCancelsThem()
	{
		MONController controller = Boot();
		MakeMenuGame(out TabletManager tablet, out ToolsManager tools);
		GameObject location = Make("C1a_L1a_Outside_Night");
		GameObject writing = Make("Writing", location);
		// While the UV device is on, hovering the writing sets state 10100. The fixed mouse
		// position below is where the test expects that hover to happen.
		Wire<UVObject>(writing, "m_setStateOnHover", new GameState { StateID = 10100 }, "m_sprite", Widget<UISprite>("Sprite", writing).gameObject,
			"m_activationFX", Make("FX", writing));
		GameObject statue = Make("Statue", location);
		UISprite statueSprite = statue.AddComponent<UISprite>();
		// Taking a photo of the statue sets 10200, and HideObjectOnState then disables its sprite.
		Wire<HideObjectOnState>(statue, "m_hideOnStates", new List<GameState> { new GameState { StateID = 10200 } });
		Wire<PhotoObject>(statue, "m_hideState", new GameState { StateID = 10200 });
		Transform devices = tools.transform;
		Input.mousePosition = new Vector3(640, 360, 0);

		tablet.OpenTablet();
		// Using a device closes the tablet. The one second of run time lets the device's In
		// animation play.
		tablet.UseUV();
		Run(1f);

		Assert.False(tablet.m_tabletOpen);
		Assert.True(devices.Find("UV").gameObject.activeSelf);
		Assert.True(controller.Model.StateActive(10100));

		// The key is held for one tick so the press registers before it is released.
		Engine.PressKey(KeyCode.Escape);
		Engine.Tick(0.02f);
		Engine.ReleaseKey(KeyCode.Escape);
		Run(1f);

		Assert.Equal(TabletTool.None, controller.CurrentTool);
		Assert.False(devices.Find("UV").gameObject.activeSelf);

		tablet.UseCamera();
		Run(1f);
		Assert.True(devices.Find("Camera").gameObject.activeSelf);
		Assert.Equal(1f, devices.Find("Focus").GetComponent<UISprite>().alpha);

		// A mouse click takes the photo, which sets 10200, clears the tool and deactivates the
		// camera.
		Engine.PressMouseButton(0);
		Engine.Tick(0.02f);
		Engine.ReleaseMouseButton(0);
		Run(1f);

		Assert.True(controller.Model.StateActive(10200));
		Assert.Equal(TabletTool.None, controller.CurrentTool);
		Assert.False(devices.Find("Camera").gameObject.activeSelf);
		Assert.False(statueSprite.enabled);

		Run(1f);
		tablet.UseCamera();
		Engine.Tick(0.02f);
		// Cancelling one frame after use deactivates the camera and plays the cancel button's
		// Leave animation.
		tablet.CancelDevice();
		Run(1f);
		Assert.False(devices.Find("Camera").gameObject.activeSelf);
		Assert.True(devices.Find("CancelDevice").GetComponent<Animation>()["Leave"].enabled);
	}

	[Fact]
	public void TheNightVisionDeviceComesOnTheTabletAndShowsNightVisionObjects()
	{
		MONController controller = Boot();
		controller.Model.CurrentLocation = Location.C4f_L12ab_FlowstoneCave;
		MakeMenuGame(out TabletManager tablet, out ToolsManager tools);
		GameObject tracks = Make("Tracks");
		UISprite tracksSprite = tracks.AddComponent<UISprite>();
		// NVObject and HideObjectOnState are added to an active object without any fields set.
		tracks.AddComponent<NVObject>();
		tracks.AddComponent<HideObjectOnState>();
		OpenGameMenuElement element = Make("GotNightVision").AddComponent<OpenGameMenuElement>();
		GameObject button = tablet.transform.Find("NightVision").gameObject;
		// Opening and closing the tablet once before night vision is unlocked leaves its button
		// hidden and the tracks sprite disabled.
		tablet.OpenTablet();
		tablet.ExitTablet();
		Engine.Tick(0.02f);
		Assert.False(button.activeSelf);
		Assert.False(tracksSprite.enabled);

		// GotNightVision reopens the tablet, shows the night vision button and activates state
		// 40001.
		element.GotNightVision();
		Engine.Tick(0.02f);

		Assert.True(tablet.m_tabletOpen);
		Assert.True(button.activeSelf);
		Assert.True(controller.Model.StateActive(40001));

		tablet.UseNightVision();
		Run(1f);
		Assert.True(tracksSprite.enabled);

		// Cancelling night vision hides the tracks again within one frame.
		tablet.CancelDevice();
		Engine.Tick(0.02f);
		Assert.False(tracksSprite.enabled);
	}
}
