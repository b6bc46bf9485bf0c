/*
 * Sets up one bet-category card for a slot machine theme. Init fills the min and max bet labels,
 * the icon and the diamond price. It then dims the card and shows the level requirement when the
 * player neither meets the level nor has unlocked the machine with diamonds. In the tournament
 * lobby it swaps the normal widgets for the tournament group. OnTap passes the stored category to
 * MachineSelectionOverlay, and fillDownload drives the download progress bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class CategoryButton : MonoBehaviour
{
    [SerializeField]
    private Image m_machine;

    [SerializeField]
    private Image m_icon;

    [SerializeField]
    private GameObject m_diamondObj;

    [SerializeField]
    private Text m_diamondText;

    [SerializeField]
    private GameObject m_levelObj;

    [SerializeField]
    private Text m_levelText;

    [SerializeField]
    private Text m_minValue;

    [SerializeField]
    private Text m_maxValue;

    [SerializeField]
    private GameObject m_unlockAnimation;
    public Image m_DLLock;
    public Image m_DLProgressBar;
    public Text m_progressText;

    /// <summary>
    /// Category from the last Init call; OnTap reports it, so Init has to run before the card can
    /// be tapped.
    /// </summary>
    private int category;
    [SerializeField] private GameObject[] objectToDisable;
    [SerializeField] private GameObject tournamentObjects;
    public Text m_activePlayerText; 
    public Text m_potValue;
    public ulong prizePool = 0;
    public int activePlayers = 0;
    public void Init(int p_theme, int p_category)
    {
        // Only category 0 picks its bet column from the theme, so theme 23 gives column 2; every
        // other category reads column 0.
        int l_subTheme = 0;
        if(p_category == 0)
        {
            l_subTheme = p_theme / 10;
        }

        category = p_category;
        ulong l_min = SlotsConstants.SLOTS_BET_VALUES[p_category, l_subTheme];
        m_minValue.text = l_min.ToString("N0");

        // The max always comes from the last column of the category's row, whatever the theme.
        ulong l_max = SlotsConstants.SLOTS_BET_VALUES[p_category, SlotsConstants.SLOTS_BET_VALUES.GetLength(1) - 1];
        m_maxValue.text = l_max.ToString("N0");

        int l_slotIndex = NonMonoManager<SlotsDataManager>.Instance.GetThemeIndex(p_theme);

        m_icon.sprite = BaseCanvas<MachineSelectionOverlay>.Instance.SlotImages[l_slotIndex];

        // Machines at slot index 20 and up cost twice as many diamonds: category 2 shows 60 at
        // index 25 and 30 at index 5.
        if(l_slotIndex >= 20)
        {
            m_diamondText.text = (20 * (p_category + 1)).ToString();
        }
        else
        {
            m_diamondText.text = (10 * (p_category + 1)).ToString();
        }

        // The card counts as unlocked if either the level requirement is met or the machine was
        // bought with diamonds.
        if (MonoManager<PlayerDataManager>.Instance.Level >= NonMonoManager<SlotsDataManager>.Instance.GetLevelRequirement(p_theme, p_category)
        || MonoManager<PlayerDataManager>.Instance.IsMachineUnlockedByDiamonds(p_theme, p_category))
        {
            m_levelObj.SetActive(false);
            m_diamondObj.SetActive(false);

            m_machine.color = new Color(1f, 1f, 1f, 1f);
            m_icon.color = new Color(1f, 1f, 1f, 1f);
        }
        else
        {
            // Locked cards are tinted 30% grey and keep full alpha.
            m_machine.color = new Color(0.3f, 0.3f, 0.3f, 1f);
            m_icon.color = new Color(0.3f, 0.3f, 0.3f, 1f);

            m_levelObj.SetActive(true);
            m_diamondObj.SetActive(true);
            m_levelText.text = NonMonoManager<SlotsDataManager>.Instance.GetLevelRequirement(p_theme, p_category).ToString();
        }

        m_unlockAnimation.SetActive(false);

        if(Profile.GetGameMode() == GameMode.TournamentLobby)
        {
            tournamentHUD();
        }
        else
        {
            tournamentObjects.SetActive(false);
        }

        m_DLLock.gameObject.SetActive(false);
    }

    public void PlayUnlockAnimation()
    {
        m_unlockAnimation.SetActive(true);
    }

    public void OnTap()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt", false, 0.0f);

        BaseCanvas<MachineSelectionOverlay>.Instance.OnTapCategory(category);
        Debug.LogError(category);
    }

    public void ChangeInteractable(bool value)
    {
        if (value)
        {
            this.GetComponent<Button>().interactable = true;
        }
        else
        {
            this.GetComponent<Button>().interactable = false;
        }
    }
    /// <summary>
    /// Expects a value from 0 to 1, which becomes the bar's fill amount and, through "P0", a
    /// whole-number percentage, so 0.456 shows as about 46 percent.
    /// </summary>
    public void fillDownload(float value)
    {
        m_DLProgressBar.fillAmount = value;
        m_progressText.text = value.ToString("P0");

    }
    /// <summary>
    /// Init calls this in tournament lobby mode; it hides every object in objectToDisable and shows
    /// the tournament group.
    /// </summary>
    public void tournamentHUD()
    {
        for (int i = 0; i < objectToDisable.Length; i++)
        {
            objectToDisable[i].gameObject.SetActive(false);
        }

        tournamentObjects.SetActive(true);
    }
}
