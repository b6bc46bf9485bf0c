/*
 * Holds the sprites and accent color of the active visual theme. UpdateGameThemes loads one sprite
 * atlas for a theme name from Resources, fills each public sprite field from it by a
 * theme-prefixed sprite name and picks the matching color from alphaColors. Other code reads these
 * fields after that call.
 */
using UnityEngine;
using UnityEngine.U2D;

public class GameThemeManager : MonoManager<GameThemeManager>
{
    /// <summary>
    /// Pairs a theme name, set in the inspector, with its accent color; the pair is found by exact
    /// string match.
    /// </summary>
    [System.Serializable]
    public struct AlphaThemeColor
    {
        public string theme;
        public Color color;
    }

    public Sprite loadingBG;
    public Sprite loadingZoe;
    public Sprite progressContainer;
    public Sprite progressContainerDesign;
    public Sprite progressFill;
    public Sprite progressFillDesign;
    public Sprite progressStripe;
    public Sprite mainLobbyBG;
    public Sprite tallButtonDesign;
    public Sprite shortButtonDesign;
    public Sprite headerBG;
    public Sprite footerBG;
    public Sprite headerDesign;
    public Sprite footerDesign;
    public Sprite claim50k;
    public Sprite claimTimer;
    public Sprite speedUp;
    public Sprite glowHost;
    public Sprite ipadButton;
    public Sprite designHomeButton;

    public Sprite slotsIconButton;

    public AlphaThemeColor[] alphaColors;
    public Color currentAlphaColor;

    public Sprite socialDesign;
    public Sprite newsBorder;

    public Sprite shopDesignTop;
    public Sprite shopDesignBottom;

    public Sprite collectionsDesign;

    /// <summary>
    /// Atlas from the latest UpdateGameThemes call; it is null after a lookup that found nothing.
    /// </summary>
    private SpriteAtlas themeAtlas;

    /// <summary>
    /// Returns false when no atlas exists at GameThemes/&lt;theme&gt;_theme_atlas, and leaves every
    /// sprite and the color unchanged; otherwise it returns true. Sprite names are the theme plus a
    /// fixed suffix, so theme "gold" reads "gold_loading_bg" into loadingBG. SpriteAtlas.GetSprite
    /// returns null for a missing name, which leaves that field null.
    /// </summary>
    public bool UpdateGameThemes(string p_theme)
    {

        Debug.Log("<color=green> [REMOTE SETTINGS] Updating Game Themes to " + p_theme + "</color>");

        Debug.Log("<color=yellow> [RESOURCES] LOAD ATLAS </color>");
        themeAtlas = Resources.Load("GameThemes/" + p_theme + "_theme_atlas") as SpriteAtlas;

        if (!themeAtlas)
            return false;
        Debug.Log("<color=yellow> [RESOURCES] Atlas sprite count: " + themeAtlas.spriteCount + " </color>");
        // Loading & Progress Stuff

        loadingBG = themeAtlas.GetSprite(p_theme + "_loading_bg");
        loadingZoe = themeAtlas.GetSprite(p_theme + "_loading_zoe");
        progressContainer = themeAtlas.GetSprite(p_theme + "_casino_loading_minigame_container");
        progressContainerDesign = themeAtlas.GetSprite(p_theme + "_casino_loading_minigame_container_design");
        progressFill = themeAtlas.GetSprite(p_theme + "_mainlobby_header_exp_bar_base");
        progressFillDesign = themeAtlas.GetSprite(p_theme + "_mainlobby_header_exp_bar_design");
        progressStripe = themeAtlas.GetSprite(p_theme + "_mainlobby_header_exp_bar_stripes");
        mainLobbyBG = themeAtlas.GetSprite(p_theme + "_casino_lobby_bg");

        // Design Elements
        tallButtonDesign = themeAtlas.GetSprite(p_theme + "_gamemode_tall");
        shortButtonDesign = themeAtlas.GetSprite(p_theme + "_gamemode_short");
        headerBG = themeAtlas.GetSprite(p_theme + "_header_bg");
        footerBG = themeAtlas.GetSprite(p_theme + "_footer_bg");
        headerDesign = themeAtlas.GetSprite(p_theme + "_header_design");
        footerDesign = themeAtlas.GetSprite(p_theme + "_footer_design");
        claim50k = themeAtlas.GetSprite(p_theme + "_claim50k");
        claimTimer = themeAtlas.GetSprite(p_theme + "_claim_timer");
        speedUp = themeAtlas.GetSprite(p_theme + "_speedup");
        glowHost = themeAtlas.GetSprite(p_theme + "_host_glow");
        ipadButton = themeAtlas.GetSprite(p_theme + "_ipad_design");
        designHomeButton = themeAtlas.GetSprite(p_theme + "_mainlobby_designhome");

        slotsIconButton = themeAtlas.GetSprite(p_theme + "_slots_icon");

        // The loop does not stop at the first match, so the last entry with this theme name wins.
        // With no match, the previous color stays.
        for(int i = 0; i < alphaColors.Length;i++)
        {
            if (p_theme.Equals(alphaColors[i].theme))
            {
                currentAlphaColor = alphaColors[i].color;
            }
        }

        socialDesign = themeAtlas.GetSprite(p_theme + "_social");
        newsBorder = themeAtlas.GetSprite(p_theme + "_news_border");

        shopDesignTop = themeAtlas.GetSprite(p_theme + "_shop_top");
        shopDesignBottom = themeAtlas.GetSprite(p_theme + "_shop_bottom");

        collectionsDesign = themeAtlas.GetSprite(p_theme + "_collections_design");
        return true;
    }
}
