/*
 * Drives a grouped pick game in which each tile hides one of four creature icons or a special
 * icon. Picking a tile raises that icon's count, lights the next slot in its counter row and plays
 * the creature's animation. A special icon instead raises m_revealedMultiplier and redraws all
 * four prize numbers scaled by it. Every pick ends in the base CheckValues. Reset clears the
 * counters and shows the unscaled prizes, and Open binds each model entry to its tile after the
 * base open has run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MonsterHatchController : BaseGroupedController<MonsterHatchController>
{
    #region Exposed
    /// <summary>
    /// Counter rows with one image per slot, lit one at a time as icons of that kind are found.
    /// </summary>
    [SerializeField]
    List<Image> firstCounter;
    [SerializeField]
    List<Image> secondCounter;
    [SerializeField]
    List<Image> thirdCounter;
    [SerializeField]
    List<Image> fourthCounter;
    /// <summary>
    /// Digit images showing each group's prize; the last image in each list is the ones place.
    /// </summary>
    [SerializeField]
    List<Image> firstCounterNumberStrip;
    [SerializeField]
    List<Image> secondCounterNumberStrip;
    [SerializeField]
    List<Image> thirdCounterNumberStrip;
    [SerializeField]
    List<Image> fourthCounterNumberStrip;
    /// <summary>
    /// Plays the animation of the creature whose icon was just found.
    /// </summary>
    [SerializeField]
    Animator animator;
    #endregion

    #region Private
    List<Sprite> openedSprites;
    /// <summary>
    /// Digit sprites 0-9 in order, so a parsed digit is its own index.
    /// </summary>
    List<Sprite> displayNumberStrip;
    #endregion

    #region Concrete
    public override void Open(int bonusCount, ulong bet)
    {
        base.Open(bonusCount, bet);
        s_name = "Monster Hatchery";
        AssignModelToItem();
    }

    /// <summary>
    /// images must hold at least ten sprites, or GetRange throws; the first ten become the digits
    /// 0-9.
    /// </summary>
    public override void LoadImage()
    {
        displayNumberStrip = new List<Sprite>();
        displayNumberStrip.AddRange(images.GetRange(0, 10));
    }

    /// <summary>
    /// Starts a new game with multiplier 1 and picks bonusMultiplier from a bonus count that starts
    /// at 3 (3 gives index 0). It then enables every tile and hides all counter slots.
    /// </summary>
    public override void Reset(int p_bonus)
    {
        m_revealedMultiplier = 1;
        bonusMultiplier = m_bonusMultipliers[p_bonus-3];
        // Counts start at 3, the icons of each kind that RandomizeModel deals after this; it counts
        // them down to 0, so the first icon of a kind found lights counter slot 0. Each counter
        // list needs at least as many images as the final count, or the index runs past the end.
        m_firstIconCount = 3;
        m_secondIconCount = 3;
        m_thirdIconCount = 3;
        m_fourthIconCount = 3;
        m_specialIconCount = 2;
        // Emptied here; AssignModelToItem binds whatever this list holds at the point Open calls
        // it.
        m_model = new List<GroupedModel>();
        for (int i = 0; i < m_item.Count; i++)
        {
            m_item[i].ToggleButton(true);
            m_item[i].plateAnimator.Play("Idle",0,0);
        }
        for (int i = 0; i < firstCounter.Count; i++)
        {
            firstCounter[i].enabled = false;
        }
        for (int i = 0; i < secondCounter.Count; i++)
        {
            secondCounter[i].enabled = false;
        }
        for (int i = 0; i < thirdCounter.Count; i++)
        {
            thirdCounter[i].enabled = false;
        }
        for (int i = 0; i < fourthCounter.Count; i++)
        {
            fourthCounter[i].enabled = false;
        }
        // Shows each group's unscaled prize, since m_revealedMultiplier is back at 1.
        SetDisplayImagesToText(firstCounterNumberStrip, m_prizes[0].ToString());
        SetDisplayImagesToText(secondCounterNumberStrip, m_prizes[1].ToString());
        SetDisplayImagesToText(thirdCounterNumberStrip, m_prizes[2].ToString());
        SetDisplayImagesToText(fourthCounterNumberStrip, m_prizes[3].ToString());
    }

    /// <summary>
    /// Disables the picked tile and shows its icon in extraImage. It then updates the matching
    /// counter or the multiplier before handing off to CheckValues.
    /// </summary>
    public override void OnItemSelected(GroupedItem p_Item)
    {
        p_Item.ToggleButton(false);
        p_Item.plateAnimator.Play("Item",0,0);
        string text = p_Item.DisplayImage.name;
        AudioManager.Instance.PlaySound("minigameReveal");
        AudioManager.Instance.PlaySound("minigameTap");
        switch (p_Item.GetIconType())
        {
            case GroupedIconType.FIRST_ICON:
                m_firstIconCount++;
                p_Item.extraImage.enabled = true;
                p_Item.extraImage.sprite = m_FirstIconImage;
                // The slot lit is the count after the increment minus one, so each pick of this
                // kind lights the next slot along the row.
                firstCounter[m_firstIconCount-1].enabled = true;
                animator.Play("Bird",0,0);
                break;
            case GroupedIconType.SECOND_ICON:
                m_secondIconCount++;
                p_Item.extraImage.enabled = true;
                p_Item.extraImage.sprite = m_SecondIconImage;
                secondCounter[m_secondIconCount - 1].enabled = true;
                animator.Play("Pingu", 0, 0);
                break;
            case GroupedIconType.THIRD_ICON:
                m_thirdIconCount++;
                p_Item.extraImage.enabled = true;
                p_Item.extraImage.sprite = m_ThirdIconImage;
                thirdCounter[m_thirdIconCount - 1].enabled = true;
                animator.Play("Zila", 0, 0);
                break;
            case GroupedIconType.FOURTH_ICON:
                m_fourthIconCount++;
                p_Item.extraImage.enabled = true;
                p_Item.extraImage.sprite = m_FourthIconImage;
                fourthCounter[m_fourthIconCount - 1].enabled = true;
                animator.Play("Dragon", 0, 0);
                break;
            case GroupedIconType.SPECIAL_ICON:
                // Each special adds one to the multiplier, so prizes are redrawn at x2 after the
                // first and x3 after the second; a prize of 50 shows 100, then 150.
                m_revealedMultiplier++;
                p_Item.extraImage.enabled = true;
                p_Item.extraImage.sprite = m_SpecialIconImage;
                SetDisplayImagesToText(firstCounterNumberStrip, (m_prizes[0]*m_revealedMultiplier).ToString());
                SetDisplayImagesToText(secondCounterNumberStrip, (m_prizes[1] * m_revealedMultiplier).ToString());
                SetDisplayImagesToText(thirdCounterNumberStrip, (m_prizes[2] * m_revealedMultiplier).ToString());
                SetDisplayImagesToText(fourthCounterNumberStrip, (m_prizes[3] * m_revealedMultiplier).ToString());
                break;
        }
        CheckValues();
    }
    #endregion

    #region Private
    /// <summary>
    /// Right-aligns a number of up to four digits in the strip, with the last image as the ones
    /// place, and centres the group on x = 0 while keeping each image's y. The strip needs at least
    /// as many images as the text has digits. Text over four characters returns early and leaves
    /// the old digits showing.
    /// </summary>
    private void SetDisplayImagesToText(List<Image> counterStrip, string text)
    {
        if (text.Length > 4)
            return;

        if (text == string.Empty)
        {
            for (int i = 0; i < counterStrip.Count; i++)
            {
                counterStrip[i].enabled = false;
            }
            return;
        }

        // Digit spacing is the width of the ones image, read before any position changes; with
        // width 20, "120" puts hundreds at -20, tens at 0 and ones at 20.
        float width = counterStrip[counterStrip.Count - 1].rectTransform.sizeDelta.x;
        float y = counterStrip[counterStrip.Count - 1].rectTransform.anchoredPosition.y;

        // Everything is hidden first, so only the places the text needs are enabled below.
        for (int i = 0; i < counterStrip.Count; i++)
        {
            counterStrip[i].enabled = false;
        }

        counterStrip[counterStrip.Count - 1].enabled = true;
        counterStrip[counterStrip.Count - 1].sprite = displayNumberStrip[System.Int32.Parse(text[text.Length - 1].ToString())];
        counterStrip[counterStrip.Count - 1].rectTransform.anchoredPosition = new Vector2(0, y);



        if (text.Length >= 2)
        {
            counterStrip[counterStrip.Count - 2].enabled = true;
            counterStrip[counterStrip.Count - 2].sprite = displayNumberStrip[System.Int32.Parse(text[text.Length - 2].ToString())];
            counterStrip[counterStrip.Count - 1].rectTransform.anchoredPosition = new Vector2(width * 0.5f, y);
            counterStrip[counterStrip.Count - 2].rectTransform.anchoredPosition = new Vector2(-(width * 0.5f), y);
        }
        if (text.Length >= 3)
        {
            counterStrip[counterStrip.Count - 3].enabled = true;
            counterStrip[counterStrip.Count - 3].sprite = displayNumberStrip[System.Int32.Parse(text[text.Length - 3].ToString())];
            counterStrip[counterStrip.Count - 1].rectTransform.anchoredPosition = new Vector2(width, y);
            counterStrip[counterStrip.Count - 2].rectTransform.anchoredPosition = new Vector2(0, y);
            counterStrip[counterStrip.Count - 3].rectTransform.anchoredPosition = new Vector2(-(width), y);
        }
        if (text.Length == 4)
        {
            counterStrip[counterStrip.Count - 4].enabled = true;
            counterStrip[counterStrip.Count - 4].sprite = displayNumberStrip[System.Int32.Parse(text[text.Length - 4].ToString())];
            // Four digits sit at plus or minus 1.5 and 0.5 widths; with width 20 that is -30, -10,
            // 10 and 30.
            counterStrip[counterStrip.Count - 1].rectTransform.anchoredPosition = new Vector2(width + (width*0.5f), y);
            counterStrip[counterStrip.Count - 2].rectTransform.anchoredPosition = new Vector2(width * 0.5f, y);
            counterStrip[counterStrip.Count - 3].rectTransform.anchoredPosition = new Vector2(-(width * 0.5f), y);
            counterStrip[counterStrip.Count - 4].rectTransform.anchoredPosition = new Vector2(-(width + (width*0.5f)), y);
        }
    }

    /// <summary>
    /// Binds model entry i to tile i, so m_item must have at least as many tiles as m_model has
    /// entries.
    /// </summary>
    private void AssignModelToItem()
    {
        for (int i = 0; i < m_model.Count; i++)
        {
            m_item[i].BindData(m_model[i]);
        }
    }
    #endregion

    #region Actions
    public override void Close()
    {
        base.Close();
    }
    #endregion
}
