/*
 * Plays one music layer through two AudioSources on a shared GameObject, alternating between them
 * so each new clip starts on the source the previous clip did not use. Volume and pan are clamped
 * and written to both sources, with volume scaled by KJCanary's master music volume. Volume ramps
 * run through KJTime: SetVolumeTarget registers RunVolumeChange to step the volume each tick, and
 * EndVolumeChange, registered with the ramp's duration, snaps to the target, fires the callback
 * and unregisters the stepper.
 */
using UnityEngine;

public class KCTrack
{   
    public KJCanary.TrackType type;
    private AudioSource audioSource1;
    private AudioSource audioSource2;
    private AudioSource _currentAudioSource;
    private float volumeTarget;
    private float volumeChangePerSecond ;
    /// <summary>
    /// Called once a ramp ends; FadeOut passes StopAll here so both sources stop after reaching
    /// silence.
    /// </summary>
    private PELVODEX.VoidDelegate onChangeComplete ;
    private float _Pan;
    private float _Volume = 1.0f;

    /// <summary>
    /// Each track adds two AudioSource components to the given object, so tracks built on the same
    /// object all add their sources to it.
    /// </summary>
    public KCTrack (KJCanary.TrackType type, GameObject gameObject)
    {
        this.type = type;
        audioSource1 = gameObject.AddComponent<AudioSource>();
        audioSource2 = gameObject.AddComponent<AudioSource>();
    }

    public AudioSource CurrentAudioSource
    {
        get
        {
            if (_currentAudioSource == null)
            {
                _currentAudioSource = audioSource1;
            }

            return _currentAudioSource;
        }
    }

    public float Volume
    {
        get
        {
            return _Volume;
        }
        set
        {
            _Volume = value;

            if(_Volume > 1.0f)
            {
                _Volume = 1.0f;
            }

            if(_Volume < 0.0f)
            {
                _Volume = 0.0f;
            }

			SyncAudioSourceVolume();
        }
    }

	public void SyncAudioSourceVolume()
	{
		// Example: a track Volume of 0.5 with a master of 0.8 gives each source 0.4.
		audioSource1.volume = _Volume * KJCanary.Singleton.MasterMusicVolume;
		audioSource2.volume = _Volume * KJCanary.Singleton.MasterMusicVolume;
	}

    public float Pan
    {
        get
        {
            return _Pan;
        }
        set
        {
            _Pan = value;

            if (_Pan > 1.0f)
            {
                _Pan = 1.0f;
            }

            if (_Pan < -1.0f)
            {
                _Pan = -1.0f;
            }

            audioSource1.panStereo = _Pan;
            audioSource2.panStereo = _Pan;
        }
    }

    public void SetAndPlayClip(AudioClip audioClip, bool loop = false, float delay = 0)
    {
        SetClip(audioClip, loop);
        if (CurrentAudioSource.clip != null)
        {
            if (delay == 0)
            {
                CurrentAudioSource.Play();
            }
            else
            {
                CurrentAudioSource.PlayDelayed(delay);
            }
        }
    }

    public void SetClip(AudioClip audioClip, bool loop = false)
    {
        // Switching first leaves the clip on the other source playing, so the last clip's tail is
        // not cut; only the source about to be reused is stopped.
        SwitchAudioSource();
        CurrentAudioSource.Stop();
        CurrentAudioSource.loop = loop;
        CurrentAudioSource.clip = audioClip;
    }

    public void Play()
    {
        if(CurrentAudioSource.clip != null)
        {
            CurrentAudioSource.Play();
        }
    }

	public void FadeIn(float time, float startVolume = 0.0f)
	{
		Volume = startVolume;
		SetVolumeTarget(1.0f, time, null);
	}

    public void FadeOut(float time = 3.0f)
    {
        SetVolumeTarget(0.0f, time, StopAll);
    }

    public void StopAll()
    {
        audioSource1.Stop();
        audioSource2.Stop();
    }
     
    private void SwitchAudioSource()
    {
        // With no source chosen yet, the comparison with audioSource2 fails, so the first switch
        // picks audioSource2.
        _currentAudioSource = _currentAudioSource == audioSource2 ? audioSource1 : audioSource2;
    }

    private void RunVolumeChange()
    {
        // The Volume setter clamps each step to 0..1 but not to the target; EndVolumeChange then
        // sets the exact value.
        Volume += volumeChangePerSecond * Time.deltaTime;
    }

    private void EndVolumeChange()
    {
        Volume = volumeTarget;
        if (onChangeComplete != null)
        {
            onChangeComplete();
        }

        KJTime.Remove(RunVolumeChange);
    }

    public void SetVolumeTarget(float volumeTarget, float timeToChange = 5.0f, PELVODEX.VoidDelegate onChangeComplete = null)
    {
        this.volumeTarget = volumeTarget;
        this.onChangeComplete = onChangeComplete;

        // A zero duration sets the volume at once, cancels any ramp still running and calls the
        // completion callback at once.
        if (timeToChange == 0.0f)
        {
            Volume = volumeTarget;
            KJTime.Remove(RunVolumeChange);
            KJTime.Remove(EndVolumeChange);
            if (onChangeComplete != null)
            {
                onChangeComplete();
            }
        }
        else
        {
            float volumeDiff = volumeTarget - Volume;
            // Example: going from 0.0 to 1.0 over 5 seconds gives 0.2 per second.
            volumeChangePerSecond = volumeDiff / timeToChange;

            KJTime.Add(KJTime.TimeSpaceType.System, RunVolumeChange, 0.0f, 0);
            KJTime.Add(KJTime.TimeSpaceType.System, EndVolumeChange, timeToChange, 1);
        }
    }
}
