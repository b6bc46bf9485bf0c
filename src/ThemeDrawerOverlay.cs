/*
 * Slides a theme drawer panel between two anchor transforms and keeps three optional overlays
 * (classic themes, favorites, themes) in step with it, flipping an arrow to show the state. The
 * drawer's toggles switch between video slots, classic slots and favorites: each click handler
 * ignores the request when that mode is already active or its toggle is off, closes every existing
 * overlay, then runs a coroutine. Each coroutine starts the loading overlay, waits 0.2 seconds,
 * then sets the Profile game mode, opens the matching overlay and refreshes TopBarHUD. m_toggle is
 * indexed up to 3, so it needs at least four entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ThemeDrawerOverlay : MonoBehaviour
{
    [SerializeField] private Transform m_openPosition = null;
    [SerializeField] private Transform m_closePosition = null;
    [SerializeField] private GameObject m_panel = null;
    [SerializeField] private Toggle[] m_toggle = null;
    [SerializeField] private ToggleGroup m_toggleGroup = null;
    [SerializeField] private Image drawerArrow = null;

    /// <summary>
    /// Public so other code can read it; RotateArrow and OnClickThemeDrawer branch on it.
    /// </summary>
    public bool m_isOpen;

    public void OpenPanel()
    {
        m_isOpen = true;
        // Stopping any running tween first keeps an earlier close movement from competing with the
        // open movement; CancelInvoke drops invokes queued on this component.
        iTween.Stop(m_panel);
        CancelInvoke();
        iTween.MoveTo(m_panel, iTween.Hash("position", m_openPosition.position, "time", 0.6f));
        // Each overlay is told only when Exist reports an instance, so the drawer works with any
        // subset of them loaded.
        if (ClassicThemeOverlay.Exist() != null)
        {
            ClassicThemeOverlay.Instance.OpenPanel();
        }
        if (FavoriteOverlay.Exist() != null)
        {
            FavoriteOverlay.Instance.OpenPanel();
        }
        if (ThemesOverlay.Exist() != null)
        {
            ThemesOverlay.Instance.OpenPanel();
        }
        RotateArrow();
    }

    public void ClosePanel()
    {
        m_isOpen = false;
        CancelInvoke();
        iTween.MoveTo(m_panel, iTween.Hash("position", m_closePosition.position, "time", 0.6f));
        if (ClassicThemeOverlay.Exist() != null)
        {
            ClassicThemeOverlay.Instance.ClosePanel();
        }
        if (FavoriteOverlay.Exist() != null)
        {
            FavoriteOverlay.Instance.ClosePanel();
        }
        if (ThemesOverlay.Exist() != null)
        {
            ThemesOverlay.Instance.ClosePanel();
        }
        RotateArrow();
    }

    public void RotateArrow()
    {
        if (m_isOpen)
        {
            // A 180 degree turn about Y mirrors the arrow while the drawer is open.
            drawerArrow.transform.rotation = Quaternion.Euler(0, 180, 0);
        }
        else
        {
            drawerArrow.transform.rotation = Quaternion.Euler(0, 0, 0);
        }
    }

    public void OnClickThemeDrawer()
    {
        if (m_isOpen)
        {
            ClosePanel();
        }
        else
        {
            OpenPanel();
        }
    }

    public void InitOnClick()
    {
        // Closes every overlay that exists before a mode switch opens its own.
        if (ClassicThemeOverlay.Exist() != null)
        {
            ClassicThemeOverlay.Instance.Close();
        }

        if (FavoriteOverlay.Exist() != null)
        {
            FavoriteOverlay.Instance.Close();
        }

        if (ThemesOverlay.Exist() != null)
        {
            ThemesOverlay.Instance.Close();
        }
    }

    public void OnClickHotButton(int p_currentPanel)
    {
    }

    public void OnClickVideoSlotsButton()
    {
        // Leaving early when video slots is already the mode avoids reloading the same list; the
        // isOn test lets only a turned-on toggle 1 proceed.
        if (Profile.GetGameMode() == GameMode.SlotsMenu || !m_toggle[1].isOn)
        {
            return;
        }

        AudioManager.Instance.PlaySound("tapbt", false, 0f);

        InitOnClick();

        StartCoroutine(VideoSlotsCoroutine());
    }

    public void OnClickClassicSlotsButton()
    {
        if (Profile.GetGameMode() == GameMode.ClassicSlotMenu || !m_toggle[2].isOn)
        {
            return;
        }

        AudioManager.Instance.PlaySound("tapbt", false, 0f);

        InitOnClick();

        StartCoroutine(ClassicSlotsCoroutine());
    }

    public void OnClickFavoritesButton()
    {
        if (Profile.GetGameMode() == GameMode.Favorites || !m_toggle[3].isOn)
        {
            return;
        }

        AudioManager.Instance.PlaySound("tapbt", false, 0f);

        InitOnClick();

        StartCoroutine(FavoritesCoroutine());
    }

    public void OnClickDrawerSlots()
    {
        // allowSwitchOff is raised so the group lets all toggles go off, then toggle 1 alone is
        // turned on before the group is made strict again.
        m_toggleGroup.allowSwitchOff = true;
        for (int i = 0; i < 3; i++)
        {
            m_toggle[i].isOn = false;
        }
        m_toggle[1].isOn = true;

        m_toggleGroup.allowSwitchOff = false;
    }

    public void OnClickOpenFavorites()
    {
        m_toggleGroup.allowSwitchOff = true;
        for (int i = 0; i < 3; i++)
        {
            m_toggle[i].isOn = false;
        }
        m_toggle[3].isOn = true;

        m_toggleGroup.allowSwitchOff = false;
    }

    public void SetInteractbleToggle(bool p_bool)
    {
        // Only toggles 1 to 3 change; toggle 0 keeps its state.
        for (int i = 1; i < 4; i++)
        {
            m_toggle[i].interactable = p_bool;
        }
    }

    private IEnumerator VideoSlotsCoroutine()
    {
        // The loading overlay starts first and the mode change follows 0.2 seconds behind it.
        LoadingOverlay.Instance.Play(false, GameMode.SlotsMenu);

        yield return new WaitForSeconds(0.2f);

        Profile.SetGameMode(GameMode.SlotsMenu);
        TopBarHUD.Instance.UpdateMode();

        // ThemesOverlay is created under this object's parent when none exists yet.
        if (ThemesOverlay.Instance == null)
        {
            ThemesOverlay.Create(transform.parent);
        }

        ThemesOverlay.Instance.Open();
    }

    private IEnumerator ClassicSlotsCoroutine()
    {
        LoadingOverlay.Instance.Play(false, GameMode.ClassicSlotMenu);

        yield return new WaitForSeconds(0.2f);

        Profile.SetGameMode(GameMode.ClassicSlotMenu);
        ClassicThemeOverlay.Instance.Open();
        TopBarHUD.Instance.UpdateMode();
        TopBarHUD.Instance.HideFooter(false);
    }

    private IEnumerator FavoritesCoroutine()
    {
        LoadingOverlay.Instance.Play(false, GameMode.Favorites);

        yield return new WaitForSeconds(0.2f);

        // Favorites opens its overlay before setting the mode, and also re-enables the TopBarHUD
        // buttons.
        if (FavoriteOverlay.Instance == null)
        {
            FavoriteOverlay.Create(transform.parent);
        }
        FavoriteOverlay.Instance.Open();

        Profile.SetGameMode(GameMode.Favorites);
        TopBarHUD.Instance.UpdateMode();
        TopBarHUD.Instance.EnableButtons(true);
    }

    public void NewsRedirectToClassicSlots()
    {
        AudioManager.Instance.PlaySound("tapbt", false, 0f);

        InitOnClick();

        // Selects toggle 2 the same way OnClickDrawerSlots selects toggle 1, without the mode
        // check of OnClickClassicSlotsButton.
        m_toggleGroup.allowSwitchOff = true;
        for (int i = 0; i < 3; i++)
        {
            m_toggle[i].isOn = false;
        }
        m_toggle[2].isOn = true;

        m_toggleGroup.allowSwitchOff = false;

        StartCoroutine(ClassicSlotsCoroutine());
    }
}
