using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

/// <summary>
/// Art of the classic slots theme being played: the symbol sprites and the machine's background,
/// container, title and payline, loaded from the chapter's asset bundle. One theme is held at a
/// time.
/// </summary>
public class ClassicSpriteStorage : MonoManager<ClassicSpriteStorage>
{
    public Dictionary<ClassicSlotSymbol, Sprite> m_classicThemeCell = new Dictionary<ClassicSlotSymbol, Sprite>();

    public Sprite m_classicSlotsBG;
    public Sprite m_classicSlotsContainer;
    public Sprite m_classicSlotsTitle;
    public Sprite m_classicPayline;

    private const string SERVER_PATH = "https://bundles.example/classic-1/";
    private const int ASSET_VERSION = 1;

    private string ChapterUrl(int p_chapter)
    {
        return SERVER_PATH + RuntimePlatform.Android.ToString() + "/chapter" + p_chapter;
    }

    public bool IsCached(int p_chapter)
    {
        return Caching.IsVersionCached(ChapterUrl(p_chapter), ASSET_VERSION);
    }

    #region Download
    /// <summary>
    /// Downloads the chapter's bundle into the cache, showing the progress on its theme button.
    /// The art itself is loaded later by AssignIfCached.
    /// </summary>
    public void DownloadLevel(int p_lineCount, int p_chapter)
    {
        StartCoroutine(DownloadBundle(p_chapter));
    }

    /// <summary>
    /// Chapters are numbered from 1 and the theme buttons from 0, so chapter 1 is button 0.
    /// </summary>
    private IEnumerator DownloadBundle(int p_chapter)
    {
        ClassicThemeButton themeButton = BaseCanvas<ClassicThemeOverlay>.Instance.ThemeButtons[p_chapter - 1];

        if (!Tools.CheckForInternet())
        {
            BaseCanvas<PromptOverlay>.Instance.Open("Network Error", "No Internet Connection");
            yield break;
        }

        themeButton.SetDLLock(true);
        themeButton.SetInteractable(false);

        WWW www = WWW.LoadFromCacheOrDownload(ChapterUrl(p_chapter), ASSET_VERSION);
        while (!www.isDone)
        {
            if (BaseCanvas<ClassicThemeOverlay>.Exist())
            {
                BaseCanvas<ClassicThemeOverlay>.Instance.m_DLProgressBar[p_chapter - 1].fillAmount = www.progress;
                themeButton.ProgressBar = www.progress;
            }
            yield return null;
        }
        yield return www;

        if (BaseCanvas<ClassicThemeOverlay>.Exist())
        {
            if (string.IsNullOrEmpty(www.error))
            {
                themeButton.SetDLLock(false);
                themeButton.CheckIfCached();
                MonoManager<AudioManager>.Instance.PlaySound("completeDownload");
            }
            else
            {
                BaseCanvas<PromptOverlay>.Instance.Open("Network Error", "Could not connect to host, please check your network settings");
            }
            themeButton.SetInteractable(true);
        }

        // Only the cache is filled here; nothing loaded from the bundle is kept.
        www.assetBundle.Unload(true);
        www.Dispose();
    }
    #endregion

    #region Theme art
    /// <summary>
    /// Loads the art of the chapter (for a machine of p_lineCount lines) when its bundle is in
    /// the cache, replacing the theme held before.
    /// </summary>
    public void AssignIfCached(int p_lineCount, int p_chapter)
    {
        if (IsCached(p_chapter))
        {
            StartCoroutine(LoadTheme(p_lineCount, p_chapter));
        }
    }

    /// <summary>
    /// Sprite names are the chapter prefix and the lowercased name, e.g. "chapter2_seven" or
    /// "chapter2_container_3" for a three-line machine.
    /// </summary>
    private IEnumerator LoadTheme(int p_lineCount, int p_chapter)
    {
        WWW www = WWW.LoadFromCacheOrDownload(ChapterUrl(p_chapter), ASSET_VERSION);
        yield return www;

        AssetBundle bundle = www.assetBundle;
        www.Dispose();

        string prefix = "chapter" + p_chapter;
        SpriteAtlas atlas = bundle.LoadAsset<SpriteAtlas>("Assets/Sprites/Classic/" + prefix + "/" + prefix + "_atlas.spriteatlas");

        m_classicThemeCell.Clear();
        foreach (ClassicSlotSymbol symbol in Enum.GetValues(typeof(ClassicSlotSymbol)))
        {
            if (symbol != ClassicSlotSymbol.Blank)
            {
                m_classicThemeCell[symbol] = atlas.GetSprite(prefix + "_" + symbol.ToString().ToLower());
            }
        }

        m_classicSlotsBG = atlas.GetSprite(prefix + "_background");
        m_classicSlotsContainer = atlas.GetSprite(prefix + "_container_" + p_lineCount);
        m_classicSlotsTitle = atlas.GetSprite(prefix + "_title");
        m_classicPayline = atlas.GetSprite(prefix + "_payline");

        // Unload(false) frees the bundle file and keeps the sprites taken from it.
        bundle.Unload(false);
    }
    #endregion
}
