// Stand-in for the Unity engine (UnityEngine.dll): audio, animation and particles, timed in game time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private readonly float m_length;

        internal AudioClip(float length)
        {
            m_length = length;
        }

        public float length
        {
            get { return m_length; }
        }
    }

    public sealed class AudioSource : Behaviour
    {
        private bool m_playing;
        private double m_start;
        private float m_stoppedTime;
        private double m_oneShotEnd;

        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public bool loop { get; set; }

        public bool isPlaying
        {
            get { return (m_playing && clip != null && (loop || Time.m_time - m_start < clip.length)) || Time.m_time < m_oneShotEnd; }
        }

        public float time
        {
            get
            {
                if (!m_playing || clip == null || clip.length <= 0f)
                {
                    return m_stoppedTime;
                }
                float elapsed = (float)(Time.m_time - m_start);
                return loop ? elapsed % clip.length : Math.Min(elapsed, clip.length);
            }
            set
            {
                if (m_playing)
                {
                    m_start = Time.m_time - value;
                }
                else
                {
                    m_stoppedTime = value;
                }
            }
        }

        public void Play()
        {
            m_start = Time.m_time - (m_playing ? 0f : m_stoppedTime);
            m_playing = true;
        }

        public void Pause()
        {
            if (m_playing)
            {
                m_stoppedTime = time;
                m_playing = false;
            }
        }

        public void Stop()
        {
            m_playing = false;
            m_stoppedTime = 0f;
            m_oneShotEnd = 0.0;
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null)
            {
                m_oneShotEnd = Math.Max(m_oneShotEnd, Time.m_time + clip.length);
            }
        }
    }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
    }

    [Serializable]
    public sealed class AnimationState
    {
        internal readonly string m_name;
        internal readonly AnimationClip m_clip;
        private bool m_enabled;
        private double m_start;

        internal AnimationState(string name, AnimationClip clip)
        {
            m_name = name;
            m_clip = clip;
        }

        private float Length
        {
            get { return m_clip != null ? m_clip.length : 0f; }
        }

        public bool enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        public float normalizedTime
        {
            get { return Length > 0f ? (float)(Time.m_time - m_start) / Length : 0f; }
            set { m_start = Time.m_time - value * Length; }
        }

        internal bool Playing
        {
            // A state here counts as playing only until its clip length has passed; Unity keeps a
            // state whose wrap mode loops playing.
            get { return m_enabled && Time.m_time - m_start < Length; }
        }

        internal void Play()
        {
            m_enabled = true;
            m_start = Time.m_time;
        }
    }

    public sealed class Animation : Behaviour
    {
        private readonly List<AnimationState> m_states = new List<AnimationState>();
        private AnimationClip m_clip;

        public AnimationClip clip
        {
            get { return m_clip; }
            set
            {
                m_clip = value;
                if (value != null && this[value.name] == null)
                {
                    AddClip(value, value.name);
                }
            }
        }

        public bool playAutomatically { get; set; } = true;

        public bool isPlaying
        {
            get { return m_states.Exists(s => s.Playing); }
        }

        public AnimationState this[string name]
        {
            get { return m_states.Find(s => s.m_name == name); }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            m_states.RemoveAll(s => s.m_name == newName);
            m_states.Add(new AnimationState(newName, clip));
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState state = this[name];
            return state != null ? state.m_clip : null;
        }

        public bool Play()
        {
            return m_clip != null && Play(m_clip.name);
        }

        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            // Every state is stopped here; Unity's Play with the default mode stops only the
            // states in the same layer.
            Stop();
            state.Play();
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState state in m_states)
            {
                state.enabled = false;
            }
        }

        /// <summary>
        /// Empty here; Unity applies the current animation states to the animated objects.
        /// </summary>
        public void Sample()
        {
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        public float Evaluate(float time)
        {
            // Always 0 here; Unity evaluates the curve's keys at the given time.
            return 0f;
        }
    }

    public sealed class ParticleSystem : Component
    {
        public float startDelay { get; set; }

        public float duration
        {
            // Fixed at 5 here; Unity returns the duration set for the system.
            get { return 5f; }
        }

        /// <summary>
        /// Play and Stop do nothing here; in Unity they start and stop the system's emission.
        /// </summary>
        public void Play()
        {
        }

        public void Stop()
        {
        }
    }
}
