using System.Globalization;
using UnityEngine;

/// <summary>
/// Small helpers shared by every screen: the internet check, chip amounts as text, touch input
/// and loading a canvas prefab.
/// </summary>
public static class Tools
{
    #region Network
    /// <summary>
    /// True when the device has any network connection.
    /// </summary>
    public static bool CheckForInternet()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }
    #endregion

    #region Number formats
    private static readonly string[] s_suffixes = { "K", "M", "B", "T" };

    /// <summary>
    /// A chip amount as it fits on a label: below a million with thousands separators
    /// ("250,000"), from a million on shortened with M, B or T and up to two decimals, cut rather
    /// than rounded ("1.25M", "500M").
    /// </summary>
    public static string ConvertChips(ulong p_chips)
    {
        if (p_chips < 1000000UL)
        {
            return p_chips.ToString("N0", CultureInfo.InvariantCulture);
        }
        return Abbreviate(p_chips);
    }

    /// <summary>
    /// An amount spelled in millions or billions ("1.5 MILLION", "2 BILLION"); below a million with
    /// thousands separators.
    /// </summary>
    public static string NumberFormatMillions(ulong p_value)
    {
        if (p_value < 1000000UL)
        {
            return p_value.ToString("N0", CultureInfo.InvariantCulture);
        }
        if (p_value < 1000000000UL)
        {
            return TwoDecimals(p_value, 1000000UL) + " MILLION";
        }
        return TwoDecimals(p_value, 1000000000UL) + " BILLION";
    }

    /// <summary>
    /// The amount shortened with K, M, B or T and up to two decimals, cut rather than rounded
    /// ("1.5K", "12.34M"); below a thousand as it is.
    /// </summary>
    internal static string Abbreviate(ulong p_value)
    {
        if (p_value < 1000UL)
        {
            return p_value.ToString();
        }

        ulong l_unit = 1000UL;
        int l_index = 0;
        while (l_index < s_suffixes.Length - 1 && p_value / l_unit >= 1000UL)
        {
            l_unit *= 1000UL;
            l_index++;
        }
        return TwoDecimals(p_value, l_unit) + s_suffixes[l_index];
    }

    /// <summary>
    /// p_value / p_unit with at most two decimals, trailing zeros dropped.
    /// </summary>
    private static string TwoDecimals(ulong p_value, ulong p_unit)
    {
        ulong l_whole = p_value / p_unit;
        ulong l_hundredths = (p_value % p_unit) * 100UL / p_unit;
        if (l_hundredths == 0)
        {
            return l_whole.ToString();
        }
        if (l_hundredths % 10 == 0)
        {
            return l_whole + "." + (l_hundredths / 10);
        }
        return l_whole + "." + l_hundredths.ToString("00");
    }
    #endregion

    #region Input
    /// <summary>
    /// True while more than one finger touches the screen.
    /// </summary>
    public static bool IsMultipleTouch()
    {
        return Input.touchCount > 1;
    }
    #endregion

    #region Canvases
    /// <summary>
    /// Instantiates the prefab named p_name from Resources under p_parent and returns its T,
    /// adding T when the prefab does not carry it.
    /// </summary>
    public static T InstantiateCanvas<T>(string p_name, Transform p_parent) where T : Component
    {
        GameObject l_prefab = Resources.Load<GameObject>(p_name);
        GameObject l_canvas = Object.Instantiate(l_prefab, p_parent);
        l_canvas.name = p_name;

        T l_component = l_canvas.GetComponent<T>();
        if (l_component == null)
        {
            l_component = l_canvas.AddComponent<T>();
        }
        return l_component;
    }
    #endregion
}
