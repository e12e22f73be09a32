using System.Collections.Generic;
using System.IO;
using MeldeTroLib;
using UnityEngine;
using Xunit;

public class GameStateTests : GameTest
{
    [Fact]
    public void StoryStatesDecideWhetherAnObjectIsActive()
    {
        MONController controller = Boot();
        Model model = controller.Model;

        model.SetStateActive(0);
        model.SetStateActive(101);

        Assert.False(model.StateActive(0));
        Assert.True(controller.ObjectActive(new List<int> { 101 }, new List<int>()));
        Assert.True(controller.ObjectActive(new List<int> { 101 }, new List<int> { 101, 102 }));
        Assert.False(controller.ObjectActive(new List<int> { 101, 103 }, new List<int>()));
        model.SetStateActive(102);
        Assert.False(controller.ObjectActive(new List<int> { 101 }, new List<int> { 101, 102 }));
    }

    [Fact]
    public void EachDialogHoldsTheLocaKeysOfItsLines()
    {
        Model model = Boot().Model;

        Assert.Equal(System.Enum.GetValues(typeof(DialogID)).Length - 1, model.Dialogs.Count);
        Assert.Equal(new[] { "D_C3a_L1f_Thermoskanne_0", "D_C3a_L1f_Thermoskanne_1", "D_C3a_L1f_Thermoskanne_2" }, model.Dialogs[DialogID.C3a_L1f_Thermoskanne]);
        Assert.False(model.Dialogs.ContainsKey(DialogID.None));
    }

    [Fact]
    public void TheInventoryKeepsEachItemOnceInPickUpOrderAndReportsEveryChange()
    {
        Model model = Boot().Model;
        List<string> changes = new List<string>();
        model.OnItemContentChange += (removed, added) => changes.Add(removed + ">" + added);

        model.AddItem(5);
        model.AddItem(4);
        model.AddItem(5);
        model.RemoveItem(5);
        model.CurrentInventoryOffset++;

        Assert.Equal(new[] { 4 }, model.CollectedItems);
        Assert.Equal(1, model.CollectedItemCount());
        Assert.True(model.ContainsCollectedItem(4));
        Assert.False(model.ContainsCollectedItem(5));
        Assert.Equal(new[] { "0>5", "0>4", "5>0" }, changes);
        Assert.Equal(1, model.CurrentInventoryOffset);
    }

    [Fact]
    public void ItemsCombineInEitherOrderAndAMultiUseItemLastsUntilItsLastUse()
    {
        Model model = Boot().Model;
        int result;

        Assert.True(model.CombineIDs(4, 5, out result));
        Assert.Equal(6, result);
        Assert.True(model.CombineIDs(16, 92, out result));
        Assert.Equal(18, result);
        Assert.True(model.CombineIDs(17, 15, out result));
        Assert.Equal(18, result);
        Assert.True(model.CombineIDs(29, 27, out result));
        Assert.Equal(30, result);
        Assert.False(model.CombineIDs(4, 7, out result));
        Assert.True(model.IsCombinable(9));
        Assert.False(model.IsCombinable(6));

        Assert.True(model.DecrementLeftItemUses(4));
        Assert.False(model.IsConsumed(4));
        Assert.True(model.DecrementLeftItemUses(4));
        Assert.True(model.IsConsumed(4));
        Assert.False(model.DecrementLeftItemUses(4));
        Assert.True(model.DecrementLeftItemUses(5));
        Assert.True(model.IsConsumed(5));
    }

    [Fact]
    public void TheSavegameOfAProfileIsLoadedSavedAndStartedAnew()
    {
        Model model = Boot().Model;
        model.CurrentProfile = "Anna";
        Assert.Equal(Location.C1a_L1a_Outside_Night, model.CurrentLocation);

        model.SetStateActive(20046);
        model.AddItem(4);
        model.DecrementLeftItemUses(4);
        model.CurrentLocation = Location.C2a_L1c_Outside_Day;
        model.CurrentInventoryOffset = 1;
        model.SetEmailRead(11001);

        Model reloaded = new Model();
        reloaded.CurrentProfile = "Anna";
        Assert.True(reloaded.StateActive(20046));
        Assert.Equal(new[] { 4 }, reloaded.CollectedItems);
        Assert.True(reloaded.DecrementLeftItemUses(4));
        Assert.True(reloaded.IsConsumed(4));
        Assert.Equal(Location.C2a_L1c_Outside_Day, reloaded.CurrentLocation);
        Assert.Equal(1, reloaded.CurrentInventoryOffset);
        Assert.True(reloaded.IsEmailRead(11001));
        Assert.False(reloaded.IsEmailRead(11002));

        reloaded.ResetModel(true);
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "savegame_Anna.json")));
        model.CurrentProfile = "Anna";
        Assert.False(model.StateActive(20046));
        Assert.Equal(Location.C1a_L1a_Outside_Night, model.CurrentLocation);
    }

    [Fact]
    public void PlayerSettingsAreKeptPerProfile()
    {
        PlayerPrefsService prefs = DIContainer.PlayerPrefs;
        prefs.CurrentProfile = "Anna";
        Assert.Equal(Difficulty.None, prefs.Difficulty);
        prefs.Difficulty = Difficulty.Hard;
        prefs.VolumeThemes = 0.2f;
        prefs.SoundEnabled = false;
        prefs.TutorialOn = false;

        prefs.CurrentProfile = "Ben";
        Assert.Equal("Ben", PlayerPrefs.GetString("lastprofile"));
        Assert.Equal(Difficulty.None, prefs.Difficulty);
        Assert.Equal(0.5f, prefs.VolumeThemes);
        Assert.True(prefs.SoundEnabled);

        prefs.CurrentProfile = "Anna";
        Assert.Equal(Difficulty.Hard, prefs.Difficulty);
        Assert.False(prefs.TutorialOn);
        prefs.ResetCurrentProfile();
        Assert.Equal(Difficulty.None, prefs.Difficulty);
        Assert.True(prefs.SoundEnabled);
    }

    [Fact]
    public void AFadeRunsOverGameTimeDrivenByTheController()
    {
        Boot();
        TransitionService transition = DIContainer.TransitionManager;

        transition.FadeToBlack(true, -1f);
        Run(0.5f);
        Assert.True(transition.IsFading());
        Assert.False(transition.IsBlackScreen);
        Run(0.6f);
        Assert.False(transition.IsFading());
        Assert.True(transition.IsBlackScreen);

        transition.FadeToBlack(false, 0.2f);
        Run(0.3f);
        Assert.False(transition.IsFading());
        Assert.False(transition.IsBlackScreen);
    }

    [Fact]
    public void LeavingDestroysTheNewestObjectGroupOnly()
    {
        ObjectHandlerService handler = DIContainer.ObjectHandler;
        GameObject level = Make("C1a_L1a_Outside_Night");
        GameObject menu = Make("Menu_Game");
        GameObject popup = Make("Popup_Options");
        handler.EnqueueObject(level, 0, false);
        handler.EnqueueObject(menu, 0, true);
        handler.EnqueueObject(popup, 0, false);

        handler.DequeueObjectGroup();
        Engine.Tick(0.02f);
        Assert.True(popup == null);
        Assert.False(level == null || menu == null);
        handler.DequeueObjectGroup();
        Engine.Tick(0.02f);
        Assert.True(level == null && menu == null);

        List<GameObject> tiles = new List<GameObject> { Make("Tile_10"), Make("Tile_2"), Make("Tile_1") };
        handler.SortList(tiles);
        Assert.Equal(new[] { "Tile_1", "Tile_2", "Tile_10" }, tiles.ConvertAll(tile => tile.name));
    }

    [Fact]
    public void TheDifficultySetsTheHintRefill()
    {
        MONController controller = Boot();
        controller.ChangeDifficulty(Difficulty.Easy, true);
        Assert.Equal(10, controller.HintRefillDuration);
        Run(5f);
        Assert.InRange(controller.HintFillAmount, 0.45f, 0.55f);
        Assert.False(controller.HintAvailable);
        Run(5.1f);
        Assert.True(controller.HintAvailable);

        controller.ChangeDifficulty(Difficulty.Normal, false);
        Assert.Equal(40, controller.HintRefillDuration);

        MONController hard = Boot();
        hard.ChangeDifficulty(Difficulty.Hard, true);
        Run(1f);
        Assert.False(hard.HintAvailable);
        Assert.Equal(0f, hard.HintFillAmount);
    }

    [Fact]
    public void TheDifficultyPopupDefaultsToEasyTakesAToggleAndQuits()
    {
        MONController controller = Boot();
        DifficultyPopupManager popup = MakeDifficultyPopup();
        List<UIToggle> toggles = (List<UIToggle>)Get(popup, "m_difficultyToggleGroup");
        List<UISprite> backgrounds = (List<UISprite>)Get(popup, "m_backgroundsBody");

        Assert.Equal(Difficulty.Easy, DIContainer.PlayerPrefs.Difficulty);
        Assert.True(toggles[0].value);
        Assert.True(((GameObject)Get(popup, "m_acceptButton")).activeSelf);

        toggles[0].value = false;
        toggles[2].value = true;
        popup.OnChangeDifficultyLevel();
        Assert.Equal(Difficulty.Hard, DIContainer.PlayerPrefs.Difficulty);
        Assert.Equal("Inlay_Hover", backgrounds[2].spriteName);
        Assert.Equal("Inlay_Body", backgrounds[0].spriteName);

        popup.Accept();
        Run(0.3f);
        Assert.False(popup == null);
        Run(0.4f);
        Assert.True(popup == null);
        Assert.False(controller.StartOnDifficultyAccept);
    }
}
