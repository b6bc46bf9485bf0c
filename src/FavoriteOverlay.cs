/*
 * Runs the favorites drawer: a row of shortcut buttons for the player's favorite slot themes, kept
 * in PlayerDataManager's SlotFavorites as zero-based theme values. Open resets state and shows one
 * button per favorite; tapping a button opens that slot in ThemesOverlay, while holding it for two
 * seconds brings up a remove prompt. m_isHold, selectedButton and currentCoroutine are shared
 * between the press handlers, so the hold coroutine must be started by OpenRemovePrompt before a
 * tap or release is handled. The panel slides between two RectTransforms with iTween, and the
 * content width is resized whenever the favorites change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class FavoriteOverlay : BaseOverlay<FavoriteOverlay>
{
	[SerializeField]
	FavoriteButton[] m_buttons;

	[SerializeField]
    RectTransform m_contentHolder;

	[SerializeField]
    GameObject m_removePanel;

	[SerializeField]
    GameObject m_addPanel;

	[SerializeField]
    Text m_themeTitle;

    [SerializeField]
    RectTransform m_openPosition;

    [SerializeField]
    RectTransform m_closePosition;

    [SerializeField]
    GameObject m_panel;

    [SerializeField]
    GameObject m_alphaRight;

    [SerializeField]
    GameObject m_alphaLeft;

    [SerializeField]
    ScrollRect m_messageScrollRect;

    [SerializeField]
    RectTransform m_messageHolder;

    [SerializeField]
    float m_alphaValue;

    [SerializeField]
    float m_phoneAlphaValue;

    bool 	m_isHold;
	FavoriteButton selectedButton;
	List<int> m_favorites = new List<int>();
	Coroutine currentCoroutine;

    [SerializeField]
    Image alphaSprite;

	public GameObject AddPanel
	{
        get { return m_addPanel; }
	}

    /// <summary>
    /// Tints the fade sprite only when a remote game theme is set, meaning neither "none" nor
    /// empty.
    /// </summary>
    void Start()
    {
        if (!RemoteSettingsManager.GameTheme.Equals("none") && !RemoteSettingsManager.GameTheme.Equals(string.Empty))
        {
            alphaSprite.color = MonoManager<GameThemeManager>.Instance.currentAlphaColor;
        }
    }

    /// <summary>
    /// The panel jumps straight to the open or closed position to match the drawer state, without
    /// animating.
    /// </summary>
    public override void Open()
    {
        gameObject.SetActive(true);
        if (BaseCanvas<TopBarHUD>.Instance.GetDrawerActive())
        {
            m_panel.transform.position = m_openPosition.position;
        }
        else
        {
            m_panel.transform.position = m_closePosition.position;
        }
        if (BaseCanvas<ThemesOverlay>.Exist() != null)
            BaseCanvas<ThemesOverlay>.Instance.Close();
        
		BaseCanvas<TopBarHUD>.Instance.EnableButtons(true);
        BaseCanvas<TopBarHUD>.Instance.SetActiveDrawer(true);
        selectedButton = null;
        m_removePanel.SetActive(false);
        m_addPanel.SetActive(false);
        m_isHold = false;
        // All buttons are hidden first so that none left over from an earlier open stays visible.
        DeactivateAll();
        ActivateFavorites();
        base.Open();
        BaseCanvas<TopBarHUD>.Instance.OnClickFavoritesDrawer();

        // The phone threshold overwrites the inspector value, so it stays in place for the rest of
        // this object's life.
        if(!GameLoader.Instance.isIpad)
        {
            m_alphaValue = m_phoneAlphaValue;
        }
    }

	public override void Close()
	{
        CancelInvoke();
        BaseCanvas<TopBarHUD>.Instance.SetActiveDrawer(false);
		base.Close();
	}

	/// <summary>
	/// Any running tween on the panel is stopped first; the "oncomplete" string must match a method
	/// on this object for iTween to call it.
	/// </summary>
	public void OpenPanel()
	{
        iTween.Stop(m_panel);
        CancelInvoke();

        iTween.MoveTo(m_panel, iTween.Hash("position", m_openPosition.position,
                                           "time", 0.6f,
                                           "oncomplete", "OnCompleteOpenPanel",
                                           "oncompletetarget", gameObject));

	}

	void OnCompleteClosePanel()
	{
		m_panel.gameObject.GetComponent<RectTransform>().sizeDelta = m_closePosition.sizeDelta;
	}

	void OnCompleteOpenPanel()
	{
        m_panel.gameObject.GetComponent<RectTransform>().sizeDelta = m_openPosition.sizeDelta;
	}

    /// <summary>
    /// Shows the left fade once the content has scrolled below m_alphaValue and hides it above; an
    /// exact match leaves it as it was.
    /// </summary>
    public void OnDragScrollRect()
    {
        if (m_messageHolder.transform.localPosition.x > m_alphaValue)
        {
            m_alphaLeft.gameObject.SetActive(false);
        }

        if (m_messageHolder.transform.localPosition.x < m_alphaValue)
        {
            m_alphaLeft.gameObject.SetActive(true);
        }
    }

	public void ClosePanel()
	{
		CancelInvoke();

        iTween.MoveTo(m_panel, iTween.Hash("position", m_closePosition.position,
                                                   "time", 0.6f,
                                                   "oncomplete", "OnCompleteClosePanel",
                                                   "oncompletetarget", gameObject));
	}

	/// <summary>
	/// Width is 650 per column of two slots, with one slot added to the favorites count; for
	/// example 4 favorites gives 5 slots, ceil(2.5) = 3 columns, 1950 wide.
	/// </summary>
	void AdjustHolder()
	{
		int numUnlock = m_favorites.Count+1;
		int numRow = (int)Mathf.Ceil(numUnlock/2f);

		m_contentHolder.sizeDelta = new Vector2(650*numRow, m_contentHolder.sizeDelta.y);
	}

	/// <summary>
	/// Each favorite value is used directly as an index into m_buttons, so the button whose
	/// themeIndex is t must sit at position t-1 in the array.
	/// </summary>
	void ActivateFavorites()
	{
		m_favorites = MonoManager<PlayerDataManager>.Instance.SlotFavorites;

		for(int i=0; i<m_favorites.Count; i++)
		{
			int theme = m_favorites[i];

			m_buttons[theme].gameObject.SetActive(true);
		}

		AdjustHolder();
	}

	void PartialUpdate()
	{
		m_favorites = MonoManager<PlayerDataManager>.Instance.SlotFavorites;

		for(int i=0; i < m_buttons.Length; i++)
		{
            // Buttons store a one-based themeIndex while favorites are zero-based, hence the -1;
            // only buttons already shown are checked, so this can hide buttons but never show new
            // ones.
            if (m_buttons[i].gameObject.activeSelf && !m_favorites.Contains(m_buttons[i].themeIndex - 1))
			{
				m_buttons[i].gameObject.SetActive(false);
			}
		}

		AdjustHolder();
	}

    void DeactivateAll()
    {
        for (int i = 0; i < m_buttons.Length; i++)
        {
            m_buttons[i].gameObject.SetActive(false);
        }
    }

	/// <summary>
	/// Any pending hold timer is stopped first; if the hold already fired, the tap only ends the
	/// press and does not open the theme.
	/// </summary>
	public void OnClickFavoriteTheme(FavoriteButton p_button)
	{
		if(currentCoroutine != null)
		{
			StopCoroutine(currentCoroutine);
		}
			
		if(m_isHold)
		{
			return;
		}

		// This overlay closes before ThemesOverlay opens, because Open closes ThemesOverlay when
		// it exists.
		BaseCanvas<FavoriteOverlay>.Instance.Close(); 
		Profile.SetGameMode(GameMode.SlotsMenu);
		BaseCanvas<ThemesOverlay>.Instance.Open();
		BaseCanvas<TopBarHUD>.Instance.OnClickOpenSlots();
		BaseCanvas<ThemesOverlay>.Instance.OnTapTheme( BaseCanvas<ThemesOverlay>.Instance.ThemeButtons[p_button.themeIndex-1] ); 
		Profile.SetTheme( (Themes)(p_button.themeIndex -1) );
	}

	/// <summary>
	/// Called at press start: it picks the button and restarts the two-second hold timer, so a
	/// release before then, via StopRemovePrompt, cancels the prompt.
	/// </summary>
	public void OpenRemovePrompt(FavoriteButton p_button)
	{
		selectedButton = p_button;
        m_themeTitle.text = SlotsConstants.SLOT_NAME[selectedButton.themeIndex - 1].ToUpper();

		m_isHold = false;

		if(currentCoroutine != null)
		{
			StopCoroutine(currentCoroutine);
		}

		currentCoroutine = StartCoroutine(ShowPrompt());
	}

	public void StopRemovePrompt()
	{
		if(currentCoroutine != null)
		{
			StopCoroutine(currentCoroutine);
		}
	}

	/// <summary>
	/// After two seconds of holding, m_isHold is set so the matching release is not treated as a
	/// tap.
	/// </summary>
	IEnumerator ShowPrompt()
	{
		yield return new WaitForSeconds(2f);
		m_isHold = true;

		m_removePanel.SetActive(true);
	}

	/// <summary>
	/// With no button selected it only hides the prompt; otherwise it removes the zero-based theme
	/// from player data and hides that button with PartialUpdate.
	/// </summary>
	public void RemoveFavorite()
	{
        MonoManager<AudioManager>.Instance.PlaySound("tapbt", false, 0f);

		if(selectedButton == null)
        {
            m_removePanel.SetActive(false);
            return;
        }

        MonoManager<PlayerDataManager>.Instance.RemoveFavorites(selectedButton.themeIndex-1);
		PartialUpdate();

		m_isHold = false;

		m_removePanel.SetActive(false);
	}

	public void OnClickAdd()
	{
        MonoManager<AudioManager>.Instance.PlaySound("tapbt", false, 0f);

		Close();
		BaseBundledOverlay<MainMenuOverlay>.Instance.Open();
		BaseBundledOverlay<MainMenuOverlay>.Instance.OnClickSlots();
	}

	public void OpenAddPanel()
	{
        MonoManager<AudioManager>.Instance.PlaySound("tapbt", false, 0f);
        
        m_addPanel.SetActive(true);
	}
}
