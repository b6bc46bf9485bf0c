/*
 * Runs a pick-three prize game. Open loads the prize pool and the pickable items and fills the
 * first screen's images. OnClickFirstSelection fades that screen into the picking screen. Each
 * OnClickItem draws a random prize out of the pool and adds it to the running total. After the
 * third pick, the remaining items are revealed with the remaining prizes, and OpenResults hands
 * the total to SlotsGameController three seconds later. EndMinigame shows the result, applies the
 * win and closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class MinigameGameOverlay : BaseOverlay<MinigameGameOverlay>
{
    [SerializeField] private Image m_titleImage;
    [SerializeField] private Text m_firstSubtitleText;
    [SerializeField] private Text m_secondSubtitleText;
    [SerializeField] private MinigameItem[] m_minigameItems;
    [SerializeField] private Image[] m_firstSelectionImages;
    [SerializeField] private CanvasGroup m_firstCanvasGroup;
    [SerializeField] private CanvasGroup m_secondCanvasGroup;
    private long m_totalPrize;
    /// <summary>
    /// Holds the items not yet picked. OnClickItem removes the tapped item before the reveal, so
    /// SetOtherNotSelected labels only the rest.
    /// </summary>
    private List<MinigameItem> m_notYetSelected = new List<MinigameItem>();
    /// <summary>
    /// Holds the undrawn prizes, and each draw removes one. The pool needs at least as many entries
    /// as m_minigameItems, or the last draws index an empty list and throw.
    /// </summary>
    private List<long> m_prizePool = new List<long>();
    /// <summary>
    /// This count matches the "Pick 3 Symbols!" subtitle set in Open, so change both together.
    /// </summary>
    private int m_currentPicks = 3;

    public void Open(MinigameData p_data)
    {
        base.Open();
        m_titleImage.sprite = MonoManager<SpriteStorage>.Instance.minigameTitle;
        m_firstSubtitleText.text = "Choose Your Favorite Symbol!";
        m_secondSubtitleText.text = "Pick 3 Symbols!";
        // AddRange appends to whatever the lists already hold. Nothing here empties them or resets
        // the pick count and total.
        m_prizePool.AddRange(p_data.GetRandomPool());
        m_notYetSelected.AddRange(m_minigameItems);
        for(int i = 0; i < m_minigameItems.Length; i++)
        {
            m_minigameItems[i].Init(SlotSymbol.Diamond);
        }
        // m_themeCell is indexed by chapter minus one, so chapter 1 reads row 0.
        m_firstSelectionImages[0].sprite = MonoManager<SpriteStorage>.Instance.m_themeCell[Profile.GetCurrentChapter() - 1][(int)SlotSymbol.Seven];
        m_firstSelectionImages[1].sprite = MonoManager<SpriteStorage>.Instance.m_themeCell[Profile.GetCurrentChapter() - 1][(int)SlotSymbol.Lemon];
        m_firstSelectionImages[2].sprite = MonoManager<SpriteStorage>.Instance.m_themeCell[Profile.GetCurrentChapter() - 1][(int)SlotSymbol.Apple];
        m_firstSelectionImages[3].sprite = MonoManager<SpriteStorage>.Instance.minigameExtraSymbol;
    }

    public void OnClickItem(MinigameItem p_item)
    {
        MonoManager<AudioManager>.Instance.PlaySound("minigameTap");
        m_currentPicks--;
        m_notYetSelected.Remove(p_item);
        long prize = GetPrizeFromPool();
        m_totalPrize += prize;
        p_item.SetSelected(prize);
        // At zero, the unpicked items are revealed at once. Invoke finds OpenResults by its string
        // name, so renaming that method breaks the call without a compile error.
        if(m_currentPicks == 0)
        {
            SetOtherNotSelected();
            Invoke("OpenResults", 3);
        }
    }
    
    public override void Close()
    {
        base.Close();
    }

    public void OnClickFirstSelection()
    {
        MonoManager<AudioManager>.Instance.PlaySound("minigameReveal");
        StartCoroutine(Transition());
    }

    private void OpenResults()
    {
        MonoManager<SlotsGameController>.Instance.MinigamePrize(m_totalPrize);
        Debug.Log("<color=orange> [MINIGAME] MINIGAME FINISH!!! </color>");
        MonoManager<AudioManager>.Instance.PlaySound("minigameGameOver");
    }

    private IEnumerator Transition()
    {
        // Input to the first group is cut before the fade starts, so a second tap cannot begin
        // another transition.
        m_firstCanvasGroup.blocksRaycasts = false;
        m_firstCanvasGroup.interactable = false;
        // Dividing deltaTime by 1 makes the fade last about one second. The loop ends once
        // progress passes 1, so the lines after it set the exact end alphas.
        for(float progress = 0; progress <= 1; progress += Time.deltaTime / 1)
        {
            m_firstCanvasGroup.alpha = 1 - progress;
            m_secondCanvasGroup.alpha = progress;
            yield return null;
        }
        m_firstCanvasGroup.alpha = 0;
        m_secondCanvasGroup.alpha = 1;
        m_secondCanvasGroup.interactable = true;
        m_secondCanvasGroup.blocksRaycasts = true;

    }

    private long GetPrizeFromPool()
    {
        // Integer Random.Range excludes the upper bound, giving an index from 0 to Count - 1.
        // Remove then deletes the first equal value, which works with duplicate prizes because
        // equal values are interchangeable.
        long prize = m_prizePool[Random.Range(0, m_prizePool.Count)];
        m_prizePool.Remove(prize);
        return prize;
    }

    private void SetOtherNotSelected()
    {
        for(int i = 0; i < m_notYetSelected.Count; i++)
        {
            m_notYetSelected[i].SetNotSelected(GetPrizeFromPool());
        }
    }

    public void EndMinigame(long p_amount)
    {
        BaseCanvas<SlotsHUD>.Instance.minigameActive = false;
        BaseBundledOverlay<ResultOverlay>.Instance.Open("NICE GAME", "You've won " + Tools.ConvertChips((ulong)p_amount) + " Coins");
        MonoManager<SlotsGameController>.Instance.ApplyBonusWin(1, p_amount);
        // Above level 5, a player who has rated gets the share overlay; otherwise the rate overlay
        // is flagged to open.
        if(MonoManager<PlayerDataManager>.Instance.Level > 5)
        {
            if(BaseCanvas<RateOverlay>.Instance.rated)
            {
                BaseBundledOverlay<ShareSideOverlay>.Instance.Open(ShareType.Minigame);
            }
            else
            {
                BaseCanvas<RateOverlay>.Instance.shouldOpen = true;
            }
        }
        Close();
        MonoManager<AudioManager>.Instance.PlaySound("minigameGameOver");
        if(MonoManager<PlayerDataManager>.Instance.Level > 5)
        {
            if(!BaseCanvas<RateOverlay>.Instance.rated)
            {
                BaseCanvas<RateOverlay>.Instance.shouldOpen = true;
            }
        }
    }
}
