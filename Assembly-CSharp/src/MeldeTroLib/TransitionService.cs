using UnityEngine;

namespace MeldeTroLib
{
    /// <summary>
    /// Fades the screen to and from black over game time; updated each frame through DIContainer.OnUpdate.
    /// </summary>
    public class TransitionService
    {
        /// <summary>
        /// Negative durations passed to FadeToBlack are replaced by this value.
        /// </summary>
        private const float m_defaultDuration = 1f;

        private float m_blackness;
        private float m_target;
        private float m_duration = m_defaultDuration;

        public TransitionService()
        {
            DIContainer.OnUpdate += Update;
        }

        public bool IsBlackScreen
        {
            get { return m_blackness >= 1f; }
        }

        public bool IsFading()
        {
            return m_blackness != m_target;
        }

        /// <param name="duration">seconds; a negative duration means the default</param>
        public void FadeToBlack(bool toBlack, float duration)
        {
            m_target = toBlack ? 1f : 0f;
            m_duration = duration < 0f ? m_defaultDuration : duration;
            // A zero duration jumps straight to the target, so Update never divides by zero.
            if (m_duration == 0f)
            {
                m_blackness = m_target;
            }
        }

        private void Update()
        {
            if (IsFading())
            {
                // Each frame moves by deltaTime / duration without overshooting. With duration 2
                // at 60 fps the step is about 0.0083, so a full fade takes 2 seconds.
                m_blackness = Mathf.MoveTowards(m_blackness, m_target, Time.deltaTime / m_duration);
            }
        }
    }
}
