using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Extension methods the game calls on .NET and engine types.
/// </summary>
public static class Extensions
{
    #region string
    /// <summary>
    /// True when the text starts with any of p_prefixes.
    /// </summary>
    public static bool StartsWithAny(this string p_text, List<string> p_prefixes)
    {
        foreach (string l_prefix in p_prefixes)
        {
            if (p_text.StartsWith(l_prefix, System.StringComparison.Ordinal))
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    #region Numbers
    /// <summary>
    /// The amount shortened with K, M, B or T and up to two decimals ("1.5K", "12.34M"); below a
    /// thousand as it is.
    /// </summary>
    public static string ConvertToSymbol(this long p_value)
    {
        if (p_value < 0)
        {
            return "-" + Tools.Abbreviate((ulong)(-(p_value + 1)) + 1UL);
        }
        return Tools.Abbreviate((ulong)p_value);
    }

    /// <summary>
    /// The chip amount as Tools.ConvertChips writes it.
    /// </summary>
    public static string ConvertChips(this ulong p_chips)
    {
        return Tools.ConvertChips(p_chips);
    }
    #endregion

    #region Transform
    /// <summary>
    /// Destroys every child of the transform (at the end of the frame, as Destroy does).
    /// </summary>
    public static void DestroyChildren(this Transform p_transform)
    {
        foreach (Transform l_child in p_transform)
        {
            Object.Destroy(l_child.gameObject);
        }
    }
    #endregion
}
