// Stand-in for the Unity engine's SceneManager and Scene: loading a scene goes through EngineLoop,
// which empties the world (but for DontDestroyOnLoad objects) and has the host build the scene.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded { get; internal set; }
        public bool IsValid() { return buildIndex >= 0; }
        public static bool operator ==(Scene a, Scene b) { return a.buildIndex == b.buildIndex && a.name == b.name; }
        public static bool operator !=(Scene a, Scene b) { return !(a == b); }
        public override bool Equals(object p_other) { return p_other is Scene other && this == other; }
        public override int GetHashCode() { return buildIndex; }
    }

    public static class SceneManager
    {
        public static void LoadScene(int p_buildIndex) { EngineLoop.LoadScene(p_buildIndex); }

        public static Scene GetActiveScene()
        {
            return new Scene { name = "Scene" + EngineLoop.ActiveSceneIndex, buildIndex = EngineLoop.ActiveSceneIndex, isLoaded = true };
        }

        public static Scene GetSceneByName(string p_name)
        {
            Scene active = GetActiveScene();
            return p_name == active.name ? active : new Scene { name = p_name, buildIndex = -1 };
        }
    }
}
