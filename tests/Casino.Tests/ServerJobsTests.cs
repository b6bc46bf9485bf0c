/*
 * Runs the game through HostRun against the test server, scripting it with command lines and
 * reading printed values back from its output. One test checks that progress saved under a device
 * id comes back in a new data folder holding the same id. Another checks that a banned device is
 * shown no login buttons, and a third that a server that never answers ends on the no-internet
 * overlay.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Casino.Tests
{
    /// <summary>The game's server jobs from the start: guest play, the cloud save, the ban check,
    /// and a server that does not answer.</summary>
    public class ServerJobsTests : HostTest
    {

        /// <summary>
        /// Each call makes its own folder under m_dataDir holding a device-id file, so two runs can
        /// share one identity while keeping separate local data.
        /// </summary>
        private string OnDevice(string p_deviceId, string p_folder)
        {
            string folder = Path.Combine(m_dataDir, p_folder);
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "device-id"), p_deviceId);
            return folder;
        }

        [Fact]
        public void ProgressComesBackThroughTheDownload()
        {
            string[] play = { "call AgeRangeOverlay.Close", "frames 300", "call PlayerDataManager.AddPlayerCoins 5000 test",
                "call PlayerDataManager.AddPlayerExp 300 test", "frames 120", "call PlayerDataManager.get_Coins",
                "call PlayerDataManager.get_Experience", "call PlayerDataManager.get_GetUserId" };
            string first = HostRun.Run(OnDevice("device-a", "first"), m_server.BaseUrl, play);
            string[] check = { "call AgeRangeOverlay.Close", "frames 300", "call PlayerDataManager.get_Coins",
                "call PlayerDataManager.get_Experience", "call PlayerDataManager.get_GetUserId" };
            // The second run starts from an empty folder with the same device id, so its coins,
            // experience and user id can only match the first run's if they come from the server.
            string second = HostRun.Run(OnDevice("device-a", "second"), m_server.BaseUrl, check);

            // 10,005,000 is the 5,000 added on top of a 10,000,000 start.
            Assert.Equal("10005000", HostRun.Value(first, "PlayerDataManager.get_Coins"));
            Assert.Equal(HostRun.Value(first, "PlayerDataManager.get_GetUserId"), HostRun.Value(second, "PlayerDataManager.get_GetUserId"));
            Assert.Equal(HostRun.Value(first, "PlayerDataManager.get_Coins"), HostRun.Value(second, "PlayerDataManager.get_Coins"));
            Assert.Equal(HostRun.Value(first, "PlayerDataManager.get_Experience"), HostRun.Value(second, "PlayerDataManager.get_Experience"));
        }

        [Fact]
        public void BannedDeviceCannotLogIn()
        {
            string output = HostRun.Run(OnDevice("banned-device-0001", "banned"), m_server.BaseUrl,
                "call AgeRangeOverlay.Close", "frames 300", "call FacebookLoginOverlay.Open", "show");
            // Only output from the login overlay's opening onward is searched, so earlier screens
            // cannot satisfy the checks.
            string login = output.Substring(output.IndexOf("> call FacebookLoginOverlay.Open"));
            Assert.Contains("You are banned.", login);
            Assert.DoesNotContain("(button) guestbtn", login);
            Assert.DoesNotContain("(button) fbbtn", login);
        }

        [Fact]
        public void ServerThatDoesNotAnswerEndsInTheTimeoutPath()
        {
            // With Silent set the server gives no answer, and 400 frames let the request run out
            // before the final show.
            m_server.Silent = true;
            string output = HostRun.Run(m_dataDir, m_server.BaseUrl, "call AgeRangeOverlay.Close", "frames 400", "show");
            Assert.Contains("[NoInternetOverlay]", output.Substring(output.IndexOf("> show")));
        }
    }
}
