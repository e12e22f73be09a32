/*
 * Keeps the tablet's UV lamp, camera and night vision overlays in step with the tool selected on
 * the controller. Each frame, Update moves the UV lamp or camera to the pointer within a fixed
 * rectangle. When the controller's tool differs from m_currentTool, Update starts the matching in
 * or out coroutine and then records the new tool. The in coroutines wait 0.3 seconds and give up
 * if m_currentTool has changed in the meantime. CheckNightvision switches night vision on or off
 * by location and story states, and TakePhoto plays the photo animation before setting a game
 * state and cancelling the device.
 */
using System.Collections;
using UnityEngine;

public class ToolsManager : MonoBehaviour {
	[SerializeField]
	private BoxCollider m_inputBlocker;
	[SerializeField]
	private GameObject m_camera;
	[SerializeField]
	private GameObject m_uv;
	[SerializeField]
	private GameObject m_nightvision;
	[SerializeField]
	private UISprite m_cameraFocus;
	[SerializeField]
	private GameState m_nvTriggerState;
	[SerializeField]
	private Animation m_DeviceCancelButton;

	private MONController m_controller;
	private TabletTool m_currentTool;
	/// <summary>
	/// Clamps x to [-600, 600] and y to [-250, 320]; a pointer at x 700 places the device at x 600.
	/// </summary>
	private Vector4 m_deviceMax = new Vector4(-600, 320, 600, -250); // (left, top, right, bottom)
	private System.Collections.Generic.List<Location> m_nvLocations;

	private bool m_takingPhoto;

	public void Awake() {
		m_controller = MONController.Instance;
		m_nvLocations = new System.Collections.Generic.List<Location> {
			Location.C4f_L12ab_FlowstoneCave,
			Location.C4g_L13ab_SwingBridge,
			Location.C5d_L13cf_SwingBridge
		};
		// The cancel button begins in its Leave animation before any tool is chosen.
		m_DeviceCancelButton.Play("Leave");
	}

	public void Update() {
		if(m_controller == null) {
			return;
		}

		CheckNightvision();

		switch(m_currentTool) 
		{
			case TabletTool.UV:
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				// The pointer ray's origin is clamped into m_deviceMax, at a fixed z of 50.
				m_uv.transform.position = new Vector3(Mathf.Min(Mathf.Max(ray.origin.x, m_deviceMax.x), m_deviceMax.z), Mathf.Min(Mathf.Max(ray.origin.y, m_deviceMax.w), m_deviceMax.y), 50);
				break;
			case TabletTool.Camera:
				// The camera stops following the pointer while a photo is being taken.
				if(!m_takingPhoto) {
					Ray cameraRay = Camera.main.ScreenPointToRay(Input.mousePosition);
					m_camera.transform.position = new Vector3(Mathf.Min(Mathf.Max(cameraRay.origin.x, m_deviceMax.x), m_deviceMax.z), Mathf.Min(Mathf.Max(cameraRay.origin.y, m_deviceMax.w), m_deviceMax.y), 50);
				}
				break;
		}

		if(m_currentTool == m_controller.CurrentTool) {
			return;
		}

		// The input blocker is on only while the camera or UV lamp is the chosen tool.
		m_inputBlocker.enabled = m_controller.CurrentTool == TabletTool.Camera || m_controller.CurrentTool == TabletTool.UV;

		switch(m_controller.CurrentTool) {
			// Only a change to None plays an out sequence for the previous tool; a direct switch
			// between tools starts just the new tool's in sequence.
			case TabletTool.None: {
				switch(m_currentTool) {
					case TabletTool.UV: {
						StartCoroutine(SetUVActive(false));
						break;
					}
					case TabletTool.NightVision: {
						StartCoroutine(SetNightvisionActive(false));
						break;
					}
					case TabletTool.Camera: {
						StartCoroutine(SetCameraActive(false));
						break;
					}
				}
				break;
			}
			case TabletTool.UV: {
				StartCoroutine(SetUVActive(true));
				break;
			}
			case TabletTool.NightVision: {
				StartCoroutine(SetNightvisionActive(true));
				break;
			}
			case TabletTool.Camera: {
				StartCoroutine(SetCameraActive(true));
				break;
			}
		}

		// Updated after the coroutines start; their 0.3 second wait then reads it to see whether
		// the tool is still chosen.
		m_currentTool = m_controller.CurrentTool;
	}

	private IEnumerator SetCameraActive(bool value) {
		if(value) {
			yield return new WaitForSeconds(0.3f);
			// If another tool was chosen during the delay, the activation is abandoned.
			if(m_currentTool != TabletTool.Camera) {
				yield break;
			}
			m_camera.SetActive(true);

			m_DeviceCancelButton.Play("Enter");
		} else {
			m_DeviceCancelButton.Play("Leave");
		}

		Animation anim = m_camera.GetComponent<Animation>();
		anim.Play(value ? "Camera_In" : "Camera_Out");

		yield return null;

		// Polls every frame until the in or out clip stops.
		while(anim.isPlaying) {
			yield return null;
		}

		if(!value) {
			// After Camera_Out ends, waits one more Leave clip length before hiding the camera.
			yield return new WaitForSeconds(m_DeviceCancelButton.GetClip("Leave").length);
			m_camera.SetActive(false);
		}
	}

	public void SetCameraValue(float value) {
		m_cameraFocus.alpha = value;
	}

	public void TakePhoto(int state) {
		StartCoroutine(TakingPhoto(state));
	}

	private IEnumerator TakingPhoto(int state) {
		// Stops Update from moving the camera during the photo.
		m_takingPhoto = true;

		Animation anim = m_camera.GetComponent<Animation>();
		anim.Play("Photo_Taken");

		yield return null;

		while(anim.isPlaying) {
			yield return null;
		}

		// The state is set only after Photo_Taken has finished playing.
		m_controller.Model.SetStateActive(state);

		m_camera.SetActive(false);
		m_controller.GameMenuScript.Tablet.CancelDevice();

		m_takingPhoto = false;
	}

	private IEnumerator SetUVActive(bool value) {
		if(value) {
			yield return new WaitForSeconds(0.3f);
			if(m_currentTool != TabletTool.UV) {
				yield break;
			}
			m_uv.SetActive(true);

			m_DeviceCancelButton.Play("Enter");
		} else {
			m_DeviceCancelButton.Play("Leave");
		}

		Animation anim = m_uv.GetComponent<Animation>();
		anim.Play(value ? "UV_In" : "UV_Out");

		yield return null;

		while(anim.isPlaying) {
			yield return null;
		}

		if(!value) {
			m_uv.SetActive(false);
		}
	}

	private IEnumerator SetNightvisionActive(bool value) {
		if(value) {
			yield return new WaitForSeconds(0.3f);
			if(m_currentTool != TabletTool.NightVision) {
				yield break;
			}

			// This method only animates night vision; CheckNightvision decides whether
			// m_nightvision is active.
			m_DeviceCancelButton.Play("Enter");
		} else {
			m_DeviceCancelButton.Play("Leave");
		}

		Animation anim = m_nightvision.GetComponent<Animation>();
		anim.Play(value ? "NightVision_In" : "NightVision_Out");

		yield return null;

		while(anim.isPlaying) {
			yield return null;
		}

		if(value) {
			// After the in clip, the loop clip keeps playing.
			anim.Play("NightVision_Loop");
		}
	}

	private void CheckNightvision() {
		// Night vision is offered only in the three listed locations.
		if(m_nvLocations.Contains(m_controller.Model.CurrentLocation)) {
			// True when the first album state is set or the second one is not.
			bool storyAllows = m_controller.Model.StateActive((int)AlbumState.NightVision3) || !m_controller.Model.StateActive((int)AlbumState.MeetingMarcel);
			// The location test and SetActive run only while the object's active state differs
			// from the story condition.
			if(m_nightvision.activeSelf != storyAllows) {
				// At the C5d swing bridge, night vision is allowed only once m_nvTriggerState is
				// active.
				bool locationAllows = m_controller.Model.CurrentLocation != Location.C5d_L13cf_SwingBridge;
				if(	m_controller.Model.CurrentLocation == Location.C5d_L13cf_SwingBridge
					&& m_controller.Model.StateActive(m_nvTriggerState.StateID)) {
					locationAllows = true;
				}
					
				m_nightvision.SetActive(storyAllows && locationAllows);
			}
		} else {
			// Outside these locations, a chosen night vision tool is animated out and the device
			// cancelled, on every frame the controller still reports it.
			if(m_controller.CurrentTool == TabletTool.NightVision) {
				StartCoroutine(SetNightvisionActive(false));
				m_controller.GameMenuScript.Tablet.CancelDevice();
			}
		}
	}

}
