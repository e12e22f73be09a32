using System;
using System.Collections.Generic;
using MeldeTroLib;
using UnityEngine;
using Xunit;

/// <summary>
/// Playing a location: a Menu_Game and a location wired as their levels hold them, played through the mouse.
/// The camera shows one unit per pixel, screen centre at (0, 0); the item bar starts at (-200, -325), one slot per 82.
/// </summary>
public class LocationTests : GameTest
{
    private MONController m_controller;
    private Model m_model;
    private MenuGame m_menu;
    private MenuGridManager m_gridManager;
    private GameObject m_grid, m_items, m_list, m_blocker, m_footer, m_hintRoot, m_content, m_minigameUI, m_skip, m_back, m_mapButton, m_tooltip, m_popup;
    private UIButton m_left, m_right;
    private UILabel m_toaster, m_comment, m_tooltipLabel;
    private UISprite m_character, m_hintFill, m_cursor, m_smallCursor;
    private Animation m_bar, m_toasterAnim, m_commentAnim;

    private void MenuGameLevel(global::Location location = global::Location.C1a_L1a_Outside_Night)
    {
        m_controller = Boot();
        m_model = m_controller.Model;
        m_model.CurrentLocation = location;
        Camera.main.orthographicSize = 360f;
        Log.Clear();
        GameObject root = Make("Menu_Game");
        root.SetActive(false);
        m_menu = root.AddComponent<MenuGame>();
        m_gridManager = root.AddComponent<MenuGridManager>();
        MousePointerManager pointer = root.AddComponent<MousePointerManager>();
        MenuInventoryUIManager bar = root.AddComponent<MenuInventoryUIManager>();

        GameObject prefab = Make("InventoryItem", root);
        prefab.transform.position = new Vector3(5000, 5000, 0);
        Box(prefab, 66);
        InventoryItemManager item = prefab.AddComponent<InventoryItemManager>();
        Wire(item, "m_iconMain", Make("Icon", prefab).AddComponent<UISprite>(), "m_iconMagnifier", Inactive("Magnifier", prefab),
            "m_iconPlus", Inactive("Plus", prefab), "m_iconCount", Make("Count", prefab));

        m_bar = Anim(Make("Inventory", root), "Enter", "Leave");
        m_items = Make("Items", m_bar.gameObject);
        m_list = Make("List", m_bar.gameObject);
        m_list.SetActive(false);
        m_grid = Make("Grid", m_items);
        m_grid.transform.position = new Vector3(-200, -325, 0);
        m_left = Button("ButtonLeft", -280);
        m_right = Button("ButtonRight", 300);

        GameObject popups = Make("Popups", root);
        GameObject document = Make("PopUp_2001_Billings", popups);
        m_popup = Make("Panel", document);
        m_popup.AddComponent<UIPanel>();
        GameObject blur = Make("Blur", document);
        blur.AddComponent<MeshRenderer>();
        Wire(document.AddComponent<PopUpManager>(), "m_popup", m_popup, "m_blurPlane", blur, "m_fadingDuration", 0.5f,
            "m_addItemOnExit", 16, "m_setStateOnExit", new GameState { StateID = 16 });
        blur.AddComponent<BlurController>();

        m_toasterAnim = Anim(Make("Toaster", root), "Enter", "Leave");
        m_toaster = Make("Text", m_toasterAnim.gameObject).AddComponent<UILabel>();
        m_commentAnim = Anim(Make("Comment", root), "Enter", "Leave");
        m_comment = Make("Text", m_commentAnim.gameObject).AddComponent<UILabel>();
        m_character = Make("Character", m_commentAnim.gameObject).AddComponent<UISprite>();
        m_hintRoot = Make("Hint", root);
        m_hintFill = Make("Fill", m_hintRoot).AddComponent<UISprite>();
        m_content = Make("Content", root);
        m_minigameUI = Inactive("MinigameUI", root);
        m_skip = Inactive("Skip", root);
        m_back = Inactive("Back", root);
        m_blocker = Inactive("InputBlocker", root);
        m_footer = Make("Footer", root);
        m_mapButton = Make("MapButton", root);
        GameObject tablet = Make("Tablet", root);
        tablet.AddComponent<TabletManager>();
        GameObject map = Make("Map", root);
        map.AddComponent<MapManager>();
        Wire(m_menu, "m_inventoryAnimation", m_bar, "m_inventoryItems", m_items, "m_inventoryGrid", m_grid.AddComponent<UIGrid>(),
            "m_inventoryGridManager", m_gridManager, "m_inventoryObjects", m_list, "m_contentFolder", m_content, "m_minigameUI", m_minigameUI,
            "m_minigameQuestLabel", Make("Quest", m_minigameUI).AddComponent<UILabel>(), "m_headerToaster", m_toasterAnim.gameObject,
            "m_toasterLabel", m_toaster, "m_headerComment", m_commentAnim.gameObject, "m_commentCharacterSprite", m_character,
            "m_commentTextLabel", m_comment, "m_HintTimerFill", m_hintFill, "m_hintRootElement", m_hintRoot, "m_tablet", tablet, "m_map", map,
            "m_mapButton", m_mapButton, "m_DialogInputblocker", Box(m_blocker, 2000), "m_Footer", m_footer, "m_mgBackButton", m_back,
            "m_mgSkipButton", m_skip, "m_inventoryUIManager", bar);
        Wire(m_gridManager, "m_inventoryItemPrefab", prefab, "m_popupContainer", popups.transform, "m_gridButtonLeft", m_left,
            "m_gridButtonRight", m_right, "m_theGrid", m_grid);
        Wire(bar, "m_items", m_items, "m_objects", m_list, "m_gridManager", m_gridManager);

        m_cursor = Make("Cursor", root).AddComponent<UISprite>();
        m_smallCursor = Make("SmallCursor", root).AddComponent<UISprite>();
        m_tooltip = Make("Tooltip", root);
        m_tooltipLabel = Make("Text", m_tooltip).AddComponent<UILabel>();
        Wire(pointer, "m_Cursor", m_cursor, "m_smallCursor", m_smallCursor, "m_tooltip", m_tooltip, "m_tooltipLabel", m_tooltipLabel,
            "m_tooltipBackground", Make("Background", m_tooltip).AddComponent<UISprite>());
        root.SetActive(true);
        Engine.Tick(0.02f);
    }

    private UIButton Button(string name, float x)
    {
        GameObject button = Make(name, m_items);
        button.transform.position = new Vector3(x, -325, 0);
        button.tag = "InvAutoButton";
        Box(button, 40);
        Make("Sprite", button).AddComponent<UISprite>();
        UIButton script = button.AddComponent<UIButton>();
        script.disabledSprite = "Button_Arrow_Disabled";
        return script;
    }

    private GameObject Inactive(string name, GameObject parent)
    {
        GameObject obj = Make(name, parent);
        obj.SetActive(false);
        return obj;
    }

    /// <summary>A scene object at (x, y) with a collider of the given size.</summary>
    private GameObject Prop(string name, GameObject parent, float x, float y, float size = 60)
    {
        GameObject obj = Make(name, parent);
        obj.transform.position = new Vector3(x, y, 0);
        Box(obj, size);
        obj.AddComponent<UISprite>();
        return obj;
    }

    private static BoxCollider Box(GameObject obj, float size)
    {
        BoxCollider box = obj.AddComponent<BoxCollider>();
        box.size = new Vector3(size, size, 1);
        return box;
    }

    private static List<GameState> States(params int[] ids)
    {
        return new List<int>(ids).ConvertAll(id => new GameState { StateID = id });
    }

    private static string Playing(Animation anim)
    {
        return anim["Enter"].enabled ? "Enter" : anim["Leave"].enabled ? "Leave" : "";
    }

    private static void Mouse(float x, float y)
    {
        Input.mousePosition = new Vector3(x + 640, y + 360, 0);
        Engine.Tick(0.02f);
    }

    private static void Click(int button, float x, float y)
    {
        Mouse(x, y);
        Engine.PressMouseButton(button);
        Engine.Tick(0.02f);
        Engine.ReleaseMouseButton(button);
        Engine.Tick(0.02f);
        Engine.Tick(0.02f);
    }

    private static void Tap(float x, float y)
    {
        Click(0, x, y);
    }

    private static void Drag(float x, float y, float toX, float toY, float hold = 0f)
    {
        Mouse(x, y);
        Engine.PressMouseButton(0);
        Engine.Tick(0.02f);
        Mouse(x + 15, y);
        Mouse(toX, toY);
        Run(hold);
        Engine.ReleaseMouseButton(0);
        Engine.Tick(0.02f);
        Engine.Tick(0.02f);
    }

    private InventoryItemManager Slot(int itemID)
    {
        Transform slot = m_grid.transform.Find("Item_" + itemID);
        return slot != null ? slot.GetComponent<InventoryItemManager>() : null;
    }

    private void Collect(params int[] itemIDs)
    {
        foreach (int id in itemIDs)
        {
            m_model.AddItem(id);
        }
        Engine.Tick(0.02f);
    }

    [Fact]
    public void TheMouseBecomesTapsDragsAndRightClicksAndTheRayFindsWhatIsUnderIt()
    {
        Boot();
        Camera.main.orthographicSize = 360f;
        List<string> events = new List<string>();
        IMultitouchGestureService input = DIContainer.MultitouchGestureService;
        Action<Vector2> begin = p => events.Add("begin " + p.x), tap = p => events.Add("tap " + p.x), start = p => events.Add("start " + p.x);
        Action<Vector2, Vector2> drag = (p, d) => events.Add("drag " + p.x + " " + d.x);
        Action<Vector2, Vector2, float> stop = (s, e, t) => events.Add("stop " + s.x + " " + e.x + " " + Math.Round(t, 2));
        Action right = () => events.Add("right");
        input.OnTapBegin += begin; input.OnTap += tap; input.OnStartDrag += start; input.OnDrag += drag; input.OnStopDrag += stop; input.OnRightClick += right;

        Tap(0, 0);
        Drag(0, 0, 100, 0);
        Assert.Equal(new[] { "begin 640", "tap 640", "begin 640", "start 640", "drag 655 15", "drag 740 85", "stop 640 740 0.06" }, events);

        events.Clear();
        Engine.PressMouseButton(0);
        Run(0.6f);
        Engine.ReleaseMouseButton(0);
        Engine.Tick(0.02f);
        Click(1, 0, 0);
        input.OnTapBegin -= begin; input.OnTap -= tap; input.OnStartDrag -= start; input.OnDrag -= drag; input.OnStopDrag -= stop; input.OnRightClick -= right;
        Assert.Equal(new[] { "begin 740", "start 740", "stop 740 740 0.57", "right" }, events);

        GameObject box = Prop("Box", Make("Location"), 100, 50, 20);
        Mouse(105, 45);
        Assert.True(DIContainer.RayCaster.GetGameObjectAtMouse(out GameObject hit));
        Assert.Same(box, hit);
        Assert.True(DIContainer.RayCaster.GetWorldPositionAtMouse(out Vector3 world));
        Assert.Equal(new Vector3(105, 45, 0), world);
        Mouse(120, 45);
        Assert.False(DIContainer.RayCaster.GetGameObjectAtMouse(out hit));
    }

    [Fact]
    public void TheMenuShowsToastersAndCommentsForTheirTimeAndOpensClosesAndSwitchesTheBar()
    {
        MenuGameLevel();

        m_menu.ShowToasterMessage("Item_13");
        m_menu.ShowComment("K_C2c_L3a_Schredder_0", Characters.Sarah, 30001, 2f);
        Assert.Equal("Shard", m_toaster.text);
        Assert.Equal("A broken shredder … interesting.", m_comment.text);
        Assert.Equal("Sarah", m_character.spriteName);
        Assert.True(m_model.StateActive(30001));
        Run(2.1f);
        Assert.Equal("Leave", Playing(m_commentAnim));
        Assert.Equal("Enter", Playing(m_toasterAnim));
        Run(3f);
        Assert.Equal("Leave", Playing(m_toasterAnim));

        m_menu.OpenInventory();
        Assert.Equal("Leave", Playing(m_bar));
        m_menu.OpenInventory();
        Assert.Equal("Enter", Playing(m_bar));

        m_menu.InventoryUIManager.SwitchToItems(false);
        Assert.True(m_list.activeSelf);
        Assert.False(m_items.activeSelf);
        Collect(20);
        m_menu.InventoryUIManager.SwitchToItems(true);
        Assert.False(m_list.activeSelf);
        Assert.True(Slot(20).gameObject.activeInHierarchy);
    }

    [Fact]
    public void TheMenuRunsTheMinigameButtonsTheDialogSwitchAndTheHintTimer()
    {
        MenuGameLevel();
        m_controller.ChangeDifficulty(Difficulty.Easy, true);
        Run(5f);
        Assert.InRange(m_hintFill.fillAmount, 0.48f, 0.52f);

        int skipped = 0, back = 0;
        m_menu.ShowMinigameUI(() => skipped++);
        m_menu.ShowBackButton(() => back++);
        Assert.True(m_minigameUI.activeSelf && m_skip.activeSelf && m_back.activeSelf);
        Assert.False(m_hintRoot.activeSelf || m_content.activeSelf || m_mapButton.activeSelf);
        m_menu.OnSkipButtonPress();
        m_menu.OnBackButtonPress();
        Assert.Equal(1, skipped);
        Assert.Equal(1, back);
        m_menu.HideBackButton();
        m_menu.HideMinigameUI();
        Assert.False(m_minigameUI.activeSelf || m_skip.activeSelf || m_back.activeSelf);
        Assert.True(m_hintRoot.activeSelf && m_content.activeSelf);

        m_controller.StartDialog(DialogID.C3a_L1f_Thermoskanne);
        Assert.True(m_blocker.activeSelf);
        Assert.False(m_footer.activeSelf);
        Assert.Contains("DialogSystem", Engine.LoadedLevels);
        m_menu.SwitchDialog();
        Assert.False(m_blocker.activeSelf);
        Assert.True(m_footer.activeSelf);

        DIContainer.PlayerPrefs.Difficulty = Difficulty.Hard;
        Engine.Tick(0.02f);
        Assert.False(m_hintRoot.activeSelf);
    }

    [Fact]
    public void TheBarCountsStacksPagesShowsTooltipsAndFollowsTheLanguage()
    {
        MenuGameLevel();
        Collect(4, 13, 5, 46, 7, 9, 2001, 1005, 20, 21);

        Assert.Equal(8, m_grid.transform.childCount);
        Assert.Equal("Shard 2/6", Slot(13).LocaText);
        Assert.Equal("Item_46", Slot(13).IconMain.spriteName);
        Assert.True(Slot(2001).transform.Find("Magnifier").gameObject.activeSelf);
        Assert.True(Slot(4).transform.Find("Plus").gameObject.activeSelf);
        Assert.False(Slot(2001).transform.Find("Plus").gameObject.activeSelf);
        Assert.Equal(2, m_model.CurrentInventoryOffset);
        Assert.False(Slot(13).gameObject.activeSelf);
        Assert.Equal(new Vector3(-200, -325, 0), Slot(5).transform.position);
        Assert.True(m_left.GetComponent<BoxCollider>().enabled);
        Assert.False(m_right.GetComponent<BoxCollider>().enabled);
        Assert.Equal("Button_Arrow_Disabled", m_right.GetComponentInChildren<UISprite>().spriteName);

        m_gridManager.PreviousItems();
        Assert.Equal(1, m_model.CurrentInventoryOffset);
        Assert.True(m_right.GetComponent<BoxCollider>().enabled);
        m_gridManager.NextItems();
        Assert.Equal(2, m_model.CurrentInventoryOffset);

        Mouse(-200, -325);
        Assert.True(m_tooltip.activeSelf);
        Assert.Equal("Doorknob", m_tooltipLabel.text);

        Drag(-200, -325, -280, -325, 0.7f);
        Assert.Equal(0, m_model.CurrentInventoryOffset);
        Assert.Equal(new Vector3(-36, -325, 0), Slot(5).transform.position);

        LocaInitializer.InitLoca(Languages.German, true);
        Engine.Tick(0.02f);
        Engine.Tick(0.02f);
        Assert.Equal("Scherbenteil 2/6", Slot(13).LocaText);
        LocaInitializer.InitLoca(Languages.English, true);
    }

    [Fact]
    public void ATapPicksAnItemUpARightClickPutsItBackADragMovesItAndADocumentOpensAPopupThatClosesWithAnItem()
    {
        MenuGameLevel();
        Collect(4, 5, 7, 2001);

        Tap(-200, -325);
        Assert.Same(Slot(4).gameObject, m_controller.ClickedObject);
        Mouse(0, 0);
        Assert.Equal(new Vector3(32, -32, 0), Slot(4).transform.position);
        Assert.True(m_smallCursor.enabled);
        Assert.False(m_cursor.enabled);
        Click(1, 0, 0);
        Assert.Null(m_controller.ClickedObject);
        Assert.Equal(new Vector3(-200, -325, 0), Slot(4).transform.position);
        Assert.True(Slot(4).GetComponent<BoxCollider>().enabled);
        Assert.True(m_cursor.enabled);

        Mouse(-36, -325);
        Engine.PressMouseButton(0);
        Engine.Tick(0.02f);
        Mouse(-20, -325);
        Mouse(100, 200);
        Assert.Same(Slot(7).gameObject, m_controller.InventoryDragObject);
        Assert.Equal(new Vector3(100, 200, 0), Slot(7).transform.position);
        Engine.ReleaseMouseButton(0);
        Engine.Tick(0.02f);
        Assert.Equal(new Vector3(-36, -325, 0), Slot(7).transform.position);

        Tap(46, -325);
        Assert.True(m_popup.activeSelf);
        Run(0.6f);
        Assert.Equal(1f, m_popup.GetComponent<UIPanel>().alpha);
        Assert.Equal(HintLayer.Popup, m_controller.CurrentHintLayer);
        m_popup.transform.parent.GetComponent<PopUpManager>().HidePopup();
        Run(0.6f);
        Assert.False(m_popup.activeSelf);
        Assert.Equal(HintLayer.Game, m_controller.CurrentHintLayer);
        Assert.True(m_model.ContainsCollectedItem(16) && m_model.StateActive(16));
        Assert.NotNull(Slot(16));
    }

    /// <summary>The location's root, inactive until its objects are wired, as a loaded level's objects are.</summary>
    private GameObject Location()
    {
        GameObject location = Make("C1a_L1a_Outside_Night");
        location.SetActive(false);
        return location;
    }

    private GameObject Pickup(GameObject location, int itemID, float x, float y)
    {
        GameObject pickup = Prop("Pickup_" + itemID, location, x, y);
        Set(pickup.AddComponent<HideObjectOnState>(), "m_hideOnStates", States(itemID));
        pickup.AddComponent<PickupItem>().ItemID = itemID;
        return pickup;
    }

    [Fact]
    public void ItemsArePickedUpReceivedFromAPopupAndFoundInATeemingPicture()
    {
        MenuGameLevel(global::Location.W1_C1b_L2a_Drawer);
        Assert.True(m_list.activeSelf);
        Assert.False(m_items.activeSelf);
        GameObject location = Location();
        GameObject pickup = Pickup(location, 9, 100, 100);

        GameObject receive = Make("ReceiveItem_20", location);
        GameObject item = Make("Item", receive), popUp = Make("PopUp", receive);
        item.AddComponent<UIPanel>();
        popUp.AddComponent<UIPanel>();
        Wire(receive.AddComponent<ReceiveItem>(), "m_autoTriggerOnState", new GameState { StateID = 300 }, "m_setStateOnExit", new GameState { StateID = 301 },
            "m_addItemOnExit", 20, "m_item", item, "m_itemSparkle", Make("Sparkle", receive), "m_popUp", popUp,
            "m_itemNameLabel", Make("Name", popUp).AddComponent<UILabel>(), "m_itemSprite", Make("Sprite", item).AddComponent<UISprite>());

        GameObject found = Make("Result", location);
        Wire(found.AddComponent<WimmelbildResultItem>(), "m_collectOnState", new GameState { StateID = 400 }, "m_resultingState", new GameState { StateID = 401 },
            "m_resultingItemID", 21, "m_collectAnimation", Anim(Make("CollectAnimation", found), "Collect"));
        location.SetActive(true);
        Engine.Tick(0.02f);

        Tap(100, 100);
        Assert.Null(m_toaster.text);
        Assert.True(m_model.ContainsCollectedItem(9) && m_model.StateActive(9));
        Assert.False(pickup.GetComponent<BoxCollider>().enabled || pickup.GetComponent<UISprite>().enabled);

        m_model.SetStateActive(300);
        Run(1.1f);
        Assert.True(item.activeSelf && popUp.activeSelf);
        Assert.Equal("Pan", popUp.GetComponentInChildren<UILabel>().text);
        Assert.Equal(1f, popUp.GetComponent<UIPanel>().alpha);
        receive.GetComponent<ReceiveItem>().Collect();
        Assert.True(m_items.activeSelf);
        Assert.False(m_list.activeSelf);
        Run(1.1f);
        Assert.True(m_model.ContainsCollectedItem(20) && m_model.StateActive(301));
        Assert.False(receive.activeSelf);
        Assert.True(Slot(9) && Slot(20));

        m_model.SetStateActive(400);
        Run(0.1f);
        Assert.True(m_model.ContainsCollectedItem(21) && m_model.StateActive(401));
    }

    private Combinator Combinator(GameObject location, string name, float x, int combineID, int resultingItem, int resultingState)
    {
        Combinator combinator = Prop(name, location, x, 100, 80).AddComponent<Combinator>();
        Wire(combinator, "m_combinedWithItemID", combineID, "m_resultingItemID", resultingItem, "m_resultingState", new GameState { StateID = resultingState },
            "m_commentCharacter", Characters.Sarah, "m_newsBannerMessage", "K_C2c_L3a_Schredder_0", "m_collectFX", Make("Sparkle", location));
        return combinator;
    }

    [Fact]
    public void AnItemDroppedOnItsCombinatorPlaysTheAnimationsGivesTheResultAndChangesTheLocation()
    {
        MenuGameLevel();
        Collect(7);
        GameObject location = Location();
        Combinator combinator = Combinator(location, "Lock", 100, 7, 16, 500);
        Animation anim = Anim(Inactive("Opening", location), "Open");
        Set(combinator, "m_animObjects", new List<GameObject> { anim.gameObject });
        LocationChanger exit = Make("Exit", location).AddComponent<LocationChanger>();
        Set(exit, "m_targetRoom", global::Location.C1b_L2a_EntranceHall_Night);
        Set(combinator, "m_locationChanger", exit);
        location.SetActive(true);

        Tap(100, 100);
        Assert.Equal("A broken shredder … interesting.", m_comment.text);
        Assert.False(anim.gameObject.activeSelf);

        Drag(-200, -325, 100, 100);
        Assert.True(anim.gameObject.activeSelf && anim.isPlaying);
        Assert.True(m_model.ContainsCollectedItem(7));
        Run(0.6f);
        Assert.False(m_model.ContainsCollectedItem(7));
        Assert.True(m_model.StateActive(500));
        Run(1.2f);
        Assert.True(m_model.ContainsCollectedItem(16));
        Assert.Contains("C1b_L2a_EntranceHall_Night", Engine.LoadedLevels);
        Assert.Equal(global::Location.C1b_L2a_EntranceHall_Night, m_model.CurrentLocation);
    }

    [Fact]
    public void ItemsCombineOnAMultiCombinatorWithEachOtherOrFailAndASceneItemIsDraggedOntoItsCombinator()
    {
        MenuGameLevel();
        Collect(4, 5, 7, 20, 21);
        GameObject location = Location();
        Wire(Prop("Stove", location, 100, 100, 80).AddComponent<MultiCombinator>(), "m_combinedWithItemIDs", new List<int> { 20, 21 },
            "m_resultingStates", States(601, 602), "m_setStateOnFinish", new GameState { StateID = 603 });
        Combinator(location, "Hook", 300, 90, 0, 700);
        GameObject rope = Prop("CombDragItem_Rope", location, -100, 100, 40);
        Set(rope.AddComponent<CombDragItem>(), "m_itemID", 90);
        location.SetActive(true);

        Tap(46, -325);
        Tap(100, 100);
        Assert.True(m_model.StateActive(601));
        Assert.False(m_model.ContainsCollectedItem(20));
        Assert.Null(m_controller.ClickedObject);
        Assert.False(m_model.StateActive(603));
        Tap(46, -325);
        Tap(100, 100);
        Assert.True(m_model.StateActive(602) && m_model.StateActive(603));

        Tap(-200, -325);
        Tap(-118, -325);
        Assert.Equal(new[] { 4, 7, 6 }, m_model.CollectedItems);
        Assert.True(m_model.StateActive(6));
        Assert.Equal("Glued doorknob", m_toaster.text);

        Log.Clear();
        Tap(-200, -325);
        Tap(-118, -325);
        Assert.Equal(new[] { 4, 7, 6 }, m_model.CollectedItems);
        Assert.Null(m_controller.ClickedObject);
        Assert.Contains(m_toaster.text, new[] { "Impossible!", "It doesn't work that way!", "I need to use this differently." });
        Assert.Contains(Log, line => line.Contains("Audio/MiscSpokenTexts/English/CombiFail_"));

        Drag(-100, 100, 300, 100);
        Engine.Tick(0.02f);
        Assert.True(rope == null);
        Assert.True(m_model.StateActive(700));
    }

    [Fact]
    public void AHintMarksARandomActiveObjectOfTheCurrentLayerAndRefillsOrThereIsNone()
    {
        MenuGameLevel();
        GameObject hintAnimation = Make("HintAnimation");
        Make("Glow", Make("Sparkle", hintAnimation));
        Set(m_controller, "_hintAnimation", hintAnimation);
        GameObject location = Location();
        GameObject pickup = Pickup(location, 9, 100, 100);
        pickup.AddComponent<HintObject>();
        GameObject hotspot = Prop("Hotspot", location, -100, 100);
        hotspot.layer = 10;
        GameObject popupItem = Inactive("Item", Make("Animation", hotspot));
        Wire(hotspot.AddComponent<PopUpManager>(), "m_popup", Make("Panel", hotspot), "m_item", popupItem);
        hotspot.AddComponent<HideObjectOnState>();
        hotspot.AddComponent<HintObject>();
        GameObject exit = Make("Exit", location);
        Set(exit.AddComponent<LocationChanger>(), "m_targetRoom", global::Location.C1b_L2a_EntranceHall_Night);
        exit.AddComponent<HintObject>();
        location.SetActive(true);
        m_controller.ChangeDifficulty(Difficulty.Easy, true);
        Run(10.1f);
        Assert.Equal(new[] { pickup, hotspot }, m_controller.HintObjects);

        Assert.True(m_controller.ShowHint());
        Transform hint = pickup.transform.Find("HintAnimation(Clone)");
        Assert.Equal(9, hint.GetChild(0).GetChild(0).gameObject.layer);
        Assert.False(m_controller.HintAvailable);
        Run(3.1f);
        Assert.True(hint == null);

        m_model.SetStateActive(9);
        Run(7f);
        Assert.True(m_controller.HintAvailable);
        m_controller.CurrentHintLayer = HintLayer.Popup;
        Assert.True(m_controller.ShowHint());
        Assert.NotNull(popupItem.transform.Find("HintAnimation(Clone)"));

        Run(10.1f);
        m_controller.CurrentHintLayer = HintLayer.Game;
        Assert.False(m_controller.ShowHint());
        Assert.True(m_controller.HintAvailable);
        hotspot.SetActive(false);
        Assert.Equal(new[] { pickup }, m_controller.HintObjects);
    }

    [Fact]
    public void StatesShowAndHideObjectsAndTriggerActionsAnimationsToastersAndComments()
    {
        MenuGameLevel();
        GameObject location = Location();
        GameObject door = Prop("Door", location, 100, 100);
        Wire(door.AddComponent<HideObjectOnState>(), "m_showOnStates", States(800), "m_hideOnStates", States(801));
        GameObject board = Make("Board", location);
        Wire(board.AddComponent<HideObjectOnState>(), "m_hideOnStates", States(801), "m_DeactivateWholeGameObject", true);
        Wire(Make("Comment", location).AddComponent<CommentManager>(), "m_character", Characters.Sarah, "m_commentLocaIdent", "K_C2c_L3a_Schredder_0",
            "m_triggerOnState", new GameState { StateID = 802 }, "m_setStateOnSeen", new GameState { StateID = 803 });
        Wire(Make("News", location).AddComponent<NewsTrigger>(), "m_messageLocaIdent", "Item_9", "m_requiredStates", States(804));
        void Action(GameObject root)
        {
            ActionStateTrigger action = Make("Action", root).AddComponent<ActionStateTrigger>();
            Wire(action, "m_requiredStates", States(805), "m_resultingStates", States(806), "m_dontTriggerIfState", new GameState { StateID = 806 });
            action.m_executedActions.Add(new EventDelegate(m_menu, "OpenInventory"));
        }
        Action(location);
        Animation anim = Anim(Make("Animated", location), "Fall");
        Wire(Make("AnimationTrigger", location).AddComponent<AnimationTrigger>(), "m_requiredStates", States(807),
            "m_resultingState", new GameState { StateID = 808 }, "m_animations", new List<Animation> { anim }, "m_animationClips", new List<string> { "Fall" });
        location.SetActive(true);
        Engine.Tick(0.02f);

        Assert.False(door.GetComponent<BoxCollider>().enabled || door.GetComponent<UISprite>().enabled);
        m_model.SetStateActive(800);
        Engine.Tick(0.02f);
        Assert.True(door.GetComponent<BoxCollider>().enabled && door.GetComponent<UISprite>().enabled);
        m_model.SetStateActive(801);
        Engine.Tick(0.02f);
        Assert.False(door.GetComponent<UISprite>().enabled || board.activeSelf);

        m_model.SetStateActive(802);
        Engine.Tick(0.02f);
        Assert.Equal("A broken shredder … interesting.", m_comment.text);
        Assert.True(m_model.StateActive(803));

        m_model.SetStateActive(804);
        Engine.Tick(0.02f);
        Assert.Equal("Rust remover", m_toaster.text);

        m_model.SetStateActive(805);
        Engine.Tick(0.02f);
        Assert.Equal("Leave", Playing(m_bar));
        Assert.True(m_model.StateActive(806));

        m_model.SetStateActive(807);
        Run(0.1f);
        Assert.True(anim.isPlaying && m_blocker.GetComponent<BoxCollider>().enabled && m_menu.EscapeButtonBlocked);
        Assert.False(m_model.StateActive(808));
        Run(0.5f);
        Assert.True(m_model.StateActive(808));
        Assert.False(m_blocker.GetComponent<BoxCollider>().enabled || m_menu.EscapeButtonBlocked);
        List<Animation> swing = new List<Animation> { Anim(Make("Swinging", location), "Swing") };
        GameObject swingTrigger = MakeScript<AnimationTrigger>("SwingTrigger", location, t => Wire(t, "m_requiredStates", States(809), "m_animations", swing)).gameObject;
        m_model.SetStateActive(809);
        Run(0.1f);
        Assert.True(m_menu.EscapeButtonBlocked);
        swingTrigger.SetActive(false);
        Assert.False(m_blocker.GetComponent<BoxCollider>().enabled || m_menu.EscapeButtonBlocked);

        Animation fallen = null;
        Levels["C1a_L1a_Outside_Night"] = () =>
        {
            GameObject again = Location();
            Action(again);
            fallen = Anim(Make("Animated", again), "Idle", "Fall");
            Wire(Make("AnimationTrigger", again).AddComponent<AnimationTrigger>(), "m_requiredStates", States(807), "m_resultingState", new GameState { StateID = 808 },
                "m_animations", new List<Animation> { fallen }, "m_animationClips", new List<string> { "Fall" }, "m_deactivateAfterAnim", false);
            again.SetActive(true);
        };
        Application.LoadLevelAdditive("C1a_L1a_Outside_Night");
        Engine.Tick(0.02f);
        Assert.Equal("Leave", Playing(m_bar));
        Assert.InRange(fallen["Fall"].normalizedTime, 1f, 1.1f);
    }

    private TutorialTrigger Tutorial(GameObject location, TutorialButtons buttons, int triggerState, int closeState)
    {
        GameObject popup = Make("Tutorial", location);
        Anim(popup, "Enter", "Leave");
        TutorialTrigger tutorial = popup.AddComponent<TutorialTrigger>();
        Wire(tutorial, "m_triggerOnState", new GameState { StateID = triggerState }, "m_closeOnState", new GameState { StateID = closeState },
            "m_setCloseStateOnOK", true, "m_shownButtons", buttons, "m_subFolder", Make("Content", popup), "m_buttonOk", Make("OK", popup),
            "m_buttonNo", Make("No", popup), "m_buttonYes", Make("Yes", popup), "m_locaIdent", "Tutorial_Map",
            "m_tutorialTextLabel", Make("Text", popup).AddComponent<UILabel>(), "m_hintObject", Make("Arrow", popup));
        return tutorial;
    }

    [Fact]
    public void TutorialsOpenOnTheirStateAndCloseOnOkYesOrNoAndAudioSetupsPlayOnTheirStates()
    {
        MenuGameLevel();
        GameObject location = Location();
        TutorialTrigger map = Tutorial(location, TutorialButtons.Ok, 900, 901);
        TutorialTrigger request = Tutorial(location, TutorialButtons.YesNo, 0, 902);
        Wire(location.AddComponent<AudioManager>(), "m_audioSetup", new AudioSetup
        {
            RequiredState = States(0, 910).ToArray(),
            AudioID = new[] { (int)AudioID.sfx_item_obtained, (int)AudioID.sfx_item_combined },
            Loop = new[] { false, true },
            Duration = new[] { 0f, 0f },
            StartDelay = new[] { 0f, 0.5f },
        });
        location.SetActive(true);
        Run(0.1f);

        GameObject content = map.transform.Find("Content").gameObject;
        Assert.False(content.activeSelf);
        Assert.True(map.transform.Find("OK").gameObject.activeSelf && map.transform.Find("Arrow").gameObject.activeSelf);
        Assert.StartsWith("Open the map for an overview", map.GetComponentInChildren<UILabel>().text);
        Assert.True(request.transform.Find("Content").gameObject.activeSelf);
        Assert.False(request.transform.Find("OK").gameObject.activeSelf || request.transform.Find("Arrow").gameObject.activeSelf);

        m_model.SetStateActive(900);
        Engine.Tick(0.02f);
        Assert.True(content.activeSelf);
        Assert.Equal("Enter", Playing(map.GetComponent<Animation>()));
        map.OnOK();
        Assert.True(m_model.StateActive(901));
        Run(0.6f);
        Assert.False(content.activeSelf);

        request.OnYes();
        Assert.True(m_model.StateActive(902) && DIContainer.PlayerPrefs.TutorialOn);
        request.OnNo();
        Engine.Tick(0.02f);
        Assert.False(DIContainer.PlayerPrefs.TutorialOn);
        Assert.False(request.gameObject.activeSelf || map.gameObject.activeSelf);

        Assert.Single(Log, line => line.Contains("Sound 'sfx_item_obtained' played by 'AudioManager'"));
        m_model.SetStateActive(910);
        Run(0.3f);
        Assert.DoesNotContain(Log, line => line.Contains("Loop Sound 'sfx_item_combined' started by 'AudioManager'"));
        Run(0.3f);
        Assert.Contains(Log, line => line.Contains("Loop Sound 'sfx_item_combined' started by 'AudioManager'"));
        location.SetActive(false);
        Assert.Contains(Log, line => line.Contains("LoopedSound 'sfx_item_obtained of type Ambients' stopped by 'AudioManager'"));
    }

    private static void Cursor(ChangeCursorScript script, Cursors cursor)
    {
        typeof(ChangeCursorScript).GetField("m_TargetCursor", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(script, cursor);
    }

    [Fact]
    public void TheCursorFollowsTheHoveredObjectShrinksWhileHoldingAnItemAndGivesWayToTheSystemCursor()
    {
        MenuGameLevel();
        Collect(4);
        GameObject location = Location();
        LocationChanger exit = Prop("Exit", location, 100, 100).AddComponent<LocationChanger>();
        Set(exit, "m_targetRoom", global::Location.C1b_L2a_EntranceHall_Night);
        Cursor(exit, Cursors.Direction_Left);
        Cursor(Prop("Desk", location, -100, 100).AddComponent<ChangeCursorScript>(), Cursors.Inspect);
        location.SetActive(true);

        Mouse(100, 100);
        Assert.Equal("Mouse_Arrow_Direction", m_cursor.spriteName);
        Assert.Equal(180f, m_cursor.transform.eulerAngles.z);
        Mouse(-100, 100);
        Assert.Equal("Mouse_Arrow_Inspect", m_cursor.spriteName);
        Mouse(0, 300);
        Assert.Equal("Mouse_Arrow_Normal", m_cursor.spriteName);
        Assert.False(Screen.showCursor);

        Tap(-200, -325);
        Assert.True(m_smallCursor.enabled);
        Assert.False(m_cursor.enabled);
        Click(1, 0, 300);

        DIContainer.PlayerPrefs.CustomCursor = false;
        Engine.Tick(0.02f);
        Assert.True(Screen.showCursor);
        Assert.False(m_cursor.enabled || m_smallCursor.enabled);

        Tap(100, 100);
        Run(1.1f);
        Assert.Contains("C1b_L2a_EntranceHall_Night", Engine.LoadedLevels);
    }
}
