/*
 * Central audio singleton, created from the Canary resource and kept across scene loads. Layered
 * music comes from one KCTrack per TrackType: ExecuteNextBar picks the next KCSet, gives each
 * track a random clip from it and reschedules itself after the set's length through KJTime. Named
 * music plays on two rendered tracks that crossfade, and zone ambience plays on BGAmbientTrack;
 * both are looked up by clip name in a dictionary filled from renderedClips. Sound effects go
 * through KCSoundData when enabled, and volumes and on/off flags are read from and saved to
 * PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;

public class KJCanary: MonoBehaviour {
    bool _IsSoundEnabled;
    /// <summary>
    /// Read from the tSound + "On" preference with a default of 0, so effects stay off until
    /// EnableSoundEffects is called.
    /// </summary>
    public static bool IsSoundEnabled
    {
        get
        {
            return Singleton._IsSoundEnabled;
        }
        set
        {
            Singleton._IsSoundEnabled = value;
        }
    }

    public enum SetType
    {
        Set1, Set2, Set3, Set4, Set5,
        Set6, Set7, Set8, Set9, Set10,
        Set11, Set12
    }

    public enum TrackType
    {
        Ruby, Topaz, Emerald, Sapphire, Ivory, Obsidian
    }


    [HideInInspector]
    public KCSet currentSet;
	private const string tSound = "tSound";
	private const string tMusic = "tMusic";

    public string currentRenderTrackId;
    private string[] mapMusics = new string[] { "Overworld1", "Overworld2" };
    private int bgMusicId = -1;
    private float _masterMusicVolume = 1.0f;

    KCSoundData _SoundEffectData;
    bool _SoundEffectDataFirstGet;
    public KCSoundData SoundEffectData
    {
        get
        {
            // The flag, not a null check, marks the lookup as done, so the component is searched
            // for and initialized only once even when it is missing.
            if (!_SoundEffectDataFirstGet)
            {
                _SoundEffectDataFirstGet = true;
                _SoundEffectData = GetComponent<KCSoundData>();

                if (_SoundEffectData != null)
                {
                    _SoundEffectData.Initialize();
                }
            }

            return _SoundEffectData;
        }
    }

    KCSet[] _Sets;
    public KCSet[] Sets
    {
        get
        {
            if (_Sets == null)
            {
                _Sets = GetComponents<KCSet>();
                if(_Sets != null)
                {
                    foreach (KCSet set in _Sets)
                    {
                        // A set left at zero length falls back to defaultSetLength, which is 25.6
                        // seconds unless the field is changed.
                        if (set.lengthInSeconds == 0.0f)
                        {
                            set.lengthInSeconds = defaultSetLength;
                        }
                        
                    }
                }
            }

            return _Sets;
        }
    }

    List<KCTrack> _Tracks;
    public List<KCTrack> Tracks
    {
        get
        {
            if (_Tracks == null)
            {
                _Tracks = new List<KCTrack>();

                // One track per TrackType value, each adding two AudioSources to this object.
                foreach (TrackType track in System.Enum.GetValues(typeof(TrackType)))
                {
                    KCTrack myTrack = new KCTrack(track, gameObject);
                    _Tracks.Add(myTrack);
                }
            }

            return _Tracks;
        }
    }

    KCTrack RenderedTrack1;
    KCTrack RenderedTrack2;
    KCTrack _RenderedTrack;

    KCTrack RenderedTrack
    {
        get
        {
            // Until SwitchRenderedTrack has run, the first rendered track is the current one.
            if(_RenderedTrack == null)
            {
                _RenderedTrack = RenderedTrack1;
            }

            return _RenderedTrack;
        }
    }

    public KCTrack BGAmbientTrack;


    [SerializeField]
    AudioClip[] renderedClips;
    Dictionary<string, AudioClip> clipDictionary;

    static KJCanary _Singleton;

    public static KJCanary Singleton
    {
        get
        {
            if (_Singleton == null)
            {
                GameObject go = Instantiate(Resources.Load("Canary")) as GameObject;
                go.name = "Canary";
                go.SetActive(true);
                DontDestroyOnLoad(go);

                // The field is set before _Initialize so that the static calls made during it,
                // such as Mute and SetPosition, reach this instance instead of creating another.
                _Singleton = go.GetComponent<KJCanary>();
                _Singleton._Initialize();
            }

            return _Singleton;
        }
    }

    List<AudioSource> fadeOutList = new List<AudioSource>();

    public float MasterMusicVolume
    {
        get
        {
            return _masterMusicVolume;
        }
        set
        {
            _masterMusicVolume = value;

            // Reading Tracks here creates the layered tracks on first use; during _Initialize the
            // rendered tracks do not exist yet, hence the null checks.
            if(Tracks != null)
            {
                Tracks.ForEach(p => p.SyncAudioSourceVolume());
            }

            if (RenderedTrack1 != null)
            {
                RenderedTrack1.SyncAudioSourceVolume();
            }
            if (RenderedTrack2 != null)
            {
                RenderedTrack2.SyncAudioSourceVolume();
            }
        }
    }

    /// <summary>
    /// Has no body; calling it through Singleton only makes sure the instance exists.
    /// </summary>
    public void Initialize()
    { }

    void _Initialize()
    {
        MasterMusicVolume = PlayerPrefs.GetFloat(tMusic, 1.0f);
        SoundEffectData.volume = PlayerPrefs.GetFloat(tSound, 1.0f);
        _IsSoundEnabled = PlayerPrefs.GetInt(tSound + "On", 0) == 1;

        RenderedTrack1 = new KCTrack(TrackType.Emerald, gameObject);
        RenderedTrack2 = new KCTrack(TrackType.Emerald, gameObject);
        BGAmbientTrack = new KCTrack(TrackType.Emerald, gameObject);

        BGAmbientTrack.SyncAudioSourceVolume();

        fadeOutList = new List<AudioSource>();

        // The randomly chosen set only decides which sets the first bar may move to, because
        // ExecuteNextBar changes set before playing.
        if (Sets.Length > 0)
        {
            currentSet = KJDice.TrueRandomMemberOf(Sets);
            ExecuteNextBar();
        }

        // All music starts silent; StartMusic, PlayRenderedMusic or PlayBGMusic bring it in.
        Mute();

        SetPosition();
        clipDictionary = new Dictionary<string, AudioClip>();

        // Dictionary.Add throws on a repeated key, so every rendered clip needs a distinct name.
        foreach (AudioClip clip in renderedClips)
        {
            clipDictionary.Add(clip.name, clip);
        }
    }

    public static void SetPosition()
    {
        Singleton.transform.position = Camera.main.transform.position;
    }

    public static void SetPosition(Vector3 position)
    {
        Singleton.transform.position = position;
    }

    public static void Mute()
    {
        // A zero duration makes each track go silent at once and cancels any ramp in progress; the
        // sources are not stopped.
        Singleton.Tracks.ForEach(p => p.SetVolumeTarget(0.0f, 0.0f));
        Singleton.RenderedTrack1.SetVolumeTarget(0.0f, 0.0f);
        Singleton.RenderedTrack2.SetVolumeTarget(0.0f, 0.0f);
        Singleton.BGAmbientTrack.SetVolumeTarget(0.0f, 0.0f);
        Singleton.currentRenderTrackId = string.Empty;
    }

    public static AudioSource PlaySoundEffect(string soundEffect, bool randomPitch = false)
    {
        return Singleton._PlaySoundEffect(soundEffect, Camera.main.transform.position, randomPitch);
    }

    public static AudioSource PlaySoundEffect(string soundEffect, Vector2 position, bool randomPitch = false)
    {
        return Singleton._PlaySoundEffect(soundEffect, position, randomPitch);
    }

    public AudioSource _PlaySoundEffect(string soundEffect, Vector2 position, bool randomPitch = false)
    {
        // Callers get null when effects are off and must allow for it.
        if (!IsSoundEnabled)
        {
            return null;
        }

        return SoundEffectData.PlaySoundById(soundEffect, position, randomPitch);
    }

    public static void FadeAudioOut(AudioSource audioSource)
    {
        // Sources handed in while effects are off are not faded.
        if (IsSoundEnabled)
        {
            Singleton.fadeOutList.Add(audioSource);
        }
    }

    public static void StartMusic()
    {
        Singleton.Tracks.ForEach(p => p.SetVolumeTarget(1.0f, 5.0f));
    }

    public static void StopMusic()
    {
        Singleton.Tracks.ForEach(p => p.SetVolumeTarget(0.0f, 5.0f));
    }

    public void SwitchToCombat()
    {
        // Only Ruby and Obsidian change here; the rendered and ambient tracks are silenced with no
        // callback, so their sources are not stopped.
        TrackOf(TrackType.Ruby).SetVolumeTarget(0.3f, 20.0f);
        TrackOf(TrackType.Obsidian).SetVolumeTarget(1.0f, 20.0f);
        RenderedTrack1.SetVolumeTarget(0.0f, 3.0f);
        RenderedTrack2.SetVolumeTarget(0.0f, 3.0f);
        BGAmbientTrack.SetVolumeTarget(0.0f, 3.0f);
        // Clearing the id lets the next PlayRenderedMusic or PlayMapMusic start a track, even one
        // with the name that was playing before.
        currentRenderTrackId = string.Empty;
    }

    public void SwitchToAmbience()
    {
        TrackOf(TrackType.Ruby).SetVolumeTarget(1.0f, 8.0f);
        TrackOf(TrackType.Obsidian).SetVolumeTarget(0.0f, 8.0f);
        RenderedTrack1.SetVolumeTarget(0.0f, 3.0f);
        RenderedTrack2.SetVolumeTarget(0.0f, 3.0f);
        BGAmbientTrack.SetVolumeTarget(0.0f, 3.0f);
        currentRenderTrackId = string.Empty;
    }

    public void PlayMapMusic()
    {
        bool hasPlaying = false;
        foreach (var music in mapMusics)
        {
            // A new map track is picked only when none of the map tracks is the current rendered
            // one.
            if (music == Singleton.currentRenderTrackId)
            {
                hasPlaying = true;
            }
        }
        if (!hasPlaying)
        {
            PlayRenderedMusic(mapMusics[KJDice.RegularRange(0, mapMusics.Length)]);
        }
    }

    public void PlayBGMusic(int zoneID)
    {
        if (zoneID != bgMusicId)
        {
            bgMusicId = zoneID;
            // Example: zone 3 loads the clip named BG_Z3; asking for the same zone again is
            // ignored until StopBGMusic resets the id to -1.
            PlayBGMusic("BG_Z" + zoneID);
        }
    }

    public void PlayBGMusic(string ambientName)
    {
        if (Singleton.clipDictionary.ContainsKey(ambientName))
        {
            Singleton.BGAmbientTrack.SetAndPlayClip(Singleton.clipDictionary[ambientName], true, 0.0f);
            // Brought up from the mute, to the level ChangeMusicVolume gives the ambient track.
            Singleton.BGAmbientTrack.SetVolumeTarget(MasterMusicVolume, 0.0f);
        }
    }

    public void StopBGMusic()
    {
        Singleton.BGAmbientTrack.StopAll();
        bgMusicId = -1;
    }

    public static void PlayRenderedMusic(string trackName)
    {
        PlayRenderedMusic(trackName, 3.0f, 3.0f);
    }

    public static void PlayRenderedMusic(string trackName, float fadeOut)
    {
        PlayRenderedMusic(trackName, 0.0f, fadeOut);
    }

    public static void PlayRenderedMusic(string trackName, float fadeIn, float fadeOut)
    {
        // Layered music always fades out over 5 seconds, even when the requested track is already
        // playing.
        StopMusic();

        if (Singleton.currentRenderTrackId != trackName)
        {
            // The outgoing track fades with StopAll as its callback while the other rendered track
            // starts the new clip, giving a crossfade.
            Singleton.RenderedTrack.FadeOut(fadeOut);

            Singleton.SwitchRenderedTrack();
            Singleton.RenderedTrack.StopAll();

            if (Singleton.clipDictionary.ContainsKey(trackName))
            {
                Singleton.RenderedTrack.SetAndPlayClip(Singleton.clipDictionary[trackName], true, 0.0f);
				// With a fadeIn of 0, as the two-argument overload passes, the volume jumps
				// straight to 1.
				Singleton.RenderedTrack.FadeIn(fadeIn);
            }

            // The id is stored even when no clip has that name, so a repeated request does
            // nothing.
            Singleton.currentRenderTrackId = trackName;
        }
    }

	public void ChangeSoundEffectsVolume(float value)
	{
		SoundEffectData.volume = value;
		PlayerPrefs.SetFloat(tSound, value);
		PlayerPrefs.Save();
	}

	public void ChangeMusicVolume(float value)
	{
		// The ambient track's own volume and the master both take the value, so its sources end up
		// at the square: 0.8 gives 0.64.
		BGAmbientTrack.Volume = value;
		MasterMusicVolume = value;
		PlayerPrefs.SetFloat(tMusic, MasterMusicVolume);
		PlayerPrefs.Save();
	}

    public static void DisableSoundEffects()
    {
        PlayerPrefs.SetInt(tSound + "On", 0);
        PlayerPrefs.Save();
        IsSoundEnabled = false;
    }

    public static void EnableSoundEffects()
    {
        PlayerPrefs.SetInt(tSound + "On", 1);
        PlayerPrefs.Save();
        IsSoundEnabled = true;
    }

    public static void DisableMusic()
    {
        PlayerPrefs.SetInt(tMusic + "On", 0);
        PlayerPrefs.Save();
        Mute();
        Singleton.StopBGMusic();
    }

    public static void EnableMusic()
    {
        PlayerPrefs.SetInt(tMusic + "On", 1);
        PlayerPrefs.Save();
        StartMusic();
        // Zone ids are passed plus one, so a zoneId of 0 plays BG_Z1.
        Singleton.PlayBGMusic(Profile.Singleton.zoneId + 1);
    }

    void Update()
    {
        if (fadeOutList.Count > 0)
        {
            // Walking backwards lets RemoveAt drop finished entries without skipping the next one;
            // each source loses 1.0 volume per second, so one at full volume fades in one second.
            for (int i = fadeOutList.Count - 1; i > -1; i--)
            {
                AudioSource audioSource = fadeOutList[i];
                audioSource.volume -= Time.deltaTime * 1.0f;
                if (audioSource.volume <= 0)
                {
                    audioSource.volume = 0.0f;
                    fadeOutList.RemoveAt(i);
                }
            }
        }

        if (SoundEffectData != null)
        {
            SoundEffectData.ResetPlayStatus();
        }
    }

    void SwitchRenderedTrack()
    {
        _RenderedTrack = _RenderedTrack == RenderedTrack1 ? RenderedTrack2 : RenderedTrack1;
    }

    public float defaultSetLength = 25.6f;

    public void RecalibrateTimers()
    {
        // Example: a 25.6-second set with the first track's current source at 10.0 seconds
        // schedules the next bar in 15.6 seconds; nothing is scheduled when no time remains.
        float temainingTime = currentSet.lengthInSeconds - Tracks[0].CurrentAudioSource.time;

        if (temainingTime > 0)
        {
            KJTime.Add(KJTime.TimeSpaceType.System, ExecuteNextBar, temainingTime, 0);
        }
    }

    void ExecuteNextBar()
    {
        AutoChangeToNewSet();

        foreach (KCTrack track in Tracks)
        {
            KCSet.KCMiniClip clip = currentSet.RandomClipForTrack(track.type);
            if (clip != null)
            {
                track.SetAndPlayClip(clip.audioClip);
            }
        }

        // Each bar schedules the next, so the loop keeps running once started.
        KJTime.Add(KJTime.TimeSpaceType.System, ExecuteNextBar, currentSet.lengthInSeconds, 0);
    }

    private void AutoChangeToNewSet()
    {
        List<KCSet> usedSets = new List<KCSet>();

        // A set either allows every SetType or only its setsToGoTo list; SetOf gives null for a
        // type with no matching component.
        if (currentSet.canGoToAllSets)
        {
            foreach (SetType type in System.Enum.GetValues(typeof(SetType)))
            {
                usedSets.Add(SetOf(type));
            }
        }
        else
        {
            foreach (SetType type in currentSet.setsToGoTo)
            {
                usedSets.Add(SetOf(type));
            }
        }

        currentSet = KJDice.TrueRandomMemberOf(usedSets);
    }

    public KCSet SetOf(SetType type)
    {
        foreach (KCSet set in Sets)
        {
            if (set.type == type)
            {
                return set;
            }
        }

        return null;
    }

    public KCTrack TrackOf(TrackType type)
    {
        foreach (KCTrack track in Tracks)
        {
            if (track.type == type)
            {
                return track;
            }
        }

        return null;
    }
}
