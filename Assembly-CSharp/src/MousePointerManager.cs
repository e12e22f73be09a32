/*
 * Draws a sprite cursor that follows the mouse in place of the system pointer when the
 * custom-cursor preference is on, and drives hover feedback and click actions in the scene. Each
 * frame Update casts a ray from the main camera through the mouse position and picks a cursor
 * style from the hovered object's ChangeCursorScript or PopUpManager. It shows a tooltip over
 * inventory items and chooses the full, small or hidden cursor from the controller's current tool
 * and clicked object. On a left-button release over an object it either changes location or shows
 * a combination comment and asks the controller to combine items. m_lastHovered carries the hover
 * target between frames, so the cursor lookup runs only when the target changes.
 */
using UnityEngine;

public class MousePointerManager : MonoBehaviour {

    /// <summary>
    /// Object hit by the previous frame's raycast, or null when the ray hit nothing; comparing
    /// against it is what detects a new hover.
    /// </summary>
    private GameObject m_lastHovered;
    private MONController m_controller;

    #region arrow objects

    [SerializeField]
    private UISprite m_Cursor;

    [SerializeField]
    private UISprite m_smallCursor;

    #endregion

    [SerializeField]
    private GameObject m_tooltip;

    [SerializeField]
    private UILabel m_tooltipLabel;

    [SerializeField]
    private UISprite m_tooltipBackground;

    /// <summary>
    /// Cursor style last applied through ManageMouseIcon; the sprite and rotation are only rebuilt
    /// when the chosen style differs from this value.
    /// </summary>
    private Cursors m_currentCursor;

    /// <summary>
    /// Vertical shift added to both cursor positions every frame; it is set by UpdateArrow, and
    /// every case in ManageMouseIcon passes 0.
    /// </summary>
    private float m_yOffset;

    public void Awake() {
        m_controller = MONController.Instance;
        UpdateCursorActivation();
    }

    public void Update() {

        // Runs every frame, so toggling the custom-cursor preference at runtime switches between
        // the system pointer and the sprite immediately.
        UpdateCursorActivation();

        //default cursor
        Cursors nextCursor = Cursors.Normal;

        RaycastHit rayHit;
        Ray rayToClick = Camera.main.ScreenPointToRay(Input.mousePosition);
        // Moves the sprite right by a fifth of its width and down by a third of its height so the
        // arrow lines up with the pointer, at a fixed z of -900. Example: a 50x60 cursor at ray
        // origin (100, 200) is placed at (110, 180).
        m_Cursor.transform.position = new Vector3(
            rayToClick.origin.x + m_Cursor.width / 5,
            rayToClick.origin.y - m_Cursor.height / 3 + m_yOffset,
            -900);
        m_smallCursor.transform.position = new Vector3(
            rayToClick.origin.x + m_smallCursor.width / 5,
            rayToClick.origin.y - m_smallCursor.height / 3 + m_yOffset,
            -900);
        if (Physics.Raycast(rayToClick, out rayHit)) {
            //new hover event?
            if (rayHit.collider.gameObject != m_lastHovered) {
                m_lastHovered = rayHit.collider.gameObject;
 
                //query cursor from hovered item
                if (m_lastHovered.GetComponent<ChangeCursorScript>() != null) {
                    nextCursor = m_lastHovered.GetComponent<ChangeCursorScript>().TargetCursor;
                } else if (m_lastHovered.GetComponent<PopUpManager>() != null) {
                    nextCursor = m_lastHovered.GetComponent<PopUpManager>().TargetCursor;
                } else {
                    nextCursor = Cursors.Normal;
                }
                // The tooltip is only shown for objects tagged InventoryItem, and SetTooltipActive
                // then reads an InventoryItemManager from that object.
                SetTooltipActive(m_lastHovered.tag == "InventoryItem");
            } else {
                //"reset" cursor as same item is still hovered over
                nextCursor = m_currentCursor;
            }

        } else {
            // When no collider is hit, the tooltip is hidden and the hover target cleared, so the
            // next hit counts as a new hover even if it is the same object.
            SetTooltipActive(false);
            m_lastHovered = null;
        }
        if (m_tooltip.activeSelf) {
            // Keeps the background 10 units wider than the label and moves the tooltip to the
            // cursor sprite's position.
            m_tooltipBackground.width = m_tooltipLabel.width + 10;
            m_tooltip.transform.position = m_Cursor.transform.position;
        }
        if (DIContainer.PlayerPrefs.CustomCursor) {
            // The arrow is replaced in two cases: the camera or UV tool is active over anything
            // except a CancelDeviceButton, or an object is clicked. The small cursor is shown
            // while something is clicked; otherwise no cursor is shown. In all other cases the
            // full arrow is shown and updated.
            if (m_controller != null && (((m_controller.CurrentTool == TabletTool.Camera || m_controller.CurrentTool == TabletTool.UV) && (m_lastHovered != null && m_lastHovered.tag != "CancelDeviceButton")) || m_controller.ClickedObject != null)) {
                if (m_controller.ClickedObject != null) {
                    EnableSmallCursor();
                } else {
                    DisableCursor();
                }
             } else {
                EnableCursor();
                // m_currentCursor only changes in this branch, so the style is re-evaluated once
                // the full arrow is shown again.
                if (nextCursor != m_currentCursor) {
                    //new cursor for new hover item?
                    m_currentCursor = nextCursor;
                    ManageMouseIcon(m_currentCursor);
                }
            }
        }

        //pretty ugly but handles combining items for device use
        if (Input.GetMouseButtonUp(0) && m_lastHovered != null && !DIContainer.TransitionManager.IsFading() && m_controller != null) {
            LocationChanger changeLocation = m_lastHovered.GetComponent<LocationChanger>();
            // A LocationChanger on the target takes priority over any item combination.
            if (changeLocation != null) {
                m_controller.ChangeLocation(changeLocation.TargetRoom, false, changeLocation.FootSteps);
            } else {
                //toaster message if no inventorytings are moved
                if (m_controller.InventoryDragObject == null && m_controller.ClickedObject == null) {
                    Combinator combinator = m_lastHovered.GetComponent<Combinator>();
                    MultiCombinator multiCombinator = m_lastHovered.GetComponent<MultiCombinator>();
                    if (combinator != null) {
                        m_controller.GameMenuScript.ShowComment(combinator.NewsBannerMessage, combinator.CommentCharacter, 0, combinator.CommentDuration);
                    } else if (multiCombinator != null) {
                        m_controller.GameMenuScript.ShowComment(multiCombinator.NewsBannerMessage, multiCombinator.CommentCharacter, 0, multiCombinator.CommentDuration);
                    }
                }

                m_controller.CombineItems(m_lastHovered);
            }
        }
    }

    /// <summary>
    /// Passing true requires m_lastHovered to carry an InventoryItemManager; the label text is
    /// filled in before the tooltip becomes visible.
    /// </summary>
    private void SetTooltipActive(bool value) {
        if (value) {
            m_tooltipLabel.text = m_lastHovered.GetComponent<InventoryItemManager>().LocaText;
        }
        m_tooltip.SetActive(value);
    }

    /// <summary>
    /// With the preference on, the system pointer is hidden and the full sprite enabled; with it
    /// off, the pointer is shown and both sprites disabled. Screen.showCursor is only written when
    /// it differs from the wanted value.
    /// </summary>
    private void UpdateCursorActivation() {
        if (DIContainer.PlayerPrefs.CustomCursor) {
            if (Screen.showCursor) {
                Screen.showCursor = false;
            }
            EnableCursor();
        } else {
            if (!Screen.showCursor) {
                Screen.showCursor = true;
            }
            DisableCursor();
        }
    }

    /// <summary>
    /// Maps each style to a sprite name and a rotation in degrees; the four directions share one
    /// sprite, with Right at 0, Up at 90, Left at 180 and Down at 270. A style without a case logs
    /// an error and leaves the cursor unchanged.
    /// </summary>
    private void ManageMouseIcon(Cursors cursors) {
        switch (cursors) {
            case Cursors.Normal:    
                UpdateArrow("Mouse_Arrow_Normal", 0, 0);
                break;
            case Cursors.Direction_Up:    
                UpdateArrow("Mouse_Arrow_Direction",90, 0);
                break;
            case Cursors.Direction_Down:    
                UpdateArrow("Mouse_Arrow_Direction",270, 0);
                break;
            case Cursors.Direction_Left:    
                UpdateArrow("Mouse_Arrow_Direction",180, 0);
                break;
            case Cursors.Direction_Right:    
                UpdateArrow("Mouse_Arrow_Direction",0, 0);
                break;
            case Cursors.Inspect:    
                UpdateArrow("Mouse_Arrow_Inspect", 0, 0);
                break;
            case Cursors.Pickup:    
                UpdateArrow("Mouse_Arrow_Pickup", 0, 0);
                break;
            default:
                Debug.LogError("case not implemented in MousePointerManager!");
                break;
        }
    }

    /// <summary>
    /// Rotation is reset before rotating, so angles do not add up over calls; the turn is made
    /// about this manager's forward axis, not the cursor's.
    /// </summary>
    private void UpdateArrow(string iconName, int rotation, float yOffset) {
        m_yOffset = yOffset;
            m_Cursor.spriteName = iconName;
            m_Cursor.transform.rotation = Quaternion.identity;
            m_Cursor.transform.Rotate(transform.forward, rotation);
    }

    /// <summary>
    /// These three helpers each leave at most one of the two cursor sprites enabled.
    /// </summary>
    private void DisableCursor() {
        m_Cursor.enabled = false;
        m_smallCursor.enabled = false;
    }

    private void EnableCursor() {
        m_smallCursor.enabled = false;
        m_Cursor.enabled = true;
    }

    private void EnableSmallCursor() {
        m_Cursor.enabled = false;
        m_smallCursor.enabled = true;
    }
}
