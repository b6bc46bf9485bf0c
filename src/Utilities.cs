using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Device set-up and the encodings used to sign the saved player data.
/// </summary>
public static class Utilities
{
    private const int PREFERRED_FRAME_RATE = 60;
    private const int PREFERRED_HEIGHT = 1080;

    /// <summary>
    /// Runs the game at 60 frames a second and, on a screen taller than 1080 pixels, renders at
    /// 1080 pixels high with the screen's aspect ratio.
    /// </summary>
    public static void SetPreferredQuality()
    {
        Application.targetFrameRate = PREFERRED_FRAME_RATE;
        if (Screen.height > PREFERRED_HEIGHT)
        {
            int l_width = Mathf.RoundToInt(Screen.width * (float)PREFERRED_HEIGHT / Screen.height);
            Screen.SetResolution(l_width, PREFERRED_HEIGHT, Screen.fullScreen);
        }
    }

    /// <summary>
    /// The UTF-8 bytes of the text in Base64.
    /// </summary>
    public static string Base64Encode(string p_text)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(p_text));
    }

    /// <summary>
    /// The SHA-256 hash of the text's UTF-8 bytes as lowercase hex.
    /// </summary>
    public static string Sha256(string p_text)
    {
        using (SHA256 l_sha = SHA256.Create())
        {
            byte[] l_hash = l_sha.ComputeHash(Encoding.UTF8.GetBytes(p_text));
            StringBuilder l_hex = new StringBuilder(l_hash.Length * 2);
            foreach (byte l_byte in l_hash)
            {
                l_hex.Append(l_byte.ToString("x2"));
            }
            return l_hex.ToString();
        }
    }
}
