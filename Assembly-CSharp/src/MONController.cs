/*
 * Persistent controller that owns the game Model and coordinates room changes, item combining,
 * hints, dialogs, difficulty and audio volumes. Awake registers the single Instance, keeps it
 * alive across scene loads, restores the last profile and loads the start menu; other scripts then
 * reach it through Instance. Room changes go through ChangeLocation, which checks for blocking
 * conditions and runs the FadeLocations coroutine to fade out, load the room scene additively
 * together with the game menu, and start the music. Hints are gated by HintAvailable, which the
 * RefillHintbutton coroutine sets after a delay that depends on difficulty, and ShowHint consumes
 * it. ObjectActive decides visibility for scene objects by checking state IDs in the Model.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class MONController : MonoBehaviour 
{

    public Model Model { get; private set; }

    /// <summary>
    /// While this is non-null, unforced ChangeLocation calls are refused, and CombineItems treats
    /// it as the dragged item.
    /// </summary>
    public GameObject InventoryDragObject { get; set; }

    /// <summary>
    /// GameObject that is clicked to open a
    /// PanelPopUp, e.g. Combinable Items
    /// </summary>
    public GameObject ClickedObject { get; set; }

    [HideInInspector]
    public bool HintAvailable { get; private set; }

    [HideInInspector]
    public float HintFillAmount { get; private set; }

    public int HintRefillDuration { get; set; }

    public bool DialogActive { get; private set; }
    
    [HideInInspector]
    public bool FullVersion;

    [HideInInspector]
    public DialogID CurrentDialog;

    [SerializeField]
    private GameObject _hintAnimation;

    [HideInInspector]
    public MenuGame GameMenuScript;

    bool m_hintRefillFlag = false;

    [HideInInspector]
    public List<GameObject> HintObjects = new List<GameObject>();
    
    /// <summary>
    /// Set by the first Awake and never cleared here; later copies destroy themselves.
    /// </summary>
    private static MONController m_instance = null;

    public static MONController Instance
    {
        get
        {
            return m_instance;
        }
    }

    /// <summary>
    /// Locations whose enum name starts with 'W', collected once in Awake and read by
    /// CurrentlyTeemingPicture.
    /// </summary>
    List<Location> m_wimmelLocations;

    [HideInInspector]
    public TabletTool CurrentTool;

    [HideInInspector]
    public HintLayer CurrentHintLayer;

    [HideInInspector]
    public bool StartOnDifficultyAccept;

    [HideInInspector]
    public bool IsMenuAvailable = true;

    [SerializeField]
    public GameObject m_ClipCamera;

    void Awake()
    {
        // A second controller destroys its own GameObject and reloads the start menu instead of
        // replacing the existing Instance.
        if (Instance != null)
        {
            Debug.LogError("MONController is singleton - Keeping old Instance");
            Destroy(gameObject);
            Application.LoadLevelAdditive("Menu_Start");
            return;
        }
        m_instance = this;

        // Keeps the controller and its Model alive across every later level load.
        DontDestroyOnLoad(gameObject);
        RefreshAudioVolumes();

        if (Camera.main != null)
        {
            Screen.showCursor = false;
        }

        m_wimmelLocations = new List<Location> { };
        foreach (Location loc in System.Enum.GetValues(typeof(Location)))
        {
            if (loc.ToString()[0] == 'W')
            {
                m_wimmelLocations.Add(loc);
            }
        }

        Model = new Model();
        // If Unity's PlayerPrefs stores a last profile name, it is copied both to the DIContainer
        // preferences and to the new Model.
        const string profileKey = "lastprofile";
        if (PlayerPrefs.HasKey(profileKey))
        {
            DIContainer.PlayerPrefs.CurrentProfile = PlayerPrefs.GetString(profileKey);
            Model.CurrentProfile = DIContainer.PlayerPrefs.CurrentProfile;
        }

        LocaInitializer.InitDefaultLoca();

        DIContainer.GetVersionService().Init();

        // Load Menu
        Application.LoadLevelAdditive("Menu_Start");
    }
    
    public void InitializeTestGame(){
        Model.CurrentProfile = "profile_survey";
        Model.CurrentLocation = Location.C1a_L1a_Outside_Night;
        ChangeLocation(Model.CurrentLocation, false);
    }

    public void InitializeGame()
    {
        DIContainer.ObjectHandler.DequeueObjectGroup();
        // force=true runs the hint timer setup even when the difficulty is unchanged, so a saved
        // Easy setting still gets HintRefillDuration=10 and a refill coroutine.
        ChangeDifficulty(DIContainer.PlayerPrefs.Difficulty, true);
        ChangeLocation(Model.CurrentLocation, false);
    }
    
    void Update()
    {        
        DIContainer.Update();
    }

    void Start()
    {
        RefreshAudioVolumes();
    }
    
    public void GoBackToMainMenu()
    {
        GameMenuScript = null;
        DIContainer.ObjectHandler.DequeueObjectGroup();
        DIContainer.ObjectHandler.DequeueObjectGroup();
        
        Application.LoadLevelAdditive("Menu_Start");
    }
    
    public bool ChangeLocation(Location nextRoom, bool forceChange)
    {
        return ChangeLocation(nextRoom, forceChange, -1f, AudioID.None, true);
    }
    
    public bool ChangeLocation(Location nextRoom, bool forceChange, AudioID footsteps)
    {
        return ChangeLocation(nextRoom, forceChange, -1f, footsteps, true);
    }
    
    public bool ChangeLocation(Location nextRoom, bool forceChange, float fadingDuration, bool fadeToBlack)
    {
        return ChangeLocation(nextRoom, forceChange, fadingDuration, AudioID.None, fadeToBlack);
    }
    
    public bool ChangeLocation(Location nextRoom, bool forceChange,float fadingDuration, AudioID footsteps, bool fadeToBlack)
    {
        // Unless forced, a change is refused while a dialog runs, while the screen is black, or
        // while an item is being dragged. The caller gets false and can try again, as
        // LocationChanger does every frame.
        if (DialogActive && !forceChange)
        {
            return false;
        }
        if (DIContainer.TransitionManager.IsBlackScreen && !forceChange)
            return false;
        
        if (InventoryDragObject != null && !forceChange)
        {
            return false;
        }
        
        DIContainer.AudioManager.StopLoopedSounds("MONController", false);
        DIContainer.AudioManager.StopSounds("MONController");
        if (footsteps != AudioID.None)
        {
            DIContainer.AudioManager.PlaySound(footsteps, "MONController");
        }
      
        // Clearing HintObjects drops the previous room's hint candidates, so ShowHint cannot pick
        // them.
        GameMenuScript = null;
        HintObjects.Clear();

        // Start Coroutine for proper fading
        StartCoroutine(FadeLocations(nextRoom, fadingDuration, fadeToBlack));

        // True only means the transition coroutine has started; the room loads later.
        return true;
    }


    IEnumerator FadeLocations(Location nextRoom, float fadingDuration, bool fadeToBlack )
    {
        // With Location.None or fadeToBlack false, the fade-out is skipped and loading starts in
        // the same frame.
        if (nextRoom != Location.None && fadeToBlack)
        {            
            if(GameMenuScript != null)
                GameMenuScript.gameObject.SetActive(false);

            DIContainer.TransitionManager.FadeToBlack(true, fadingDuration);

            // Polls once per frame until the fade-out finishes, so the scene swap happens on a
            // black screen.
            while (DIContainer.TransitionManager.IsFading())
                yield return null;
            
            if(GameMenuScript != null) 
                GameMenuScript.gameObject.SetActive(true);

        }

        if (nextRoom != Location.None)
        {
            DIContainer.ObjectHandler.DequeueObjectGroup();
        }

        // C5k_L10f_Newspaper loads without Menu_Game, and every other room loads the scene named
        // after its enum value plus Menu_Game. Location.None loads nothing but is still stored as
        // CurrentLocation.
        switch (nextRoom)
        {
            case Location.None:
                Debug.LogError("No target defined for this exit!");
                break;

            case Location.C5k_L10f_Newspaper:
                Application.LoadLevelAdditive(nextRoom.ToString());
                break;

            default: 
                Application.LoadLevelAdditive(nextRoom.ToString());
                Application.LoadLevelAdditive("Menu_Game");
                break;
        }

        Model.CurrentLocation = nextRoom;

        if (nextRoom != Location.None)
        {
            PlayTheme(nextRoom);

            // Application.LoadLevelAdditive completes at the end of the current frame, so waiting
            // one frame makes the new room present before the fade-in starts.
            yield return null;

            DIContainer.TransitionManager.FadeToBlack(false, fadingDuration);
        }
    }

    /// <summary>
    /// Converts both GameState lists to their IDs and passes them to the int overload.
    /// </summary>
    public bool ObjectActive (List<GameState> showStates, List<GameState> hideStates)
    {
        List<int> showList = new List<int>();
        List<int> hideList = new List<int>();
        foreach(GameState state in showStates)
        {
            showList.Add(state.StateID);
        }
        
        foreach(GameState state in hideStates)
        {
            hideList.Add(state.StateID);
        }
        return ObjectActive(showList, hideList);
    }

    /// <summary>
    /// return that an object should be active - if all ids in showStates are active and not all ids in hideStates are active
    /// </summary>
    /// <param name="showStates">
    /// A <see cref="List<System.Int32>"/>
    /// </param>
    /// <param name="hideStates">
    /// A <see cref="List<System.Int32>"/>
    /// </param>
    /// <returns>
    /// A <see cref="System.Boolean"/>
    /// </returns>
    public bool ObjectActive(List<int> showStates, List<int> hideStates)
    {
        // An empty showStates leaves showCheck true, and an empty hide list never hides. For
        // example, with show {5,7}, hide {3,4} and states 5, 7 and 3 active, the result is true:
        // hiding needs every hide ID active, and 4 is not.
        bool showCheck = true;
        foreach (int id in showStates)
        {
            if (!Model.StateActive(id))
            {
                showCheck = false;
                break;
            }
        }
        bool hideCheck = true;
        if (hideStates.Count == 0)
        {
            hideCheck = false;
        }
        else
        {
            foreach (int id in hideStates)
            {
                if (!Model.StateActive(id))
                {
                    hideCheck = false;
                    break;
                }
            }
        }

        return showCheck && !hideCheck;
    }    
    
    private void PlayTheme(Location targetLocation)   
    {
        // Locations whose enum name starts with 'W' or 'M' get the looping minigame theme; all
        // others stop the themes.
        if (targetLocation.ToString()[0] == 'W' || targetLocation.ToString()[0] == 'M')
        {
            DIContainer.AudioManager.StartTheme(AudioID.Music_MinigameTheme, 0f, true, true, false, true, "Controller");
        }
        else
        {
            DIContainer.AudioManager.StopThemes(false, "MONController");
        }
    }
    
    public void ChangeDifficulty(Difficulty newDifficulty, bool force)
    {        
        // Returns early only when the difficulty is unchanged and force is false.
        if (newDifficulty != DIContainer.PlayerPrefs.Difficulty)
        {
            DIContainer.PlayerPrefs.Difficulty = newDifficulty;
        }
        else if(!force)
        {
            return;
        }
        // Hard sets no duration and starts no refill, so HintRefillDuration keeps its old value
        // and this call does not make a hint available.
        if(newDifficulty == Difficulty.Easy)
        {
            HintRefillDuration = 10;
        }
        else if(newDifficulty == Difficulty.Normal)
        {
            HintRefillDuration = 40;
        }
        if (newDifficulty != Difficulty.Hard)
        {
            StartCoroutine(RefillHintbutton());
        }
    }


    public void CombineItems(GameObject combineObject)
    {
        // A dragged inventory item takes precedence over a clicked object.
        if (InventoryDragObject != null || ClickedObject != null)
        {
            GameObject dragObject = (InventoryDragObject != null) ? InventoryDragObject : ClickedObject;
            int itemID = -1;
            string txt = dragObject.name;
            bool inSceneDrag = false;

            // In-scene drags take the ID from CombDragItem. Otherwise the ID is the name after the
            // first underscore, so 'Item_12' gives 12; a name that does not parse gives -1, and
            // nothing else happens.
            if (txt.Contains("CombDragItem"))
            {
                inSceneDrag = true;
                itemID = dragObject.GetComponent<CombDragItem>().ItemID;
            }
            else
            {
                if (!int.TryParse(txt.Substring(txt.IndexOf("_") + 1), out itemID))
                {
                    itemID = -1;
                }
            }

            if (itemID != -1)
            {
                Combinator combinator = combineObject.GetComponent<Combinator>();
                MultiCombinator multiCombinator = combineObject.GetComponent<MultiCombinator>();
                // A Combinator accepts exactly one item ID. ID 70 gets a specific character
                // comment instead of the generic failure toast.
                if (combinator != null)
                {
                    if (itemID == combinator.CombineID)
                    {
                        StartCoroutine(ShowAnim(itemID, combinator, inSceneDrag));
                    }
                    else if (itemID == 70)
                    {
                        GameMenuScript.ShowComment("C4e_WaitForWachswalze", Characters.Sarah, 0, 4.0f);
                    }
                    else
                    {
                        GameMenuScript.InitFailToasterMessage();
                    }
                    
                    if (GameMenuScript != null)
                    {
                        GameMenuScript.RefreshInventory();
                    }
                }

                else if (multiCombinator != null)
                {
                    // CombineIDs and ResultingStates are paired by index, so the item at
                    // CombineIDs index 2 activates ResultingStates[2]. An item that is not listed
                    // changes nothing.
                    if (multiCombinator.CombineIDs.Contains(itemID))
                    {
                        int newStateID = multiCombinator.ResultingStates[multiCombinator.CombineIDs.IndexOf(itemID)].StateID;
                        Model.SetStateActive(newStateID);
                        Model.RemoveItem(itemID);
                        GameMenuScript.ResetCursor();
                    }
                    if (GameMenuScript != null)
                    {
                        GameMenuScript.RefreshInventory();
                    }
                }

                else
                {
                    // Item-on-item combining applies only to inventory drags onto objects named
                    // 'Item_<id>', with the ID read after that prefix. Combining an item with
                    // itself is ignored.
                    if (!inSceneDrag)
                    {
                        int itemID2 = -1;
                        string txt2 = combineObject.name;
                        if (txt2.Contains("Item_") && int.TryParse(txt2.Substring(txt2.IndexOf("Item_") + 5), out itemID2))
                        {
                            if (itemID != itemID2)
                            { 
                                int combiningResult;
                                if (Model.CombineIDs(itemID, itemID2, out combiningResult))
                                {

                                    DIContainer.AudioManager.PlaySound(AudioID.sfx_item_combined, "MONController");
                            
                                    UseItem(itemID);
                                    UseItem(itemID2);
                                    Model.AddItem(combiningResult);
                                    Model.SetStateActive(combiningResult);
                                    // No toaster message is shown when the result is 1015.
                                    if(combiningResult!=1015)
                                    GameMenuScript.ShowToasterMessage("Item_"+combiningResult);        
                                }
                                else
                                {
                                    GameMenuScript.InitFailToasterMessage();
                                    ClickedObject = null;
                                }

                            }
                            if (GameMenuScript != null)
                            {
                                GameMenuScript.RefreshInventory();
                            }
                        }
                    }
                }
            }

        }
    }

    /// <summary>
    /// Removes the item unless DecrementLeftItemUses returns true and IsConsumed returns false.
    /// </summary>
    void UseItem(int itemID)
    {
        bool dropItem = true;
        if (Model.DecrementLeftItemUses(itemID))
        {
            if (!Model.IsConsumed(itemID))
                dropItem = false;
        }
        if (dropItem)
        {
            Model.RemoveItem(itemID);
        }
    }

    /// <summary>
    /// Plays every animation object and waits for the longest clip: clips of 1.5 s and 2.0 s mean a
    /// wait of 2.0 s. After that the item is used up, through CombDragItem.Use for in-scene drags
    /// or through UseItem otherwise. Then the result state is set, and a linked LocationChanger's
    /// room is entered with forceChange, so dialogs or dragging cannot block the move.
    /// </summary>
    IEnumerator ShowAnim(int itemID, Combinator combinator, bool inSceneDrag)
    {
        if (combinator.AnimObjects.Count > 0)
        {
            float longestAnimTime = 0f;
            foreach (GameObject animObject in combinator.AnimObjects)
            {
                animObject.SetActive(true);
                Animation combAnim = animObject.GetComponent<Animation>();
                if (combAnim != null)
                {
                    combAnim.Play();
                    longestAnimTime = Mathf.Max(longestAnimTime, combAnim.clip.length);
                }
            }
            yield return new WaitForSeconds(longestAnimTime);
        }
        if (inSceneDrag)
        {
            if (InventoryDragObject != null)
            {
                InventoryDragObject.GetComponent<CombDragItem>().Use();
            }
            else
            {
                ClickedObject.GetComponent<CombDragItem>().Use();
            }
        }
        else
        {
            UseItem(itemID);
        }

        if (combinator.ResultingID != 0)
        {
            combinator.CollectItem();
        }
        Model.SetStateActive(combinator.ResultingState.StateID);
        
        GameMenuScript.RefreshInventory();
        if (combinator.LocationChanger != null)
        {
            ChangeLocation(combinator.LocationChanger.TargetRoom, true);
        }
    }

    public bool ShowHint ()
    {
        Debug.Log("Number of hintobjects: "+HintObjects.Count);
        List<GameObject> hints = new List<GameObject>();
        foreach(GameObject hintObj in HintObjects)
        {
            Debug.Log("- Hint object: "+(hintObj != null ? hintObj.name : "null"));
            // A candidate needs a HideObjectOnState that is CurrentlyActive. On the matching
            // layer, a pop-up contributes its PopUpManager.Item. On other layers, except when the
            // current layer is Popup, it contributes its 'Animation/Item' child if that child is
            // active.
            if(hintObj == null || hintObj.GetComponent<HideObjectOnState>() == null){
                continue;
            }
            if(hintObj.GetComponent<HideObjectOnState>().CurrentlyActive){
                if(hintObj.GetComponent<HintObject>().Layer == CurrentHintLayer){                    
                    if(hintObj.GetComponent<PopUpManager>() == null){
                        hints.Add(hintObj);
                    }
                    else{
                        hints.Add(hintObj.GetComponent<PopUpManager>().Item);
                    }
                }
                else if(hintObj.GetComponent<PopUpManager>() != null && CurrentHintLayer != HintLayer.Popup)
                {                   
                    GameObject popUpItem = hintObj.transform.Find("Animation/Item").gameObject;
                    if(popUpItem.activeSelf){
                        hints.Add(popUpItem);
                    }
                }
            }
        }
        Debug.Log("Number of relevant hints: "+hints.Count);
        // A hint is shown only when candidates exist and the refill has finished.
        if (hints.Count > 0 && HintAvailable)
        {
            HintAvailable = false;
            // Random.value can be exactly 1, and the modulo wraps that to 0. With 3 candidates,
            // 0.5 picks index 1 and 1.0 picks index 0.
            int index = (int) (Random.value * hints.Count) % hints.Count;
            GameObject hint = hints[index];
            
            float hintDuration = 3.0f;
            GameObject newHint = Instantiate(_hintAnimation, hint.transform.position, Quaternion.identity) as GameObject;
            newHint.transform.parent = hint.transform;
            foreach(Transform t in newHint.transform.GetChild(0))
            {
                t.gameObject.layer = 9;
            }
            // The hint effect, parented to the chosen object, is removed after three seconds while
            // the refill restarts.
            Destroy(newHint, hintDuration);
            StartCoroutine(RefillHintbutton());
            return true;
        }
        // When no hint is shown, this returns true while the button is still refilling, and false
        // when a hint was available but no candidate matched.
        return !HintAvailable;
    }

    public bool CurrentlyTeemingPicture()
    {
        foreach (Location loc in m_wimmelLocations)
        {
            if (loc == Model.CurrentLocation)
            {
                return true;
            }
        }
        return false;
    }

    IEnumerator RefillHintbutton()
    {
        // The flag works as a generation token. Each new refill toggles it, so an older refill
        // sees the mismatch, stops and never sets HintAvailable. With duration 10 at 50 frames per
        // second, HintFillAmount rises 0.002 per frame and reaches 1 after 500 frames. A duration
        // of 0 skips the loop and makes the hint available at once.
        m_hintRefillFlag = !m_hintRefillFlag;
        bool refillFlag = m_hintRefillFlag;
        float duration = HintRefillDuration;
        float timer = 0.0f;
        while (timer < duration)
        {
            if(refillFlag != m_hintRefillFlag)
            {
                break;
            }
            timer += Time.deltaTime;
            if (timer > duration){
                timer = duration;
            }
            HintFillAmount = timer / duration;
            yield return null;
        }
        if(refillFlag == m_hintRefillFlag){
            HintAvailable = true;
        }
    }

    public void StartDialog(DialogID dialogID)
    {
        if (!Model.Dialogs.ContainsKey(dialogID))
        {
            Debug.LogError("Dialog '" + dialogID + "' not set up in dialog editor!");
            return;
        }
        // DialogActive blocks unforced ChangeLocation calls until ContinueAfterDialog clears it.
        DialogActive = true;
        CurrentDialog = dialogID;
        GameMenuScript.SwitchDialog();

        Application.LoadLevelAdditive("DialogSystem");
    }

    public void ContinueAfterDialog(int resultingState)
    {        
        GameMenuScript.SwitchDialog();
        Model.SetStateActive(resultingState);
        
        DIContainer.ObjectHandler.DequeueObjectGroup();
        DialogActive = false;
    }
    
    public void RefreshAudioVolumes()
    {
        // One-shot sounds and effects share the VolumeSounds setting.
        DIContainer.AudioManager.SetThemeVolume(DIContainer.PlayerPrefs.VolumeThemes);
        DIContainer.AudioManager.SetSoundVolume(SoundType.Ambients, DIContainer.PlayerPrefs.VolumeAmbients);
        DIContainer.AudioManager.SetSoundVolume(SoundType.OneShots, DIContainer.PlayerPrefs.VolumeSounds);
        DIContainer.AudioManager.SetSoundVolume(SoundType.Effects, DIContainer.PlayerPrefs.VolumeSounds);
    }
    
    public Dictionary<int, List<int>> GetStackItems()
    {
        // Builds a new dictionary on every call, holding two fixed groups whose lists each begin
        // with their own key.
        Dictionary<int, List<int>> stackDict = new Dictionary<int, List<int>> { };

        stackDict.Add(2002, new List<int> { 2002, 12, 50, 55, 77 });
        stackDict.Add(13, new List<int> { 13, 46, 56, 59, 60, 61 });

        return stackDict;
    }


	public void OpenSurveyLink()
	{
	}
}
