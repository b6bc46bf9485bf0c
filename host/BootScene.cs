using UnityEngine;

namespace Host
{
    /// <summary>What the boot scene (scene 0) holds: the main camera, the scene-only managers the
    /// code never creates itself, and the GameLoader that starts everything else.</summary>
    public static class BootScene
    {
        public static void Build(int p_index)
        {
            var camera = new GameObject("Main Camera") { tag = "MainCamera" };
            camera.AddComponent<Camera>();
            new GameObject("RemoteSettingsManager").AddComponent<RemoteSettingsManager>();
            new GameObject("EnhanceManager").AddComponent<EnhanceManager>();
            new GameObject("CasinoGPGManager").AddComponent<CasinoGPGManager>();
            new GameObject("AppsflyerStartUp").AddComponent<AppsflyerStartUp>();
            new GameObject("GameLoader").AddComponent<GameLoader>();
        }
    }
}
