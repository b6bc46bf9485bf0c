using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Casino.Tests
{
    /// <summary>The shop, purchases and free coins, each run from the lobby in the host's own process.</summary>
    public class ShopTests : HostTest
    {
        private string Run(params string[] p_lines)
        {
            return HostRun.Run(m_dataDir, m_server.BaseUrl, HostRun.ToLobby.Concat(p_lines).ToArray());
        }

        [Fact]
        public void ShopPurchaseIsUnpaidShowsTheFailureAndKeepsTheCoins()
        {
            string output = Run("call TopBarHUD.OnClickBuy", "click claimBtn", "show", "call PlayerDataManager.get_Coins");
            Assert.Contains("m_txtMessage: Purchase Failed.", output);
            Assert.Equal("10000000", HostRun.Value(output, "PlayerDataManager.get_Coins"));
        }
    }

    /// <summary>Purchases the test itself lets the store take as paid, run in this process from the boot scene.</summary>
    public class ShopPaidTests : EngineTest
    {
        private readonly GameServer.GameServer m_server = GameServer.GameServer.Start(0);

        public ShopPaidTests()
        {
            Environment.SetEnvironmentVariable("CASINO_SERVER_URL", m_server.BaseUrl);
            EngineLoop.SceneBuilder = Host.BootScene.Build;
            EngineLoop.Boot(0);
            Pump(600);
            UnityEngine.Object.FindObjectOfType<AgeRangeOverlay>().Close();
            Pump(300);
            for (int i = 0; i < 10; i++) { UnityEngine.Object.FindObjectOfType<TutorialOverlay>().NextScreen(); Pump(60); }
            Pump(300);
            UnityPurchasing.PaysForTest = true;
        }

        private static void Pump(int p_frames) { EngineLoop.RunUntil(() => false, p_frames); }

        [Fact]
        public void PaidShopPackCreditsChipsTimesTierMultiplierAndSavesThem()
        {
            try
            {
                BaseCanvas<TopBarHUD>.Instance.OnClickBuy();
                Pump(60);
                UnityEngine.Object.FindObjectsOfType<IAPItem>().First(i => i.ProductId == "com.meldazo.glamourcasinohd.500000").OnTapPurchase();
                Pump(120);
                Assert.Equal(10000000UL + 750000UL, MonoManager<PlayerDataManager>.Instance.Coins);
                EngineLoop.Quit();
                string second = HostRun.Run(DataDir, m_server.BaseUrl, "call PlayerDataManager.get_Coins");
                Assert.Equal("10750000", HostRun.Value(second, "PlayerDataManager.get_Coins"));
            }
            finally { UnityPurchasing.PaysForTest = false; m_server.Dispose(); Environment.SetEnvironmentVariable("CASINO_SERVER_URL", null); }
        }
    }
}
