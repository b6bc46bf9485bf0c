/*
 * Tests that drive the game host through text scripts and check the text it prints back. Each test
 * builds a script of commands (`call`, `click`, `show`, `frames`) and hands it to HostRun.Run,
 * which returns the host's output as a string. Assertions cut that output from a command's echoed
 * `> command` line onward, so each check only sees what followed that step. Runs that share
 * m_dataDir act as one player restarting the game, which is how persistence is tested. CoinSteps
 * turns the coin reads in a script into the change between each read and the one before it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Casino.Tests
{
    /// <summary>The social jobs (Facebook login, gifts, friends, inbox, shared links), each run from
    /// scene 0 in the host's own process.</summary>
    public class SocialTests : HostTest
    {
        /// <summary>From the lobby, the Facebook login overlay's accept button.</summary>
        private static readonly string[] ToFacebook = HostRun.ToLobby.Concat(new[] { "call PlayerDataManager.get_Coins", "call FacebookLoginOverlay.Open",
            "click fbbtn", "frames 600", "call PlayerDataManager.get_Coins" }).ToArray();

        /// <summary>
        /// Runs the script against this test's data directory and the shared test server. Tests
        /// that need extra settings, another directory or HostRun.OwnServer call HostRun.Run
        /// directly.
        /// </summary>
        private string Run(params string[] p_script)
        {
            return HostRun.Run(m_dataDir, m_server.BaseUrl, p_script);
        }

        /// <summary>How the coins each `call PlayerDataManager.get_Coins` read changed from the read before.</summary>
        private static long[] CoinSteps(string p_output)
        {
            // Every printed value of the coin getter, in script order.
            long[] coins = HostRun.Values(p_output, "PlayerDataManager.get_Coins").Select(long.Parse).ToArray();
            // Pairs each read with the one before it, since `c` is coins[i + 1]. For example,
            // reads 100, 5000100 and 5000100 give steps { 5000000, 0 }. With fewer than two reads
            // the result is empty.
            return coins.Skip(1).Select((c, i) => c - coins[i]).ToArray();
        }

        /// <summary>
        /// Two runs on one data directory: the first logs in, and the second is a fresh start that
        /// should come back already logged in.
        /// </summary>
        [Fact]
        public void FacebookLoginCreditsItsBonusOnceAndLogsInAgainOnTheNextStart()
        {
            // ToFacebook reads the coins before and after the login click, so the login gives
            // exactly one step.
            string first = Run(ToFacebook.Append("call PlayerDataManager.get_GetUserId").ToArray());
            Assert.Equal(new long[] { 5000000 }, CoinSteps(first));
            // The second script has no lobby steps. It only reads the persisted state right after
            // start.
            string second = Run("call PlayerDataManager.get_Coins", "call PlayerDataManager.get_GetUserId", "call PlayerDataManager.get_LinkedFacebookID");
            // The last read of the first run must match the only read of the second, so nothing
            // was paid again or lost on restart.
            Assert.Equal(HostRun.Values(first, "PlayerDataManager.get_Coins").Last(), HostRun.Value(second, "PlayerDataManager.get_Coins"));
            Assert.Equal(HostRun.Values(first, "PlayerDataManager.get_GetUserId").Last(), HostRun.Value(second, "PlayerDataManager.get_GetUserId"));
            Assert.Equal("10000001", HostRun.Value(second, "PlayerDataManager.get_LinkedFacebookID"));
        }

        /// <summary>
        /// The guest path first, then the same login script from a second data directory whose
        /// device id the test expects to be refused.
        /// </summary>
        [Fact]
        public void GuestButtonClosesTheLoginAndABannedDevicesButtonsAreRefused()
        {
            string guest = Run(HostRun.ToLobby.Concat(new[] { "call FacebookLoginOverlay.Open", "click guestbtn", "show" }).ToArray());
            // Only the output after the last `> show` is checked, so the listing printed while the
            // overlay was open doesn't count.
            Assert.DoesNotContain("[FacebookLoginOverlay]", guest.Substring(guest.LastIndexOf("> show")));
            string banned = System.IO.Path.Combine(m_dataDir, "banned");
            System.IO.Directory.CreateDirectory(banned);
            // The device id file is written before the run, so the host reads it at start.
            System.IO.File.WriteAllText(System.IO.Path.Combine(banned, "device-id"), "banned-device-0001");
            string output = HostRun.Run(banned, m_server.BaseUrl, ToFacebook.Append("click guestbtn").ToArray());
            // The refusal is printed on the line right after the click's echo, and the buttons are
            // reported as not active.
            Assert.Contains("> click fbbtn\n  no active button named fbbtn", output);
            Assert.Contains("> click guestbtn\n  no active button named guestbtn", output);
            // Both coin reads in ToFacebook match, so the refused login paid nothing.
            Assert.Equal(new long[] { 0 }, CoinSteps(output));
        }

        [Fact]
        public void ClaimingAllGiftsCreditsThemAndMarksThemClaimedOnTheServer()
        {
            // The coins are read again after the claim, before CloseResult.
            string output = Run(ToFacebook.Concat(new[] { "call TopBarHUD.OnClickGifts", "call AcceptGifts.ClaimSendAll", "show",
                "call PlayerDataManager.get_Coins", "call AcceptGifts.CloseResult", "show" }).ToArray());
            // The gift messages must appear after ClaimSendAll, not in the gift list shown before
            // it.
            string claimed = output.Substring(output.IndexOf("> call AcceptGifts.ClaimSendAll"));
            Assert.Contains("Received <i>1,000,000</i> coins from <i>Admin</i>", claimed);
            Assert.Contains("Received <i>100,000</i> coins from <i>[Admin] Refer a Friend</i>", claimed);
            // The second step counts every claimed gift. That is more than the 1,100,000 from the
            // two messages checked above.
            Assert.Equal(new long[] { 5000000, 1600000 }, CoinSteps(output));
            // After the result closes, no `m_name:` entry may follow.
            Assert.DoesNotContain("m_name:", output.Substring(output.IndexOf("> call AcceptGifts.CloseResult")));
        }

        [Fact]
        public void FriendsChipRequestsArePaidSentBackAndStayDeletedOnTheNextStart()
        {
            // Two friends, each with a pending chip request tagged with AcceptGifts.SEND_CHIPS_ID,
            // handed to the host as settings.
            var settings = new Dictionary<string, string> { ["CASINO_FB_FRIENDS"] = "20000011:Bob Stone,20000012:Cara Diaz",
                ["CASINO_FB_REQUESTS"] = "20000011:" + AcceptGifts.SEND_CHIPS_ID + ",20000012:" + AcceptGifts.SEND_CHIPS_ID };
            // HostRun.OwnServer is used here, and its state ends up in server.json inside
            // m_dataDir, which is read below.
            string first = HostRun.Run(m_dataDir, HostRun.OwnServer, settings, ToFacebook.Concat(new[] { "call TopBarHUD.OnClickGifts",
                "call AcceptGifts.ClaimSendAll", "show", "call PlayerDataManager.get_Coins" }).ToArray());
            string claimed = first.Substring(first.IndexOf("> call AcceptGifts.ClaimSendAll"));
            Assert.Contains("Received <i>5,000</i> coins from <i>Bob Stone</i>", claimed);
            Assert.Contains("Received <i>5,000</i> coins from <i>Cara Diaz</i>", claimed);
            // This is 10,000 above the claim-all test's 1,600,000, which matches the two 5,000
            // chip requests.
            Assert.Equal(new long[] { 5000000, 1610000 }, CoinSteps(first));
            var friends = JObject.Parse(File.ReadAllText(Path.Combine(m_dataDir, "server.json")))["friends"];
            // The friends marked "gifted" on the server must be exactly ids 3 and 4, in this
            // order.
            Assert.Equal(new long[] { 3, 4 }, friends.Where(f => (string)f["tag"] == "gifted").Select(f => (long)f["friend_id"]).ToArray());
            // A restart with the same settings must not list the handled requests again.
            string second = HostRun.Run(m_dataDir, HostRun.OwnServer, settings, "call TopBarHUD.OnClickGifts", "show");
            Assert.DoesNotContain("m_name:", second.Substring(second.IndexOf("> call TopBarHUD.OnClickGifts")));
        }

        [Fact]
        public void InviteTabListsTheProfilesFriendsAndSendsTheInvites()
        {
            // The profile's friend list comes only from this setting.
            var settings = new Dictionary<string, string> { ["CASINO_FB_FRIENDS"] = "10000002:Ann Lee,10000003:Bob Stone" };
            string output = HostRun.Run(m_dataDir, m_server.BaseUrl, settings, ToFacebook.Concat(new[] { "call TopBarHUD.OnClickGifts",
                "call InboxOverlay.OnClickInviteTab", "show", "call FriendsOverlay.OnTapSendAllInvite", "show" }).ToArray());
            // Both names must appear after the invite tab opens.
            string invite = output.Substring(output.IndexOf("> call InboxOverlay.OnClickInviteTab"));
            Assert.Contains("nameText: Ann Lee", invite);
            Assert.Contains("nameText: Bob Stone", invite);
            Assert.Contains("Invites have been sent to your friends.", output.Substring(output.IndexOf("> call FriendsOverlay.OnTapSendAllInvite")));
        }

        [Fact]
        public void InboxCountsGiftsAndNewsAndClaimsOneSeededGift()
        {
            // Only one gift item is claimed, not all of them.
            string output = Run(ToFacebook.Concat(new[] { "call TopBarHUD.OnClickGifts", "show", "call AcceptGiftsItem.Claim", "show",
                "call PlayerDataManager.get_Coins" }).ToArray());
            string inbox = output.Substring(output.IndexOf("> call TopBarHUD.OnClickGifts"));
            // The inbox counters read before any claim: two gifts and two news items.
            Assert.Contains("m_txtGiftsNotif: 2", inbox);
            Assert.Contains("m_txtNewsNotif: 2", inbox);
            string claim = output.Substring(output.IndexOf("> call AcceptGiftsItem.Claim"));
            Assert.Contains("You received a gift from Admin worth 500,000 coins.", claim);
            // One claim lowers the gift counter from 2 to 1.
            Assert.Contains("m_txtGiftsNotif: 1", claim);
            // The steps are the login bonus, then the one 500,000 gift.
            Assert.Equal(new long[] { 5000000, 500000 }, CoinSteps(output));
        }

        [Fact]
        public void SharedLinkRewardIsPaidOncePerLink()
        {
            // The link is passed only to the second and third runs.
            var settings = new Dictionary<string, string> { ["CASINO_FB_APP_LINK"] = "https://fb.me/casino?sub1=promo_double" };
            // The first run has no link, so its coin read is the baseline.
            string first = HostRun.Run(m_dataDir, m_server.BaseUrl, HostRun.ToLobby.Append("call PlayerDataManager.get_Coins").ToArray());
            // The link is handled at start, so `show` with no lobby steps already sees the reward
            // overlay.
            string second = HostRun.Run(m_dataDir, m_server.BaseUrl, settings, "show", "call PlayerDataManager.get_Coins");
            Assert.Contains("[FreeCoinsOverlay]", second);
            Assert.Contains("m_totalCoinstxt: 600,000", second);
            // The coin gain across the restart must equal the overlay's 600,000 total.
            Assert.Equal(600000, long.Parse(HostRun.Value(second, "PlayerDataManager.get_Coins")) - long.Parse(HostRun.Value(first, "PlayerDataManager.get_Coins")));
            // A third start with the same link must show the refusal and no reward overlay.
            string third = HostRun.Run(m_dataDir, m_server.BaseUrl, settings, "show");
            Assert.DoesNotContain("[FreeCoinsOverlay]", third);
            Assert.Contains("Sorry, you already claimed this reward", third);
        }

        [Fact]
        public void MansionRoomUpgradeSpendsCoinsAndMaterialsAndItsFoodPaysOncePerCooldown()
        {
            // Exp is set and materials are added before the mansion opens. The collect button is
            // then tapped twice in a row.
            string output = Run(HostRun.ToLobby.Concat(new[] { "call PlayerDataManager.ForceSetExp 230000",
                "call MansionManager.AddMaterial Bricks 5", "call MansionManager.AddMaterial Wood 5", "call MansionManager.AddMaterial Chandelier 1",
                "call MansionManager.AddMaterial Statue 1", "call MansionManager.AddMaterial Tiles 1", "call MansionOverlay.Open",
                "call MansionLawnRoomButton.OnTapButton", "show", "call PlayerDataManager.get_Coins", "click m_buildButton", "call MansionManager.GetRoomLevel ReceivingArea",
                "call MansionManager.GetMaterialCount Bricks", "call PlayerDataManager.get_Coins", "call MansionRoomItem.OnTapCollectButton 0",
                "call PlayerDataManager.get_Coins", "call MansionRoomItem.OnTapCollectButton 0", "call PlayerDataManager.get_Coins" }).ToArray());
            // "\r" is removed so the button text matches whether the output uses "\r\n" or "\n".
            Assert.Contains("BUILD\n1M", output.Substring(output.IndexOf("> call MansionLawnRoomButton.OnTapButton")).Replace("\r", ""));
            Assert.Equal("1", HostRun.Value(output, "MansionManager.GetRoomLevel ReceivingArea"));
            // The 5 bricks added earlier drop to 0 after one build.
            Assert.Equal("0", HostRun.Value(output, "MansionManager.GetMaterialCount Bricks"));
            // The reads are before the build, after it, and after each collect. That gives the
            // 1,000,000 build cost, a 10,000 first collect and nothing on the immediate second
            // collect.
            Assert.Equal(new long[] { -1000000, 10000, 0 }, CoinSteps(output));
        }

        [Fact]
        public void DesignHomeTeachesFirstThenPaysTheSubmittedRoomAndTheShare()
        {
            // The ten NextScreen calls step through the tutorial before its closing prompt.
            var tutorial = Enumerable.Repeat("call DesignHomeTutorialOverlay.NextScreen", 10);
            // Three pieces are placed and submitted, then the reward is dismissed, coins are read,
            // and the room is shared with a confirmation.
            string output = Run(ToFacebook.Concat(new[] { "call PlayerDataManager.ForceSetExp 60000", "call TopBarHUD.OnClickDesignHome", "show" })
                .Concat(tutorial).Concat(new[] { "call PromptOverlay.OnClickOkay", "call DesignHomeManager.AddFurniture Modern Sofa 1",
                "call DesignHomeManager.AddFurniture Modern Lamp 1", "call DesignHomeManager.AddFurniture English Clock 1",
                "call TopBarHUD.OnClickDesignHome", "call DesignHomeOverlay.OpenDecorateMode", "click SofaNode", "call DesignHomeDecorateItem.OnTapDecorateItem",
                "click LampNode", "call DesignHomeDecorateItem.OnTapDecorateItem", "click ClockNode", "call DesignHomeDecorateItem.OnTapDecorateItem",
                "call DesignHomeOverlay.OnTapSubmit", "call DesignHomeReward.OnTapAnywhere", "show", "call DesignHomeRewardOverlay.OnClickOkay",
                "call PlayerDataManager.get_Coins", "click shareBtn", "call ConfirmationOverlay.OnClickYes", "show", "call PlayerDataManager.get_Coins" }).ToArray());
            // IndexOf finds the first OnClickDesignHome, so this checks that the tutorial opens on
            // the first visit.
            Assert.Contains("[DesignHomeTutorialOverlay]", output.Substring(output.IndexOf("> call TopBarHUD.OnClickDesignHome")));
            Assert.Contains("rewardText: 300K", output.Substring(output.IndexOf("> call DesignHomeReward.OnTapAnywhere")));
            Assert.Contains("Room shared successfully! Here's 50,000 coins!", output.Substring(output.IndexOf("> click shareBtn")));
            // The steps are the login bonus, the 300,000 submit reward and the 50,000 share
            // reward.
            Assert.Equal(new long[] { 5000000, 300000, 50000 }, CoinSteps(output));
        }

        [Fact]
        public void DesignHomeRefusesARoomOfFewerThanThreePiecesAndGoesToTheSlotsThroughTheLobby()
        {
            // Only one piece of furniture is added and placed before submitting.
            string output = Run(HostRun.ToLobby.Concat(new[] { "call PlayerDataManager.ForceSetExp 60000", "call TopBarHUD.OnClickDesignHome" })
                .Concat(Enumerable.Repeat("call DesignHomeTutorialOverlay.NextScreen", 10))
                .Concat(new[] { "call PromptOverlay.OnClickOkay", "call DesignHomeManager.AddFurniture Modern Sofa 1", "call TopBarHUD.OnClickDesignHome",
                    "call DesignHomeOverlay.OpenDecorateMode", "click SofaNode", "call DesignHomeDecorateItem.OnTapDecorateItem", "call DesignHomeOverlay.OnTapSubmit",
                    "show", "call PromptOverlay.OnClickOkay", "call DesignHomeOverlay.GoToSlots", "call Profile.GetGameMode" }).ToArray());
            // With one piece placed, the message asks for two more, so three pieces is the least
            // the submit accepts.
            Assert.Contains("You need at least 2 more furniture to submit this design!", output.Substring(output.IndexOf("> call DesignHomeOverlay.OnTapSubmit")));
            // After the prompt, GoToSlots must leave the game in the slots menu.
            Assert.Equal("SlotsMenu", HostRun.Value(output, "Profile.GetGameMode"));
        }

        [Fact]
        public void HolidayFurnitureIsNamedAfterItsOwnHoliday()
        {
            // The number before the furniture type picks the holiday collection, and 5 and 6 must
            // name different holidays.
            string output = Run("call DesignHomeManager.GetFurnitureFullName 5 Sofa", "call DesignHomeManager.GetFurnitureDescription 6 Sofa");
            Assert.Equal("Halloween sofa", HostRun.Value(output, "DesignHomeManager.GetFurnitureFullName 5 Sofa"));
            Assert.Equal("A limited edition sofa from the Thanksgiving collection.", HostRun.Value(output, "DesignHomeManager.GetFurnitureDescription 6 Sofa"));
        }

        [Fact]
        public void AvatarBoughtWithDiamondsIsStillInUseAfterARestart()
        {
            // The diamonds are read before and after confirming the purchase.
            string first = Run(HostRun.ToLobby.Concat(new[] { "call PlayerDataManager.get_Diamonds", "call TopBarHUD.OnClickAvatar", "click Avatar4", "show",
                "call ConfirmAvatar.OnTapConfirm", "call PlayerDataManager.get_Diamonds" }).ToArray());
            Assert.Contains("Buy this avatar for 3 DIAMONDS?", first);
            int[] diamonds = HostRun.Values(first, "PlayerDataManager.get_Diamonds").Select(int.Parse).ToArray();
            // Confirming takes exactly the 3 diamonds shown in the prompt.
            Assert.Equal(diamonds[0] - 3, diamonds[1]);
            // A restart on the same data directory must show the bought avatar as in use and keep
            // it as the player's avatar.
            string second = Run("call TopBarHUD.OnClickAvatar", "show", "call PlayerDataManager.get_Avatar");
            Assert.Contains("m_priceText: IN USE", second);
            Assert.Equal("face_croupier", HostRun.Value(second, "PlayerDataManager.get_Avatar"));
        }
    }
}
