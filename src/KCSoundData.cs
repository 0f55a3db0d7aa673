using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sound effects of the Canary, played by clip name at a position. A sound plays at most once per
/// frame; KJCanary resets that every frame.
/// </summary>
public class KCSoundData : MonoBehaviour
{
    public float volume = 1.0f;

    [SerializeField]
    AudioClip[] clips;

    Dictionary<string, AudioClip> clipDictionary;
    List<AudioSource> sources;
    HashSet<string> playedThisFrame;

    public void Initialize()
    {
        clipDictionary = new Dictionary<string, AudioClip>();
        foreach (AudioClip clip in clips)
        {
            clipDictionary[clip.name] = clip;
        }
        sources = new List<AudioSource>();
        playedThisFrame = new HashSet<string>();
    }

    /// <summary>
    /// Plays the named effect on an idle source at the position; null for an unknown name or one
    /// already played this frame.
    /// </summary>
    public AudioSource PlaySoundById(string id, Vector2 position, bool randomPitch = false)
    {
        if (!clipDictionary.ContainsKey(id) || !playedThisFrame.Add(id))
        {
            return null;
        }

        AudioSource source = sources.Find(s => !s.isPlaying);
        if (source == null)
        {
            GameObject go = new GameObject("Sound");
            go.transform.SetParent(transform, false);
            source = go.AddComponent<AudioSource>();
            sources.Add(source);
        }

        source.transform.position = position;
        source.clip = clipDictionary[id];
        source.volume = volume;
        source.pitch = randomPitch ? Random.Range(0.9f, 1.1f) : 1.0f;
        source.Play();
        return source;
    }

    public void ResetPlayStatus()
    {
        playedThisFrame.Clear();
    }
}
