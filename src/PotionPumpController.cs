/*
 * Runs a pick-and-reveal bonus with four towers and four prize counters drawn from digit sprites.
 * Reset restores the counts, re-enables the items and draws the base prizes, and Open binds the
 * model list to the items by index. Each pick either raises one icon count and animates that tower
 * a second later, or raises the revealed multiplier and redraws all counters. CheckValues runs
 * after every pick, and ShowResults turns bet, end prize and both multipliers into the payout.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PotionPumpController : BaseGroupedController<PotionPumpController>
{
    /// <summary>
    /// Counter strips fill from their last element, which shows the ones place and gives the digit
    /// width and y position for layout.
    /// </summary>
    [SerializeField]
    private List<Image> firstCounterNumberStrip;
    [SerializeField]
    private List<Image> secondCounterNumberStrip;
    [SerializeField]
    private List<Image> thirdCounterNumberStrip;
    [SerializeField]
    private List<Image> fourthCounterNumberStrip;
    /// <summary>
    /// Both lists are indexed by the tower number OnItemSelected passes to PlayTowerAnimation.
    /// </summary>
    [SerializeField]
    private List<Animator> towerAnimators;//0 - First, 1 - Second, 2 - Third, 3 - Fourth
    [SerializeField]
    private List<SpriteRenderer> fallingBombSprites;//0 - First, 1 - Second, 2 - Third, 3 - Fourth
    [SerializeField]
    private GameObject skeletonHolder;

    public override void Open(int bonusCount, ulong bet)
    {
        base.Open(bonusCount, bet);
        s_name = "Tower Bombers";
        // The loop length comes from m_model, so each model needs an item at the same index.
        AssignModelToItem();
    }

    public override void Reset(int p_bonus)
    {
        // Starts at 1 so the counters show the plain prizes until a special icon is found.
        m_revealedMultiplier = 1;
        // A bonus count of 3 reads index 0, 4 reads index 1, and so on, so the count must be at
        // least 3.
        bonusMultiplier = m_bonusMultipliers[p_bonus - 3];

        // Each count starts at 3 and each pick of that icon adds one; that count becomes the
        // tower's ToHit value.
        m_firstIconCount = m_secondIconCount = m_thirdIconCount = m_fourthIconCount = 3;
        m_specialIconCount = 2;

        m_model = new List<GroupedModel>();

        // Every item becomes pickable again, drops its revealed sprite and restarts its plate
        // animation from the first frame.
        for (int i = 0; i < m_item.Count; i++)
        {
            m_item[i].ToggleButton(true);
            m_item[i].ResetSprite();
            m_item[i].plateAnimator.Play("Idle", 0, 0.0f);
        }
        
        SetDisplayImagesToText(firstCounterNumberStrip, m_prizes[0].ToString());
        SetDisplayImagesToText(secondCounterNumberStrip, m_prizes[1].ToString());
        SetDisplayImagesToText(thirdCounterNumberStrip, m_prizes[2].ToString());
        SetDisplayImagesToText(fourthCounterNumberStrip, m_prizes[3].ToString());
    }

    private void AssignModelToItem()
    {
        for (int i = 0; i < m_model.Count; i++)
        {
            m_item[i].BindData(m_model[i]);
        }
    }

    public override void OnItemSelected(GroupedItem p_Item)
    {
        // Turned off first so the same item can't be picked twice.
        p_Item.ToggleButton(false);
        MonoManager<AudioManager>.Instance.PlaySound("minigameTap");
        MonoManager<AudioManager>.Instance.PlaySound("minigameReveal");

        // Each tower icon adds to its own count, shows its sprite and animates tower 0 to 3; any
        // other type only reaches CheckValues.
        switch (p_Item.GetIconType())
        {
            case GroupedIconType.FIRST_ICON:
                {
                    m_firstIconCount++;
                    p_Item.displayRenderer.sprite = m_FirstIconImage;
                    p_Item.plateAnimator.Play("OnClick", 0, 0.0f);

                    StartCoroutine(PlayTowerAnimation(0));
                    break;
                }
            case GroupedIconType.SECOND_ICON:
                {
                    m_secondIconCount++;
                    p_Item.displayRenderer.sprite = m_SecondIconImage;
                    p_Item.plateAnimator.Play("OnClick", 0, 0.0f);

                    StartCoroutine(PlayTowerAnimation(1));
                    break;
                }
            case GroupedIconType.THIRD_ICON:
                {
                    m_thirdIconCount++;
                    p_Item.displayRenderer.sprite = m_ThirdIconImage;
                    p_Item.plateAnimator.Play("OnClick", 0, 0.0f);

                    StartCoroutine(PlayTowerAnimation(2));
                    break;
                }
            case GroupedIconType.FOURTH_ICON:
                {
                    m_fourthIconCount++;
                    p_Item.displayRenderer.sprite = m_FourthIconImage;
                    p_Item.plateAnimator.Play("OnClick", 0, 0.0f);

                    StartCoroutine(PlayTowerAnimation(3));
                    break;
                }
            case GroupedIconType.SPECIAL_ICON:
                {
                    // Each special adds one to the multiplier and every counter is redrawn: prize
                    // 25 after two specials reads 25 × 3 = 75.
                    m_revealedMultiplier++;
                    p_Item.displayRenderer.sprite = m_SpecialIconImage;
                    p_Item.plateAnimator.Play("OnClick", 0, 0.0f);

                    SetDisplayImagesToText(firstCounterNumberStrip, (m_prizes[0] * m_revealedMultiplier).ToString());
                    SetDisplayImagesToText(secondCounterNumberStrip, (m_prizes[1] * m_revealedMultiplier).ToString());
                    SetDisplayImagesToText(thirdCounterNumberStrip, (m_prizes[2] * m_revealedMultiplier).ToString());
                    SetDisplayImagesToText(fourthCounterNumberStrip, (m_prizes[3] * m_revealedMultiplier).ToString());
                    break;
                }
        }

        CheckValues();
    }
    
    /// <summary>
    /// Waits one second, then sets the falling sprite and ToHit value for that tower. The count is
    /// read after the wait, so it includes any pick of that icon made during that second.
    /// </summary>
    private IEnumerator PlayTowerAnimation(int counter)
    {
        yield return new WaitForSeconds(1.0f);

        switch (counter)
        {
            case 0: {
                    fallingBombSprites[counter].sprite = m_FirstIconImage;
                    towerAnimators[counter].SetInteger("ToHit", m_firstIconCount);
                    break;
                }
            case 1:
                {
                    fallingBombSprites[counter].sprite = m_SecondIconImage;
                    towerAnimators[counter].SetInteger("ToHit", m_secondIconCount);
                    break;
                }
            case 2:
                {
                    fallingBombSprites[counter].sprite = m_ThirdIconImage;
                    towerAnimators[counter].SetInteger("ToHit", m_thirdIconCount);
                    break;
                }
            case 3:
                {
                    fallingBombSprites[counter].sprite = m_FourthIconImage;
                    towerAnimators[counter].SetInteger("ToHit", m_fourthIconCount);
                    break;
                }
        }
    }
    
    protected override IEnumerator ShowResults(long p_EndPrize)
    {
        // Items are turned off before the four-second wait so no picks land during it.
        for (int i = 0; i < m_item.Count; i++)
        {
            m_item[i].ToggleButton(false);
        }

        
        yield return new WaitForSeconds(4.0f);
        
        Debug.LogError(slotBet + " " + p_EndPrize + " " + bonusMultiplier + " " + m_revealedMultiplier);

        // The payout keeps the bet and adds bet × end prize × bonus multiplier × revealed
        // multiplier / 50, with integer division. Example: bet 100, end prize 5 and multipliers 2
        // and 2 give 100 × 5 × 4 = 2000, then 2000 / 50 = 40, so slotBet becomes 140.
        slotBet = (ulong)((long)slotBet * p_EndPrize * ((long)bonusMultiplier * m_revealedMultiplier))/50 + slotBet;
        GameOver((long)slotBet);
    }
    
    public override void Close()
    {
        base.Close();
    }

    /// <summary>
    /// Paired with ToggleInfoTable: the skeleton holder stays hidden while the info table is open
    /// and is shown again when the table is toggled.
    /// </summary>
    public void DisableButton()
    {
        ShowInfoTable();
        skeletonHolder.SetActive(false);
    }

    public override void ToggleInfoTable(bool flag)
    {
        skeletonHolder.SetActive(true);
        base.ToggleInfoTable(flag);
    }

    /// <summary>
    /// Draws a number into a strip, one digit image per character, right-aligned by index and
    /// centred on x = 0. Text over four characters leaves the strip unchanged, and empty text hides
    /// it. Each character must be a digit 0 to 9, as it indexes images.
    /// </summary>
    private void SetDisplayImagesToText(List<Image> counterStrip, string text)
    {
        if (text.Length > 4)
        {
            return;
        }

        if (text == string.Empty)
        {
            for (int i = 0; i < counterStrip.Count; i++)
            {
                counterStrip[i].enabled = false;
            }
            return;
        }

        // Every digit shares the last image's width and keeps its y.
        float width = counterStrip[counterStrip.Count - 1].rectTransform.sizeDelta.x;
        float y = counterStrip[counterStrip.Count - 1].rectTransform.anchoredPosition.y;

        // All images are hidden first so only the places in use show.
        for (int i = 0; i < counterStrip.Count; i++)
        {
            counterStrip[i].enabled = false;
        }

        counterStrip[counterStrip.Count - 1].enabled = true;
        counterStrip[counterStrip.Count - 1].sprite = images[int.Parse(text[text.Length - 1].ToString())];
        counterStrip[counterStrip.Count - 1].rectTransform.anchoredPosition = new Vector2(0.0f, y);

        // Two digits sit at ±width/2.
        if (text.Length >= 2)
        {
            counterStrip[counterStrip.Count - 2].enabled = true;
            counterStrip[counterStrip.Count - 2].sprite = images[int.Parse(text[text.Length - 2].ToString())];

            counterStrip[counterStrip.Count - 1].rectTransform.anchoredPosition = new Vector2(width * 0.5f, y);
            counterStrip[counterStrip.Count - 2].rectTransform.anchoredPosition = new Vector2(-(width * 0.5f), y);
        }

        // Three digits sit at -width, 0 and +width. For "250", the last image shows 0 at +width
        // and the third from last shows 2 at -width.
        if (text.Length >= 3)
        {
            counterStrip[counterStrip.Count - 3].enabled = true;
            counterStrip[counterStrip.Count - 3].sprite = images[int.Parse(text[text.Length - 3].ToString())];

            counterStrip[counterStrip.Count - 1].rectTransform.anchoredPosition = new Vector2(width, y);
            counterStrip[counterStrip.Count - 2].rectTransform.anchoredPosition = new Vector2(0.0f, y);
            counterStrip[counterStrip.Count - 3].rectTransform.anchoredPosition = new Vector2(-width, y);
        }

        // Four digits sit at ±width/2 and ±1.5 × width.
        if (text.Length == 4)
        {
            counterStrip[counterStrip.Count - 4].enabled = true;
            counterStrip[counterStrip.Count - 4].sprite = images[int.Parse(text[text.Length - 4].ToString())];

            counterStrip[counterStrip.Count - 1].rectTransform.anchoredPosition = new Vector2(width + width * 0.5f, y);
            counterStrip[counterStrip.Count - 2].rectTransform.anchoredPosition = new Vector2(width * 0.5f, y);
            counterStrip[counterStrip.Count - 3].rectTransform.anchoredPosition = new Vector2(-(width * 0.5f), y);
            counterStrip[counterStrip.Count - 4].rectTransform.anchoredPosition = new Vector2(-(width + width * 0.5f), y);
        }
    }
}
