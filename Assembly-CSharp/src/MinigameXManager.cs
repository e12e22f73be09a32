/*
 * Collects its child SwapObjects once and listens to taps until destroyed. A tap on one of them
 * calls its DeActivate. If the object is then inactive, the selection is cleared; otherwise it
 * becomes the selection or, when one is already selected, swaps with it. A swap exchanges world
 * positions and position indices, resets both objects and rechecks all of them, locking each one
 * at its target. Finished turns true when all are in place, after which taps are ignored.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A swap puzzle of the Zodiac minigame: tap two of its SwapObjects to swap them; an object at its target position locks.
/// </summary>
public class MinigameXManager : MonoBehaviour {
	private List<SwapObject> m_swapObjects;
	private SwapObject m_selected;

	public bool Finished {
		get; private set;
	}

	private void Awake() {
		m_swapObjects = new List<SwapObject>( GetComponentsInChildren<SwapObject>() );
		DIContainer.MultitouchGestureService.OnTap += OnTap;
	}

	/// <summary>
	/// Objects already at their target lock before any tap.
	/// </summary>
	private void Start() {
		CheckObjects();
	}

	private void OnTap( Vector2 position ) {
		GameObject touched;
		if( Finished || !DIContainer.RayCaster.GetGameObjectAtMouse( out touched ) ) {
			return;
		}
		SwapObject swapObject = touched.GetComponent<SwapObject>();
		if( swapObject == null || !m_swapObjects.Contains( swapObject ) ) {
			return;
		}

		swapObject.DeActivate();
		if( !swapObject.IsActive ) {
			m_selected = null;
		} else if( m_selected == null ) {
			m_selected = swapObject;
		} else {
			Swap( m_selected, swapObject );
			m_selected = null;
		}
	}

	private void Swap( SwapObject first, SwapObject second ) {
		Vector3 position = first.transform.position;
		first.transform.position = second.transform.position;
		second.transform.position = position;

		int currentPosition = first.CurrentPosition;
		first.CurrentPosition = second.CurrentPosition;
		second.CurrentPosition = currentPosition;

		first.ResetObject();
		second.ResetObject();
		CheckObjects();
	}

	private void CheckObjects() {
		bool finished = true;
		foreach( SwapObject swapObject in m_swapObjects ) {
			if( swapObject.CurrentPosition == swapObject.TargetPosition ) {
				swapObject.LockObject();
			} else {
				finished = false;
			}
		}
		Finished = finished;
	}

	private void OnDestroy() {
		DIContainer.MultitouchGestureService.OnTap -= OnTap;
	}
}
