/*
 * Drives the booted game through Player commands and checks which AudioSources on the KJCanary
 * object are playing, with which clips and at what volumes. Each test advances time with "tick"
 * runs and changes scenes with Load or Restart. Profile fields are set before a Load so that the
 * scene picks its zone or fight from them. Playing filters the Canary's sources by clip-name
 * prefix, so the tests can find a tune whether it was started on Splash, the Map or Combat.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Music and sound: KJCanary with its Canary prefab, KCTrack, KCSet and KCSoundData.</summary>
public class AudioTests : GameTest
{
    /// <summary>
    /// Reads the singleton on each use, so after Restart it returns whatever instance the new boot
    /// set.
    /// </summary>
    static KJCanary Canary { get { return KJCanary.Singleton; } }

    // The playing sources whose clip's name starts so.
    static AudioSource[] Playing(string clip)
    {
        // StartsWith is a prefix match: "Overworld" also finds "Overworld2", and "BG_Z" finds the
        // ambience of any zone. Stopped sources and sources with no clip are skipped.
        return Canary.GetComponents<AudioSource>().Where(s => s.isPlaying && s.clip != null && s.clip.name.StartsWith(clip)).ToArray();
    }

    [Fact]
    public void LayeredSetsChangeEveryBarAndEachTrackPlaysAClipOfTheSet()
    {
        Run("tick 30");
        KJCanary.SetType first = Canary.currentSet.type;
        // Each track of the first set must play the clip named set_track, for example the Obsidian
        // track of that set.
        foreach (KJCanary.TrackType t in System.Enum.GetValues(typeof(KJCanary.TrackType)))
        {
            Assert.Equal(first + "_" + t, Canary.TrackOf(t).CurrentAudioSource.clip.name);
        }
        // Ticks for one set's length, truncated by the int cast. For example, a 2 s set at a frame
        // time of 1/30 s gives 60 ticks.
        Run("tick " + (int)(Canary.currentSet.lengthInSeconds / Game.FrameTime));
        Assert.NotEqual(first, Canary.currentSet.type);
        // The new set must be one that the previous set lists in setsToGoTo.
        Assert.Contains(Canary.currentSet.type, Canary.SetOf(first).setsToGoTo);
        Assert.Equal(Canary.currentSet.type + "_Obsidian", Canary.TrackOf(KJCanary.TrackType.Obsidian).CurrentAudioSource.clip.name);
        AssertNoErrors();
    }

    [Fact]
    public void MapKeepsTheRunningTuneAndRenderedMusicCrossfades()
    {
        Run("tick 200");
        AudioSource tune = Playing("Overworld2").Single();
        Load("Map");
        // Same checks the object identity: loading the Map keeps this source rather than starting
        // a new one.
        Assert.Same(tune, Playing("Overworld2").Single());
        // Started on the Splash screen, not again on the map.
        Assert.True(tune.time > 4f);
        Assert.Equal(1f, tune.volume);

        KJCanary.PlayRenderedMusic("RadioSong");
        Run("tick 90");
        AudioSource song = Playing("RadioSong").Single();
        // Midway through the crossfade, the old tune is falling and the new song is rising, so
        // both sit between 0.3 and 0.7.
        Assert.InRange(tune.volume, 0.3f, 0.7f);
        Assert.InRange(song.volume, 0.3f, 0.7f);
        Run("tick 120");
        Assert.False(tune.isPlaying);
        Assert.Equal(1f, song.volume);
        // With no fade out time the old track stops at once.
        KJCanary.PlayRenderedMusic("Overworld2", 0f);
        // No tick runs between the call and this check, so the stop takes effect within the call.
        Assert.False(song.isPlaying);
        AssertNoErrors();
    }

    [Fact]
    public void ZoneAmbiencePlaysByZoneAndSoundEffectsAtTheSetVolume()
    {
        Run("tick 30");
        // Zone id 3 gives the ambience clip BG_Z4.
        Profile.Singleton.zoneId = Profile.Singleton.zoneMaxId = 3;
        Load("Map");
        Assert.Single(Playing("BG_Z4"));

        Canary.ChangeSoundEffectsVolume(0.4f);
        AudioSource click = KJCanary.PlaySoundEffect("SellItem");
        Assert.Equal(0.4f, click.volume);
        Assert.True(click.isPlaying);
        // Once a frame for a sound.
        Assert.Null(KJCanary.PlaySoundEffect("SellItem"));
        Run("tick 1");
        Assert.NotNull(KJCanary.PlaySoundEffect("SellItem"));
        KJCanary.DisableSoundEffects();
        Run("tick 1");
        // After DisableSoundEffects the call returns null even on a new frame.
        Assert.Null(KJCanary.PlaySoundEffect("SellItem"));
        AssertNoErrors();
    }

    [Fact]
    public void DisableAndEnableMusicAreKeptAndLeaveTheMusicVolumeStored()
    {
        Run("tick 30");
        Load("Map");
        Canary.ChangeMusicVolume(0.5f);
        KJCanary.DisableMusic();
        Run("tick 1");
        Assert.Empty(Playing("BG_Z1"));
        Assert.All(Canary.Tracks, t => Assert.Equal(0f, t.Volume));

        // Restart boots again on the same PlayerPrefs file, so the stored volume and the music
        // switch survive it.
        Restart();
        Assert.Equal(0.5f, Canary.MasterMusicVolume);
        // A default of -1 tells a missing key apart from a stored 0.
        Assert.Equal(0, PlayerPrefs.GetInt("tMusicOn", -1));
        Run("tick 30");
        KJCanary.EnableMusic();
        Run("tick 330");
        Assert.Single(Playing("BG_Z1"));
        Assert.All(Canary.Tracks, t => Assert.Equal(0.5f, t.CurrentAudioSource.volume));
        Assert.Equal(1, PlayerPrefs.GetInt("tMusicOn", -1));
        AssertNoErrors();
    }

    [Fact]
    public void AmbienceFollowsTheMusicVolumeCombatSwitchesToTheLayersAndComicsPlayOneAmbience()
    {
        Run("tick 30");
        Canary.ChangeMusicVolume(0.5f);
        Restart();
        Run("tick 30");
        Load("Map");
        // The ambient track at the music volume, under the music volume: 0.5 × 0.5.
        Assert.Equal(0.25f, Playing("BG_Z1").Single().volume);

        Profile.Singleton.fightMaxId = 1;
        Run("call MenuScene.OnPressPlay", "tick 600");
        Assert.Equal("Combat", Application.loadedLevelName);
        Assert.True(Canary.TrackOf(KJCanary.TrackType.Ruby).CurrentAudioSource.volume > 0f);
        Assert.True(Canary.TrackOf(KJCanary.TrackType.Obsidian).CurrentAudioSource.volume > 0f);
        // Overworld and ambience sources still play during combat, but at volume 0; only the Ruby
        // and Obsidian layers are heard.
        Assert.All(Playing("Overworld").Concat(Playing("BG_Z")), s => Assert.Equal(0f, s.volume));

        Load("Victory");
        Run("tick 200");
        // At Victory the tune returns to the music volume of 0.5 and the ambience to 0.25.
        Assert.Equal(0.5f, Playing("Overworld").Single().volume);
        Assert.Equal(0.25f, Playing("BG_Z1").Single().volume);

        Profile.Singleton.zoneId = Profile.Singleton.zoneMaxId = 1;
        Load("Map");
        Assert.Single(Playing("BG_Z"));
        Run("call SettingsPopup.Deploy", "tick 10", "call SettingsPopup.OnComic", "tick 90");
        Assert.Equal("Comic", Application.loadedLevelName);
        // The comic keeps exactly one ambience source, the zone 1 clip.
        Assert.Equal("BG_Z1", Playing("BG_Z").Single().clip.name);
        AssertNoErrors();
    }
}
