/*
 * Boots scene 0 against a local server instance and checks GameLoader's return-to-focus path. A
 * quick lose-and-regain of focus keeps the same loader, while back-dating its private out-of-focus
 * time by six minutes makes the next regain destroy it and a new loader take its place.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Casino.Tests
{
    /// <summary>Coming back to the game: scene 0 booted in this process through the host's scene.</summary>
    public class FocusTests : EngineTest
    {
        [Fact]
        public void ComingBackAfterFiveMinutesAwayReloadsTheBootScene()
        {
            using (GameServer.GameServer server = GameServer.GameServer.Start(0))
            {
                Environment.SetEnvironmentVariable("CASINO_SERVER_URL", server.BaseUrl);
                EngineLoop.SceneBuilder = Host.BootScene.Build;
                EngineLoop.Boot(0);
                // Waits up to 2000 frames for the age overlay to be active, the sign that boot has
                // reached its first screen.
                Assert.True(EngineLoop.RunUntil(() => BaseCanvas<AgeRangeOverlay>.Exist() != null && BaseCanvas<AgeRangeOverlay>.Exist().isActiveAndEnabled, 2000));
                GameLoader first = GameLoader.Instance;

                EngineLoop.SetFocus(false);
                EngineLoop.SetFocus(true);
                EngineLoop.Frames(2);
                Assert.Same(first, GameLoader.Instance);

                EngineLoop.SetFocus(false);
                FieldInfo leftAt = typeof(GameLoader).GetField("m_outOfFocusTime", BindingFlags.Instance | BindingFlags.NonPublic);
                // Six minutes earlier is past the five minutes the test's name gives as the reload
                // threshold.
                leftAt.SetValue(first, DateTime.Now.AddMinutes(-6));
                EngineLoop.SetFocus(true);
                EngineLoop.Frames(2);
                // Unity's overloaded equality makes a destroyed object compare equal to null.
                Assert.True(first == null);
                Assert.NotNull(GameLoader.Instance);
                Environment.SetEnvironmentVariable("CASINO_SERVER_URL", null);
            }
        }
    }
}
