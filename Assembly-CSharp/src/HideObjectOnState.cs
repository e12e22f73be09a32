/*
 * Shows or hides a scene object based on game states in the model and on the player's difficulty
 * setting. Start collects the child particle systems and forces a first evaluation. Update
 * evaluates again every frame, and forces a full reapply when the difficulty has changed since the
 * last run. The on/off decision comes from MONController.ObjectActive, combined with an optional
 * NVObject. It is applied either by toggling the whole GameObject or through DeActivate, with
 * PopUpManager, ReceiveItem and PhotoObject components getting their own handling.
 */
using UnityEngine;
using System.Collections.Generic;

public class HideObjectOnState : MonoBehaviour
{
    [SerializeField]
    private List<GameState> m_showOnStates;

    [SerializeField]
    private List<GameState> m_hideOnStates;

    [SerializeField]
    private bool m_DeactivateWholeGameObject;

    [SerializeField]
    private bool m_includeAnimations;

    [SerializeField]
    private List<GameObject> m_additionalObjects;


    public List<int> ShowStates
    {
        get { return ReturnAsInt(m_showOnStates); }
    }
    
    
    public List<int> HideStates
    {
        get { return ReturnAsInt(m_hideOnStates); }
    }
    
    
    public bool CurrentlyActive
    {
        get { return m_currentlyActive;}
    }

    private Difficulty m_currentDifficulty;

    List<GameObject> m_particles;

    /// <summary>
    /// Starts true. Start's forced refresh applies the computed state whether or not it differs
    /// from this value.
    /// </summary>
    bool m_currentlyActive = true;
    MONController m_controller;
    public void Awake()
    {
        m_controller = MONController.Instance;
    }

    private void Start()
    {
        // Filled only here, and DeActivate walks this list, so particle systems added after Start
        // are not switched.
        m_particles = new List<GameObject>();
        foreach(ParticleSystem ps in gameObject.GetComponentsInChildren<ParticleSystem>()){
            m_particles.Add(ps.gameObject);
        }
        RefreshActivation(true);
    }
    
    public void Update()
    {
        // Forces a reapply only when the difficulty differs from the value stored at the last
        // forced refresh; otherwise work is done only when the computed state changes.
        RefreshActivation(m_currentDifficulty != DIContainer.PlayerPrefs.Difficulty);
    }
    
    private void RefreshActivation(bool forceRefresh)
    {
        if(forceRefresh)
        {
             m_currentDifficulty = DIContainer.PlayerPrefs.Difficulty;
        }
        if (m_controller != null)
        {
            bool currentState = m_controller.ObjectActive(m_showOnStates, m_hideOnStates);
            // An NVObject can only veto: the object is shown only when both the state rules and
            // NVObject.IsActive are true.
            if(GetComponent<NVObject>() != null){
                currentState = currentState && GetComponent<NVObject>().IsActive;
            }
            if (currentState != m_currentlyActive)
            {
                m_currentlyActive = currentState;
            }
            else if(!forceRefresh){
                return;
            }
            
            if (m_DeactivateWholeGameObject)
            {
                // An inactive GameObject gets no Update calls, so this component stays idle until
                // something else reactivates it.
                gameObject.SetActive(m_currentlyActive);
            }
            else
            {
                PopUpManager puMan = gameObject.GetComponent<PopUpManager>();
                ReceiveItem rcvItem = gameObject.GetComponent<ReceiveItem>();
                PhotoObject photoObj = gameObject.GetComponent<PhotoObject>();
                // The component checks are exclusive in this order, so an object with both
                // PopUpManager and PhotoObject gets only the pop-up handling. A hidden pop-up
                // object only gets DeactivatePopUp, and its sprites and colliders are left as they
                // are.
                if(puMan != null){
                    if(m_currentlyActive){
                        puMan.ActivatePopUp();
                        DeActivate(true);
                    }
                    else{
                        puMan.DeactivatePopUp();
                    }    
                }  
                else if(rcvItem != null){
                    if(m_currentlyActive){
                        DeActivate(true);
                    }
                    else{
                        DeActivate(false);
                    }
                }       
                else if(photoObj != null)
                {
                    photoObj.DeActivate(m_currentlyActive);
                    DeActivate(m_currentlyActive);
                }
                else{
                     DeActivate(m_currentlyActive);     
                }
            }
        }
    }

    /// <summary>
    /// True enables and false disables. GetComponentsInChildren includes this object itself, so its
    /// own sprites and colliders are set twice to the same value.
    /// </summary>
    public void DeActivate(bool activate)
    {
        foreach (UISprite comp in GetComponents<UISprite>())
        {
            comp.enabled = activate;
        }
        foreach (UISprite comp in GetComponentsInChildren<UISprite>())
        {
            comp.enabled = activate;
        }
        foreach (BoxCollider comp in GetComponents<BoxCollider>())
        {
            comp.enabled = activate;
        }
        foreach (BoxCollider comp in GetComponentsInChildren<BoxCollider>())
        {
            comp.enabled = activate;
        }

        
        // Particles stay off while CurrentlyTeemingPicture is true. Elsewhere they run only when
        // activating on Easy: for example, activate=true on Normal stops them.
        foreach(GameObject partObj in m_particles){
            if(m_controller.CurrentlyTeemingPicture()){
                partObj.SetActive(false);   
            }
            else{
                bool extraShow = activate && DIContainer.PlayerPrefs.Difficulty == Difficulty.Easy ; 
                partObj.SetActive(extraShow);  
                if(extraShow){
                    partObj.GetComponent<ParticleSystem>().Play();
                }     
                else{
                    partObj.GetComponent<ParticleSystem>().Stop();
                }
            }
        }

        foreach (UILabel comp in GetComponentsInChildren<UILabel>())
        {
            comp.enabled = activate;
        }
        foreach (MeshRenderer comp in GetComponentsInChildren<MeshRenderer>())
        {
            comp.enabled = activate;
        }
        if (m_includeAnimations)
        {
            foreach (Animation comp in GetComponentsInChildren<Animation>())
            {
                // Clips are stopped when hiding; on showing, only clips flagged playAutomatically
                // restart.
                if(!activate){
                    comp.Stop();
                }
                else if(comp.playAutomatically){
                    comp.Play();
                }
                comp.enabled = activate;
            }
        }
        foreach (GameObject gm in m_additionalObjects)
        {
            gm.SetActive(activate);
        }
    }

    private List<int> ReturnAsInt(List<GameState> states)
    {
        List<int> outList = new List<int>();
        foreach (GameState state in states)
        {
            outList.Add(state.StateID);
        }
        return outList;
    }

}
