/*
 * A draggable, rotatable puzzle piece. Awake records its start pose and the field bounds.
 * CheckPosition resets the piece if it was dropped outside the field; otherwise it reports the
 * first target that is close enough and has the same rotation, and remembers it for LockIn to snap
 * to. Rotate turns the piece in fixed steps about z, and Reset restores the start pose and the
 * collider.
 */
using UnityEngine;
using System.Collections.Generic;

public class JigsawElement : MonoBehaviour
{
    [SerializeField]
    private List<Transform> m_targetPositions;
    private Vector3 m_positionOrigin;
    [SerializeField]
    private int m_angle = 90;
    private float m_maxTop;
    private float m_maxLeft;

    private int m_currentRotation;
    private int m_rotationOrigin;

    private Transform m_currentTarget;

    private void Awake()
    {
        m_positionOrigin = base.gameObject.transform.position;
        m_currentRotation = Mathf.RoundToInt(base.transform.eulerAngles.z);
        m_rotationOrigin = m_currentRotation;
        // These are the half-height and half-width of the orthographic view, shrunk by half the
        // sprite size so the piece's centre keeps the whole sprite inside bounds centred on the
        // world origin. For example, size 384 and aspect 1.5 give 576, and a 100-wide sprite
        // leaves 526.
        m_maxTop = Camera.main.orthographicSize;
        m_maxLeft = m_maxTop * Camera.main.aspect;
        m_maxTop -= base.GetComponentInChildren<UISprite>().height / 2;
        m_maxLeft -= base.GetComponentInChildren<UISprite>().width / 2;
    }

    public Transform CheckPosition(float lockDistance)
    {
        //Set the element back to the starting position if the element is outside the field
        Vector3 newPosition = base.gameObject.transform.position;
        if (newPosition.x < -m_maxLeft || newPosition.x > m_maxLeft || newPosition.y < -m_maxTop || newPosition.y > m_maxTop)
        {
            Reset();
            return null;
        }

        //Check if element is closer to a target position than lockDistance
        foreach (Transform target in m_targetPositions)
        {
            //If distance to a target is less than lockDistance
            if (Vector3.Distance(base.gameObject.transform.position, target.position) < lockDistance)
            {
                //Check if rotation is correct
                Vector3 currentROT = base.gameObject.transform.eulerAngles;
                Vector3 targetROT = target.eulerAngles;
                // Angles are rounded and compared modulo 360 so that float noise near a full turn
                // still matches; for example, 359.7 rounds to 360 and becomes 0.
                if (Mathf.RoundToInt(currentROT.x) % 360 == Mathf.RoundToInt(targetROT.x) % 360 && Mathf.RoundToInt(currentROT.y) % 360 == Mathf.RoundToInt(targetROT.y) % 360 && Mathf.RoundToInt(currentROT.z) % 360 == Mathf.RoundToInt(targetROT.z) % 360)
                {
                    // Remembered for LockIn, which snaps the piece to this target.
                    m_currentTarget = target;
                    return target;
                }
            }
        }

        return null;
    }

    public void Rotate()
    {
        DIContainer.AudioManager.PlaySound(AudioID.sfx_minigame_buttonclick02, "JigsawElement");
        // Wraps into 0..359, so 270 + 90 = 360 becomes 0; x and y are forced to 0.
        m_currentRotation += m_angle;
        m_currentRotation %= 360;
        base.transform.eulerAngles = new Vector3(0, 0, m_currentRotation);
    }

    public void LockIn()
    {
        // CheckPosition must have returned a target first, since the piece moves to
        // m_currentTarget.
        base.GetComponent<Animation>().Play();

        base.gameObject.transform.position = m_currentTarget.position;
        base.GetComponent<BoxCollider>().enabled = false;
    }

    public void Reset()
    {
        base.gameObject.transform.position = new Vector3(m_positionOrigin.x, m_positionOrigin.y, m_positionOrigin.z);
        base.GetComponent<BoxCollider>().enabled = true;

        m_currentRotation = m_rotationOrigin;
        base.transform.eulerAngles = new Vector3(0, 0, m_currentRotation);
    }
}
