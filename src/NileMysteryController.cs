/*
 * Runs a grouped pick game in which each pick raises the count for its icon kind, plays the tile's
 * plate animation and the matching bonfire, and shows a black overlay for three seconds. The
 * special icon lights every bonfire, raises m_revealedMultiplier and redraws the four prize
 * numbers scaled by it. Every pick then passes to the base CheckValues. Digit sprites are set in
 * the inspector, so LoadImages has nothing to load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NileMysteryController : BaseGroupedController<NileMysteryController>
{
    #region Exposed
    [SerializeField]
    List<Image> firstCounterNumberStrip;
    [SerializeField]
    List<Image> secondCounterNumberStrip;
    [SerializeField]
    List<Image> thirdCounterNumberStrip;
    [SerializeField]
    List<Image> fourthCounterNumberStrip;
    /// <summary>
    /// Digit sprites 0-9 in order, set in the inspector; a parsed digit is used as the index.
    /// </summary>
    [SerializeField]
    private List<Sprite> displayNumberStrip;
    /// <summary>
    /// One bonfire per icon kind, indexed 0-3 in OnItemSelected, so the list needs at least four.
    /// </summary>
    [SerializeField]
    private List<Animator> bonfireAnimators;
    /// <summary>
    /// Overlay that ToggleBlackScreen shows for three seconds after each pick.
    /// </summary>
    [SerializeField]
    private GameObject blackScreen;
    #endregion

    #region Concrete
    public override void Open(int bonusCount, ulong bet)
    {
        base.Open(bonusCount,bet);
        s_name = "Mystery of the Nile";
        AssignModelToItem();
    }

    /// <summary>
    /// Empty because displayNumberStrip is serialized rather than taken from images.
    /// </summary>
    protected override void LoadImages()
    {
    }

    /// <summary>
    /// Resets the multiplier to 1 and picks bonusMultiplier, with p_bonus 3 as index 0. It sets
    /// each icon count to 3 and specials to 2, enables and idles every tile, and shows the unscaled
    /// prizes.
    /// </summary>
    public override void Reset(int p_bonus)
    {
        m_revealedMultiplier = 1;
        bonusMultiplier = m_bonusMultipliers[p_bonus - 3];
        m_firstIconCount = 3;
        m_secondIconCount = 3;
        m_thirdIconCount = 3;
        m_fourthIconCount = 3;
        m_specialIconCount = 2;
        m_model = new List<GroupedModel>();
        // Hides an overlay still on from a pick made less than three seconds before the reset.
        blackScreen.SetActive(false);
        for (int i = 0; i < m_item.Count; i++)
        {
            m_item[i].ToggleButton(true);
            m_item[i].plateAnimator.Play("Idle", 0, 0);
        }
        SetDisplayImagesToText(firstCounterNumberStrip, m_prizes[0].ToString());
        SetDisplayImagesToText(secondCounterNumberStrip, m_prizes[1].ToString());
        SetDisplayImagesToText(thirdCounterNumberStrip, m_prizes[2].ToString());
        SetDisplayImagesToText(fourthCounterNumberStrip, m_prizes[3].ToString());
    }

    /// <summary>
    /// Each pick raises the count for its icon kind, with no counter images to light, and every
    /// branch starts a fresh overlay coroutine.
    /// </summary>
    public override void OnItemSelected(GroupedItem p_Item)
    {
        p_Item.ToggleButton(false);
        AudioManager.Instance.PlaySound("minigameTap");
        AudioManager.Instance.PlaySound("minigameReveal");
        switch(p_Item.GetIconType())
        {
            case GroupedIconType.FIRST_ICON:
                m_firstIconCount++;
                p_Item.plateAnimator.Play("Ankh", 0, 0);
                bonfireAnimators[0].Play("Bonfire", 0, 0);
                StartCoroutine(ToggleBlackScreen());
                break;
            case GroupedIconType.SECOND_ICON:
                m_secondIconCount++;
                p_Item.plateAnimator.Play("Eye", 0, 0);
                bonfireAnimators[1].Play("Bonfire", 0, 0);
                StartCoroutine(ToggleBlackScreen());
                break;
            case GroupedIconType.THIRD_ICON:
                m_thirdIconCount++;
                p_Item.plateAnimator.Play("Scarab", 0, 0);
                bonfireAnimators[2].Play("Bonfire", 0, 0);
                StartCoroutine(ToggleBlackScreen());
                break;
            case GroupedIconType.FOURTH_ICON:
                m_fourthIconCount++;
                p_Item.plateAnimator.Play("Eagle", 0, 0);
                bonfireAnimators[3].Play("Bonfire", 0, 0);
                StartCoroutine(ToggleBlackScreen());
                break;
            case GroupedIconType.SPECIAL_ICON:
                // The multiplier steps 1, 2, 3 as specials are found, and the four prize numbers
                // are redrawn at that scale.
                m_revealedMultiplier ++;
                p_Item.plateAnimator.Play("Pyramid", 0, 0);
                for (int i = 0; i < bonfireAnimators.Count; i++)
                {
                    bonfireAnimators[i].Play("Bonfire", 0, 0);
                }

                StartCoroutine(ToggleBlackScreen());
                SetDisplayImagesToText(firstCounterNumberStrip, (m_prizes[0] * m_revealedMultiplier).ToString());
                SetDisplayImagesToText(secondCounterNumberStrip, (m_prizes[1] * m_revealedMultiplier).ToString());
                SetDisplayImagesToText(thirdCounterNumberStrip, (m_prizes[2] * m_revealedMultiplier).ToString());
                SetDisplayImagesToText(fourthCounterNumberStrip, (m_prizes[3] * m_revealedMultiplier).ToString());
                break;
        }
        CheckValues();
    }

    /// <summary>
    /// Each call runs its own timer; with two picks one second apart, the first timer hides the
    /// overlay two seconds after the second pick.
    /// </summary>
    IEnumerator ToggleBlackScreen()
    {
        blackScreen.SetActive(true);
        yield return new WaitForSeconds(3.0f);
        blackScreen.SetActive(false);
    }

    /// <summary>
    /// Binds model entry i to tile i, so m_model must not have more entries than m_item has tiles.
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
    #region Private
    /// <summary>
    /// Draws up to four digits right-aligned in the strip, with the ones place in the last image.
    /// The group is centred on x = 0, spaced by the ones image's width and kept at its existing y.
    /// Longer text returns early with the old digits left in place, and the strip must hold as many
    /// images as digits.
    /// </summary>
    private void SetDisplayImagesToText(List<Image> counterStrip,string text)
    {
        if (text.Length > 4)
            return;

        if(text == string.Empty)
        {
            for (int i = 0; i < counterStrip.Count; i++)
            {
                counterStrip[i].enabled = false;
            }
            return;
        }

        float width = counterStrip[counterStrip.Count - 1].rectTransform.sizeDelta.x;
        float y = counterStrip[counterStrip.Count - 1].rectTransform.anchoredPosition.y;

        for (int i = 0; i < counterStrip.Count; i++)
        {
            counterStrip[i].enabled = false;
        }

        counterStrip[counterStrip.Count-1].enabled = true;
        counterStrip[counterStrip.Count - 1].sprite = displayNumberStrip[System.Int32.Parse(text[text.Length - 1].ToString())];
        counterStrip[counterStrip.Count - 1].rectTransform.anchoredPosition = new Vector2(0,y);



        if(text.Length >= 2)
        {
            counterStrip[counterStrip.Count - 2].enabled = true;
            counterStrip[counterStrip.Count - 2].sprite = displayNumberStrip[System.Int32.Parse(text[text.Length - 2].ToString())];
            counterStrip[counterStrip.Count - 1].rectTransform.anchoredPosition = new Vector2(width*0.5f, y);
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
        // Only a length of exactly 4 reaches here, since longer text returned at the top; the
        // positions become plus or minus 0.5 and 1.5 widths.
        if (text.Length == 4)
        {
            counterStrip[counterStrip.Count - 4].enabled = true;
            counterStrip[counterStrip.Count - 4].sprite = displayNumberStrip[System.Int32.Parse(text[text.Length - 4].ToString())];
            counterStrip[counterStrip.Count - 1].rectTransform.anchoredPosition = new Vector2(width+(width*0.5f), y);
            counterStrip[counterStrip.Count - 2].rectTransform.anchoredPosition = new Vector2(width*0.5f, y);
            counterStrip[counterStrip.Count - 3].rectTransform.anchoredPosition = new Vector2(-(width*0.5f), y);
            counterStrip[counterStrip.Count - 4].rectTransform.anchoredPosition = new Vector2(-(width+ (width * 0.5f)), y);
        }
    }
    #endregion
}
