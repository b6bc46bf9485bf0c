/*
 * End-to-end tests that boot the host from scene 0 through HostRun.Run, feed it script lines
 * (calls, frames, keys, "show" dumps) and assert on the printed screens and call values. Several
 * tests run the host twice on the same m_dataDir, so the second run sees only what the first one
 * saved. That checks the player's identity, coins, settings and age answer across restarts.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Casino.Tests
{
    /// <summary>The jobs of the program's start, each run from scene 0 in the host's own process.</summary>
    public class StartTests : HostTest
    {

        [Fact]
        public void FirstRunReachesTheLobbyAndTheSecondComesBackAsTheSamePlayer()
        {
            // The coin grant and music switch come after the lobby, so the second run can only see
            // them if they were saved.
            string first = HostRun.Run(m_dataDir, HostRun.OwnServer, HostRun.ToLobby.Concat(new[] { "call PlayerDataManager.AddPlayerCoins 1234 test", "call SettingsOverlay.OnToggleMusic false" }).ToArray());
            Assert.Contains("[AgeRangeOverlay]", first);
            Assert.Contains("[MainMenuOverlay]", first);
            // The tutorial's three spins (won 24,940 net) and level 2's reward (20,000, 2 diamonds) come before the lobby.
            Assert.Contains("m_coinsText: 10,044,940", first);
            // Seven is the new player's five diamonds plus level 2's two.
            Assert.Contains("m_diamondsText: 7", first);
            Assert.Contains("m_levelText: 2", first);
            string id = HostRun.Value(first, "PlayerDataManager.get_GetUserId");
            Assert.False(string.IsNullOrEmpty(id));

            // No ToLobby lines here: a saved player starts straight in the lobby, skipping the age
            // prompt and the tutorial.
            string second = HostRun.Run(m_dataDir, HostRun.OwnServer, "show", "call PlayerDataManager.get_GetUserId", "call PlayerDataManager.get_Coins", "call PlayerDataManager.get_IsMusicEnable",
                "call PlayerDataManager.get_TotalGamesPlayed", "call PlayerDataManager.get_TotalWins", "call PlayerDataManager.get_TotalBiggestWin");
            Assert.DoesNotContain("[AgeRangeOverlay]", second);
            Assert.DoesNotContain("[TutorialOverlay]", second);
            Assert.Contains("[MainMenuOverlay]", second);
            Assert.Equal(id, HostRun.Value(second, "PlayerDataManager.get_GetUserId"));
            // Worked figure: 10,044,940 from the first run plus the 1,234 grant gives 10,046,174.
            Assert.Equal("10046174", HostRun.Value(second, "PlayerDataManager.get_Coins"));
            Assert.Equal("False", HostRun.Value(second, "PlayerDataManager.get_IsMusicEnable"));
            // The tutorial's three spins, two of them won, the best 21,640, come back as the profile's figures.
            Assert.Equal(("3", "2", "21640"), (HostRun.Value(second, "PlayerDataManager.get_TotalGamesPlayed"),
                HostRun.Value(second, "PlayerDataManager.get_TotalWins"), HostRun.Value(second, "PlayerDataManager.get_TotalBiggestWin")));
        }

        [Fact]
        public void TheRestrictedAnswerKeepsTheGameClosed()
        {
            // After the restricting answer and 600 frames, the lobby's top bar never appears.
            string first = HostRun.Run(m_dataDir, m_server.BaseUrl, "call AgeRangeOverlay.RestrictGame", "frames 600", "show");
            Assert.DoesNotContain("[TopBarHUD]", first);
            // Restarting on the same data directory comes back to the age prompt, still without
            // the top bar, so the answer was kept.
            string second = HostRun.Run(m_dataDir, m_server.BaseUrl, "frames 600", "show");
            Assert.Contains("[AgeRangeOverlay]", second);
            Assert.DoesNotContain("[TopBarHUD]", second);
        }

        [Fact]
        public void OfflineNoticeReloadsTheBootScene()
        {
            // A null server URL leaves the host offline, so the no-internet notice is the first
            // screen.
            string output = HostRun.Run(m_dataDir, null, "show", "call NoInternetOverlay.OnClickOkay", "show");
            // The output is split at the Okay call: the notice must come before it and the loading
            // overlay after it.
            int reload = output.IndexOf("> call NoInternetOverlay.OnClickOkay");
            Assert.Contains("[NoInternetOverlay]", output.Substring(0, reload));
            Assert.Contains("[ProgressLoadingOverlay]", output.Substring(reload));
        }

        [Fact]
        public void RemoteSettingsApplyTheirDefaultsAndReleaseTheLoading()
        {
            // Both values are read right after start. The age prompt showing proves loading went
            // on once the defaults were applied.
            string output = HostRun.Run(m_dataDir, m_server.BaseUrl, "call RemoteSettingsManager.get_MaxRigCount", "call RemoteSettingsManager.get_PopupDelayClose");
            Assert.Equal("7", HostRun.Value(output, "RemoteSettingsManager.get_MaxRigCount"));
            Assert.Equal("10", HostRun.Value(output, "RemoteSettingsManager.get_PopupDelayClose"));
            Assert.Contains("[AgeRangeOverlay]", output);
        }

        [Fact]
        public void BackStepsOutBySubLobbyAndAsksToConfirmExitInTheLobby()
        {
            // The first Escape leaves the table-games sub-lobby for Standby. The second, now in
            // the lobby, asks for confirmation.
            string output = HostRun.Run(m_dataDir, m_server.BaseUrl, HostRun.ToLobby.Concat(new[] { "call MainMenuOverlay.RedirectTableGames",
                "call Profile.GetGameMode", "key Escape", "call Profile.GetGameMode", "key Escape", "show" }).ToArray());
            Assert.Equal(new[] { "TableGamesSubLobby", "Standby" }, HostRun.Values(output, "Profile.GetGameMode"));
            // Only the text after the last Escape is searched, so the confirmation is tied to the
            // press made in the lobby.
            string afterBack = output.Substring(output.LastIndexOf("> key Escape"));
            Assert.Contains("[ConfirmationOverlay]", afterBack);
            Assert.Contains("Do you want to exit the game?", afterBack);
        }

        [Fact]
        public void MusicAndSoundSwitchesPersist()
        {
            HostRun.Run(m_dataDir, m_server.BaseUrl, HostRun.ToLobby.Concat(new[] { "call SettingsOverlay.OnToggleMusic false", "call SettingsOverlay.OnToggleSoundEffects false" }).ToArray());
            // This run has no lobby steps, so both switches can only come back false from the
            // first run's saved settings.
            string second = HostRun.Run(m_dataDir, m_server.BaseUrl, "call PlayerDataManager.get_IsMusicEnable", "call PlayerDataManager.get_isSFXEnable");
            Assert.Equal("False", HostRun.Value(second, "PlayerDataManager.get_IsMusicEnable"));
            Assert.Equal("False", HostRun.Value(second, "PlayerDataManager.get_isSFXEnable"));
        }
    }
}
