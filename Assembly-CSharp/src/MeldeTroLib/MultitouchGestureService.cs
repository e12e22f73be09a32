/*
 * Polls the mouse on each call and keeps the left press's state between calls. A left press raises
 * OnTapBegin. Held past the distance or time limit, it becomes a drag, raising OnStartDrag once
 * and OnDrag on each frame the pointer moves. Release raises OnStopDrag for a drag, otherwise
 * OnTap. A right press only raises OnRightClick, and no event is raised without listeners.
 */
using System;
using UnityEngine;

namespace MeldeTroLib
{
    /// <summary>
    /// Turns the mouse into taps, drags and right clicks; updated each frame through DIContainer.OnUpdate.
    /// </summary>
    public class MultitouchGestureService : IMultitouchGestureService
    {
        // a press becomes a drag when the pointer moves this many pixels or is held this long
        private const float m_dragDistance = 10f;
        private const float m_dragDelay = 0.5f;

        public event Action<Vector2> OnStartDrag;
        public event Action<Vector2, Vector2> OnDrag;
        public event Action<Vector2, Vector2, float> OnStopDrag;
        public event Action<Vector2> OnTapBegin;
        public event Action<Vector2> OnTap;
        public event Action OnRightClick;

        private bool m_pressed;
        private bool m_dragging;
        private Vector2 m_startPosition;
        private Vector2 m_lastPosition;
        private float m_startTime;

        public void Update()
        {
            Vector2 position = Input.mousePosition;
            if (Input.GetMouseButtonDown(1) && OnRightClick != null)
            {
                OnRightClick();
            }
            if (Input.GetMouseButtonDown(0))
            {
                m_pressed = true;
                m_dragging = false;
                m_startPosition = m_lastPosition = position;
                m_startTime = Time.time;
                if (OnTapBegin != null)
                {
                    OnTapBegin(position);
                }
            }
            else if (m_pressed && Input.GetMouseButton(0))
            {
                // Example: pressed at (100,100), the pointer at (105,108) is 9.4 pixels away, so
                // still no drag; held for 0.6 s, it becomes one anyway.
                if (!m_dragging && ((position - m_startPosition).magnitude > m_dragDistance || Time.time - m_startTime > m_dragDelay))
                {
                    m_dragging = true;
                    if (OnStartDrag != null)
                    {
                        // Passes the press position, which is where the drag began.
                        OnStartDrag(m_startPosition);
                    }
                }
                if (m_dragging && position != m_lastPosition && OnDrag != null)
                {
                    OnDrag(position, position - m_lastPosition);
                }
                // Tracked before the drag starts too, so the first OnDrag delta covers only the
                // last frame's move.
                m_lastPosition = position;
            }
            else if (m_pressed)
            {
                m_pressed = false;
                if (m_dragging && OnStopDrag != null)
                {
                    // The duration counts from the press, including the time before the drag
                    // began.
                    OnStopDrag(m_startPosition, position, Time.time - m_startTime);
                }
                else if (!m_dragging && OnTap != null)
                {
                    OnTap(position);
                }
            }
        }
    }
}
