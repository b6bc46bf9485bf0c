/*
 * Exercises framework pieces directly on an empty world: a prompt overlay's fade and close, music
 * muting through the player's setting, chip formatting, and a location saved by one host run and
 * read back by a second run on the same data folder.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Casino.Tests
{
    /// <summary>The game's own framework as the game joins it: overlays, Profile, Tools.</summary>
    public class FrameworkTests : EngineTest
    {
        [Fact]
        public void PromptFadesInAndItsOkayClosesItAfterTheCallback()
        {
            BaseCanvas<PromptOverlay>.Create(new GameObject("Canvases").transform);
            PromptOverlay prompt = BaseCanvas<PromptOverlay>.Instance;
            bool okayed = false;
            prompt.Open("Alert", "Unable to log-in.", () => okayed = true);
            EngineLoop.Frames(10);
            // After 10 frames the prompt is mid-fade; by 40 frames its alpha has reached 1.
            Assert.InRange(prompt.GetComponent<CanvasGroup>().alpha, 0.1f, 0.9f);
            EngineLoop.Frames(30);
            Assert.Equal(1f, prompt.GetComponent<CanvasGroup>().alpha);

            // The callback has run by the time OnClickOkay returns; the overlay is then destroyed
            // within 30 frames and no instance stays registered.
            prompt.OnClickOkay();
            Assert.True(okayed);
            EngineLoop.Frames(30);
            Assert.True(prompt == null);
            Assert.Null(BaseCanvas<PromptOverlay>.Exist());
        }

        [Fact]
        public void MusicSwitchedOffMutesTheTrackAndOnAgainResumesIt()
        {
            MonoManager<AudioManager>.Instance.PlayMusic("home");
            AudioSource music = MonoManager<AudioManager>.Instance.GetComponent<AudioSource>();
            EngineLoop.Frame();
            Assert.False(music.mute);
            MonoManager<PlayerDataManager>.Instance.EnableMusic(false);
            EngineLoop.Frame();
            // Switching music off only mutes the source; the track keeps playing, so switching on
            // again just unmutes it.
            Assert.True(music.mute);
            Assert.True(music.isPlaying);
            MonoManager<PlayerDataManager>.Instance.EnableMusic(true);
            EngineLoop.Frame();
            Assert.False(music.mute);
        }

        [Fact]
        public void ChipsAreGroupedBelowAMillionAndShortenedFromIt()
        {
            Assert.Equal("999,999", Tools.ConvertChips(999999));
            Assert.Equal("1M", Tools.ConvertChips(1000000));
            // From a million up values are cut, not rounded: 1,259,999 shows 1.25M, not 1.26M.
            Assert.Equal("1.25M", Tools.ConvertChips(1259999));
            Assert.Equal("2.5B", 2500000000UL.ConvertChips());
        }

        [Fact]
        public void LocationSurvivesARestart()
        {
            using (GameServer.GameServer server = GameServer.GameServer.Start(0))
            {
                // The second run reads the location because both runs use DataDir for their save.
                HostRun.Run(DataDir, server.BaseUrl, "call Profile.SetLocation London");
                string second = HostRun.Run(DataDir, server.BaseUrl, "call Profile.GetLocation");
                Assert.Equal("London", HostRun.Value(second, "Profile.GetLocation"));
            }
        }
    }
}
