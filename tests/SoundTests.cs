/*
 * Tests the audio service's theme crossfades, one-shot and looped sounds at per-type volumes, the
 * global sound switch, and localized spoken texts and dialog speech. The constructor boots the
 * game, stops any themes and looped sounds still running and clears the log, so every test starts
 * from silence. Tests advance time with Engine.Tick and Run and then read the service's
 * AudioSource components directly, using SourceOf to find a source by the name of its clip.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SoundTests : GameTest
{
    /// <summary>
    /// Set once in the constructor and used by every test.
    /// </summary>
    private readonly AudioService m_audio;

    public SoundTests()
    {
        Boot();
        m_audio = DIContainer.AudioManager;
        // Themes and loops from an earlier test could otherwise still be playing and break the
        // isPlaying and volume checks.
        m_audio.StopThemes(true, "test");
        m_audio.StopLoopedSounds("test", false);
        // Clearing the log makes the Log assertion in the spoken-text test see only its own
        // messages.
        Log.Clear();
    }

    /// <summary>The AudioService's source holding this clip (its sources: one-shots, spoken texts, then themes and loops).</summary>
    internal static AudioSource SourceOf(string clipName)
    {
        // First throws if no source holds that clip. The null check skips sources that have no
        // clip assigned.
        return DIContainer.AudioManager.GetComponents<AudioSource>().First(s => s.clip != null && s.clip.name == clipName);
    }

    [Fact]
    public void AThemeFadesInAndAReplacingThemeFadesTheOldOneOutUntilOnlyItPlays()
    {
        m_audio.StartTheme(AudioID.Music_MainTheme, 0f, true, false, true, true, "test");
        Engine.Tick(0.1f);
        AudioSource main = SourceOf("Music_MainTheme");
        Assert.True(main.isPlaying);
        // Partway through the fade-in, after 0.1 s, the volume is between 0.1 and 0.3. After
        // another 0.3 s it has reached 0.5.
        Assert.InRange(main.volume, 0.1f, 0.3f);
        Run(0.3f);
        Assert.Equal(0.5f, main.volume);

        m_audio.StartTheme(AudioID.Music_ActionTheme, 0f, true, false, true, true, "test");
        Run(1f);
        AudioSource action = SourceOf("Music_ActionTheme");
        Assert.True(main.isPlaying);
        // One second after the replacement starts, the old theme is still playing at a partly
        // faded volume while the new one is already at 0.5. After another 1.2 s only the new theme
        // plays.
        Assert.InRange(main.volume, 0.15f, 0.35f);
        Assert.Equal(0.5f, action.volume);
        Run(1.2f);
        Assert.False(main.isPlaying);
        Assert.True(action.isPlaying);

        m_audio.StopThemes(true, "test");
        Assert.False(action.isPlaying);
    }

    [Fact]
    public void SoundsPlayOnceOrLoopForTheirDurationInSyncAtTheVolumeOfTheirType()
    {
        DIContainer.PlayerPrefs.VolumeSounds = 0.8f;
        DIContainer.PlayerPrefs.VolumeAmbients = 0.2f;
        MONController.Instance.RefreshAudioVolumes();
        // Index 0 is the one-shot source, following the source order in SourceOf's summary.
        AudioSource oneShots = m_audio.GetComponents<AudioSource>()[0];
        m_audio.PlaySound(AudioID.sfx_item_obtained, "test");
        Assert.True(oneShots.isPlaying);
        // The one-shot takes the 0.8 sounds volume applied by RefreshAudioVolumes.
        Assert.Equal(0.8f, oneShots.volume);
        Run(0.6f);
        Assert.False(oneShots.isPlaying);

        m_audio.LoopSound(SoundType.Ambients, AudioID.sfx_minigame_powernoise01, 1f, "test");
        Run(0.3f);
        AudioSource first = SourceOf("sfx_minigame_powernoise01");
        // The ambient loop gets the 0.2 ambients volume, not the sounds volume.
        Assert.Equal(0.2f, first.volume);
        // Passing powernoise01 as the sync source starts the new loop at the same playback time as
        // the first.
        m_audio.LoopSound(SoundType.Ambients, AudioID.sfx_minigame_powernoise02, 0f, AudioID.sfx_minigame_powernoise01, "test");
        Assert.Equal(first.time, SourceOf("sfx_minigame_powernoise02").time);
        Run(1.5f);
        // After 1.8 s in all, the loop started with 1f is no longer looped, but the one started
        // with 0f still is.
        Assert.False(m_audio.IsSoundLooped(SoundType.Ambients, AudioID.sfx_minigame_powernoise01));
        Assert.True(m_audio.IsSoundLooped(SoundType.Ambients, AudioID.sfx_minigame_powernoise02));
    }

    [Fact]
    public void NothingPlaysWhenSoundIsDisabled()
    {
        // With sound disabled, none of the calls below may start a source: not the theme, not the
        // one-shot and not the loop.
        DIContainer.PlayerPrefs.SoundEnabled = false;

        m_audio.StartTheme(AudioID.Music_SuspenseTheme, 0f, true, false, true, true, "test");
        m_audio.PlaySound(AudioID.sfx_smashglass, "test");
        m_audio.LoopSound(SoundType.Effects, AudioID.sfx_hackingsounds02, 0f, "test");
        Run(0.5f);

        Assert.DoesNotContain(m_audio.GetComponents<AudioSource>(), s => s.isPlaying);
    }

    [Fact]
    public void SpokenTextsAndDialogSpeechPlayInTheCurrentLanguageAndAMissingClipIsLoggedNotPlayed()
    {
        // Index 1 is the spoken-text source.
        AudioSource spoken = m_audio.GetComponents<AudioSource>()[1];
        Assert.True(m_audio.PlaySpokenText("CombiFail_2", SpokenTextType.MiscSpokenTexts, "test"));
        // The clip name gets the suffix of the current language, so English gives _EN.
        Assert.Equal("CombiFail_2_EN", spoken.clip.name);
        Assert.True(m_audio.IsSpokenTextPlaying);
        m_audio.StopSpokenText("test");
        Assert.False(m_audio.IsSpokenTextPlaying);

        // Both calls return false because their clip is missing. The log line shows the path that
        // was tried for the mail clip.
        Assert.False(m_audio.PlaySpokenText(4, SpokenTextType.Mails, "test"));
        Assert.False(m_audio.PlaySpeechText("C1b_L2a_Entrance_01"));
        Assert.False(m_audio.IsSpokenTextPlaying);
        Assert.Contains("Log: [AudioService] Sound Audio/Mails/English/Email_Text_4_EN not found.", Log);

        // The finally block switches back to English even if an assertion fails, so later tests do
        // not run in German.
        try
        {
            LocaInitializer.InitLoca(Languages.German, true);
            Assert.True(m_audio.PlaySpokenText("Billings_Brief", SpokenTextType.MiscSpokenTexts, "test"));
            Assert.Equal("Billings_Brief_DE", spoken.clip.name);
            Assert.True(m_audio.PlaySpeechText("D_C3a_L1f_Thermoskanne_0"));
            Run(0.4f);
            // The dialog speech replaces the letter's clip on the same spoken-text source and
            // carries the _DE suffix.
            Assert.Equal("D_C3a_L1f_Thermoskanne_0_DE", spoken.clip.name);
            Assert.True(m_audio.DialogPlaying);
            m_audio.StopDialogText();
            // DialogPlaying is checked only after 0.4 s of run time has passed since
            // StopDialogText.
            Run(0.4f);
            Assert.False(m_audio.DialogPlaying);
        }
        finally
        {
            LocaInitializer.InitLoca(Languages.English, true);
        }
    }
}
