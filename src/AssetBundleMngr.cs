using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Downloads and holds the game's asset bundles. Overlays and bundled managers are instantiated
/// from the prefabs of the current bundle (the base "manager" bundle unless a downloadable game's
/// button switched to its own); sprites are read from the bundle named.
/// </summary>
public class AssetBundleMngr : MonoManager<AssetBundleMngr>
{
    private const string SERVER_PATH = "https://bundles.example/casino/";
    private const string MANAGER_BUNDLE = "manager";
    private const int ASSET_VERSION = 16;

    /// <summary>
    /// The bundle the next overlays are taken from; an AssetBundledButton sets it to its game's
    /// bundle before opening that game.
    /// </summary>
    public static string s_assetBundleName = MANAGER_BUNDLE;

    /// <summary>
    /// Bundles loaded so far, by name; a bundle can only be loaded once at a time.
    /// </summary>
    private static Dictionary<string, AssetBundle> s_bundles = new Dictionary<string, AssetBundle>();

    private static string BundleUrl(string p_bundleName)
    {
        return SERVER_PATH + RuntimePlatform.Android.ToString() + "/" + p_bundleName;
    }

    /// <summary>
    /// The bundle of that name, loaded from the cache (or downloaded) the first time it is asked
    /// for.
    /// </summary>
    private static AssetBundle LoadBundle(string p_bundleName)
    {
        AssetBundle bundle;
        if (!s_bundles.TryGetValue(p_bundleName, out bundle) || bundle == null)
        {
            WWW www = WWW.LoadFromCacheOrDownload(BundleUrl(p_bundleName), ASSET_VERSION);
            bundle = www.assetBundle;
            www.Dispose();
            s_bundles[p_bundleName] = bundle;
        }
        return bundle;
    }

    #region Assets
    /// <summary>
    /// Instantiates the prefab p_name of the current bundle under p_parent and returns its T
    /// component (added when the prefab does not carry one).
    /// </summary>
    public static T GetOverlay<T>(string p_name, Transform p_parent) where T : Component
    {
        GameObject prefab = LoadBundle(s_assetBundleName).LoadAsset<GameObject>(p_name);
        GameObject overlay = Instantiate(prefab, p_parent, false);
        overlay.name = p_name;

        T component = overlay.GetComponent<T>();
        if (component == null)
        {
            component = overlay.AddComponent<T>();
        }
        return component;
    }

    /// <summary>
    /// The sprite at p_path (its asset path) in the bundle p_bundleName.
    /// </summary>
    public static Sprite GetSprite(string p_bundleName, string p_path)
    {
        return LoadBundle(p_bundleName).LoadAsset<Sprite>(p_path);
    }
    #endregion

    #region Downloads
    public bool IsCached(string p_bundleName)
    {
        return Caching.IsVersionCached(BundleUrl(p_bundleName), ASSET_VERSION);
    }

    /// <summary>
    /// Downloads the base bundle into the cache while the loading overlay is up; used as a
    /// coroutine by the loading flow.
    /// </summary>
    public IEnumerator DownloadManager()
    {
        WWW www = WWW.LoadFromCacheOrDownload(BundleUrl(MANAGER_BUNDLE), ASSET_VERSION);
        while (!www.isDone)
        {
            BaseCanvas<ProgressLoadingOverlay>.Instance.SetProgress(www.progress, "Preparing Game Tables...");
            yield return null;
        }
        yield return www;

        s_bundles[MANAGER_BUNDLE] = www.assetBundle;
        www.Dispose();
    }

    /// <summary>
    /// Downloads a game's bundle, showing the progress on the game's button, which stays locked
    /// until the download ends.
    /// </summary>
    public void DownloadLevel(string p_bundleName, AssetBundledButton p_button)
    {
        StartCoroutine(DownloadBundle(p_bundleName, p_button));
    }

    private IEnumerator DownloadBundle(string p_bundleName, AssetBundledButton p_button)
    {
        if (!Tools.CheckForInternet())
        {
            BaseCanvas<PromptOverlay>.Instance.Open("Network Error", "No Internet Connection");
            yield break;
        }

        p_button.SetDLLock(true);
        p_button.SetInteractable(false);

        WWW www = WWW.LoadFromCacheOrDownload(BundleUrl(p_bundleName), ASSET_VERSION);
        while (!www.isDone)
        {
            p_button.ProgressBar = www.progress;
            yield return null;
        }
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            p_button.ProgressBar = 1f;
            s_bundles[p_bundleName] = www.assetBundle;
            p_button.SetDLLock(false);
            MonoManager<AudioManager>.Instance.PlaySound("completeDownload");
        }
        else
        {
            BaseCanvas<PromptOverlay>.Instance.Open("Network Error", "Could not connect to host, please check your network settings");
        }
        www.Dispose();

        p_button.SetInteractable(true);
    }
    #endregion
}
