/*
 * Runs game code that relies on the MiniJSON and Play Games libraries inside the engine test loop,
 * with no server involved. Quest callbacks are driven by reflection with a failed server reply.
 * The classic slot tables are round-tripped through their own JSON and then queried, a challenge's
 * JSON is read back, and an achievement is reported after sign-in. Each test builds its own
 * objects.
 */
using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine;
using Xunit;

namespace Casino.Tests
{
    /// <summary>The game's jobs that run through the SDK stand-ins (MiniJSON, Play Games).</summary>
    public class SdkJobsTests : EngineTest
    {
        [Fact]
        public void FailedQuestLookupsStillCountTowardsTheirRows()
        {
            CasinoQuestManager quests = Spawn<CasinoQuestManager>();
            // One frame runs after Spawn so the manager's start-up has happened before its private
            // callbacks are invoked.
            EngineLoop.Frames(1);
            var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            // FromJson is private and static, so it is reached by reflection. The reply carries a
            // FAIL status and an error text, and this one object is reused for every callback
            // below.
            object failed = typeof(FalconClient.FalconCallbackReturn).GetMethod("FromJson", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)
                .Invoke(null, new object[] { "{\"status\":\"FAIL\",\"error\":\"lookup failed\"}" });
            // Three failed daily lookups in a row must still leave the daily quests marked as
            // loaded.
            for (int i = 0; i < 3; i++) typeof(CasinoQuestManager).GetMethod("LoadDailyQuestsCallback", flags).Invoke(quests, new[] { failed });
            Assert.True((bool)typeof(CasinoQuestManager).GetField("isDailyQuestLoaded", flags).GetValue(quests));
            // isQued is set by hand first, so the test can see the failed mansion callback clear
            // it and leave falconLoopCounter at 1.
            Set(quests, "isQued", true);
            typeof(CasinoQuestManager).GetMethod("LoadMansionQuestsCallback", flags).Invoke(quests, new[] { failed });
            Assert.False((bool)typeof(CasinoQuestManager).GetField("isQued", flags).GetValue(quests));
            Assert.Equal(1, (int)typeof(CasinoQuestManager).GetField("falconLoopCounter", flags).GetValue(quests));
        }

        [Fact]
        public void ClassicPayoutTableSurvivesItsJsonAndPaysTheBestMatch()
        {
            var table = new ClassicPayoutTable { m_wild2Multiplier = 5 };
            table.Table.Add(new ClassicSymbolPayout { Symbol = new List<ClassicSlotSymbol> { ClassicSlotSymbol.Seven }, Payout = 100 });
            table.Table.Add(new ClassicSymbolPayout { Symbol = new List<ClassicSlotSymbol> { ClassicSlotSymbol.Seven, ClassicSlotSymbol.High1 }, Payout = 20 });

            // Every lookup below goes through the deserialised copy, so the rows and the wild-2
            // multiplier must survive the JSON round trip.
            ClassicPayoutTable loaded = ClassicPayoutTable.JsonDeserialize(table.JsonSerialize());

            Assert.Equal(5, loaded.m_wild2Multiplier);
            // The expected payouts of 100, 20 and 0 are what GetPayout must return for these three
            // reel lines from the loaded table.
            Assert.Equal(100, loaded.GetPayout(new[] { ClassicSlotSymbol.Seven, ClassicSlotSymbol.Wild1, ClassicSlotSymbol.Seven }).Payout);
            Assert.Equal(20, loaded.GetPayout(new[] { ClassicSlotSymbol.High1, ClassicSlotSymbol.Seven, ClassicSlotSymbol.Wild2 }).Payout);
            Assert.Equal(0, loaded.GetPayout(new[] { ClassicSlotSymbol.Seven, ClassicSlotSymbol.Wild3, ClassicSlotSymbol.Seven }).Payout);
        }

        [Fact]
        public void ClassicProbabilityTableSurvivesItsJsonAndDrawsByWeight()
        {
            var table = new ClassicProbabilityTable { m_middleBlankProbability = 0.25f };
            // Low0 has weight 0 and Jackpot has weight 1, so every weighted draw must be Jackpot.
            // Fifty draws give a zero-weight pick a chance to show.
            table.Table.Add(new ClassicProbabilitySymbol { Symbol = ClassicSlotSymbol.Low0, Probability = 0f });
            table.Table.Add(new ClassicProbabilitySymbol { Symbol = ClassicSlotSymbol.Jackpot, Probability = 1f });

            ClassicProbabilityTable loaded = ClassicProbabilityTable.JsonDeserialize(table.JsonSerialize());

            Assert.Equal(0.25f, loaded.m_middleBlankProbability);
            // GetAllSymbols must keep the insertion order, including the zero-weight symbol.
            Assert.Equal(new[] { ClassicSlotSymbol.Low0, ClassicSlotSymbol.Jackpot }, loaded.GetAllSymbols());
            for (int i = 0; i < 50; i++) Assert.Equal(ClassicSlotSymbol.Jackpot, loaded.GetRandomSymbol());
        }

        [Fact]
        public void ChallengeDataWritesEveryFieldAsText()
        {
            // CurrentValue is set to the same 5 passed as the constructor's last argument, and
            // IsDone is expected to be true.
            var challenge = new ChallengeData(2, ChallengeGameMode.Roulette, (int)RouletteChallenges.Black, 5) { CurrentValue = 5 };
            // MiniJSON hands back the raw values, so the id and the collected flag are seen as the
            // strings "2" and "False", not as a number and a bool.
            var json = (Dictionary<string, object>)MiniJSON.Json.Deserialize(challenge.ToJson());
            Assert.Equal("Roulette", json[ChallengeData.MODE_TAG]);
            Assert.Equal("2", json[ChallengeData.ID_TAG]);
            Assert.Equal("False", json[ChallengeData.COLLECTED_TAG]);
            Assert.True(challenge.IsDone);
            Assert.Equal(RouletteChallenges.Black, challenge.GetRouletteChallenge());
            Assert.Equal(SlotsChallenges.None, challenge.GetSlotsChallenge());
        }

        [Fact]
        public void AchievementIsReportedOnceSignedIn()
        {
            Spawn<CasinoGPGManager>();
            // Authenticate gets an empty callback; the later report is read back from
            // Social.ReportedProgress, where the achievement is recorded as 100.0.
            PlayGamesPlatform.Instance.Authenticate(p_success => { });
            CasinoGPGManager.Instance.UpdatePlayerAchievement("achievement_first_spin");
            Assert.Equal(100.0, Social.ReportedProgress["achievement_first_spin"]);
        }
    }
}
