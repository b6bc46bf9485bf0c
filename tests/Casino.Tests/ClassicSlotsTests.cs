/*
 * Tests of the classic slot machine that drive the host by script lines and then check both the
 * printed output and the live objects left in this process. Most tests start with the ToClassic1
 * lines. The reels are read from the controller's private m_reels through Field, and the expected
 * payouts come from the shipped pay files through PayTable. Some tests skip spinning: they write
 * the reels directly, call CheckResult by reflection and start ShowResultSequence, then step
 * frames with EngineLoop.RunUntil until an overlay appears or closes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Casino.Tests
{
    /// <summary>The classic three-reel slots: lobby, theme, spin, pay, auto-spin. The start's lines
    /// are the host's own, run in this process on seed 7 so the reels can be read afterwards.</summary>
    public class ClassicSlotsTests : InProcessHostTest
    {
        /// <summary>The lines from the lobby's classic entry to the machine of that theme (the first
        /// click downloads the theme, the second plays it).</summary>
        private static readonly string[] ToClassic1 = { "call TopBarHUD.OnClickClassicSlots", "frames 120",
            "click Classic1", "click Classic1", "frames 200" };

        private static T Field<T>(object p_target, string p_name)
        {
            // Reflection finds public or non-public instance fields on the runtime type; if no
            // field has that name, GetField returns null and the call fails with a null reference.
            return (T)p_target.GetType().GetField(p_name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(p_target);
        }

        /// <summary>The shipped pay table of that line count: each entry's symbols and payout.</summary>
        private static List<Tuple<string[], long>> PayTable(int p_lines)
        {
            // The file's "Table" value is itself a JSON string, and so is each entry's
            // "SlotSymbol", so both are parsed a second time; for example, PayTable(1) reads
            // Classic/ClassicPay1.json.
            JObject pay = JObject.Parse(File.ReadAllText(Path.Combine(UnityEngine.Resources.Root, "Classic", "ClassicPay" + p_lines + ".json")));
            return JArray.Parse((string)pay["Table"]).Select(e => Tuple.Create(JArray.Parse((string)e["SlotSymbol"]).Select(s => (string)s).ToArray(), (long)e["Payout"])).ToList();
        }

        [Fact]
        public void TheLobbysClassicEntryOpensTheThemesAndAnOpenThemeItsMachineWithItsLineCount()
        {
            // Two themes are open at the first visit; a locked one's button is not.
            string output = RunHost("call TopBarHUD.OnClickClassicSlots", "frames 120", "show", "click Classic4",
                "click Classic2", "click Classic2", "frames 200", "show",
                "call Profile.GetLineCount", "call Profile.GetCurrentChapter", "call Profile.GetGameMode");

            // Looks only at the output from the first lobby call onward; Classic4 is locked, so
            // clicking it reports that no active button has that name.
            string themes = output.Substring(output.IndexOf("> call TopBarHUD.OnClickClassicSlots"));
            Assert.Contains("[ClassicThemeOverlay]", themes);
            Assert.Contains("(button) Classic2", themes);
            Assert.Contains("> click Classic4\n  no active button named Classic4", themes);
            // The last show comes after Classic2's machine has opened.
            string machine = output.Substring(output.LastIndexOf("> show"));
            Assert.Contains("[ClassicSlotsHUD]", machine);
            Assert.Contains("m_totalBetLabel: 100,000", machine);
            Assert.Contains("m_jackpotText: 5,000,000", machine);
            Assert.Equal("3", HostRun.Value(output, "Profile.GetLineCount"));
            Assert.Equal("2", HostRun.Value(output, "Profile.GetCurrentChapter"));
            Assert.Equal("ClassicSlot", HostRun.Value(output, "Profile.GetGameMode"));
        }

        [Fact]
        public void ASpinTakesTheBetAndPaysItsLineTimesTheLineBetByTheShippedTable()
        {
            var lines = new List<string>(ToClassic1);
            for (int i = 0; i < 7; i++)
                lines.AddRange(new[] { "call PlayerDataManager.get_Level", "call PlayerDataManager.get_Coins", "call ClassicSlotsHUD.OnClickSpin", "frames 300", "call LevelUpOverlay.OnClickClose", "frames 200" });
            lines.AddRange(new[] { "call PlayerDataManager.get_Level", "call PlayerDataManager.get_Coins", "show" });
            string output = RunHost(lines.ToArray());

            // There are eight readings: coins[i] is taken before spin i+1, and coins[7] after the
            // seventh spin, so coins[6] to coins[7] spans the spin whose reels are still showing.
            long[] coins = HostRun.Values(output, "PlayerDataManager.get_Coins").Select(long.Parse).ToArray();
            int[] levels = HostRun.Values(output, "PlayerDataManager.get_Level").Select(int.Parse).ToArray();
            // A level reached on spin i pays its reward (the level x 10,000) when its popup closes.
            Func<int, long> levelReward = i => levels[i] > levels[i - 1] ? 10000 * levels[i] : 0;
            // The first spin costs the 100,000 bet and adds only a level reward, if one was
            // reached.
            Assert.Equal(coins[0] - 100000 + levelReward(1), coins[1]);
            ClassicSlotsHUD hud = BaseCanvas<ClassicSlotsHUD>.Instance;
            ClassicSlotSymbol[,] reels = Field<ClassicSlotSymbol[,]>(MonoManager<ClassicSlotsGameController>.Instance, "m_reels");
            string[] line = { reels[0, 1].ToString(), reels[1, 1].ToString(), reels[2, 1].ToString() };
            // Takes the best payout among entries that contain each of the line's symbols, or 0 if
            // none match; Low1, Low1, Low0 gives 6.
            long pays = PayTable(1).Where(e => line.All(s => e.Item1.Contains(s))).Select(e => e.Item2).DefaultIfEmpty(0).Max();
            Assert.Equal(new[] { "Low1", "Low1", "Low0" }, line);
            Assert.Equal(6, pays);
            Assert.Equal(100000, hud.BetValue);
            // The seventh spin pays 6 × 100,000 = 600,000, which matches the total-win label.
            Assert.Equal(coins[6] - 100000 + pays * hud.BetValue + levelReward(7), coins[7]);
            Assert.Contains("m_totalWinLabel: 600,000", output.Substring(output.LastIndexOf("> show")));
            // A win of six times the bet never brings up the big-win overlay.
            Assert.DoesNotContain("BigWinOverlay", output);
        }

        [Fact]
        public void WildsSubstituteAndMultiplyAndThreeJackpotsBringTheBigWinAndTheMegaOverlay()
        {
            var lines = new List<string>(ToClassic1);
            // Eight steps down take the bet from 100,000 to 1,000.
            for (int i = 0; i < 8; i++) lines.Add("call ClassicSlotsHUD.OnClickLessBet");
            RunHost(lines.ToArray());
            ClassicSlotsGameController controller = MonoManager<ClassicSlotsGameController>.Instance;
            PlayerDataManager player = MonoManager<PlayerDataManager>.Instance;
            ClassicSlotSymbol[,] reels = Field<ClassicSlotSymbol[,]>(controller, "m_reels");
            MethodInfo checkResult = typeof(ClassicSlotsGameController).GetMethod("CheckResult", BindingFlags.Instance | BindingFlags.NonPublic);
            Assert.Equal(1000, BaseCanvas<ClassicSlotsHUD>.Instance.BetValue);

            // The result the reels landed on, as SpinWheelSequence hands it on.
            ulong before = player.Coins;
            reels[0, 1] = ClassicSlotSymbol.Wild1;
            reels[1, 1] = ClassicSlotSymbol.Low0;
            reels[2, 1] = ClassicSlotSymbol.Wild2;
            // CheckResult is private, so it is invoked by reflection; the coroutine is then
            // started by name, as the spin sequence would start it.
            checkResult.Invoke(controller, null);
            controller.StartCoroutine("ShowResultSequence");
            Assert.True(EngineLoop.RunUntil(() => BaseCanvas<BigWinOverlay>.Exist() != null && BaseCanvas<BigWinOverlay>.Exist().isActiveAndEnabled, 300));
            // The expected win is 30 × 2 × 3 at a 1,000 bet, which is 180,000 coins.
            Assert.Equal(before + 30 * 2 * 3 * 1000, player.Coins);
            Assert.True(EngineLoop.RunUntil(() => BaseCanvas<BigWinOverlay>.Exist() == null, 600));
            EngineLoop.Frames(300);
            // After the big win closes and 300 more frames pass, this win has brought up no mega
            // overlay.
            Assert.Null(BaseBundledOverlay<MegaJackpotOverlay>.Exist());

            before = player.Coins;
            // The total is reset so the jackpot result is not added onto the previous win.
            controller.m_totalWin = 0;
            reels[0, 1] = reels[1, 1] = reels[2, 1] = ClassicSlotSymbol.Jackpot;
            checkResult.Invoke(controller, null);
            controller.StartCoroutine("ShowResultSequence");
            Assert.True(EngineLoop.RunUntil(() => BaseBundledOverlay<MegaJackpotOverlay>.Exist() != null && BaseBundledOverlay<MegaJackpotOverlay>.Exist().isActiveAndEnabled, 900));
            // Three jackpots at a 1,000 bet credit 1,000 × 1,000 = 1,000,000 coins.
            Assert.Equal(before + 1000 * 1000, player.Coins);
            // The machine's pool reports its winner: the next load of the pools names the player.
            MonoManager<ProgressiveJackpotManager>.Instance.LoadClassicSlotsJackpot(ClassicThemes.Classic1);
            // The pool's winner is set asynchronously, so the test polls for up to 600 frames.
            Assert.True(EngineLoop.RunUntil(() => MonoManager<ProgressiveJackpotManager>.Instance
                .GetClassicJackpotSlot(ClassicThemes.Classic1, (BettingTier)Profile.GetBetCategory()).WinnerName == player.PlayerName, 600));

            // The same line under auto-spin shows the overlay too, before the next spin starts.
            Assert.True(EngineLoop.RunUntil(() => BaseBundledOverlay<MegaJackpotOverlay>.Exist() == null, 600));
            // A nonzero count puts the HUD into auto-spin; the reels still show the three
            // jackpots.
            BaseCanvas<ClassicSlotsHUD>.Instance.AutoSpinCount = 2;
            controller.m_totalWin = 0;
            checkResult.Invoke(controller, null);
            controller.StartCoroutine("ShowResultSequence");
            Assert.True(EngineLoop.RunUntil(() => BaseBundledOverlay<MegaJackpotOverlay>.Exist() != null && BaseBundledOverlay<MegaJackpotOverlay>.Exist().isActiveAndEnabled, 900));
        }

        [Fact]
        public void AutoSpinGoesOnUntilStoppedOrOutOfCoins()
        {
            var lines = new List<string>(ToClassic1);
            for (int i = 0; i < 8; i++) lines.Add("call ClassicSlotsHUD.OnClickLessBet");
            lines.Add("call ClassicSlotsHUD.OnClickAutoSpin");
            // Takes four coin readings 200 frames apart while auto-spin runs.
            for (int i = 0; i < 4; i++) lines.AddRange(new[] { "frames 200", "call PlayerDataManager.get_Coins" });
            lines.AddRange(new[] { "call ClassicSlotsHUD.OnClickStop", "frames 600", "call PlayerDataManager.get_Coins", "frames 600", "call PlayerDataManager.get_Coins" });
            string output = RunHost(lines.ToArray());

            long[] coins = HostRun.Values(output, "PlayerDataManager.get_Coins").Select(long.Parse).ToArray();
            // At least three distinct readings show that spins kept happening.
            Assert.True(coins.Take(4).Distinct().Count() >= 3);
            // Two readings 600 frames apart are equal, so no spin happened after the stop.
            Assert.Equal(coins[4], coins[5]);

            // A player whose burn-out offers are spent, left with two and a half spins.
            PlayerDataManager player = MonoManager<PlayerDataManager>.Instance;
            // Tier 2 marks the burn-out offers as spent, and the deduction leaves 2,500 coins,
            // which is two and a half spins at the 1,000 bet.
            player.BurnOutTier = 2;
            player.DeductPlayerCoins(player.Coins - 2500, "Test");
            ClassicSlotsHUD hud = BaseCanvas<ClassicSlotsHUD>.Instance;
            hud.OnClickAutoSpin();
            // Auto-spin must stop within 3,000 frames, once the coins fall below one total bet.
            Assert.True(EngineLoop.RunUntil(() => hud.AutoSpinCount == 0, 3000));
            Assert.True(player.Coins < hud.TotalBet);
            // Running out of coins opens the get-gold overlay.
            Assert.True(BaseBundledOverlay<GetGoldOverlay>.Exist().isActiveAndEnabled);
        }
    }
}
