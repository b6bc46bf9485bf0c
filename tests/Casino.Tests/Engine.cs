using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Casino.Tests
{
    /// <summary>Each test starts from an empty world and its own data folder.</summary>
    public abstract class EngineTest : IDisposable
    {
        protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "casino-tests", Guid.NewGuid().ToString("N"));

        protected EngineTest()
        {
            Environment.SetEnvironmentVariable("CASINO_DATA_DIR", DataDir);
            EngineLoop.Log = TextWriter.Null;
            EngineLoop.SceneBuilder = null;
            EngineLoop.Reset();
        }

        /// <summary>A new object of the scene holding T, as the scene would hold it.</summary>
        protected static T Spawn<T>(string p_name = null) where T : Component
        {
            return new GameObject(p_name ?? typeof(T).Name).AddComponent<T>();
        }

        /// <summary>Sets a serialized field, as the scene's saved values would.</summary>
        protected static void Set(object p_target, string p_field, object p_value)
        {
            for (Type t = p_target.GetType(); t != null; t = t.BaseType)
            {
                var field = t.GetField(p_field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
                if (field == null) continue;
                field.SetValue(p_target, p_value);
                return;
            }
            throw new ArgumentException(p_field);
        }

        public void Dispose()
        {
            Exception[] thrown = EngineLoop.Exceptions.ToArray();
            EngineLoop.Reset();
            Environment.SetEnvironmentVariable("CASINO_DATA_DIR", null);
            if (Directory.Exists(DataDir)) Directory.Delete(DataDir, true);
            Assert.Empty(thrown);
        }
    }

    /// <summary>A test in this process from the boot scene to the lobby, as HostRun.ToLobby's lines
    /// go, against its own server stand-in: for purchases the test itself lets the store take as paid,
    /// and what the host cannot type or read.</summary>
    public abstract class LobbyTest : EngineTest, IDisposable
    {
        protected readonly GameServer.GameServer m_server = GameServer.GameServer.Start(0);

        protected LobbyTest()
        {
            Environment.SetEnvironmentVariable("CASINO_SERVER_URL", m_server.BaseUrl);
            // A start is a new process: the game's plain singletons are not yet made (an earlier test's paid booster kept its multiplier).
            foreach (Type t in typeof(GameLoader).Assembly.GetTypes().Where(t => t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(NonMonoManager<>)))
                t.BaseType.GetField("s_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            EngineLoop.SceneBuilder = Host.BootScene.Build;
            EngineLoop.Boot(0);
            Pump(600);
            UnityEngine.Object.FindObjectOfType<AgeRangeOverlay>().Close();
            Pump(360);
            // HostRun.ToLobby's lines: the tutorial's three spins on the first theme's machine, the level-up, then the lobby.
            for (int i = 0; i < 3; i++)
            {
                UnityEngine.Object.FindObjectOfType<TutorialOverlay>().OnClickNext(); Pump(60);
                UnityEngine.Object.FindObjectOfType<TutorialOverlay>().OnClickNext(); Pump(60);
                UnityEngine.Object.FindObjectOfType<SlotsHUD>().OnClickSpin(); Pump(960);
            }
            UnityEngine.Object.FindObjectOfType<LevelUpOverlay>().OnClickClose(); Pump(60);
            UnityEngine.Object.FindObjectOfType<ThemePopupOverlay>().Close(); Pump(360);
            UnityEngine.Object.FindObjectOfType<TutorialOverlay>().OnClickNext(); Pump(360);
            Assert.True(MonoManager<PlayerDataManager>.Instance.TutorialDone);
        }

        protected static void Pump(int p_frames) { EngineLoop.RunUntil(() => false, p_frames); }

        public new void Dispose()
        {
            UnityEngine.Purchasing.UnityPurchasing.PaysForTest = false;
            m_server.Dispose();
            Environment.SetEnvironmentVariable("CASINO_SERVER_URL", null);
            base.Dispose();
        }
    }
}
