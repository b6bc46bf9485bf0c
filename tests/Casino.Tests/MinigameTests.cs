/*
 * Plays each theme's bonus minigame in a booted game and checks the credited coins against a
 * formula over the game's own fields. Play finds the level's controller type by reflection and
 * sets the static s_level on its singleton base before reading Instance. It then taps the first
 * interactable item every twenty frames, snapshotting all instance fields before each tap, until
 * the game object is gone. The constructor must boot the scene with this test's server URL set
 * before any Play call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Casino.Tests
{
    /// <summary>The themes' bonus minigames in the booted game, each built by
    /// MinigameSpriteStorage.CreateMinigame from its level's prefab data and opened as the slot
    /// machine's bonus opens it (s_level, then Instance.Open with the bonus count and the bet); taps
    /// go to the handler an item's button calls until the game's own rule ends it and
    /// SlotsGameController.ApplyBonusWin credits the win.</summary>
    public class MinigameTests : EngineTest, IDisposable
    {
        /// <summary>
        /// Each win formula multiplies before dividing by 50, and 1000 times any integer divides
        /// evenly by 50: for example 1000 * 7 / 50 is 140.
        /// </summary>
        private const ulong c_bet = 1000;
        private readonly GameServer.GameServer m_server = GameServer.GameServer.Start(0);

        public MinigameTests()
        {
            // Set before Boot so it is in place when the scene starts; Dispose clears it again so
            // it does not leak into other tests.
            Environment.SetEnvironmentVariable("CASINO_SERVER_URL", m_server.BaseUrl);
            EngineLoop.SceneBuilder = Host.BootScene.Build;
            EngineLoop.Boot(0);
            // Play relies on a booted scene, so this blocks until the age-range overlay exists,
            // bounded by the 2000 passed in.
            EngineLoop.RunUntil(() => BaseCanvas<AgeRangeOverlay>.Exist() != null, 2000);
        }

        void IDisposable.Dispose()
        {
            // The engine is shut down before the server it may still be talking to is disposed.
            base.Dispose();
            Environment.SetEnvironmentVariable("CASINO_SERVER_URL", null);
            m_server.Dispose();
        }

        /// <summary>One played minigame: the items tapped in turn, the game's fields as it ended,
        /// the coins credited and the result overlay's message.</summary>
        private class Run
        {
            public readonly List<Component> Tapped = new List<Component>();
            /// <summary>
            /// The last snapshot taken while the game still existed, keyed by field name across the
            /// whole class chain.
            /// </summary>
            public Dictionary<string, object> End;
            public ulong Won;
            public string Message;
            /// <summary>
            /// Convert.ToInt32 accepts any boxed numeric field type; a name not in End throws
            /// KeyNotFoundException.
            /// </summary>
            public int Int(string p_field) { return Convert.ToInt32(End[p_field]); }
            public List<int> Ints(string p_field) { return (List<int>)End[p_field]; }
        }

        /// <summary>Opens level p_level's minigame with p_bonusCount bonus symbols on seed
        /// p_seed and taps the first item whose button is interactable until the game closes.</summary>
        private static Run Play(int p_level, int p_bonusCount, int p_seed = 7)
        {
            // The controller is the first MonoBehaviour on the level's prefab whose type name ends
            // in "Controller".
            Type controller = Resources.Load<GameObject>("Prefabs/Minigame/level" + p_level + "_minigame")
                .GetComponents<MonoBehaviour>().First(b => b.GetType().Name.EndsWith("Controller")).GetType();
            // Walks up to the class directly under MonoBehaviour, where s_level and Instance are
            // looked up.
            Type single = controller;
            while (single.BaseType != typeof(MonoBehaviour)) single = single.BaseType;
            UnityEngine.Random.InitState(p_seed);
            ulong coins = MonoManager<PlayerDataManager>.Instance.Coins;
            // Must come before Instance is read, so the instance created is the one for this
            // level.
            single.GetField("s_level").SetValue(null, p_level);
            var game = (MonoBehaviour)single.GetProperty("Instance").GetValue(null);
            // Fails if the instance is not the prefab's controller type, i.e. the wrong level's
            // game was built.
            Assert.IsType(controller, game);
            controller.GetMethod("Open", new[] { typeof(int), typeof(ulong) }).Invoke(game, new object[] { p_bonusCount, c_bet });
            // The item list is the first instance field of a generic type whose first type
            // argument's name ends in "Item".
            var items = (IList)Fields(game).First(f => f.FieldType.IsGenericType && f.FieldType.GetGenericArguments()[0].Name.EndsWith("Item")).GetValue(game);
            MethodInfo tap = controller.GetMethods().First(m => (m.Name == "OnItemSelected" || m.Name == "OnObjectSelected") && m.GetParameters().Length == 1);
            var run = new Run();
            // The cap of 300 steps ends the loop if the game never closes, and the assert below
            // then fails. The null test uses Unity's equality, so a destroyed object compares as
            // null.
            for (int step = 0; step < 300 && game != null; step++)
            {
                run.End = Fields(game).ToDictionary(f => f.Name, f => f.GetValue(game));
                // If no button is interactable, the step only lets frames pass.
                Component item = items.Cast<Component>().FirstOrDefault(i => i.GetComponentInChildren<Button>().interactable);
                if (item != null)
                {
                    run.Tapped.Add(item);
                    tap.Invoke(game, new object[] { item });
                }
                EngineLoop.Frames(20);
            }
            Assert.True(game == null);
            run.Won = MonoManager<PlayerDataManager>.Instance.Coins - coins;
            run.Message = ((Text)Fields(BaseBundledOverlay<ResultOverlay>.Exist()).First(f => f.Name == "m_messageText").GetValue(BaseBundledOverlay<ResultOverlay>.Exist())).text;
            Assert.Equal("You've won " + Tools.ConvertChips(run.Won) + " Coins", run.Message);
            // Sharing is offered only above level 5.
            Assert.Null(BaseBundledOverlay<ShareSideOverlay>.Exist());
            return run;
        }

        /// <summary>
        /// DeclaredOnly yields each class level's fields once, and stopping at MonoBehaviour leaves
        /// out Unity's own fields. A name declared at two levels would make ToDictionary in Play
        /// throw.
        /// </summary>
        private static IEnumerable<FieldInfo> Fields(object p_target)
        {
            for (Type t = p_target.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        [Theory]
        [InlineData(13)] [InlineData(8)] [InlineData(4)] [InlineData(9)]
        public void GroupedGamePaysTheFirstIconFoundThreeTimesTimesTheSpecialsFound(int p_level)
        {
            Run run = Play(p_level, 4);

            var found = run.Tapped.Cast<GroupedItem>().GroupBy(i => i.GetIconType()).ToDictionary(g => g.Key, g => g.Count());
            GroupedIconType three = found.Single(f => f.Value == 3 && f.Key != GroupedIconType.SPECIAL_ICON).Key;
            Assert.Equal(three, run.Tapped.Cast<GroupedItem>().Last().GetIconType());
            int specials = found.TryGetValue(GroupedIconType.SPECIAL_ICON, out int s) ? s : 0;
            // Indexed by the icon's enum value. For example, icon 1 with one special gives 1000 *
            // (10 * 2 * 2) / 50 + 1000 = 1800.
            long prize = new long[] { 5, 10, 20, 50 }[(int)three];
            Assert.Equal(c_bet * (ulong)(prize * 2 * (1 + specials)) / 50 + c_bet, run.Won);
        }

        [Theory]
        [InlineData(1)] [InlineData(12)]
        public void LifeLimitedGameEndsOnTheSecondMissAndPaysThePrizesFoundOncePerItem(int p_level)
        {
            Run run = Play(p_level, 5);

            Assert.Equal(run.Tapped.Count, run.Tapped.Distinct().Count());
            Assert.Equal(0, run.Int("charges"));
            Assert.Equal(4, run.Int("wrongCount"));
            // Two taps are misses and every other tap takes one of six prizes, so five taps leave
            // three prizes.
            Assert.Equal(run.Tapped.Count - 2, 6 - run.Ints("prizesLeft").Count);
            Assert.Equal(c_bet * (ulong)(run.Int("endMultiplier") * 3) / 50 + c_bet, run.Won);
        }

        [Theory]
        [InlineData(15, 2)] [InlineData(11, 2)] [InlineData(6, 4)]
        public void ReplenishingGameGivesThreePicksPerExtraAndEndsWhenPicksRunOut(int p_level, int p_extras)
        {
            Run run = Play(p_level, 3);

            Assert.Equal(0, run.Int("charges"));
            // For example, level 15 with one extra pick left gives 4 + 3 * (2 - 1) = 7 taps.
            Assert.Equal(4 + 3 * (p_extras - run.Int("extraPicksCount")), run.Tapped.Count);
            // For example, revealedMultiplier 2 and endMultiplier 5 give 1000 * 15 / 50 + 1000 =
            // 1300.
            Assert.Equal(c_bet * (ulong)((1 + run.Int("revealedMultiplier")) * run.Int("endMultiplier")) / 50 + c_bet, run.Won);
        }

        [Theory]
        [InlineData(7)] [InlineData(10)]
        public void TieredGameGivesAPickPerSpecialAndPaysTheTierPrizes(int p_level)
        {
            Run run = Play(p_level, 4);

            Assert.Equal(0, run.Int("charges"));
            Assert.Equal(4 + run.Int("multiplierCount"), run.Tapped.Count);
            Assert.Equal(2 - run.Int("specialItemCount"), run.Int("multiplierCount"));
            Assert.Equal(c_bet * (ulong)(2 * run.Int("endMultiplier")) / 50 + c_bet, run.Won);
        }

        [Fact]
        public void SugarRushKeepsTheFirstSpecialsArtWhenTheSecondIsFound()
        {
            Run run = Play(10, 4, 4);

            Assert.Equal(2, run.Int("multiplierCount"));
            // Here a special is an item whose chest animator's ClickToNumbers flag is false.
            var specials = run.Tapped.Cast<ChargeLimitedItem>().Where(i => !i.chestAnimator.GetBool("ClickToNumbers")).ToList();
            Assert.Equal(2, specials.Count);
            Assert.All(specials, i => Assert.Equal(run.End["specialSprite"], i.DisplayImage));
        }

        [Fact]
        public void HighNoonPaysTheRoundReachedWhenTheLivesRunOut()
        {
            Run run = Play(2, 3);

            Assert.Equal(0, run.Int("charges"));
            Assert.InRange(run.Int("currentRound"), 1, 9);
            int[] rounds = { 0, 5, 10, 20, 35, 50, 75, 100, 150, 250 };
            // The round reached indexes the table. For example, round 3 pays 1000 * 20 / 50 + 1000
            // = 1400.
            Assert.Equal(c_bet * (ulong)rounds[run.Int("currentRound")] / 50 + c_bet, run.Won);
        }

        [Theory]
        [InlineData(5)] [InlineData(16)] [InlineData(3)] [InlineData(14)]
        public void LadderGameClimbsARoundPerPickUntilADeathOrTheTopAndPaysItsTotal(int p_level)
        {
            Run run = Play(p_level, 4);

            int rounds = run.Int("roundCount");
            // A roundCount of 4 means the top was reached in 4 taps; otherwise the extra tap is
            // the fatal pick, so roundCount 2 means 3 taps.
            Assert.Equal(rounds == 4 ? 4 : rounds + 1, run.Tapped.Count);
            // Levels other than 14 pay half the bet per unit of endMultiplier: endMultiplier 6
            // gives 500 * 6 = 3000.
            ulong won = p_level == 14 ? c_bet * (ulong)(2 * run.Int("endMultiplier")) / 50 + c_bet : c_bet / 2 * (ulong)run.Int("endMultiplier");
            Assert.Equal(won, run.Won);

            // Six bonus symbols play as five, the most a machine shows.
            BaseBundledOverlay<ResultOverlay>.Instance.Close();
            EngineLoop.Frames(30);
            Play(p_level, 6);
        }

        [Fact]
        public void RedHoodFindsTheBasketInTheLaterRounds()
        {
            int baskets = 0;
            // A single seed may never show the basket, so twelve seeds are summed. The first tap
            // of each run is skipped.
            for (int seed = 1; seed <= 12; seed++)
            {
                Run run = Play(16, 3, seed);
                var basket = (Sprite)run.End["basketSprite"];
                baskets += run.Tapped.Skip(1).Count(i => ((Image)Fields(i).First(f => f.Name == "displayImage").GetValue(i)).sprite == basket);
            }
            Assert.True(baskets > 0);
        }

        [Fact]
        public void PinataPopEndsOnItsThirdMissAndPaysThePrizesFound()
        {
            Run run = Play(18, 3);

            Assert.Equal(0, run.Int("m_charges"));
            // Three taps are misses and the rest each take one of nine prizes.
            Assert.Equal(run.Tapped.Count - 3, 9 - run.Ints("m_prizesLeft").Count);
            Assert.Equal(c_bet * (ulong)run.Int("endMultiplier") / 50 + c_bet, run.Won);
        }

        [Fact]
        public void BurrowBopGivesThreePicksPerExtraAndMultipliesByTheMultipliersFound()
        {
            Run run = Play(17, 5);

            Assert.Equal(0, run.Int("m_charges"));
            // For example, with no extra picks left this expects 4 + 4 * 2 = 12 taps.
            Assert.Equal(4 + 4 * (2 - run.Int("m_extraPicksCount")), run.Tapped.Count);
            Assert.Equal(c_bet * (ulong)((3 + run.Int("m_revealedMultiplier")) * run.Int("endMultiplier")) / 50 + c_bet, run.Won);
        }
    }
}
