using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Handles the In-Game menu, all visible buttons and ui elements
/// </summary>
public class MenuGame : MonoBehaviour
{
  #region Inspector variables

  [SerializeField]
  private Animation m_inventoryAnimation;

  [SerializeField]
  private GameObject m_inventoryItems;

  [SerializeField]
  private UIGrid m_inventoryGrid;

  [SerializeField]
  private MenuGridManager m_inventoryGridManager;

  [SerializeField]
  private GameObject m_inventoryObjects;

  [SerializeField]
  private GameObject m_objectsButton;

  [SerializeField]
  private GameObject m_contentFolder;

  [SerializeField]
  private GameObject m_minigameUI;

  [SerializeField]
  private UILabel m_minigameQuestLabel;

  [SerializeField]
  private GameObject m_headerToaster;

  [SerializeField]
  private UILabel m_toasterLabel;

  [SerializeField]
  private GameObject m_headerComment;

  [SerializeField]
  private UISprite m_commentCharacterSprite;

  [SerializeField]
  private UILabel m_commentTextLabel;

  [SerializeField]
  private UISprite m_HintTimerFill;

  [SerializeField]
  private GameObject m_hintRootElement;

  [SerializeField]
  private GameObject m_tablet;

  [SerializeField]
  private GameObject m_map;

  [SerializeField]
  private GameObject m_mapButton;

  [SerializeField]
  public Collider m_DialogInputblocker;

  [SerializeField]
  private GameObject m_Footer;

    /// <summary>
    /// The index for the currently shown toaster. 
    /// Used to prevent two toaster message appearing simultaneously
    /// </summary>
    private int m_toasterIndex = 0;

    /// <summary>
    /// The index for the currently shown character comment. 
    /// Used to prevent two character comments appearing simultaneously.
    /// </summary>
    private int m_commentIndex = 0;

  /// <summary>
  /// Visibilty toggle of inventory bar
  /// </summary>
  private bool m_inventoryOpen = true;

    /// <summary>
    /// The m back button gameObject
    /// </summary>
    [SerializeField]
    GameObject m_mgBackButton;

    /// <summary>
    /// m back button function
    /// </summary>
    SimpleMethod m_mgBackMethod;

    /// <summary>
    /// The m skip button gameObject
    /// </summary>
    [SerializeField]
    GameObject m_mgSkipButton;

    /// <summary>
    /// m skip button function
    /// </summary>
    SimpleMethod m_mgSkipMethod;

    /// <summary>
    /// The m inventory ui manager.
    /// </summary>
    [SerializeField]
    MenuInventoryUIManager m_inventoryUIManager;

    public MenuInventoryUIManager InventoryUIManager
    {
        get { return m_inventoryUIManager; }
    }
    
  /// <summary>
  /// Reference to the current mono game controller
  /// </summary>
    private MONController m_controller;

    /// <summary>
    /// Gets the InventoryGrid.
    /// </summary>
    public UIGrid InventoryGrid
    {
        get { return m_inventoryGrid; }
    }
    
    /// <summary>
    /// Gets the tablet manager.
    /// </summary>
    public TabletManager Tablet 
    {
        // Looked up on every access, so m_tablet must always carry a TabletManager.
        get { return m_tablet.GetComponent<TabletManager>(); }
    }

    /// <summary>
    /// The device manager of the tablet
    /// </summary>
    public ToolsManager DeviceManager;

    /// <summary>
    /// Delegate for simple methods
    /// </summary>
    public delegate void SimpleMethod();

    /// <summary>
    /// MenuGame script initialization
    /// </summary>
    void Awake()
    {
        m_controller = MONController.Instance;
        // Only logged. Later code checks m_controller for null before using it.
        if ( m_controller == null )
        {
            Debug.LogError( "[MenuGame] - m_controller null" );
        }

        // automatically reset current open state to closed
        MenuOpened = false;

        // disable hint timer in hard mode
        m_currentDifficulty = DIContainer.PlayerPrefs.Difficulty;
        // Hard mode hides the hint timer. Update keeps this in sync if the difficulty changes
        // later.
        if ( m_currentDifficulty == Difficulty.Hard )
        {
            m_hintRootElement.SetActive( false );
        }

        if ( m_controller != null )
        {
            m_controller.GameMenuScript = this;
            DIContainer.ObjectHandler.EnqueueObject( gameObject, 0, true );

            // Initial setting of minigame quest text
            if ( m_controller.Model.CurrentLocation.ToString()[0] == 'M' )
            {
                // Locations whose name starts with 'M' get a quest text. The key is the location
                // name plus "_Quest", also passed with a leading dot.
                string minigameLocaKey = m_controller.Model.CurrentLocation + "_Quest";
                m_minigameQuestLabel.text = MeldeTroLib.Text.LocaHelper.Tr( minigameLocaKey, "." + minigameLocaKey );
            }   
        }
    }

    /// <summary>
    /// MenuGame script update
    /// </summary>
    void Update()
    {
        // Update visibility of the hint timer in case the difficulty changes ingame
        if ( m_controller != null )
        {
            // Difficulty is polled every frame because it can change in game. When leaving Hard
            // mode, the hint root only comes back outside minigames, matching ShowMinigameUI and
            // HideMinigameUI.
            if ( m_currentDifficulty != DIContainer.PlayerPrefs.Difficulty )
            {
                m_currentDifficulty = DIContainer.PlayerPrefs.Difficulty;
                if ( m_currentDifficulty == Difficulty.Hard )
                {
                    m_hintRootElement.SetActive( false );
                }
                else
                {
                    m_hintRootElement.SetActive( !m_isInMinigame );
                }
            }

            // Not refreshed in Hard mode because the hint root is hidden there.
            if ( m_currentDifficulty != Difficulty.Hard )
            {
                RefreshHintTimer();
            }
        }
        
        // Escape only acts when not blocked, not during a fade or black screen, not in a dialog,
        // and only when the menu is available. The null check must stay before DialogActive so
        // evaluation stops first.
        if( Input.GetKeyDown(KeyCode.Escape) &&
            !EscapeButtonBlocked &&
            !DIContainer.TransitionManager.IsBlackScreen &&
            !DIContainer.TransitionManager.IsFading() && 
            m_controller != null &&
            !m_controller.DialogActive &&
            m_controller.IsMenuAvailable )
        {
            // An active tablet tool takes precedence, so Escape cancels it before touching the
            // options popup.
            if( m_controller != null && m_controller.CurrentTool != TabletTool.None )
            {
                Tablet.CancelDevice();
            }
            else if( MenuOpened )
            {
                // Finds the popup by a GameObject name equal to the scene OpenMenu loads
                // additively. Renaming either one stops this lookup from finding it.
                GameObject o_popupOptions = GameObject.Find("Popup_Options");

                if ( o_popupOptions != null )
                {
                    OptionPopupManager currentOptionsPopup = o_popupOptions.GetComponent<OptionPopupManager>();
                    if ( currentOptionsPopup != null )
                    {
                        currentOptionsPopup.QuitOptions();
                    }
                }
            }
        }

    }

    /// <summary>
    /// Refreshes the hint timer fill amount by calculating the state progress of the ingame level and positioning the fill sprite accordingly
    /// </summary>
    void RefreshHintTimer()
    {
        float hintFillLimitMin = 0.1f;
        float hintFillLimitMax = 0.9f;             

        // Maps HintFillAmount into 0.1..0.9. For example 0 gives 0.1, 0.5 gives 0.5 and 1 gives
        // 0.9. Values outside 0..1 are not clamped here.
        m_HintTimerFill.fillAmount = ( hintFillLimitMin + m_controller.HintFillAmount * ( hintFillLimitMax - hintFillLimitMin ) );
    }

    /// <summary>
    /// Called on inventory opening, plays animation
    /// </summary>
    public void OpenInventory()
    {
        // Toggles the bar. m_inventoryOpen starts true, so the first call plays "Leave".
        string openOrClose = m_inventoryOpen ? "Leave" : "Enter";
        m_inventoryAnimation.Play(openOrClose);
        m_inventoryOpen = !m_inventoryOpen;
        DIContainer.AudioManager.PlaySound( AudioID.sfx_ui_button_clicked, "MenuGame" );
    }

    /// <summary>
    /// Called on menu click ingame
    /// </summary>
    public void OpenMenu()
    {
        MenuOpened = true;
        Application.LoadLevelAdditive("Popup_Options");
        DIContainer.AudioManager.PlaySound( AudioID.sfx_ui_button_clicked, "MenuGame" );
    }

    /// <summary>
    /// Initializes the fail toaster.
    /// </summary>
    public void InitFailToasterMessage()
    {
        DIContainer.AudioManager.PlaySound( AudioID.sfx_item_failed, "MenuGame" );

        int failCount = 3;
        // Random.value lies in 0..1, so the truncated product is 0..50. Modulo 3 plus 1 gives
        // 1..3. For example 0.47 gives 23, which becomes "CombiFail_3".
        string messageIdent = "CombiFail_" + ( ( int ) ( UnityEngine.Random.value * 50 ) % failCount + 1 );

        // The same identifier keys both the spoken text and the toaster text.
        DIContainer.AudioManager.PlaySpokenText( messageIdent, SpokenTextType.MiscSpokenTexts, "MenuGame" );
        ShowToasterMessage( messageIdent );
    }

    /// <summary>
    /// Initializes the toaster message ingame.
    /// </summary>
    /// <param name="locaIdent">The loca string of the toaster message.</param>
    public void ShowToasterMessage( string locaIdent )
    {
        m_toasterLabel.text = MeldeTroLib.Text.LocaHelper.Tr( locaIdent, "." + locaIdent );
        StartCoroutine( ManageToaster() );
    }

    /// <summary>
    /// Manages the toaster visibility by displaying it and hiding it after a certain duration
    /// </summary>
    /// <returns>Returns IEnumerator - the Coroutine related to the toaster display features as defined by the Unity Coroutine concept</returns>
    IEnumerator ManageToaster()
    {
        // Each toaster bumps the index and its coroutine keeps a copy. Only the newest one plays
        // "Leave". For example, toasters at t=0 and t=3 stay up until t=8, because the first one's
        // check at t=5 fails.
        m_toasterIndex++;
        int tempToasterIndex = m_toasterIndex;
        m_headerToaster.GetComponent<Animation>().Play( "Enter" );

        // WaitForSeconds uses scaled game time.
        yield return new WaitForSeconds( 5f );

        if ( tempToasterIndex == m_toasterIndex )
        {
            m_headerToaster.GetComponent<Animation>().Play( "Leave" );
        }
    }

    /// <summary>
    /// Initializes the comment ingame.
    /// </summary>
    /// <param name="locaIdent">The loca string of the comment.</param>
    /// <param name="character">The characters portrayed in the comment.</param>
    /// <param name="setStateOnSeen">The state that should be set to true when the comment occurs ingame.</param>
    /// <param name="commentDuration">The duration the comment should be visible to the playr.</param>
    public void ShowComment( string locaIdent, Characters character, int setStateOnSeen, float commentDuration )
    {
        // A state id of 0 means no state is set.
        if ( m_controller != null && setStateOnSeen != 0 )
        {
            m_controller.Model.SetStateActive( setStateOnSeen );
        }

        // The sprite name must match the Characters member name exactly.
        m_commentCharacterSprite.spriteName = character.ToString();
        m_commentTextLabel.text = MeldeTroLib.Text.LocaHelper.Tr( locaIdent, "." + locaIdent );

        StartCoroutine( ManageComment( commentDuration ) );
    }

    /// <summary>
    /// Manages the character comment visibility by displaying it and hiding it after a certain duration
    /// </summary>
    /// <param name="commentDuration">The duration the comment should be visible to the playr.</param>
    /// <returns>Returns IEnumerator - the Coroutine related to the character comment display features as defined by the Unity Coroutine concept</returns>
    IEnumerator ManageComment( float commentDuration )
    {
        // Same newest-wins index scheme as ManageToaster, with a caller-provided duration.
        m_commentIndex++;
        int tempCommentIndex = m_commentIndex;
        m_headerComment.GetComponent<Animation>().Play( "Enter" );

        yield return new WaitForSeconds( commentDuration );

        if ( tempCommentIndex == m_commentIndex )
        {
            m_headerComment.GetComponent<Animation>().Play( "Leave" );
        }
    }

    /// <summary>
    /// Called on hint button ingame, calls the mono game controller method ShowHint
    /// </summary>
    public void OnHintButtonClicked()
    {
        if ( m_controller == null )
        {
            return;
        }

        DIContainer.AudioManager.PlaySound( AudioID.sfx_ui_button_clicked, "MenuGame" );

        // When no hint is shown, the map opens only if state 20018 is active and RefreshMapButtons
        // returns true. Otherwise the tablet opens. RefreshMapButtons runs only when that state is
        // active.
        if( !MONController.Instance.ShowHint() )
        {
            if( m_controller.Model.StateActive(20018) && m_map.GetComponent<MapManager>().RefreshMapButtons() )
            {
                m_map.GetComponent<MapManager>().OpenMap();
            }
            else
            {
                m_tablet.GetComponent<TabletManager>().OpenTablet();
            }
        }

    }

    /// <summary>
    /// Refreshes the inventory.
    /// </summary>
    public void RefreshInventory()
    {
        m_inventoryGridManager.RefillInventory();
    }

    /// <summary>
    /// Resets the cursor.
    /// </summary>
    public void ResetCursor()
    {
        m_inventoryGridManager.ResetCursor();
    }

    /// <summary>
    /// Shows the back button for video camera minigame
    /// </summary>
    /// <param name="backMethod">The back method.</param>
    public void ShowBackButton( SimpleMethod backMethod )
    {
        // The callback is stored even without a back button, and the map button is hidden either
        // way.
        m_mgBackMethod = backMethod;
        if ( m_mgBackButton != null )
        {
            m_mgBackButton.SetActive( true );
        }
        m_mapButton.SetActive( false );
    }

    /// <summary>
    /// Hides the back button for video camera minigame
    /// </summary>
    public void HideBackButton()
    {
        m_mgBackButton.SetActive( false );
    }

    /// <summary>
    ///  Called on back button ingame, calls the method passed
    /// </summary>
    public void OnBackButtonPress()
    {
        DIContainer.AudioManager.PlaySound( AudioID.sfx_ui_button_clicked, "MenuGame" );
        // ShowBackButton must have set the callback first, or invoking it throws
        // NullReferenceException.
        m_mgBackMethod();
    }

    /// <summary>
    /// Shows the Minigame UI ingame.
    /// </summary>
    /// <param name="skipMethod">The skip method.</param>
    public void ShowMinigameUI( SimpleMethod skipMethod )
    {
        m_hintRootElement.SetActive( false );
        m_contentFolder.SetActive( false );
        m_minigameUI.SetActive( true );
        m_mgSkipMethod = skipMethod;
        // Skipping is only offered outside Hard mode.
        m_mgSkipButton.SetActive( DIContainer.PlayerPrefs.Difficulty != Difficulty.Hard );
        // Update reads this so a difficulty change during a minigame keeps the hint root hidden.
        m_isInMinigame = true;
    }

    /// <summary>
    /// Hides the Minigame UI ingame.
    /// </summary>
    public void HideMinigameUI()
    {
        // Restores the hint root unless in Hard mode.
        m_hintRootElement.SetActive( DIContainer.PlayerPrefs.Difficulty != Difficulty.Hard );
        m_contentFolder.SetActive( true );
        m_minigameUI.SetActive( false );
        m_mgSkipButton.SetActive( false );

        m_isInMinigame = false;
    }

    /// <summary>
    ///  Called on Skip button ingame, calls the method passed
    /// </summary>
    public void OnSkipButtonPress()
    {
        DIContainer.AudioManager.PlaySound( AudioID.sfx_ui_button_clicked, "MenuGame" );
        // ShowMinigameUI must have set the callback first, or invoking it throws
        // NullReferenceException.
        m_mgSkipMethod();
    }

    /// <summary>
    ///  Called when a new dialog starts
    /// </summary>
    public void SwitchDialog()
    {
        // Toggles rather than sets, so calls must pair up at dialog start and end. An unpaired
        // call leaves the blocker and footer inverted.
        m_DialogInputblocker.gameObject.SetActive( !m_DialogInputblocker.gameObject.activeSelf );
        m_Footer.SetActive(!m_Footer.activeSelf);

        // The options popup, tablet and map are closed on every call, in either toggle direction.
        GameObject o_popupOptions = GameObject.Find( "Popup_Options" );

        if ( o_popupOptions != null )
        {
            OptionPopupManager currentOptionsPopup = o_popupOptions.GetComponent<OptionPopupManager>();
            if ( currentOptionsPopup != null )
            {
                currentOptionsPopup.QuitOptions();
            }
        }

        // close tablet if opened
        if ( Tablet.m_tabletOpen )
        {
            Tablet.ExitTablet();
        }

        // close map if opened
        MapManager mapManager = m_map.GetComponent< MapManager >();
        if ( mapManager != null && mapManager.m_mapOpen )
        {
            mapManager.CloseMap();
        }
    }

    /// <summary>
    /// Called when cutscene skip button pressed
    /// </summary>
    public void CloseUI()
    {
        // Closes the options popup and tablet but leaves the map, blocker and footer as they are.
        GameObject o_popupOptions = GameObject.Find( "Popup_Options" );

        if ( o_popupOptions != null )
        {
            OptionPopupManager currentOptionsPopup = o_popupOptions.GetComponent<OptionPopupManager>();
            if ( currentOptionsPopup != null )
            {
                currentOptionsPopup.QuitOptions();
            }
        }

            if ( Tablet.m_tabletOpen )
            {
                Tablet.ExitTablet();
            }

    }

    /// <summary>
    /// Returns the current Dificulty
    /// </summary>
    private Difficulty m_currentDifficulty;
    /// <summary>
    /// Returns wether or not ingame minigame UIs are shown
    /// </summary>
    private bool m_isInMinigame;

    /// <summary>
    /// Returns or sets whether the escape-key is supposed to bring up the options menu or not
    /// </summary>
    public bool EscapeButtonBlocked { get; set; }

    /// <summary>
    /// Returns or sets whether the options menu is opened or not
    /// </summary>
    public bool MenuOpened { get; set; }
    #endregion

}
