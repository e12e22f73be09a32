using UnityEngine;
using System.Collections.Generic;
using MeldeTroLib.Text;

/// <summary>
/// Map button with an ordered list of target locations; the index moves forward as each target's
/// required state becomes active.
/// </summary>
public class TabletMapButtonManager : MonoBehaviour {

	[SerializeField] private List<Location> m_targetLocation;
	[SerializeField] private List<GameState> m_requiredLocationStates;
	[SerializeField] private GameObject m_infoSprite;
	[SerializeField] private GameObject m_highlightSprite;
	[SerializeField] private UISprite m_background;
	[SerializeField] private UILabel m_locationNameLabel;
	
	/// <summary>
	/// -1 means no target has been reached yet.
	/// </summary>
	private int m_currentIndex = -1;
	private MapManager m_mapManager;
	private MONController m_controller;

	void Awake() {
		m_controller = MONController.Instance;
	}

	/// <summary>
	/// Returns true only when the current target is reachable and has a point of interest. Uses the
	/// index as it stands, so GetCurrentLocation must run first to advance it.
	/// </summary>
	public bool Initialize(LocationData locationData, MapManager mapManager) {
		m_mapManager = mapManager;

		//No location assigned? Set map button inactive and exit.
		if (m_targetLocation.Count == 0) {
			foreach (Transform child in transform) child.gameObject.SetActive (false);
			return false;
		}

		//Return error message but if there is no location to travel there anyway.
		if (locationData == null && m_currentIndex >= 0 && m_targetLocation[m_currentIndex] != Location.None) {
			Debug.LogError ("No data for " + m_targetLocation [m_currentIndex] + " found at button " + gameObject.name + "! Update prebuild!?");
		}

		//Exit if controller is not yet existent.
		if (m_controller == null) {
			return false;
		}

		//Refresh target index and set text.
		if (m_currentIndex != -1 && m_targetLocation[m_currentIndex] != Location.None) {
			foreach (Transform child in transform) child.gameObject.SetActive (true);
			m_locationNameLabel.text = LocaHelper.Tr(""+m_targetLocation [m_currentIndex], "."+m_targetLocation [m_currentIndex]);
		} else {
			if (m_currentIndex == -1) {
				foreach (Transform child in transform) child.gameObject.SetActive (false);
			}
			m_locationNameLabel.text = LocaHelper.Tr("Map_Unavailable", ".Map_Unavailable");
		}

		//Check if room should be vivible, when there is a swing bridge
		int swingBridgeState = DIContainer.PlayerPrefs.SwingBridgeState;
		bool roomShouldBeVisible = true;
		// Swing bridge state 0 shows theatre and grail chamber, 2 shows the studio, and 1 hides
		// all three.
		if (m_currentIndex >= 0 && (m_targetLocation [m_currentIndex] == Location.C5g_L15a_Theater || m_targetLocation [m_currentIndex] == Location.C5h_L16a_Grailchamber)) {
			if (swingBridgeState != 0) {
				roomShouldBeVisible = false;
			}
		}
		if (m_currentIndex >= 0 && m_targetLocation [m_currentIndex] == Location.C5e_L14a_Studio && swingBridgeState != 2) {
			roomShouldBeVisible = false;
		}

		//Deactivate button and enter POI indicator logic if no location has been set in inspector.
		if (m_currentIndex == -1 || m_targetLocation[m_currentIndex] == Location.None || locationData == null || !roomShouldBeVisible) {
			
			SetButtonActive(false);
			m_infoSprite.GetComponent<UISprite>().spriteName = "Icon_X";
			m_infoSprite.SetActive(true);

			return false;
		}
		SetButtonActive(true);
		
		//Check if the current location equals the target location and activate highlight sprite if necessary.
		m_highlightSprite.SetActive(m_targetLocation [m_currentIndex] == m_controller.Model.CurrentLocation);

		//Check map for points of interest.
		bool isPoi = IsPoi(locationData.TriggerStates);

		//Activate poi indicator if necessary.
		if (isPoi) {
			m_infoSprite.GetComponent<UISprite>().spriteName = "Icon_Quest";
		}
		m_infoSprite.SetActive(isPoi);

		//Return value.
		return isPoi;
	}

	private bool IsPoi(List<List<List<int>>> dataSet) {
		foreach (List<List<int>> set in dataSet) {
			// Each entry is [show states, hide states], as TestManager writes them; the first
			// active entry decides.
			if (m_controller.ObjectActive(set[0], set[1])) {
				Debug.Log("Is Poi! -> " + m_targetLocation[m_currentIndex]);
				foreach (int state in set[0]) {
					Debug.Log("Show state: " + state); 
				}
				foreach (int state in set[1]) {
					Debug.Log("Hide state: " + state); 
				}
				return true;
			}
		}
		return false;
	}

	private void SetButtonActive(bool value) {
		GetComponent<BoxCollider>().enabled = value;
		m_background.spriteName = value ? "Button_Background" : "Button_Inactive" ;
	}

	public Location GetCurrentLocation() {
		RefreshTargetIndex();
		return m_currentIndex >= 0 ? m_targetLocation[m_currentIndex] : Location.None;
	}

	/// <summary>
	/// m_requiredLocationStates runs parallel to m_targetLocation. Steps forward while the next
	/// state is 0 or active and never steps back: states [0, 500, 600] with only 500 active give
	/// index 1.
	/// </summary>
	private void RefreshTargetIndex() {
		if (m_controller == null) { return; }
		bool check = true;
		while (check) {
			// With an empty list the index stays at -1.
			if (m_currentIndex < m_requiredLocationStates.Count-1) {
				int state = m_requiredLocationStates[m_currentIndex + 1].StateID;
				if (state == 0 || m_controller.Model.StateActive(state)) {
					m_currentIndex += 1;
				} else { 
					check = false; 
				}
			} else { 
				check = false; 
			}
		}
	}

	public void GoToLocation() {
		if (m_controller == null) { return; }
		
		// Choosing the location already shown closes the map instead of reloading it.
		if (m_targetLocation [m_currentIndex] == m_controller.Model.CurrentLocation) {
			m_mapManager.CloseMap();
		} else {
			m_controller.ChangeLocation (m_targetLocation[m_currentIndex], true);
		}
	}
}
