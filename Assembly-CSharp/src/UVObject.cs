/*
 * A hidden hint that fades in as the UV lamp pointer nears it. Within 20 units it plays a sound
 * and an effect and sets a game state, after which it unregisters as a hint object.
 */
using UnityEngine;

public class UVObject : HintObject {
	[SerializeField]
	private GameState m_setStateOnHover;
	[SerializeField]
	private GameObject m_sprite;
	[SerializeField]
	private GameObject m_activationFX;

	private float m_maxDistanceToReact = 125;

	public void Awake() {
		m_controller = MONController.Instance;

		m_sprite.GetComponent<UISprite>().alpha = 0;
	}

	public void Update() {
		if(m_controller == null) {
			return;
		}

		// Once its state is set, the object stops reacting.
		if(m_controller.Model.StateActive(m_setStateOnHover.StateID)) {
			UnregisterAsHintObject();
			return;
		}

		if(m_controller.CurrentTool == TabletTool.UV) {
			CheckUVDistance();
		} else {
			m_sprite.GetComponent<UISprite>().alpha = 0;
		}
	}

	private void CheckUVDistance() {
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		// Giving the ray origin the object's z measures the distance in the XY plane only.
		Vector3 point = new Vector3(ray.origin.x, ray.origin.y, this.transform.position.z);

		float distance = Vector3.Distance(point, this.transform.position);

		m_sprite.GetComponent<UISprite>().alpha = 0;
		
		if(distance < m_maxDistanceToReact) {
			// Example: a distance of 50 gives alpha 1 - 50/125 = 0.6.
			m_sprite.GetComponent<UISprite>().alpha = 1 - (distance / m_maxDistanceToReact);

			if(distance < 20) {
				m_sprite.SetActive(false);

				if(m_controller != null) {
					DIContainer.AudioManager.PlaySound(AudioID.sfx_uvlamp_activated, "UVObject");
					
					Instantiate(m_activationFX, this.transform.position, Quaternion.identity);
					m_controller.Model.SetStateActive(m_setStateOnHover.StateID);
				}
			}
		}
	}
}
