/*
 * Represents one city card in the CitiesOverlay carousel. Reset restores the unlocked look, moves
 * the lock prompt off-screen and fills the table sprite and min/max labels for the current menu
 * game mode, using id as the index into each table. The overlay then marks the card with
 * ShowLevelRequirement or ShowBestTable and sets isMiddle from its toggle. It also checks isLocked
 * and isPromptVisible before acting on a tap.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CityButton : MonoBehaviour
{
    /// <summary>
    /// Position in the carousel and index into every per-city sprite and min/max table, so it has
    /// to be in range for those arrays.
    /// </summary>
    public int id;

    [SerializeField]
    private int unlockValue;

    [SerializeField]
    private Text[] minText;

    [SerializeField]
    private Text[] maxText;

    [SerializeField]
    private Image table;

    /// <summary>
    /// lock text that displays the levels
    /// required in the locks
    /// </summary>
    [SerializeField]
    private Image lockPrompt;

    [SerializeField]
    private GameObject bjBacObj;

    [SerializeField]
    private GameObject rouletteObj;

    [SerializeField]
    private GameObject bingoObj;

    [SerializeField]
    private GameObject dozerObj;

    [SerializeField]
    private GameObject bestRibbon;

    [SerializeField]
    private Text ribbonTxt;

    [SerializeField]
    private Text levelTxt;

    [SerializeField]
    private Animator animator;

    [SerializeField]
    private Sprite[] unlockSpr;

    [SerializeField]
    private GameObject lockGO;

    [SerializeField]
    private Color blacken;

    [SerializeField]
    private GameObject blackOverlay;

    [SerializeField]
    private Animator m_lockAnimator;

    public bool isUnlocked;

    private bool m_middle;
    /// <summary>
    /// Setting it also turns the animator on or off, so the animator runs only while the card is
    /// the middle one.
    /// </summary>
    public bool isMiddle
    {
        get
        {
            return m_middle;
        }
        set
        {
            animator.enabled = value;

            m_middle = value;
        }
    }

    /// <summary>
    /// Set only by ShowLevelRequirement and cleared by Reset.
    /// </summary>
    public bool isLocked
    {
        get;
        private set;
    }

    /// <summary>
    /// True while ShowPrompt runs; CitiesOverlay ignores taps on the card meanwhile.
    /// </summary>
    public bool isPromptVisible
    {
        get;
        private set;
    }

    public void ShowBestTable(bool p_enable)
    {
        bestRibbon.SetActive(p_enable);
        // Ribbon sprite 0 is the best-table look; ShowLevelRequirement uses sprite 1.
        bestRibbon.GetComponent<Image>().sprite = unlockSpr[0];
        ribbonTxt.text = "BEST FOR YOU";
    }

    public void ShowLevelRequirement(int level)
    {
        bestRibbon.SetActive(true);
        blackOverlay.SetActive(true); 
        lockGO.SetActive(true);
        bestRibbon.GetComponent<Image>().sprite = unlockSpr[1];
        ribbonTxt.text = "Level Required";
        levelTxt.text = level.ToString();
        table.color = blacken;
        // isUnlocked is not changed here; CitiesOverlay sets it separately.
        isLocked = true;
    }

    public void Reset()
    {
        table.color = Color.white;
        blackOverlay.SetActive(false);
        lockGO.SetActive(false);
        // Clears every lock flag, so the overlay has to apply locks again after each Reset.
        isUnlocked = false;
        isPromptVisible = false; 
        // An x of -426 is the hidden prompt position that ShowPrompt slides from and back to.
        lockPrompt.GetComponent<RectTransform>().anchoredPosition = new Vector2(-426f, 0);
        isLocked = false;
        UpdateImage();
        UpdateMinMax();
    }

    /// <summary>
    /// Slides the prompt from where it is to the centre over one second, holds it for two seconds,
    /// then slides it back to x -426 over one second.
    /// </summary>
    public IEnumerator ShowPrompt()
    {
        isPromptVisible = true;

        float startTime = Time.time;
        float duration = 1f;

        Vector2 target = new Vector2(0, 0);

        while (Time.time < startTime + duration)
        {
            // Lerping from the current position with t rising from 0 to 1 gives an easing slide;
            // the assignment after the loop snaps it to the exact target.
            lockPrompt.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(lockPrompt.GetComponent<RectTransform>().anchoredPosition, target,
                (Time.time - startTime) / duration);

            yield return null;
        }

        lockPrompt.GetComponent<RectTransform>().anchoredPosition = target;

        yield return new WaitForSeconds(2f);

        startTime = Time.time;

        target = new Vector2(-426f, 0);

        while (Time.time < startTime + duration)
        {
            lockPrompt.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(lockPrompt.GetComponent<RectTransform>().anchoredPosition, target,
                (Time.time - startTime) / duration);

            yield return null;
        }

        lockPrompt.GetComponent<RectTransform>().anchoredPosition = target;

        isPromptVisible = false;
    }

    //if bj/bac -> m, l, xl, xxl, xxxl
    //second order of mins, maxes
    //if roulette -> large, small, black, white
    //if poker -> smallinner, leftio, largeio, rightio

    #region Min Maxes
    /// <summary>
    /// Update the table sprites
    /// </summary>
    private void UpdateImage()
    {
        // Modes outside these cases leave the current sprite in place.
        switch (Profile.GetGameMode())
        {
            case GameMode.BlackJackMenu:
                table.sprite = MonoManager<SpriteStorage>.Instance.bjTable[id];
                break;
            case GameMode.BaccaratMenu:
                table.sprite = MonoManager<SpriteStorage>.Instance.bacTable[id];
                break;
            case GameMode.RouletteMenu:
                table.sprite = MonoManager<SpriteStorage>.Instance.RouletteTable[id];
                break;
            case GameMode.BingoMainMenu:
                table.sprite = MonoManager<SpriteStorage>.Instance.bingoTable[id];
                break;
            case GameMode.KenoMenu:
                table.sprite = MonoManager<SpriteStorage>.Instance.kenoTable[id];
                break;
            case GameMode.DozerMenu:
                table.sprite = MonoManager<SpriteStorage>.Instance.dozerTable[id];
                break;
            case GameMode.CrapsMenu:
                table.sprite = MonoManager<SpriteStorage>.Instance.crapsTable[id];
                break;
        }
    }

    /// <summary>
    /// Update min and maxes
    /// </summary>
    private void UpdateMinMax()
    {
        // All four groups are hidden first so only the current mode's group shows; other modes
        // show none.
        bjBacObj.SetActive(false);
        rouletteObj.SetActive(false);
        bingoObj.SetActive(false);
        dozerObj.SetActive(false);

        switch (Profile.GetGameMode())
        {
            case GameMode.BlackJackMenu:
            case GameMode.BaccaratMenu:
            case GameMode.KenoMenu:
                bjBacObj.SetActive(true);
                break;
            case GameMode.RouletteMenu:
            case GameMode.CrapsMenu:
                rouletteObj.SetActive(true);
                break;
            case GameMode.BingoMainMenu:
                bingoObj.SetActive(true);
                break;
            case GameMode.DozerMenu:
                dozerObj.SetActive(true);
                break;
        }

        // Modes outside the branches below keep these zero arrays.
        ulong[] mins = new ulong[6];
        ulong[] maxes = new ulong[6];

        // Keno reuses the blackjack limits and craps the roulette limits; dozer shows the coin
        // value as both min and max.
        if (Profile.GetGameMode() == GameMode.BaccaratMenu)
        {
            mins = Constants.baccaratMin;
            maxes = Constants.baccaratMax;
        }
        else if (Profile.GetGameMode() == GameMode.BlackJackMenu || Profile.GetGameMode() == GameMode.KenoMenu)
        {
            mins = Constants.bjMin;
            maxes = Constants.bjMax;
        }
        else if (Profile.GetGameMode() == GameMode.RouletteMenu || Profile.GetGameMode() == GameMode.CrapsMenu)
        {
            mins = Constants.roulletteMin;
            maxes = Constants.roulletteMax;
        }
        else if (Profile.GetGameMode() == GameMode.BingoMainMenu)
        {
            mins = Constants.bingoCardPrice;
            maxes = Constants.bingoCardPriceTimesFour;
        }
        else if (Profile.GetGameMode() == GameMode.DozerMenu)
        {
            mins = Constants.dozerCoin;
            maxes = Constants.dozerCoin;
        }

        // Every label in minText and maxText gets the same value, the entry at this card's id.
        for (int i = 0; i < minText.Length; i++)
        {
            minText[i].text = Tools.ConvertChips(mins[id]);
        }

        for (int i = 0; i < maxText.Length; i++)
        {
            maxText[i].text = Tools.ConvertChips(maxes[id]);
        }
    }
    #endregion Min Maxes

    public void AnimateLock()
    {
        // CitiesOverlay calls this when a locked centre card is tapped.
        m_lockAnimator.SetTrigger("LockAnimation");
    }
}
