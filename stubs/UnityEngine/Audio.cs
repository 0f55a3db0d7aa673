// Stands in for Unity's AudioSource/AudioClip (state and play time only: there is no sound device)
// and for the Unity Analytics service (events are recorded in EngineHost.AnalyticsEvents); it is not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // A blank clip (Resources gives every clip as one): it has no length.
    public sealed class AudioClip : Object
    {
        internal AudioClip() { }
    }

    public sealed class AudioSource : Behaviour
    {
        float m_Volume = 1f, m_Pan;
        public AudioClip clip;
        public bool loop;
        public float pitch = 1f;
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public float panStereo { get { return m_Pan; } set { m_Pan = Mathf.Clamp(value, -1f, 1f); } }

        [NonSerialized] bool playing;
        [NonSerialized] float startTime;

        // A blank clip that does not loop ends after the frame it started in.
        public bool isPlaying { get { return playing && (loop || Time.time <= startTime); } }
        public float time { get { return playing ? Math.Max(0f, Time.time - startTime) : 0f; } }

        public void Play() { playing = true; startTime = Time.time; }
        public void PlayDelayed(float delay) { Play(); startTime += delay; }
        public void Stop() { playing = false; }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var copy = eventData == null ? null : new Dictionary<string, object>(eventData);
            EngineHost.AnalyticsEvents.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, copy));
        }
    }
}
