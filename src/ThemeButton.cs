/*
 * Drives one theme tile in the theme list: it shows lock, download-lock and download indicators,
 * the required level and download progress, and exposes its line count, starting bet and chapter
 * to other code. Start asks SpriteStorage whether the chapter's sprites are cached to decide if
 * the download indicator shows. SetLock and SetDLLock record the state that Lock and DLLock
 * report, and PlayUnlockAnim clears both. Pointer down and exit hand this tile to ThemesOverlay to
 * start or stop its add prompt.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ThemeButton : MonoBehaviour, IPointerDownHandler, IPointerExitHandler
{
    [SerializeField] private Image m_lockImage = null;
    [SerializeField] private Image m_DLlockImage = null;
    [SerializeField] private int m_lineCount = 0;
    [SerializeField] private int m_startingBet = 0;
    [SerializeField] private int m_chapter = 0;
    [SerializeField] private Text m_reqLevel = null;
    [SerializeField] private Text m_requiredLevelText = null;
    [SerializeField] private GameObject m_dlImage = null;
    [SerializeField] private Text m_progressText = null;
    [SerializeField] private Image[] m_images = null;
    [SerializeField] private CanvasGroup[] m_canvasGroups = null;
    [SerializeField] private GameObject favoriteAnimation = null;

    /// <summary>
    /// Fetched in Start; PlayLockAnim and PlayUnlockAnim use it, so they need Start to have run
    /// first.
    /// </summary>
    private Animator m_animController;
    private bool m_bIsLocked;
    private bool m_bIsDLLocked;
    /// <summary>
    /// Colours SetInteractable gives each image for the disabled and enabled state.
    /// </summary>
    private Color DISABLED_COLOR = new Color(1f, 1f, 1f, 1f);
    private Color ENABLED_COLOR = new Color(1f, 1f, 1f, 1f);
    
    void Start()
    {
        m_animController = GetComponent<Animator>();

        // A chapter whose sprites are not yet cached shows the download indicator.
        if (!SpriteStorage.Instance.IsCached(m_chapter))
        {
            if (m_dlImage != null)
            {
                m_dlImage.SetActive(true);
            }
        }
        else
        {
            if (m_dlImage != null)
            {
                m_dlImage.SetActive(false);
            }
        }
    }

    public void SetActiveFavAnim()
    {
        favoriteAnimation.SetActive(true);
    }

    public void SetLock(bool p_bool)
    {
        // Without a lock image the call returns before recording, so Lock keeps its previous
        // value.
        if (!m_lockImage)
        {
            return;
        }
        m_bIsLocked = p_bool;

        if (m_bIsLocked)
        {
            m_lockImage.gameObject.SetActive(true);
        }
        else
        {
            m_lockImage.gameObject.SetActive(false);
        }
    }

    public void SetDLLock(bool p_bool)
    {
        if (!m_DLlockImage)
        {
            return;
        }

        m_bIsDLLocked = p_bool;

        // Entering the download lock swaps the download indicator for the lock image and sets the
        // animator's Downloading flag when an Animator exists.
        if (m_bIsDLLocked)
        {
            m_DLlockImage.gameObject.SetActive(true);

            if (m_dlImage != null)
            {
                m_dlImage.SetActive(false);
            }
            if(m_animController)
            {
                m_animController.SetBool("Downloading", true);
            }
        }
        else
        {
            m_DLlockImage.gameObject.SetActive(false);
        }
    }

    public void SetReqLevel(string p_text)
    {
        if (m_reqLevel)
        {
            m_reqLevel.text = p_text;
        }

        if (m_requiredLevelText)
        {
            // Passing "12" gives a two-line label: UNLOCKS, then AT LEVEL 12.
            m_requiredLevelText.text = "UNLOCKS\nAT LEVEL " + p_text;
        }
    }

    public bool Lock
    {
        get
        {
            return m_bIsLocked;
        }
    }

    public bool DLLock
    {
        get
        {
            return m_bIsDLLocked;
        }
    }

    public void PlayLockAnim()
    {
        m_animController.SetTrigger("ShowLock");
    }

    public void PlayUnlockAnim()
    {
        // Clears both locks through the setters so the lock images hide and Lock and DLLock read
        // false, provided those images are assigned.
        AudioManager.Instance.PlaySound("taplockedtheme3", false, 0f);
        m_animController.SetTrigger("Unlock");
        m_dlImage.SetActive(false);
        SetDLLock(false);
        SetLock(false);
    }

    public int LineCount
    {
        get
        {
            return m_lineCount;
        }
    }

    public int StartingBet
    {
        get
        {
            return m_startingBet;
        }
    }

    public int Chapter
    {
        get
        {
            return m_chapter;
        }
    }

    public float ProgressBar
    {
        set
        {
            // P0 formats a fraction as a whole percentage, so 0.456 shows as 46 with the culture's
            // percent sign.
            m_progressText.text = value.ToString("P0");
        }
    }

    public void SetInteractable(bool p_value)
    {
        // Needs a Button on the same GameObject; each image then gets the state's colour and each
        // canvas group its alpha.
        GetComponent<Button>().interactable = p_value;
        for (int i = 0; i < m_images.Length; i++)
        {
            if (p_value)
            {
                m_images[i].color = ENABLED_COLOR;
            }
            else
            {
                m_images[i].color = DISABLED_COLOR;
            }
        }

        for (int j = 0; j < m_canvasGroups.Length; j++)
        {
            if (p_value)
            {
                m_canvasGroups[j].alpha = 1f;
            }
            else
            {
                m_canvasGroups[j].alpha = 1f;
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Pressing hands this tile to ThemesOverlay to start its add prompt; leaving the tile
        // stops it.
        ThemesOverlay.Instance.OpenAddPrompt(this);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        ThemesOverlay.Instance.StopAddPrompt();
    }
}
