// Stands in for Unity's AudioSource/AudioClip (state and play time only: there is no sound device)
// and for the Unity Analytics service (events are recorded in EngineHost.AnalyticsEvents); it is not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal AudioClip() { }
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
        }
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

        float Length { get { return clip is null ? 0f : clip.length; } }
        float Elapsed { get { return Math.Max(0f, Time.time - startTime); } }

        // A non-looping clip ends once its length has played (a blank clip after the frame it started in).
        public bool isPlaying { get { return playing && (loop || Time.time - startTime <= Length); } }
        public float time { get { return !playing ? 0f : Length <= 0f ? Elapsed : loop ? Elapsed % Length : Math.Min(Elapsed, Length); } }

        public void Play() { playing = true; startTime = Time.time; }
        public void PlayDelayed(float delay) { Play(); startTime += delay; }
        public void Stop() { playing = false; }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled, TooManyItems, SizeLimitReached, TooManyRequests, InvalidData, UnsupportedPlatform }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName) { return CustomEvent(customEventName, null); }
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var copy = eventData == null ? null : new Dictionary<string, object>(eventData);
            EngineHost.AnalyticsEvents.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, copy));
            return AnalyticsResult.Ok;
        }
    }
}
