using UnityEngine;

/// <summary>
/// The game's log calls, handed on to the engine log.
/// </summary>
public static class DUtil
{
    public static void Log(string p_message)
    {
        Debug.Log(p_message);
    }

    public static void LogError(string p_message)
    {
        Debug.LogError(p_message);
    }
}
