/*
 * While the camera tool is out, feeds the camera gauge how near the mouse is to this object; a
 * click within 20 units takes its photo and stops reacting.
 */
using UnityEngine;

public class PhotoObject : HintObject {
	[SerializeField]
	private GameState m_hideState;

	private float m_maxDistanceToReact = 125;
	private bool m_active = true;

	public int HideState {
		get { return m_hideState.StateID; }
	}

	public void Awake() {
		m_controller = MONController.Instance;
	}

	public void DeActivate(bool value) {
		m_active = value;
	}

	public void Update() {
		if(m_controller == null || !m_active || m_controller.CurrentTool != TabletTool.Camera) {
			return;
		}

		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		// Only the x/y offset counts, because the ray's z is replaced by the object's; e.g. 50
		// units away gives 1 - 50/125 = 0.6.
		float distance = Vector3.Distance(new Vector3(ray.origin.x, ray.origin.y, this.transform.position.z), this.transform.position);

		ToolsManager tools = m_controller.GameMenuScript.DeviceManager;
		tools.SetCameraValue(Mathf.Max(0, 1 - (distance / m_maxDistanceToReact)));

		if(distance < 20 && Input.GetMouseButtonDown(0)) {
			m_active = false;
			tools.TakePhoto(HideState);
		}
	}
}
