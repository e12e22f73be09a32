/*
 * Auto-scrolls the parent credits panel upward with a SpringPanel until the content end, pausing
 * while the player presses on it and resuming one second after release.
 */
using UnityEngine;

public class CreditsAutoScroll : MonoBehaviour
{
    private float m_MaxValue;
    private Transform m_draggablePanel;
    private bool m_allowScroll = true;
    private bool m_startScrolling = true;

    void Start()
    {
        m_MaxValue = GetComponent<BoxCollider>().size.y - 375; // (375 == Panelgröße (750) - Fenstergröße im Inspektor (375)).
        // The panel moved is always this object's parent transform.
        m_draggablePanel = transform.parent; // Panel.
    }

    void OnPress(bool isPressed) // Für Drag & Drop.
    {
        // A press cancels any pending resume, and a release schedules StartScroll one second
        // later, so each new press restarts the delay.
        if (m_startScrolling)
        {
            if (isPressed)
            {
                m_allowScroll = false;
                CancelInvoke("StartScroll");
            }
            else
            {
                Invoke("StartScroll", 1f);
            }
        }
    }

    void StartScroll()
    {
        m_allowScroll = true;
    }

    void Update()
    {
        // Anpassung der Scrollgeschwindigkeit.
        if (m_allowScroll)
        {
            if (m_draggablePanel.transform.localPosition.y <= m_MaxValue)
            {
                // The spring target is re-aimed 7000 units above the panel's current position
                // every frame at strength 0.005, which gives a steady slow drift rather than a
                // jump.
                SpringPanel.Begin(m_draggablePanel.gameObject, m_draggablePanel.localPosition + new Vector3(0, 7000f), 0.005f);
            }
        }

        // Stopp am Ende der Sroll-Leiste.
        if (m_allowScroll)
        {
            // Once the panel passes m_MaxValue, the spring is disabled, and the block above no
            // longer restarts it unless the panel is dragged back below the limit.
            if (m_draggablePanel.transform.localPosition.y > m_MaxValue)
            {
                SpringPanel spring = m_draggablePanel.GetComponent<SpringPanel>();
                if (spring != null)
                {
                    spring.enabled = false;
                }
            }
        }
    }
}
