using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MeldeTroLib.Text;
using UnityEngine;
using Xunit;

public class MapTests : TabletTest
{
	private TabletMapButtonManager MapButton(GameObject map, Location[] targets, int[] requiredStates)
	{
		GameObject button = Make("Button_" + targets.Last(), map);
		button.AddComponent<BoxCollider>();
		GameObject info = Make("Info", button);
		info.AddComponent<UISprite>();
		return Wire<TabletMapButtonManager>(button, "m_targetLocation", targets.ToList(),
			"m_requiredLocationStates", requiredStates.Select(s => new GameState { StateID = s }).ToList(), "m_infoSprite", info,
			"m_highlightSprite", Make("Highlight", button), "m_background", button.AddComponent<UISprite>(), "m_locationNameLabel", Widget<UILabel>("Name", button));
	}

	private MapManager MakeMap(params TabletMapButtonManager[] buttons)
	{
		return Wire<MapManager>(buttons[0].transform.parent.gameObject, "m_animation", Anim(buttons[0].transform.parent.gameObject, "Enter", "Leave"));
	}

	private static string Name(TabletMapButtonManager button)
	{
		return button.transform.Find("Name").GetComponent<UILabel>().text;
	}

	private static string Info(TabletMapButtonManager button)
	{
		return button.transform.Find("Info").GetComponent<UISprite>().spriteName;
	}

	[Fact]
	public void TheMapShowsPositionLockedAndBridgeHiddenRoomsAndTravels()
	{
		MONController controller = Boot();
		controller.Model.CurrentLocation = Location.C2a_L1c_Outside_Day;
		DIContainer.PlayerPrefs.SwingBridgeState = 1;
		GameObject mapObject = Make("Map");
		TabletMapButtonManager outside = MapButton(mapObject, new[] { Location.C2a_L1c_Outside_Day }, new[] { 0 });
		TabletMapButtonManager lab = MapButton(mapObject, new[] { Location.None, Location.C2d_L4a_AdlersLab }, new[] { 0, 20100 });
		TabletMapButtonManager theater = MapButton(mapObject, new[] { Location.C5g_L15a_Theater }, new[] { 0 });
		MapManager map = MakeMap(outside, lab, theater);

		map.OpenMap();

		Assert.True(map.m_mapOpen);
		Assert.Equal(LocaHelper.Tr("C2a_L1c_Outside_Day", ""), Name(outside));
		Assert.True(outside.transform.Find("Highlight").gameObject.activeSelf);
		Assert.True(outside.GetComponent<BoxCollider>().enabled);
		Assert.Equal("Locked", Name(lab));
		Assert.Equal("Icon_X", Info(lab));
		Assert.False(lab.GetComponent<BoxCollider>().enabled);
		Assert.Equal(LocaHelper.Tr("C5g_L15a_Theater", ""), Name(theater));
		Assert.Equal("Icon_X", Info(theater));
		Assert.False(theater.GetComponent<BoxCollider>().enabled);

		outside.GoToLocation();
		Assert.False(map.m_mapOpen);

		controller.Model.SetStateActive(20100);
		DIContainer.PlayerPrefs.SwingBridgeState = 0;
		Assert.False(map.RefreshMapButtons());
		Assert.True(lab.GetComponent<BoxCollider>().enabled);
		Assert.True(theater.GetComponent<BoxCollider>().enabled);
		lab.GoToLocation();
		Run(1.5f);
		Assert.Contains("C2d_L4a_AdlersLab", Engine.LoadedLevels);
	}

	[Fact]
	public void WithoutAHintTheHintButtonOpensTheMapWhereSomethingIsLeftElseTheTablet()
	{
		MONController controller = Boot();
		MenuGame menu = MakeMenuGame(out TabletManager tablet, out ToolsManager tools);
		GameObject mapObject = Make("Map");
		MapManager map = MakeMap(MapButton(mapObject, new[] { Location.C2a_L1c_Outside_Day }, new[] { 0 }));
		Set(menu, "m_map", mapObject);
		controller.ChangeDifficulty(Difficulty.Easy, true);
		Run(10.5f);

		menu.OnHintButtonClicked();
		Assert.True(tablet.m_tabletOpen);
		Assert.False(map.m_mapOpen);

		PrebuildData data = new PrebuildData();
		data.AddTriggerStates(Location.C2a_L1c_Outside_Day, new List<List<int>> { new List<int> { 20018 }, new List<int> { 20019 } });
		Set(map, "m_prebuildData", data);
		controller.Model.SetStateActive(20018);
		menu.OnHintButtonClicked();
		Assert.True(map.m_mapOpen);
	}

	[Fact]
	public void TheMapPopupShowsOnePieceForEachPieceCollected()
	{
		MONController controller = Boot();
		controller.Model.AddItem(12);
		controller.Model.AddItem(77);
		GameObject popup = Make("Popup_Map");
		List<GameObject> pieces = Enumerable.Range(0, 4).Select(i => Make("Piece" + i, popup)).ToList();
		pieces.ForEach(p => p.SetActive(false));

		Wire<MapPopupManager>(popup, "m_mapParts", pieces);

		Assert.Equal(new[] { true, true, false, false }, pieces.Select(p => p.activeSelf));
	}

	[Fact]
	public void TheWalkthroughVisitsEveryStoryLocationAndTheMapReadsBackItsSavedData()
	{
		string prebuild = Path.Combine(Application.dataPath, "Resources", "Prebuild", "prebuild.txt");
		string shipped = File.ReadAllText(prebuild);
		Action<string, bool> level = (name, additive) =>
		{
			if (name[0] == 'C')
			{
				GameObject root = Make(name);
				DIContainer.ObjectHandler.EnqueueObject(root, 0, false);
				if (name == "C2a_L1c_Outside_Day")
				{
					Wire<PhotoObject>(Make("Painting", root), "m_hideState", new GameState { StateID = 20300 });
				}
			}
		};
		Engine.LevelLoaded += level;
		try
		{
			MONController controller = Boot();
			GameObject env = Make("Testenvironment");
			UILabel console = Widget<UILabel>("Console", env);
			string[] names = { "m_startWalkthroughButton", "m_startManualWalkthroughButton", "m_pauseWalkthroughButton", "m_continueWalkthroughButton", "m_manualWalkthroughButton", "m_savePrebuildButton" };
			TestManager test = Wire<TestManager>(env, names.SelectMany(n => new object[] { n, Make(n, env) })
				.Concat(new object[] { "m_walkthrough", Make("Walkthrough", env), "m_consoleLabel", console }).ToArray());

			test.StartManualWalkthrough();
			Run(3f);
			Assert.Equal("Location >> C1a_L1a_Outside_Night", console.text.Split('\n')[0]);
			Assert.Contains("\n\nPhoto-Objects:\n\nUV-Objects:", console.text);
			test.ContinueManualWalkthrough();
			Run(3f);
			Assert.Equal("Location >> C1b_L2a_EntranceHall_Night", console.text.Split('\n')[0]);
			test.ContinueAutoWalkthrough();
			Run(1.5f);
			test.PauseAutoWalkthrough();
			Run(3f);
			Assert.Equal("Location >> C2a_L1c_Outside_Day", console.text.Split('\n')[0]);
			Assert.Contains("\n\nPhoto-Objects:\n - Painting\n", console.text);

			test.ContinueAutoWalkthrough();
			Run(120f);
			Assert.True(env.transform.Find("m_savePrebuildButton").gameObject.activeSelf);
			Assert.All(Enum.GetNames(typeof(Location)).Where(l => l[0] == 'C'), l => Assert.Contains(l, Engine.LoadedLevels));
			test.SavePrebuildData();

			TabletMapButtonManager outside = MapButton(Make("Map"), new[] { Location.C2a_L1c_Outside_Day }, new[] { 0 });
			MapManager map = MakeMap(outside);
			Assert.True(map.RefreshMapButtons());
			Assert.Equal("Icon_Quest", Info(outside));
			controller.Model.SetStateActive(20300);
			Assert.False(map.RefreshMapButtons());
		}
		finally
		{
			Engine.LevelLoaded -= level;
			File.WriteAllText(prebuild, shipped);
		}
	}
}
