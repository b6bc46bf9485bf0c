using System;
using System.IO;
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
}
