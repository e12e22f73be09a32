/*
 * Edit-mode helper that sizes four box colliders around a gap of m_inputSize at this object's
 * position, so together they cover a 1280 by 720 area centred on the world origin except that gap.
 * In play mode Awake disables the component and Update returns at once.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TutorialScreenColliderManager : MonoBehaviour {

	[SerializeField] private BoxCollider m_colliderLeft;
	[SerializeField] private BoxCollider m_colliderTop;
	[SerializeField] private BoxCollider m_colliderRight;
	[SerializeField] private BoxCollider m_colliderBottom;

	[SerializeField] private Vector2 m_inputSize = new Vector2(50, 50);

	void Awake() {
		if (Application.isPlaying) { enabled = false; }
	}

	void Update() {
		if (Application.isPlaying) { return; }

		if (m_colliderLeft == null || m_colliderTop == null || m_colliderRight == null || m_colliderBottom == null) { return; }

		float deltaX = transform.position.x;
		float deltaY = transform.position.y;

		m_colliderTop.size = new Vector3(1280, 360 - deltaY - m_inputSize.y/2, 1);
		m_colliderTop.center = new Vector3(-deltaX, m_colliderTop.size.y/2 + m_inputSize.y/2, 0);

		m_colliderBottom.size = new Vector3(1280, -360 - deltaY + m_inputSize.y/2, 1);
		m_colliderBottom.center = new Vector3(-deltaX, m_colliderBottom.size.y/2 - m_inputSize.y/2, 0);

		// With position x = 100 and gap width 50, the left collider is 640 + 100 - 25 = 715 wide.
		// It is centred at -715/2 - 25 = -382.5, so it spans local x from -740 to -25, which is
		// world -640 up to the gap's left edge.
		m_colliderLeft.size = new Vector3(640 + deltaX - m_inputSize.x/2, m_inputSize.y, 1);
		m_colliderLeft.center = new Vector3(-m_colliderLeft.size.x/2 - m_inputSize.x/2, 0, 0);

		m_colliderRight.size = new Vector3(640 - deltaX - m_inputSize.x/2, m_inputSize.y, 1);
		m_colliderRight.center = new Vector3(m_colliderRight.size.x/2 + m_inputSize.x/2, 0, 0);
	}
}
