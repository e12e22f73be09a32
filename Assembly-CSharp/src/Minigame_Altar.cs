/*
 * Runs a rotating-rings puzzle with three outer circles and a middle circle at index 3 that share
 * some pattern objects. Clicking a circle calls Rotate, which has the manager reassign the shared
 * slots, parents the circle's objects to it and turns it a third of a revolution over 0.8 seconds.
 * The manager's IsBusy flag allows one rotation at a time, and after each turn CheckState tests
 * whether every outer circle holds only objects tagged for it. Input stays off until the
 * configured game state is active, or is enabled at once when there is no controller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MinigameAltarElement : MonoBehaviour {
	[SerializeField]
	private int m_ElementID;
	[SerializeField]
	private List<GameObject> m_patternObjects;

	[SerializeField]
	private UIButton m_uiButton;

	[HideInInspector]
	public MinigameAltarManager Manager;

	/// <summary>
	/// Positions per circle; each step turns the circle by 360/3 = 120 degrees.
	/// </summary>
	private int m_numberOfPoints = 3;

	/// <summary>
	/// Returns the live list, so SetPatternObjects rewrites this circle's slots in place.
	/// </summary>
	public List<GameObject> PatternObjects {
		get { return m_patternObjects; }
	}
	
	public int CurrentIndex {
		get; set;
	}
	
	public void Rotate() {
		// A rotation in progress, or a puzzle not yet enabled (IsBusy starts true in Awake),
		// blocks a new turn.
		if(Manager.IsBusy) {
			return;
		}
		Manager.IsBusy = true;

		// The slots are reassigned before RotateElement advances CurrentIndex, so the manager
		// reads the indices as they were before this turn.
		Manager.SetPatternObjects(m_ElementID);
		StartCoroutine(RotateElement());
	}

	private IEnumerator RotateElement() {
		DIContainer.AudioManager.PlaySound(AudioID.sfx_stonerotate02, "MinigameAltarElement");

		// Reparenting this circle's objects, including those shared with another circle, makes
		// them turn with it.
		foreach(GameObject obj in m_patternObjects) {
			obj.transform.parent = this.gameObject.transform;
		}

		Vector3 currentAngle = new Vector3(0,0, this.transform.localEulerAngles.z);
		
		// Example: CurrentIndex 2 becomes (2+1)%3 = 0, which gives a target of 0 degrees.
		CurrentIndex = (CurrentIndex+1)%m_numberOfPoints;
		Vector3 targetAngle = new Vector3(0,0, (CurrentIndex) * (360/m_numberOfPoints));

		// A target of 0 becomes 360, so the lerp from 240 keeps turning the same way instead of
		// winding back.
		if(targetAngle == Vector3.zero) {
			targetAngle.z = 360;
		}

		float duration = 0.8f;
		float timer = 0;

		// Clamping timer to duration lets this exact comparison end the loop on the last frame.
		while(timer != duration) {
			timer += Time.deltaTime;
			if(timer > duration) {
				timer = duration;
			}

			transform.eulerAngles = Vector3.Lerp(currentAngle, targetAngle, timer/duration);

			yield return null;
		}

		// The finish check runs only after the turn has fully played.
		Manager.CheckState();
		Manager.IsBusy = false;
	}

	public int GetElementToMid(int offset = 0) {
		// Example: CurrentIndex 2 with offset 1 gives slot 0.
		return ((CurrentIndex+offset)%m_numberOfPoints);
	}

	public void LockIn() {
		m_uiButton.enabled = false;
	}
}

public class MinigameAltarManager : MinigameManager {
	[SerializeField]
	private GameState m_enableOnState;

	[SerializeField]
	private List<GameObject> m_circles;
	[SerializeField]
	private Transform m_patternObjectFolder;
	private List<Transform> m_patternObjects;
	[SerializeField]
	private Transform m_buttonFolder;

	private bool m_finished;
	private bool m_enabled;

	public bool IsBusy {
		get; set;
	}

	private void Awake() {
		Initialize();
		// The puzzle stays busy, with its input off, until CheckStart enables it.
		IsBusy = true;

		m_patternObjects = new List<Transform>();
		foreach(Transform trans in m_patternObjectFolder) {
			m_patternObjects.Add(trans);
		}

		foreach(GameObject obj in m_circles) {
			obj.GetComponent<MinigameAltarElement>().Manager = this;
		}

		SetInputActive(false);
	}

	private void Start() {
		if(m_controller != null) {
			m_controller.GameMenuScript.ShowBackButton(new MenuGame.SimpleMethod(ExitMinigame));
		}
		
		CheckStart();
		// Runs after CheckStart, so an arrangement that is already solved finishes at once if the
		// puzzle starts enabled.
		CheckState();
	}
	void Update() {
		// Update only polls until CheckStart has enabled the puzzle once.
		if(m_enabled) {
			return;
		}
		CheckStart();
	}

	private void CheckStart() {
		if(m_controller != null && m_controller.Model.StateActive(m_enableOnState.StateID)) {
			m_controller.GameMenuScript.ShowMinigameUI(new MenuGame.SimpleMethod(SkipMinigame));
			SetInputActive(true);
			m_enabled = true;
			IsBusy = false;
		} else if(m_controller == null) {
			SetInputActive(true);
			m_enabled = true;
			IsBusy = false;
		}
	}

	public void SetPatternObjects(int elementID) {
		//Stack the objects into the parent, so that you can move uncheck the previous element
		foreach(Transform obj in m_patternObjects) {
			// Returning every object to the folder first detaches it from whichever circle turned
			// last.
			obj.parent = m_patternObjectFolder;
		}

		if(elementID == 3) {
			// When the middle circle turns, each outer circle i takes into its current slot the
			// middle object at the middle's index plus (i+1)%3.
			for(int i = 0; i < 3; i++) {
				int myElementIndex = m_circles[i].GetComponent<MinigameAltarElement>().GetElementToMid(0);
				int midElementIndex = m_circles[3].GetComponent<MinigameAltarElement>().GetElementToMid((i+1)%3);

				m_circles[i].GetComponent<MinigameAltarElement>().PatternObjects[myElementIndex] = m_circles[3].GetComponent<MinigameAltarElement>().PatternObjects[midElementIndex];
			}
		} else {
			// When outer circle elementID turns, the middle slot at the middle's index plus
			// elementID receives the outer object at that circle's next index.
			int myElementIndex = m_circles[elementID].GetComponent<MinigameAltarElement>().GetElementToMid(1);
			int midElementIndex = m_circles[3].GetComponent<MinigameAltarElement>().GetElementToMid(elementID);
			
			m_circles[3].GetComponent<MinigameAltarElement>().PatternObjects[midElementIndex] = m_circles[elementID].GetComponent<MinigameAltarElement>().PatternObjects[myElementIndex];
		}
	}

	public void CheckState() {
		if(m_finished || !m_enabled) {
			return;
		}
		
		m_finished = IsFinished();
		if(m_finished) {
			foreach(GameObject obj in m_circles) {
				obj.GetComponent<MinigameAltarElement>().LockIn();
			}
			ShowFinish();
		}
	}

	private bool IsFinished() {
		for(int i = 0; i < 3; i++) {
			MinigameAltarElement element = m_circles[i].GetComponent<MinigameAltarElement>();
			for(int j = 0; j < 3; j++) {
				MinigameAltarPatternObject pattern = element.PatternObjects[j].GetComponent<MinigameAltarPatternObject>();
				// Circle i must hold objects with position value i+3 in all three slots, so
				// circles 0, 1 and 2 need 3, 4 and 5; the middle circle is not checked.
				if((int)pattern.ObjectPosition != (i+3)) {
					return false;
				}
			}
		}
		return true;
	}

	private void SetInputActive(bool value) {
		foreach(Transform trans in m_buttonFolder) {
			// Every child of the button folder needs a BoxCollider.
			trans.GetComponent<BoxCollider>().enabled = value;
		}
	}

	public void Reset() {
		if(m_finished) {
			return;
		}
	}

	public void OnDestroy() {
		if(m_finished) {
			SkipMinigame();
		}
	}
}
