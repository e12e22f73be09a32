/*
 * Test harness that walks every location whose enum name starts with 'C'. It loads each one, lists
 * its interactive objects on a console label and records their show and hide trigger states into a
 * PrebuildData. The Start methods set m_controller and the auto flag, then run the LoadGamestate
 * coroutine. Auto mode waits one second per location; manual mode waits for
 * ContinueManualWalkthrough. Pause and Continue toggle m_autoWalkthrough while the coroutine runs.
 * SavePrebuildData writes the collected data as indented JSON.
 */
using UnityEngine;
using System.Collections;
using MeldeTroLib.Text;
using Newtonsoft.Json;
using System.Collections.Generic;

public class TestManager : MonoBehaviour {

	/// <summary>
	/// LoadGamestate reads this for each location: true paces the run with a one-second wait, false
	/// blocks until m_manualContinue is set. Validation errors also clear it, which turns an auto
	/// run into a manual one.
	/// </summary>
	[SerializeField] private bool m_autoWalkthrough;

	[SerializeField] private GameObject m_walkthrough;
	[SerializeField] private UILabel m_consoleLabel;

	private MONController m_controller;
	/// <summary>
	/// Set to null before each load and filled by polling GameObject.Find with the location's enum
	/// name.
	/// </summary>
	[HideInInspector]
	public GameObject CurrentLocation;

	[SerializeField] private GameObject m_startWalkthroughButton;
	[SerializeField] private GameObject m_startManualWalkthroughButton;
	[SerializeField] private GameObject m_pauseWalkthroughButton;
	[SerializeField] private GameObject m_continueWalkthroughButton;
	[SerializeField] private GameObject m_manualWalkthroughButton;
	[SerializeField] private GameObject m_savePrebuildButton;

	/// <summary>
	/// One-shot flag set by ContinueManualWalkthrough and reset after each location's wait loop.
	/// </summary>
	private bool m_manualContinue;

	/// <summary>
	/// Created once and never cleared here, so each further walkthrough appends its entries to
	/// those already collected.
	/// </summary>
	private PrebuildData m_prebuildData = new PrebuildData();

	/// <summary>
	/// Hides every button except the two start buttons, which keep their scene state.
	/// </summary>
	void Awake() {
		m_continueWalkthroughButton.SetActive(false);
		m_pauseWalkthroughButton.SetActive(false);
		m_manualWalkthroughButton.SetActive(false);
		m_savePrebuildButton.SetActive(false);
	}

	public void ShowWalkthrough() {
		m_walkthrough.SetActive(true);
	}
	
	public void StartAutoWalkthrough() {
		
		// The controller is fetched here, not in Awake, so LoadGamestate may only run through one
		// of the Start methods.
		m_controller = MONController.Instance;
		m_autoWalkthrough = true;

		m_startWalkthroughButton.SetActive(false);
		m_startManualWalkthroughButton.SetActive(false);
		m_savePrebuildButton.SetActive(false);
		m_pauseWalkthroughButton.SetActive(true);
		m_continueWalkthroughButton.SetActive(false);
		m_manualWalkthroughButton.SetActive(false);

		StartCoroutine(LoadGamestate());
	}

	public void StartManualWalkthrough() {
		
		m_controller = MONController.Instance;
		m_autoWalkthrough = false;

		m_startWalkthroughButton.SetActive(false);
		m_startManualWalkthroughButton.SetActive(false);
		m_savePrebuildButton.SetActive(false);
		m_pauseWalkthroughButton.SetActive(false);
		m_continueWalkthroughButton.SetActive(true);
		m_manualWalkthroughButton.SetActive(true);

		StartCoroutine(LoadGamestate());
	}

	private IEnumerator LoadGamestate() {

		//Destroy current location
		DIContainer.ObjectHandler.DequeueObjectGroup();
		
		//Initialize test mode and reset state model
		m_controller.InitializeTestGame();
		// The model is reset once before the loop, not between locations.
		m_controller.Model.ResetModel(true);

		//Iterate over all locations and track data.
		foreach (Location location in System.Enum.GetValues(typeof(Location))) {

			if (location == Location.Tablet || location == Location.None) { continue; }

			// Only names beginning with 'C' are visited: C5e_L14a_Studio is loaded, a name
			// starting with any other letter is skipped.
			if (location.ToString().ToCharArray()[0] != 'C') { continue; }

			//Update console text
			m_consoleLabel.text = "Loading...";

			//Destroy old level
			DIContainer.ObjectHandler.DequeueObjectGroup();
			// Cleared so the wait loop below cannot pick up the previous level's object.
			CurrentLocation = null;

			//Load level
			m_controller.ChangeLocation(location, true);

			//Wait until CurrentLocation has been loaded
			while (CurrentLocation == null) {
				// Yields first, so the first search runs a frame after ChangeLocation. The loop
				// repeats until an object named exactly like the enum value exists.
				yield return null;
				CurrentLocation = GameObject.Find(location.ToString());
			}

			Debug.Log("Location " + CurrentLocation.name + " finished loading");

			string consoleText = "Location >> " + CurrentLocation.name;
			
			//Track pickup items.
			List<PickupItem> pickupItems = new List<PickupItem>();
			consoleText += "\n\nPickups:";
			foreach (PickupItem pickup in CurrentLocation.GetComponentsInChildren<PickupItem>()) {
				pickupItems.Add(pickup);
				consoleText += "\n - " + pickup.gameObject.name;
				consoleText += " (" + ((pickup.GetComponent<HideObjectOnState>().CurrentlyActive) ? "active" : "inactive") + ")";

				//Save triggerStates to prebuild data but not for notifiers.
				if (pickup.GetComponent<CEIndicator>() == null) {
					// Pickups carrying a CEIndicator are left out. Each entry is a two-item list,
					// [ShowStates, HideStates], which TabletMapButtonManager.IsPoi reads as set[0]
					// and set[1]. The key is the model's CurrentLocation, not the loop variable.
					m_prebuildData.AddTriggerStates(m_controller.Model.CurrentLocation, new List<List<int>>() {
						pickup.GetComponent<HideObjectOnState>().ShowStates,
						pickup.GetComponent<HideObjectOnState>().HideStates
					});
				}
				
				//Error messages
				if (pickup.GetComponent<HideObjectOnState>().HideStates.Count == 0) {
					// An empty HideStates list is logged and drops the run to manual mode, so the
					// wait loop below stops at this location. The entry is still recorded.
					Debug.LogError("No hideState set on PickupItem " + pickup.gameObject.name + "! Stoping walkthrough.");
					m_autoWalkthrough = false;
				}
			}
			
			//Track combine props.
			List<Combinator> combineProps = new List<Combinator>();
			consoleText += "\n\nCombine Props:";
			foreach (Combinator combineProp in CurrentLocation.GetComponentsInChildren<Combinator>()) {
				combineProps.Add(combineProp);
				consoleText += "\n - " + combineProp.gameObject.name;
				// Combinators without a HideObjectOnState are listed but get no status and no
				// entry.
				HideObjectOnState hideScript = combineProp.GetComponent<HideObjectOnState>();
				if (hideScript != null) {
					consoleText += " (" + (hideScript.CurrentlyActive ? "active" : "inactive") + ")";
					m_prebuildData.AddTriggerStates(m_controller.Model.CurrentLocation, new List<List<int>>() {
						hideScript.ShowStates,
						hideScript.HideStates
					});
				}
			}

			//Track popups.
			List<PopUpManager> popups = new List<PopUpManager>();
			consoleText += "\n\nPopups:";
			foreach (PopUpManager popup in CurrentLocation.GetComponentsInChildren<PopUpManager>()) {
				popups.Add(popup);
				consoleText += "\n - " + popup.gameObject.name;
				HideObjectOnState hideScript = popup.GetComponent<HideObjectOnState>();
				if (hideScript != null) {
					consoleText += " (" + (hideScript.CurrentlyActive ? "active" : "inactive") + ")";
					m_prebuildData.AddTriggerStates(m_controller.Model.CurrentLocation, new List<List<int>>() {
						hideScript.ShowStates,
						hideScript.HideStates
					});
				} else {
					// Popups without a HideObjectOnState are listed only.
					consoleText += " (not map relevant)";
				}
			}
			
			//Track Dialog Scripts.
			List<DialogTrigger> dialogs = new List<DialogTrigger>();
			consoleText += "\n\nDialogs:";
			foreach (DialogTrigger dialog in CurrentLocation.GetComponentsInChildren<DialogTrigger>()) {
				dialogs.Add(dialog);
				consoleText += "\n - " + dialog.gameObject.name;
				consoleText += " (" + (dialog.GetComponent<DialogTrigger>().Triggering() ? "triggering" : "not triggering") + ")";
				List<int> showStates = dialog.GetComponent<DialogTrigger>().ShowStates;
				// Below, the first hide state is removed from the show list before saving: show
				// [12, 40] with hide [40] is stored as [[12], [40]].
				List<int> hideStates = dialog.GetComponent<DialogTrigger>().HideStates;

				//Error messages.
				if (hideStates[0] == 0) {
					// A first hide state of 0 means no state is set when the dialog ends. It is
					// reported and the run drops to manual mode.
					Debug.LogError("No state will be set after dialog " + dialog.gameObject.name + " is done! Stoping walkthrough.");
					m_autoWalkthrough = false;
				}

				//Remove hide state from showstates.
				showStates.Remove(hideStates[0]);

				//Save data.
				m_prebuildData.AddTriggerStates(m_controller.Model.CurrentLocation, new List<List<int>>() {
					showStates,
					hideStates
				});
			}

			//Track photo-objects.
			List<PhotoObject> photoObjects = new List<PhotoObject>();
			consoleText += "\n\nPhoto-Objects:";
			foreach (PhotoObject photoObject in CurrentLocation.GetComponentsInChildren<PhotoObject>()) {
				photoObjects.Add(photoObject);
				// Photo objects are stored with an empty show list and a hide list holding only
				// their HideState.
				consoleText += "\n - " + photoObject.gameObject.name;

				//Save data.
				m_prebuildData.AddTriggerStates(m_controller.Model.CurrentLocation, new List<List<int>>() {
					new List<int>(),
					new List<int>() { photoObject.GetComponent<PhotoObject>().HideState }
				});
			}
			
			//Track uv-objects.
			List<UVObject> uvObjects = new List<UVObject>();
			consoleText += "\n\nUV-Objects:";
			foreach (UVObject uvObject in CurrentLocation.GetComponentsInChildren<UVObject>()) {
				uvObjects.Add(uvObject);
				consoleText += "\n - " + uvObject.gameObject.name;
				consoleText += " (" + ((uvObject.GetComponent<HideObjectOnState>().CurrentlyActive) ? "active" : "inactive") + ")";

				//Save data.
				m_prebuildData.AddTriggerStates(m_controller.Model.CurrentLocation, new List<List<int>>() {
					uvObject.GetComponent<HideObjectOnState>().ShowStates,
					uvObject.GetComponent<HideObjectOnState>().HideStates
				});
			}
			
			//Track location changer.
			List<LocationChanger> locationChangers = new List<LocationChanger>();
			consoleText += "\n\nLocation Changer:";
			foreach (LocationChanger locationChanger in CurrentLocation.GetComponentsInChildren<LocationChanger>()) {
				locationChangers.Add(locationChanger);
				consoleText += "\n - " + locationChanger.gameObject.name;
				if (locationChanger.GetComponent<HideObjectOnState>() != null) {
					consoleText += " (" + ((locationChanger.GetComponent<HideObjectOnState>().CurrentlyActive) ? "active" : "inactive") + ")";

					// Only changers whose TargetRoom name starts with 'M' or 'W' are recorded;
					// changers without a HideObjectOnState get neither a status nor an entry.
					char locationType = locationChanger.TargetRoom.ToString().ToCharArray()[0];
					if (locationType == 'M' || locationType == 'W') {
						//Save data.
						m_prebuildData.AddTriggerStates(m_controller.Model.CurrentLocation, new List<List<int>>() {
							locationChanger.GetComponent<HideObjectOnState>().ShowStates,
							locationChanger.GetComponent<HideObjectOnState>().HideStates
						});
					}
				}
			}

			//Track comments
			List<CommentManager> comments = new List<CommentManager>();
			consoleText += "\n\nComments:";
			foreach (CommentManager comment in CurrentLocation.GetComponentsInChildren<CommentManager>()) {
				comments.Add(comment);
				consoleText += "\n - " + comment.gameObject.name;
				// Comments are reported only; no trigger states are recorded for them.
				consoleText += " (" + ((comment.GetComponent<HideObjectOnState>().CurrentlyActive) ? "active" : "inactive") + ")";
			}
			
			//Write console text.
			m_consoleLabel.text = consoleText;

			//Pause before next location is loaded.
			if (m_autoWalkthrough) { yield return new WaitForSeconds(1); }

			// Skipped while auto mode is on. Otherwise it waits frame by frame for
			// ContinueManualWalkthrough, or for ContinueAutoWalkthrough to set the auto flag.
			while (!m_autoWalkthrough && !m_manualContinue) {
				yield return null;
			}
			// Reset so each manual press advances one location.
			m_manualContinue = false;
		}

		// After the last location, the start buttons return and saving becomes available.
		m_startWalkthroughButton.SetActive(true);
		m_startManualWalkthroughButton.SetActive(true);
		m_savePrebuildButton.SetActive(true);
		m_pauseWalkthroughButton.SetActive(false);
		m_continueWalkthroughButton.SetActive(false);
		m_manualWalkthroughButton.SetActive(false);
	}

	/// <summary>
	/// Takes effect at the next location boundary: a running one-second wait finishes, then the
	/// wait loop blocks.
	/// </summary>
	public void PauseAutoWalkthrough() {
		m_autoWalkthrough = false;
		m_pauseWalkthroughButton.SetActive(false);
		m_continueWalkthroughButton.SetActive(true);
		m_manualWalkthroughButton.SetActive(true);
	}

	/// <summary>
	/// Setting the flag also releases the manual wait loop on its next frame.
	/// </summary>
	public void ContinueAutoWalkthrough() {
		m_autoWalkthrough = true;
		m_pauseWalkthroughButton.SetActive(true);
		m_continueWalkthroughButton.SetActive(false);
		m_manualWalkthroughButton.SetActive(false);
	}

	public void ContinueManualWalkthrough() {
		m_manualContinue = true;
	}

	/// <summary>
	/// Json.NET honors DataContract and DataMember, so the private dictionary and trigger lists are
	/// what get written. The StreamWriter overwrites prebuild.txt under Application.dataPath, which
	/// is the Assets folder in the editor, and the Prebuild directory must already exist.
	/// </summary>
	public void SavePrebuildData() {
		
		//Serialize prebuild data
		string prebuildString = JsonConvert.SerializeObject(m_prebuildData, Formatting.Indented);

		//Write file.
		using (System.IO.StreamWriter file = new System.IO.StreamWriter(Application.dataPath + "/Resources/Prebuild/prebuild.txt", false)) {
			file.Write(prebuildString);
		}
		
		//Destroy ang write console
		DIContainer.ObjectHandler.DequeueObjectGroup();
		m_consoleLabel.text = "Prebuild data has been saved. Make a refresh in the project view to get it updated properly.";

		m_startWalkthroughButton.SetActive(true);
		m_startManualWalkthroughButton.SetActive(true);
		// Save is hidden again until another walkthrough finishes.
		m_savePrebuildButton.SetActive(false);
		m_pauseWalkthroughButton.SetActive(false);
		m_continueWalkthroughButton.SetActive(false);
		m_manualWalkthroughButton.SetActive(false);
	}
}
