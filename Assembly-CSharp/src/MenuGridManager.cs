using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Handles the inventory MenuGrid (Add and Remove items and handle drag&drop) 
/// </summary>
public class MenuGridManager : MonoBehaviour
{
  #region Inspector variables

  /// <summary>
  /// Icon Frame for Inventory icons
  /// </summary>
  [SerializeField]
  private GameObject m_inventoryItemPrefab;

  [SerializeField]
  private List<GameObject> m_inventoryItemBackgrounds;

  /// <summary>
  /// Root element of inventory Item Popups
  /// </summary>
  [SerializeField]
  private Transform m_popupContainer;

  /// <summary>
  /// left inventory swipe button
  /// </summary>
  [SerializeField]
  private UIButton m_gridButtonLeft;

  /// <summary>
  /// right inventory swipe button
  /// </summary>
  [SerializeField]
  private UIButton m_gridButtonRight;
  #endregion

  #region Private variables

  /// <summary>
  /// Dictionary of items and their corresponding popups
  /// </summary>
  private Dictionary<int, GameObject> m_popups;

  /// <summary>
  /// Dictionary containing root items as key, and their stack items as value
  /// </summary>
  private Dictionary<int, List<int>> m_stackItems;

  /// <summary>
  /// Gameobject for MenuGrid
  /// </summary>
  [SerializeField]
  private GameObject m_theGrid;

  /// <summary>
  /// List containing the current inventory item objects
  /// </summary>
  private List<GameObject> m_inventoryItems = new List<GameObject>();

  /// <summary>
  /// Gameobject in which the dragging occurs
  /// </summary>
  private GameObject m_dragObject;

  /// <summary>
  /// Layer for clicking and dragging items
  /// </summary>
  private int m_dragObjectLayer;

  /// <summary>
  /// Max number of items displayed in inventory
  /// </summary>
  private int m_maxItemsInInventory = 6;

  /// <summary>
  /// distance between inventory icons
  /// </summary>
  private float m_itemDistance = 82f;

  /// <summary>
  /// New Gameobject to allow to move item to the right layer
  /// </summary>
  private GameObject m_clickedItem;

  /// <summary>
  /// For detecting change of language depending on tasks
  /// </summary>
  private bool m_newLoca = false;

  /// <summary>
  /// Has the Cursor hovered the Moveinventory function yet
  /// </summary>
  bool m_hovering = false;

  /// <summary>
  /// holds reference to the last clicked moveinventory gameobject
  /// </summary>
  private GameObject m_menuAutoButton;
  #endregion

  private MONController m_controller;
  #region MonoBehaviour methods

  /// <summary>
  /// Initialization of MenuGrid
  /// </summary>
  public void Awake()
  {
    m_controller = MONController.Instance;
    // Must run before RefillInventory, which reads m_stackItems.
    InitStackItems();
    InitPopups();

    // Each subscription is removed in OnDestroy. Keep both lists paired so the service never calls
    // a destroyed component.
    DIContainer.MultitouchGestureService.OnStartDrag += OnStartDrag;
    DIContainer.MultitouchGestureService.OnDrag += OnDrag;
    DIContainer.MultitouchGestureService.OnStopDrag += OnStopDrag;
    DIContainer.MultitouchGestureService.OnTapBegin += OnTapStart;
    DIContainer.MultitouchGestureService.OnTap += OnTap;
    DIContainer.MultitouchGestureService.OnRightClick += OnRightClick;

    RefillInventory();
    Reposition();

    if ( m_controller != null )
    {
      // Also removed in OnDestroy.
      m_controller.Model.OnItemContentChange += OnItemContentChange;
    }
  }

  /// <summary>
  /// Update called once per frame
  /// </summary>
  void Update()
  {
    // update item that follows mouse if item is currently in inventory drag mode, but not currently dragging
    Vector3 worldCursorPosition;
    // A held item follows the cursor every frame and keeps its own z.
    if ( m_controller.ClickedObject != null && DIContainer.RayCaster.GetWorldPositionAtMouse( out worldCursorPosition ) )
    {
      worldCursorPosition.z = m_controller.ClickedObject.transform.position.z;

      // offset the item while in inventory drag mode so that it doesnt cover the inventory while dragging it around
      worldCursorPosition.x += 32f;
      // Offset 32 units right and down so the held item does not hide the bar.
      worldCursorPosition.y -= 32f;

      m_controller.ClickedObject.transform.position = worldCursorPosition;
    }

    // currently re-assigning drag object 
    if ( m_clickedItem != null )
    {
      // A tapped item is handed to the controller here, one frame after the tap. OnTap ignores
      // taps while the handover is pending.
      m_controller.ClickedObject = m_clickedItem;
      m_clickedItem = null;
    }

    // do nothing if grid is not active
    if ( !m_theGrid.activeInHierarchy ) return;

    // visual refresh of gui if scene loca has changed
    if ( m_newLoca )
    {
      // OnLocalize only sets the flag. The rebuild runs here and only while the grid is active, so
      // a language change made while it is hidden applies once it shows again.
      m_newLoca = false;
      RefillInventory();
    }

    // move inventory to autobutton position
    if ( m_controller != null && m_inventoryItemPrefab != null )
    {
      // Auto-scroll only runs while dragging with the left button held. Clearing m_hovering ends
      // the MoveInventory loop.
      if ( m_controller.InventoryDragObject != null && Input.GetMouseButton(0) )
      {
        AutoMoveInventory();
      }
      else
      {
        m_hovering = false;
      }
    }
  }
  #endregion

  #region Callback methods

  /// <summary>
  /// Callback for item content change
  /// <param name="removedItem">Removed id.</param>
  /// <param name="addedItem">Added id.</param>
  /// </summary>
  private void OnItemContentChange( int removedItem, int addedItem )
  {
    // Adding an item beyond six moves the window to the end. For example, 9 collected items give
    // offset 3. CollectedItemCount also counts skipped and stacked ids, and Reposition shifts back
    // if that leaves empty slots.
    if ( addedItem != 0 && m_controller.Model.CollectedItemCount() > m_maxItemsInInventory )
    {
      m_controller.Model.CurrentInventoryOffset = m_controller.Model.CollectedItemCount() - m_maxItemsInInventory;
    }
    RefillInventory();
  }
  #endregion

  #region Initialization

  /// <summary>
  /// Initializes popups and adds them into dictionary
  /// </summary>
  private void InitPopups()
  {
    m_popups = new Dictionary<int, GameObject>();
    foreach ( Transform child in m_popupContainer )
    {
      // Children must be named "<prefix>_<id>", e.g. "Name_2005" gives 2005. A missing underscore
      // or non-numeric id throws, and a duplicate id makes Dictionary.Add throw.
      int itemId = int.Parse( child.gameObject.name.Split( new char[] { '_' } )[1] );

      m_popups.Add( itemId, child.gameObject );
    }
  }

  /// <summary>
  /// Initializes the StackItems
  /// </summary>
  private void InitStackItems()
  {
    if ( m_controller != null )
    {
      m_stackItems = m_controller.GetStackItems();
    }
  }
  #endregion

  #region Inventory content

  /// <summary>
  /// resfresh inventory contents, called on new item picked up
  /// </summary>
  public void RefillInventory()
  {
    // While the grid is inactive, the existing items are left untouched.
    if ( m_controller == null || !m_theGrid.activeInHierarchy )
    {
      return;
    }

    // Per rebuild, maps each stack root to its single slot and to how many of its members were
    // seen.
    Dictionary<int, GameObject> foundStackItems = new Dictionary<int, GameObject>();
    Dictionary<int, int> foundStackItemCounter = new Dictionary<int, int>();
    ClearInventory();

    foreach ( int itemID in m_controller.Model.CollectedItems )
    {
      // Ids 1000 to 2000 inclusive are skipped.
      if ( itemID >= 1000 && itemID <= 2000 )
      {
        //Don't add Stagedummy Items to inventory
        continue;
      }

      if ( itemID == 51 )
      {
        // skip over the pencil top item, they are handled with the pencil ones and should not be their own inventory item
        continue;
      }

      int rootID = 0;
      // Stack members other than the root get no slot of their own; they update the root's icon
      // and "n/total" text. A member listed before its root in CollectedItems is not counted.
      if ( IsStackItem( itemID, out rootID ) && !foundStackItems.ContainsKey( itemID ) && itemID != rootID )
      {
        if ( foundStackItems.ContainsKey( rootID ) )
        {
          InventoryItemManager foundObject = foundStackItems[rootID].GetComponent<InventoryItemManager>();
          foundStackItemCounter[rootID]++;
          // The icon is stack member counter-1. With the root plus one member, counter 2 picks
          // index 1 and the text reads "n 2/3" for a three-entry stack.
          string icon = "Item_" + m_stackItems[rootID][foundStackItemCounter[rootID] - 1];
          foundObject.IconMain.spriteName = icon;
          foundObject.LocaText = MeldeTroLib.Text.LocaHelper.Tr( "Item_" + rootID, ".Item_" + rootID ) +
                                 " " + foundStackItemCounter[rootID] +
                                 "/" + m_stackItems[rootID].Count;
        }
      }
      else
      {

        // Spawned far away, then parented and deactivated. Reposition sets its real local
        // position.
        GameObject newInventoryItem = Instantiate( m_inventoryItemPrefab, new Vector3( 2000, 2000, 2000 ), Quaternion.identity ) as GameObject;

        // OnStartDrag and OnTap recognize inventory items by this tag.
        newInventoryItem.tag = "InventoryItem";

        InventoryItemManager itemRoot = newInventoryItem.GetComponent<InventoryItemManager>();
        itemRoot.ItemID = itemID;
        string icon = "Item_" + itemID;
        // Item 2003 shows item 51's icon once 51 is collected. Item 51 itself is skipped above.
        if ( itemID == 2003 && m_controller.Model.ContainsCollectedItem( 51 ) )
        {
          itemRoot.IconMain.spriteName = "Item_51";
        }
        else
        {
          itemRoot.IconMain.spriteName = icon;
        }
        // OnTap parses the id back from this name with Split('_')[1], so the "Item_<id>" form must
        // stay.
        newInventoryItem.name = icon;

        if ( m_stackItems.ContainsKey( itemID ) )
        {
          foundStackItems.Add( itemID, newInventoryItem );
          foundStackItemCounter.Add( itemID, 1 );
          itemRoot.LocaText = MeldeTroLib.Text.LocaHelper.Tr( icon, "." + icon ) +
                          " " + foundStackItemCounter[itemID] +
                          "/" + m_stackItems[itemID].Count;
        }
        else
        {
          itemRoot.LocaText = MeldeTroLib.Text.LocaHelper.Tr( icon, "." + icon );
        }
        RefreshItemIcons( newInventoryItem, true );

        // attach instantiation to inventory and deactivate
        newInventoryItem.transform.parent = m_theGrid.transform;
        newInventoryItem.SetActive( false );

        // add new item to inventory item list
        m_inventoryItems.Add( newInventoryItem );
      }
    }
    // reorganize the inventory
    Reposition();
  }

  /// <summary>
  /// Safe localization swap event
  /// </summary>
  void OnLocalize()
  {
    m_newLoca = true;
  }

  /// <summary>
  /// Determines whether itemID associated with a inventory item is a stack item or not.
  /// <param name="itemID">Item ID.</param>
  /// </summary>
  private bool IsStackItem( int itemID, out int rootID )
  {
    // The first stack whose list contains the id wins. A root found in its own list returns
    // itself, which the caller excludes with itemID != rootID.
    foreach ( int root in m_stackItems.Keys )
    {
      if ( m_stackItems[root].Contains( itemID ) )
      {
        rootID = root;
        return true;
      }
    }
    rootID = 0;
    return false;
  }
  #endregion

  #region Public methods

  /// <summary>
  /// Reposition inventory icons based on the grid position in GameGrid
  /// </summary>
  private void Reposition()
  {
    if ( !m_theGrid.activeInHierarchy )
    {
      return;
    }
    // shift back if the offset leaves empty slots at the end
    if ( m_controller.Model.CurrentInventoryOffset > 0 && m_inventoryItems.Count - m_controller.Model.CurrentInventoryOffset < m_maxItemsInInventory )
    {
      // ShowPreviousItems lowers the offset and calls Reposition again, repeating until six slots
      // are filled or the offset is 0. For example, 7 items at offset 3 go to offset 1.
      ShowPreviousItems( false );
      return;

    }
    // reposition icons
    for ( int index = 0; index < m_inventoryItems.Count; index++ )
    {
      // x = (index - offset) * 82. For example, offset 2 and index 5 give 246. Items left of the
      // window get negative x.
      m_inventoryItems[index].transform.localPosition = new Vector3( ( index - m_controller.Model.CurrentInventoryOffset ) * m_itemDistance, 0, 0 );

      if ( index < m_controller.Model.CurrentInventoryOffset || index >= m_controller.Model.CurrentInventoryOffset + m_maxItemsInInventory )
      {

        // Items outside the window are hidden, except one being dragged or held, so it stays
        // visible while it follows the cursor.
        if ( m_controller != null &&
             m_inventoryItems[index] != m_controller.InventoryDragObject &&
             m_controller.ClickedObject != m_inventoryItems[index] )
        {
          m_inventoryItems[index].SetActive( false );
        }
      }
      else
      {
        m_inventoryItems[index].SetActive( true );
      }

    }

    // activate/deactive item move buttons
    if ( m_controller == null )
    {
      return;
    }
    if ( m_controller.Model.CurrentInventoryOffset > 0 )
    {
      m_gridButtonLeft.GetComponent<BoxCollider>().enabled = true;
      m_gridButtonLeft.enabled = true;
      m_gridButtonLeft.normalSprite = "Button_Arrow";
    }
    else
    {
      m_gridButtonLeft.enabled = false;
      m_gridButtonLeft.GetComponentInChildren<UISprite>().spriteName = m_gridButtonLeft.disabledSprite;
      m_gridButtonLeft.GetComponent<BoxCollider>().enabled = false;
    }
    // Right arrow only when items lie past the window. For example, 8 items at offset 2 leave 6,
    // so it is disabled.
    if ( m_inventoryItems.Count > m_maxItemsInInventory && m_inventoryItems.Count - m_controller.Model.CurrentInventoryOffset > m_maxItemsInInventory )
    {
      //There is an item to the right
      m_gridButtonRight.GetComponent<BoxCollider>().enabled = true;
      m_gridButtonRight.enabled = true;
      m_gridButtonRight.normalSprite = "Button_Arrow";
    }
    else
    {
      m_gridButtonRight.enabled = false;
      m_gridButtonRight.GetComponentInChildren<UISprite>().spriteName = m_gridButtonRight.disabledSprite;
      m_gridButtonRight.GetComponent<BoxCollider>().enabled = false;
    }
  }

  /// <summary>
  /// Clears the content of the inventory to allow for refill
  /// </summary>
  private void ClearInventory()
  {
    if ( !m_theGrid.activeInHierarchy )
    {
      return;
    }
    foreach ( GameObject item in m_inventoryItems )
    {
      // Destroy takes effect at the end of the frame, so deactivating first keeps the item from
      // being seen or hit until then.
      item.SetActive( false );
      Destroy( item );
    }
    m_inventoryItems.Clear();
  }

  /// <summary>
  /// Shows items right of current selection and adjusts current item index
  /// </summary>
  public void NextItems()
  {
    ShowNextItems( true );
  }

  /// <summary>
  /// Shows items right of current selection and adjusts current item index
  /// </summary>
  private void ShowNextItems( bool playSound )
  {
    if ( !m_theGrid.activeInHierarchy )
    {
      return;
    }
    if ( m_controller != null )
    {
      // The offset never exceeds count minus six.
      if ( m_inventoryItems.Count > m_maxItemsInInventory && m_controller.Model.CurrentInventoryOffset < ( m_inventoryItems.Count - m_maxItemsInInventory ) )
      {
        if ( playSound )
        {
          DIContainer.AudioManager.PlaySound( AudioID.sfx_ui_button_clicked, "MenuGridManager" );
        }
        m_controller.Model.CurrentInventoryOffset++;
        Reposition();
      }
    }
  }

  /// <summary>
  /// Shows items to the left of the current selection and changes current item index
  /// </summary>
  public void PreviousItems()
  {
    ShowPreviousItems( true );
  }

  /// <summary>
  /// Shows items to the left of the current selection and changes current item index
  /// </summary>
  private void ShowPreviousItems( bool playSound )
  {
    if ( !m_theGrid.activeInHierarchy )
    {
      return;
    }
    if ( m_controller != null )
    {
      if ( m_controller.Model.CurrentInventoryOffset > 0 )
      {
        if ( playSound )
        {
          DIContainer.AudioManager.PlaySound( AudioID.sfx_ui_button_clicked, "MenuGridManager" );
        }
        m_controller.Model.CurrentInventoryOffset--;
        Reposition();
      }
    }
  }

  /// <summary>
  /// Callback for when an item on the inventory bar is released after drag
  /// </summary>
  private void OnStopDrag( Vector2 startPos, Vector2 endPos, float duration )
  {
    // if moving an Item
    if ( m_dragObject != null )
    {
      // add collider after drag
      m_dragObject.GetComponent<BoxCollider>().enabled = true;
      // Restores the layer saved in OnStartDrag.
      m_dragObject.layer = m_dragObjectLayer;
      // A CombDragItem resets itself. A plain inventory item snaps back through Reposition.
      if ( m_dragObject.GetComponent<CombDragItem>() != null )
      {
        m_dragObject.GetComponent<CombDragItem>().Reset();
      }
      else
      {
        Reposition();
      }
      RefreshItemIcons( m_dragObject, true );
      m_dragObject = null;
    }
  }

  /// <summary>
  /// Callback for when an item on the inventory bar is dragged and holded
  /// <param name="newPos">The Position of the cursor during the drag action.</param>
  /// <param name="delta">How much the cursor moved during the last update frame</param>
  /// </summary>
  private void OnDrag( Vector2 newPos, Vector2 delta )
  {
    // if moving an item is currently in progress
    if ( m_dragObject != null )
    {
      // The ray origin serves as the world point. The item's own z is kept.
      Vector3 mousPos = Camera.main.ScreenPointToRay( Input.mousePosition ).origin;

      m_dragObject.transform.position = new Vector3( mousPos.x, mousPos.y, m_dragObject.transform.position.z );
    }
  }

  /// <summary>
  /// Callback for when an item on the inventory bar is clicked for a longer period of time
  /// <param name="startPos">Position of the cursor when the drag started</param>
  /// </summary>
  private void OnStartDrag( Vector2 startPos )
  {
    // returns the picked inventory item
    if ( DIContainer.RayCaster.GetGameObjectAtMouse( out m_dragObject ) )
    {
      // checks if item is an inventory element or an DraggObject of stackable items
      if ( m_dragObject.tag != "InventoryItem" && m_dragObject.GetComponent<CombDragItem>() == null )
      {
        // Clearing the field makes OnDrag and OnStopDrag ignore this drag.
        m_dragObject = null;
        return;
      }

      RefreshItemIcons( m_dragObject, false );


      // With its collider off, cursor raycasts reach what lies beneath the dragged item. Both the
      // collider and layer are restored in OnStopDrag.
      m_dragObject.GetComponent<BoxCollider>().enabled = false;
      m_dragObjectLayer = m_dragObject.layer;
      m_dragObject.layer = (int)Layers.CombinationDragItem;
      // OnTap ignores taps while this is set. OnTapStart clears it at the next tap.
      m_controller.InventoryDragObject = m_dragObject;
    }
  }

  /// <summary>
  /// Show or hide material icons for item
  /// <param name="item">Item.</param>
  /// <param name="showValue">If set to <c>true</c> show value.</param>
  /// </summary>
  private void RefreshItemIcons( GameObject item, bool showValue )
  {
    InventoryItemManager inventoryItem = item.GetComponent<InventoryItemManager>();
    if ( inventoryItem == null )
    {
      return;
    }

    if ( showValue )
    {
      // With true, the plus icon appears only for combinable items and the magnifier only for ids
      // above 2000. With false, both are hidden.
      if ( m_controller.Model.IsCombinable( inventoryItem.ItemID ) )
      {
        inventoryItem.ShowPlus( showValue );
      }
      if ( inventoryItem.ItemID > 2000 )
      {
        inventoryItem.ShowMagnifier( showValue );
      }

    }
    else
    {
      inventoryItem.ShowPlus( showValue && ( inventoryItem.ItemID != 2003 ) );
      inventoryItem.ShowMagnifier( showValue );
    }
  }

  /// <summary>
  /// Callback to reset the inventory drag object
  /// <param name="position">Position.</param>
  /// </summary>
  private void OnTapStart( Vector2 position )
  {
    if ( m_controller != null )
    {
      m_controller.InventoryDragObject = null;
    }
  }

  /// <summary>
  /// Callback for inventory Item tapped Event, has 3 cases:
  ///     1. object gets stored for combination / following cursor 
  ///         2. no objects is currently in combination, but an uncombinable item was tapped (e.g. key, dopsie), no action
  ///         3. something is being followed, and a combinable item is tapped to determine combination
  /// </summary>
  private void OnTap( Vector2 position )
  {
    // Taps are ignored during a drag or while a tapped item awaits handover in Update.
    if ( m_controller == null || m_controller.InventoryDragObject != null || m_clickedItem != null )
    {
      return;
    }

    GameObject target;
    if ( DIContainer.RayCaster.GetGameObjectAtMouse( out target ) )
    {
      string locaIdent = string.Empty;
      bool gameObjectIsInventoryItem = ( target.tag == "InventoryItem" );
      PickupItem pickupScript = target.GetComponent<PickupItem>();

      // Tapping a pickup with a nonzero id shows its name, except while CurrentlyTeemingPicture is
      // true.
      if( pickupScript != null && pickupScript.ItemID != 0 && !m_controller.CurrentlyTeemingPicture() )
      {
        locaIdent = "Item_" + pickupScript.ItemID;
      }
      if( locaIdent != string.Empty )
      {
        m_controller.GameMenuScript.ShowToasterMessage( locaIdent );
      }

      if ( gameObjectIsInventoryItem || ( target.GetComponent<CombDragItem>() != null ) )
      {
        // CombDragItem targets get id 0, so they are picked up as held items when nothing is held.
        int tappedItemId = gameObjectIsInventoryItem ? int.Parse( target.name.Split( new char[] { '_' } )[1] ) : 0;
        // 1. object gets stored for combination / following cursor 
        if ( tappedItemId <= 2000 && m_controller.ClickedObject == null )
        {
          Debug.Log( "Set m_clickedItem to : " + target.name );
          // Handed to the controller in the next Update, not here.
          m_clickedItem = target;
          RefreshItemIcons( m_clickedItem, false );
          m_clickedItem.GetComponent<BoxCollider>().enabled = false;
          m_dragObjectLayer = m_clickedItem.layer;
          m_clickedItem.layer = (int)Layers.CombinationDragItem;
        }
        // item is an document holder (page 1-3)
        else if ( tappedItemId > 2000 )
        {
          // Ids above 2000 without a registered popup do nothing.
          ShowPopup( tappedItemId );
        }
      }
    }
  }

  /// <summary>
  /// Called on right click, resets the held item in the inventory
  /// </summary>
  private void OnRightClick()
  {
    // A right-click with nothing held does nothing.
    if ( m_controller.ClickedObject != null )
    {
      if ( m_controller.ClickedObject.GetComponent<CombDragItem>() != null )
      {
        m_controller.ClickedObject.GetComponent<CombDragItem>().Reset();
      }
      else
      {
        RefreshItemIcons( m_controller.ClickedObject, true );
        m_controller.ClickedObject.GetComponent<BoxCollider>().enabled = true;
        // m_dragObjectLayer is written by both OnTap and OnStartDrag, so this restores whichever
        // ran last.
        m_controller.ClickedObject.layer = m_dragObjectLayer;
      }

      // reset the held item
      m_controller.ClickedObject = null;
      Reposition();
    }
  }

  public void ResetCursor()
  {
    OnRightClick();
  }

  /// <summary>
  /// Show Popup with passed itemName
  /// </summary>
  /// <param name="itemID">The item of the popup</param>
  private void ShowPopup( int itemID )
  {
    GameObject foundPopup;
    if ( m_popups.TryGetValue( itemID, out foundPopup ) )
    {
      DIContainer.AudioManager.PlaySound( AudioID.sfx_paper01, "MenuGridManager" );
      foundPopup.GetComponent<PopUpManager>().ShowPopup();
    }
  }
  #endregion

  #region Multitouchservice unregister

  /// <summary>
  /// Called when object is destroyed, unregister from callbacks
  /// </summary>
  public void OnDestroy()
  {
    DIContainer.MultitouchGestureService.OnStartDrag -= OnStartDrag;
    DIContainer.MultitouchGestureService.OnDrag -= OnDrag;
    DIContainer.MultitouchGestureService.OnStopDrag -= OnStopDrag;
    DIContainer.MultitouchGestureService.OnTapBegin -= OnTapStart;
    DIContainer.MultitouchGestureService.OnTap -= OnTap;
    DIContainer.MultitouchGestureService.OnRightClick -= OnRightClick;

    if ( m_controller != null )
    {
      m_controller.Model.OnItemContentChange -= OnItemContentChange;
    }
  }
  #endregion

  #region Automatic cursorinventory movement

  /// <summary>
  /// On hover check if collider is an right or left invinventory button
  /// </summary>
  public void AutoMoveInventory()
  {
    // Auto movement of inventory
    if ( DIContainer.RayCaster.GetGameObjectAtMouse( out m_menuAutoButton ) )
    {
      // Starts MoveInventory once per hover. The coroutine stops when m_hovering turns false.
      if ( m_menuAutoButton.tag == "InvAutoButton" && !m_hovering )
      {
        m_hovering = true;
        StartCoroutine( MoveInventory() );
      }
      else if ( m_menuAutoButton.tag != "InvAutoButton" && m_hovering )
      {
        m_hovering = false;
      }
    }
    else
    {
      m_hovering = false;
    }
  }

  private IEnumerator MoveInventory()
  {
    // inventory scrollspeed
    float intervall = 0.3f;
    float timer = 0f;

    while ( m_hovering )
    {
      timer += Time.deltaTime;
      // One step per 0.3 s, about three per second. Subtracting the interval keeps the remainder,
      // and a long frame still makes only one step.
      if ( timer > intervall )
      {
        // The direction comes from the button name, and m_menuAutoButton is replaced by each
        // AutoMoveInventory raycast.
        if ( m_menuAutoButton.name.Contains( "Right" ) )
        {
          // move inventory to the left (next item)
          ShowNextItems( true );
        }
        else if ( m_menuAutoButton.name.Contains( "Left" ) )
        {
          // move inventory to the right (previous items)
          ShowPreviousItems( true );
        }
        timer -= intervall;
      }
      yield return null;
    }
  }
  #endregion
}
