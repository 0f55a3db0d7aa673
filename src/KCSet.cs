using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One musical set of the Canary: a bar length, the sets it may lead to, and short clips for each
/// track; every bar each track plays a random clip of its own from the current set.
/// </summary>
public class KCSet : MonoBehaviour
{
    [System.Serializable]
    public class KCMiniClip
    {
        public KJCanary.TrackType track;
        public AudioClip audioClip;
    }

    public KJCanary.SetType type;
    public float lengthInSeconds;
    public bool canGoToAllSets;
    public KJCanary.SetType[] setsToGoTo;
    public KCMiniClip[] clips;

    /// <summary>
    /// A random clip for the track, or null when the set has none for it.
    /// </summary>
    public KCMiniClip RandomClipForTrack(KJCanary.TrackType track)
    {
        List<KCMiniClip> found = new List<KCMiniClip>();
        foreach (KCMiniClip clip in clips)
        {
            if (clip.track == track)
            {
                found.Add(clip);
            }
        }

        if (found.Count == 0)
        {
            return null;
        }
        return KJDice.TrueRandomMemberOf(found);
    }
}
