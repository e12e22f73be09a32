/*
 * At start, centres this sprite on a box collider in x and y and sizes it to the collider plus a
 * border.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class ResizeSprite : MonoBehaviour
{
    [SerializeField]
    private BoxCollider m_targetCollider;

    [SerializeField]
    private int m_borderSize;

    private Transform m_transThis;
    private UISprite m_sprite;

    private void Start()
    {
        if (m_targetCollider != null)
        {
            m_transThis = transform;
            m_transThis.localPosition = new Vector3(
                m_targetCollider.center.x,
                m_targetCollider.center.y,
                m_transThis.localPosition.z);

            m_sprite = GetComponent<UISprite>();
            // The collider size is truncated to an integer before the border is added once in
            // total, not per side: a collider of 120.7 x 40.2 with a border of 10 gives width 130
            // and height 50.
            m_sprite.height = (int)m_targetCollider.size.y + m_borderSize;
            m_sprite.width = (int)m_targetCollider.size.x + m_borderSize;
        }
    }
}
