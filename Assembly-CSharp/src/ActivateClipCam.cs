/*
 * Switches the controller's clip camera on in Awake and off again in OnDestroy.
 */
using UnityEngine;

/// <summary>
/// Activate clipcamera.
/// </summary>
public class ActivateClipCam : MonoBehaviour {

	private void Awake() {
		MONController.Instance.m_ClipCamera.SetActive( true );
	}

	private void OnDestroy() {
		MONController.Instance.m_ClipCamera.SetActive( false );
	}
}
