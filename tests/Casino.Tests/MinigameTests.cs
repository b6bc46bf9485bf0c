using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Casino.Tests
{
    /// <summary>The themes' bonus minigames, each built by MinigameSpriteStorage.CreateMinigame from
    /// its level's prefab data and opened as the slot machine's bonus opens it; taps go to the
    /// handler the item's button calls until the game's own rule ends it and it credits the win.</summary>
    public class MinigameTests : EngineTest, IDisposable
    {
        private const ulong c_bet = 1000;
        private readonly GameServer.GameServer m_server = GameServer.GameServer.Start(0);

        /// <summary>The game booted from scene 0, as the slot machine finds it.</summary>
        public MinigameTests()
        {
            Environment.SetEnvironmentVariable("CASINO_SERVER_URL", m_server.BaseUrl);
            EngineLoop.SceneBuilder = Host.BootScene.Build;
            EngineLoop.Boot(0);
            EngineLoop.RunUntil(() => BaseCanvas<AgeRangeOverlay>.Exist() != null, 2000);
        }

        void IDisposable.Dispose()
        {
            foreach (var e in EngineLoop.Exceptions) System.IO.File.AppendAllText("/tmp/mg_probe.txt", e + "\n");
            base.Dispose();
            Environment.SetEnvironmentVariable("CASINO_SERVER_URL", null);
            m_server.Dispose();
        }

        /// <summary>Opens level p_level's minigame as the controller type T with p_bonusCount bonus
        /// symbols, taps the first tappable item until the game closes, and answers the taps made.</summary>
        private static int Play<T>(int p_level, int p_bonusCount, out MonoBehaviour p_game) where T : MonoBehaviour
        {
            UnityEngine.Random.InitState(7);
            Type controller = typeof(T);
            Type single = controller;
            while (single.BaseType.Name != "MonoBehaviour") single = single.BaseType;
            single.GetField("s_level").SetValue(null, p_level);
            p_game = (MonoBehaviour)single.GetProperty("Instance").GetValue(null);
            controller.GetMethod("Open", new[] { typeof(int), typeof(ulong) }).Invoke(p_game, new object[] { p_bonusCount, c_bet });
            EngineLoop.Frames(2);
            MonoBehaviour game = p_game;
            IList items = (IList)FieldOf(game, f => typeof(IList).IsAssignableFrom(f.FieldType) && f.FieldType.GetGenericArguments().FirstOrDefault()?.Name.EndsWith("Item") == true);
            MethodInfo tap = controller.GetMethods().First(m => (m.Name == "OnItemSelected" || m.Name == "OnObjectSelected") && m.GetParameters().Length == 1);
            int taps = 0;
            for (int step = 0; step < 200 && game != null; step++)
            {
                Component item = items.Cast<Component>().FirstOrDefault(i => i.GetComponentsInChildren<Button>().Any(b => b.interactable));
                if (item == null)
                {
                    EngineLoop.Frames(30);
                    continue;
                }
                tap.Invoke(game, new object[] { item });
                taps++;
                EngineLoop.Frames(20);
            }
            EngineLoop.Frames(300);
            return taps;
        }

        private static object FieldOf(object p_target, Func<FieldInfo, bool> p_match)
        {
            for (Type t = p_target.GetType(); t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (p_match(f)) return f.GetValue(p_target);
            return null;
        }

        private static object Value(object p_target, string p_field)
        {
            return FieldOf(p_target, f => f.Name == p_field);
        }

        [Theory]
        [InlineData(1)] [InlineData(2)] [InlineData(3)] [InlineData(4)] [InlineData(5)] [InlineData(6)]
        [InlineData(7)] [InlineData(8)] [InlineData(9)] [InlineData(10)] [InlineData(11)] [InlineData(12)]
        [InlineData(13)] [InlineData(14)] [InlineData(15)] [InlineData(16)] [InlineData(17)] [InlineData(18)]
        public void Probe(int p_level)
        {
            GameObject prefab = Resources.Load<GameObject>("Prefabs/Minigame/level" + p_level + "_minigame");
            MonoBehaviour c = prefab.GetComponents<MonoBehaviour>().First(b => b.GetType().Name.EndsWith("Controller"));
            ulong before = MonoManager<PlayerDataManager>.Instance.Coins;
            MethodInfo play = typeof(MinigameTests).GetMethod("Play", BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(c.GetType());
            object[] args = { p_level, 3, null };
            int taps = (int)play.Invoke(null, args);
            ulong after = MonoManager<PlayerDataManager>.Instance.Coins;
            System.IO.File.AppendAllText("/tmp/mg_probe.txt", "level " + p_level + " " + c.GetType().Name + " taps " + taps + " won " + (after - before) + "\n");
            Assert.True(args[2] as MonoBehaviour == null);
            Assert.True(after > before);
        }
    }
}
