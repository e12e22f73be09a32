/*
 * A puzzle piece with target and current slot numbers; toggling activity flips its UIPlayAnimation
 * direction, and locking disables its collider.
 */
using UnityEngine;

public class SwapObject : MonoBehaviour {

	public int TargetPosition;
	public int CurrentPosition;

	private UIPlayAnimation m_playAnim;

	[HideInInspector] public bool Locked;

	public bool IsActive {
		get;
		set;
	}

	private void Awake() {
		m_playAnim = GetComponent<UIPlayAnimation>();
		IsActive = false;
	}

	public void DeActivate() {
		// Toggles IsActive; active sets reverse play, inactive forward, and the collider is
		// re-enabled either way.
		IsActive = !IsActive;

		if( IsActive ) {
			m_playAnim.playDirection = AnimationOrTween.Direction.Reverse;
		} else {
			m_playAnim.playDirection = AnimationOrTween.Direction.Forward;
		}

		GetComponent<BoxCollider>().enabled = true;
	}

	public void ResetObject() {
		GetComponentInChildren<Animation>().enabled = true;
		GetComponentInChildren<Animation>().Play( "Select_ScaleOut" );

		DeActivate();
	}

	public void LockObject() {
		Locked = true;
		GetComponent<BoxCollider>().enabled = false;
	}

}
