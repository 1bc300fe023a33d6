// Stand-in for UnityEngine.AudioSource (Unity engine): plays clips on the simulated clock (nothing is heard): isPlaying stays
// true until the clip's length has passed, or until stopped when looping; PlayOneShot sounds overlap without changing clip.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        AudioClip m_Clip;
        bool m_Loop;
        bool m_Mute;
        float m_Volume = 1f;
        bool m_Playing;
        float m_Time;
        // Seconds left of each PlayOneShot sound still sounding.
        readonly List<float> m_OneShotsLeft = new List<float>();

        // Stand-in only (not Unity API): raised whenever a source starts a clip (Play or PlayOneShot), so the host can log sounds.
        public static event Action<AudioSource, AudioClip> PlayStarted;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public bool mute
        {
            get { return m_Mute; }
            set { m_Mute = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public bool isPlaying
        {
            get { return m_Playing || m_OneShotsLeft.Count > 0; }
        }

        // Seconds into the current clip.
        public float time
        {
            get { return m_Playing ? m_Time : 0f; }
        }

        // Starts the clip from the beginning; nothing without a clip or while the source is not active and enabled.
        public void Play()
        {
            if (m_Clip == null || !isActiveAndEnabled)
                return;
            m_Playing = true;
            m_Time = 0f;
            if (PlayStarted != null)
                PlayStarted(this, m_Clip);
        }

        public void Stop()
        {
            m_Playing = false;
            m_Time = 0f;
            m_OneShotsLeft.Clear();
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null || !isActiveAndEnabled)
                return;
            m_OneShotsLeft.Add(clip.length);
            if (PlayStarted != null)
                PlayStarted(this, clip);
        }

        // Audio runs on unscaled time.
        void Update()
        {
            float dt = Time.unscaledDeltaTime;
            if (m_Playing)
            {
                m_Time += dt;
                float len = m_Clip != null ? m_Clip.length : 0f;
                if (m_Time >= len)
                {
                    if (m_Loop && len > 0f)
                        m_Time %= len;
                    else
                    {
                        m_Playing = false;
                        m_Time = 0f;
                    }
                }
            }
            for (int i = m_OneShotsLeft.Count - 1; i >= 0; i--)
            {
                m_OneShotsLeft[i] -= dt;
                if (m_OneShotsLeft[i] <= 0f)
                    m_OneShotsLeft.RemoveAt(i);
            }
        }

        // A source that is disabled or deactivated stops, as in Unity.
        void OnDisable()
        {
            Stop();
        }
    }
}
