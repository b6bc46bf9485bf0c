using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Casino.Tests
{
    /// <summary>The social jobs (Facebook login, gifts, friends, inbox, shared links), each run from
    /// scene 0 in the host's own process.</summary>
    public class SocialTests : HostTest
    {
        /// <summary>From the lobby, the Facebook login overlay's accept button.</summary>
        private static readonly string[] ToFacebook = HostRun.ToLobby.Concat(new[] { "call FacebookLoginOverlay.Open",
            "call FacebookLoginOverlay.OnClickAccept", "frames 600", "call PlayerDataManager.get_Coins" }).ToArray();

        private string Run(params string[] p_script)
        {
            return HostRun.Run(m_dataDir, m_server.BaseUrl, p_script);
        }

        [Fact]
        public void FacebookLoginCreditsItsBonusOnceAndLogsInAgainOnTheNextStart()
        {
            string first = Run(ToFacebook.Append("call PlayerDataManager.get_GetUserId").ToArray());
            Assert.Equal("15000000", HostRun.Value(first, "PlayerDataManager.get_Coins"));
            string second = Run("call PlayerDataManager.get_Coins", "call PlayerDataManager.get_GetUserId", "call PlayerDataManager.get_LinkedFacebookID");
            Assert.Equal("15000000", HostRun.Value(second, "PlayerDataManager.get_Coins"));
            Assert.Equal(HostRun.Values(first, "PlayerDataManager.get_GetUserId").Last(), HostRun.Value(second, "PlayerDataManager.get_GetUserId"));
            Assert.Equal("10000001", HostRun.Value(second, "PlayerDataManager.get_LinkedFacebookID"));
        }

        [Fact]
        public void ClaimingAllGiftsCreditsThemAndMarksThemClaimedOnTheServer()
        {
            string output = Run(ToFacebook.Concat(new[] { "call TopBarHUD.OnClickGifts", "call AcceptGifts.ClaimSendAll", "show",
                "call PlayerDataManager.get_Coins", "call AcceptGifts.CloseResult", "show" }).ToArray());
            string claimed = output.Substring(output.IndexOf("> call AcceptGifts.ClaimSendAll"));
            Assert.Contains("Received <i>1,000,000</i> coins from <i>Admin</i>", claimed);
            Assert.Contains("Received <i>100,000</i> coins from <i>[Admin] Refer a Friend</i>", claimed);
            Assert.Equal("16600000", HostRun.Values(output, "PlayerDataManager.get_Coins").Last());
            Assert.DoesNotContain("m_name:", output.Substring(output.IndexOf("> call AcceptGifts.CloseResult")));
        }

        [Fact]
        public void InviteTabListsTheProfilesFriendsAndSendsTheInvites()
        {
            var settings = new Dictionary<string, string> { ["CASINO_FB_FRIENDS"] = "10000002:Ann Lee,10000003:Bob Stone" };
            string output = HostRun.Run(m_dataDir, m_server.BaseUrl, settings, ToFacebook.Concat(new[] { "call TopBarHUD.OnClickGifts",
                "call InboxOverlay.OnClickInviteTab", "show", "call FriendsOverlay.OnTapSendAllInvite", "show" }).ToArray());
            string invite = output.Substring(output.IndexOf("> call InboxOverlay.OnClickInviteTab"));
            Assert.Contains("nameText: Ann Lee", invite);
            Assert.Contains("nameText: Bob Stone", invite);
            Assert.Contains("Invites have been sent to your friends.", output.Substring(output.IndexOf("> call FriendsOverlay.OnTapSendAllInvite")));
        }

        [Fact]
        public void InboxCountsGiftsAndNewsAndClaimsOneSeededGift()
        {
            string output = Run(ToFacebook.Concat(new[] { "call TopBarHUD.OnClickGifts", "show", "call AcceptGiftsItem.Claim", "show",
                "call PlayerDataManager.get_Coins" }).ToArray());
            string inbox = output.Substring(output.IndexOf("> call TopBarHUD.OnClickGifts"));
            Assert.Contains("m_txtGiftsNotif: 2", inbox);
            Assert.Contains("m_txtNewsNotif: 2", inbox);
            string claim = output.Substring(output.IndexOf("> call AcceptGiftsItem.Claim"));
            Assert.Contains("You received a gift from Admin worth 500,000 coins.", claim);
            Assert.Contains("m_txtGiftsNotif: 1", claim);
            Assert.Equal("15500000", HostRun.Values(output, "PlayerDataManager.get_Coins").Last());
        }

        [Fact]
        public void SharedLinkRewardIsPaidOncePerLink()
        {
            var settings = new Dictionary<string, string> { ["CASINO_FB_APP_LINK"] = "https://fb.me/casino?sub1=promo_double" };
            HostRun.Run(m_dataDir, m_server.BaseUrl, HostRun.ToLobby);
            string second = HostRun.Run(m_dataDir, m_server.BaseUrl, settings, "show");
            Assert.Contains("[FreeCoinsOverlay]", second);
            Assert.Contains("m_totalCoinstxt: 600,000", second);
            string third = HostRun.Run(m_dataDir, m_server.BaseUrl, settings, "show");
            Assert.DoesNotContain("[FreeCoinsOverlay]", third);
            Assert.Contains("Sorry, you already claimed this reward", third);
        }
    }
}
