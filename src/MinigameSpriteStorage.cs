using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the minigame prefabs of the slot machine being played, by theme level, and builds a
/// minigame from them. The prefabs are dropped when the player leaves the slot machine.
/// </summary>
public class MinigameSpriteStorage : MonoManager<MinigameSpriteStorage>
{
    /// <summary>
    /// Minigame prefabs loaded so far, by theme level.
    /// </summary>
    public Dictionary<int, GameObject> m_minigameGameObjects = new Dictionary<int, GameObject>();

    private const string MINIGAME_PATH = "Prefabs/Minigame/level";

    /// <summary>
    /// Instantiates the minigame of theme level p_level (its prefab loaded the first time) under
    /// the game's root.
    /// </summary>
    public GameObject CreateMinigame(int p_level)
    {
        GameObject prefab;
        if (!m_minigameGameObjects.TryGetValue(p_level, out prefab) || prefab == null)
        {
            prefab = Resources.Load<GameObject>(MINIGAME_PATH + p_level + "_minigame");
            m_minigameGameObjects[p_level] = prefab;
        }

        GameObject minigame = Instantiate(prefab, GameLoader.Instance.transform, false);
        minigame.name = prefab.name;
        return minigame;
    }
}
