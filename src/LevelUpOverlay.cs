using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Announces a new level. While it shows, the running slot or roulette round waits. Every fifth
/// level earns a mystery gift, which is added to the pending gifts here. Closing leads on to what
/// the new level brings: the mystery gift popup on every fifth level, the special offer tutorials
/// on levels 3 and 4, or the new theme popup; the round goes on when the last of them closes.
/// Each level pays coins (the level times the prefab's coins a level) and the prefab's diamonds,
/// credited when the overlay closes.
/// </summary>
public class LevelUpOverlay : BaseOverlay<LevelUpOverlay>
{
    #region Fields
    [SerializeField] private Text m_txtLevel;
    [SerializeField] private Text m_txtCoins;
    [SerializeField] private Text m_txtDiamonds;
    [SerializeField] private ulong m_coinsPerLevel;
    [SerializeField] private int m_diamonds;

    private int m_level;

    /// <summary>
    /// Set from Close until the fade-out ends, so a second close (the back key during the fade)
    /// does not lead on twice.
    /// </summary>
    private bool m_isClosing;
    #endregion

    #region Public methods
    public override void Open()
    {
        m_isClosing = false;
        m_level = MonoManager<PlayerDataManager>.Instance.Level;
        m_txtLevel.text = m_level.ToString();
        m_txtCoins.text = Tools.ConvertChips(m_coinsPerLevel * (ulong)m_level);
        m_txtDiamonds.text = m_diamonds.ToString();
        if (gameObject.activeInHierarchy)
        {
            // A new level while the last one fades out keeps the overlay up.
            FadeIn();
        }
        else
        {
            base.Open();
        }
        PauseGame();

        if (m_level % 5 == 0)
        {
            // The setter saves the list, so it is assigned back after the add.
            var gifts = MonoManager<PlayerDataManager>.Instance.MysteryGifts;
            gifts.Add(m_level);
            MonoManager<PlayerDataManager>.Instance.MysteryGifts = gifts;
            BaseCanvas<TopBarHUD>.Instance.UpdateGiftLevel();
        }
    }

    public override void Close()
    {
        if (!gameObject.activeInHierarchy || m_isClosing)
        {
            return;
        }
        m_isClosing = true;
        base.Close();

        ulong coins = m_coinsPerLevel * (ulong)m_level;
        MonoManager<PlayerDataManager>.Instance.AddPlayerCoins(coins, "Level Up");
        MonoManager<PlayerDataManager>.Instance.AddPlayerDiamonds(m_diamonds);
        MonoManager<DeltaDNAManager>.Instance.LevelUp(coins, m_level);

        // Each of these overlays lets the round go on when it closes.
        if (m_level % 5 == 0)
        {
            BaseBundledOverlay<MysteryGiftUnlockPopupOverlay>.Instance.Open(true);
        }
        else if (m_level == 3 || m_level == 4)
        {
            BaseCanvas<SpecialOfferOverlay>.Instance.OpenTutorial(m_level - 3);
        }
        else if (Profile.GetOnTournament() == 0)
        {
            // Closes again at once when the level brings no new theme.
            BaseBundledOverlay<ThemePopupOverlay>.Instance.Open();
        }
        else
        {
            ResumeGame();
        }
    }

    public void OnClickClose()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        Close();
    }
    #endregion

    #region Private methods
    private void PauseGame()
    {
        switch (Profile.GetGameMode())
        {
            case GameMode.Slots:
                MonoManager<SlotsGameController>.Instance.IsInBonusOverlay = true;
                break;
            case GameMode.ClassicSlot:
                MonoManager<ClassicSlotsGameController>.Instance.IsInLevelUp = true;
                break;
            case GameMode.Roulette:
                BaseBundledOverlay<RouletteHUD>.Instance.PauseTween();
                break;
        }
    }

    /// <summary>
    /// Lets the round that waited on this popup (or on the offer that follows it) go on.
    /// </summary>
    public static void ResumeGame()
    {
        switch (Profile.GetGameMode())
        {
            case GameMode.Slots:
                MonoManager<SlotsGameController>.Instance.IsInBonusOverlay = false;
                break;
            case GameMode.ClassicSlot:
                MonoManager<ClassicSlotsGameController>.Instance.IsInLevelUp = false;
                break;
            case GameMode.Roulette:
                BaseBundledOverlay<RouletteHUD>.Instance.ResumeTween();
                break;
        }
        NonMonoManager<BurnOutManager>.Instance.CheckBurnOut();
    }
    #endregion
}
