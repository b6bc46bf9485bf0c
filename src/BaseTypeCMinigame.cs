/*
 * A pick-to-reveal bonus round: each tap on a TypeCItem draws at random from the prizes still left
 * plus a pool of fail outcomes. Prizes add to endMultiplier, and fails spend a charge. ResetValues
 * has to run before any tap, because it rebuilds m_prizesLeft and picks initialMultiplier from the
 * bonus count. When the charges reach zero, ShowResults locks every item, waits, then pays the bet
 * scaled by both multipliers. The counters are drawn as digit sprites, lowest digit first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BaseTypeCMinigame<T> : BaseMinigameController<BaseTypeCMinigame<T>>
{
    #region Variables
    //********** Unity List Variables **********//
    [Space(5)]
    [Header("UI Variables")]
    [SerializeField] protected List<TypeCItem> m_items;
    [SerializeField] protected List<Sprite> m_displayNumberStrip;
    [SerializeField] protected List<Sprite> m_totalNumberStrip;
    [SerializeField] protected List<Image> m_totalImages;
    [SerializeField] protected List<Image> m_chargesImages;

    //********** Unity Float Variables **********//
    [Space(5)]
    [Header("Prize Values")]
    [SerializeField] protected int m_charges;
    [SerializeField] protected List<int> m_initialMultipliers;
    [SerializeField] protected List<int> m_prizes;
    [SerializeField] protected int m_failCount;

    /// <summary>
    /// Working copy of m_prizes for the current round; each won prize is removed from it, so a
    /// value can be won only as many times as it appears in m_prizes.
    /// </summary>
    protected List<int> m_prizesLeft;
    #endregion

    #region Methods
    public virtual void OnObjectSelected(TypeCItem p_item)
    {
        p_item.ToggleButtonInteractable(false);
        AudioManager.Instance.PlaySound("minigameTap");

        p_item.OpeningAnimation();

        // The upper bound of Random.Range for ints is exclusive, so the draw splits into two
        // bands. With 3 prizes left and 2 fails, 0–2 picks a prize and 3–4 is a fail.
        int random = UnityEngine.Random.Range(0, m_prizesLeft.Count + m_failCount);

        if (random < m_prizesLeft.Count)
        {
            endMultiplier += m_prizesLeft[random];
            p_item.OnTapScore(m_prizesLeft[random], m_displayNumberStrip);
            m_prizesLeft.RemoveAt(random);
            m_prizesLeft.TrimExcess();
            AudioManager.Instance.PlaySound("minigameReveal");
        }
        else
        {
            // Only a fail spends a charge here, and lowering m_failCount makes later fails less
            // likely.
            m_charges--;
            m_failCount--;
            p_item.OnTapFail();
        }

        SetChargeImageToText(m_charges);
        SetTotalImageToText(endMultiplier);
        
        if (m_charges <= 0)
            StartCoroutine(ShowResults());
    }

    protected override void ResetValues(int bonusCount)
    {
        endMultiplier = 0;
        m_prizesLeft = new List<int>();
        m_prizesLeft.AddRange(m_prizes);
        // Index 0 belongs to bonusCount 3, so bonusCount must be at least 3 and below 3 plus the
        // list length.
        initialMultiplier = m_initialMultipliers[bonusCount - 3];

        SetTotalImageToText(0);
        SetChargeImageToText(m_charges);
    }

    public virtual IEnumerator ShowResults()
    {
        for (int i = 0; i < m_items.Count; i++)
            m_items[i].ToggleButtonInteractable(false);
        
        yield return new WaitForSeconds(1.5f);
        Debug.LogError(slotBet + " " + initialMultiplier + " " + endMultiplier);
        // Integer maths, and the division truncates. With bet 100, endMultiplier 25 and
        // initialMultiplier 2: 100*50/50 + 100 = 200.
        slotBet = ((slotBet * ((ulong)endMultiplier * (ulong)initialMultiplier)) / 50) + slotBet;
        GameOver((long)slotBet);
    }

    private void SetChargeImageToText(int p_value)
    {
        // Slot 0 always shows the ones digit, so 0 shows as a single "0". With 42, slot 0 gets 2,
        // slot 1 gets 4, and higher slots are hidden.
        m_chargesImages[0].sprite = m_totalNumberStrip[(p_value % 10)];
        p_value /= 10;

        for (int i = 1; i < m_chargesImages.Count; i++)
        {
            if (p_value > 0)
            {
                m_chargesImages[i].sprite = m_totalNumberStrip[(p_value % 10)];
                p_value /= 10;
            }
            else
            {
                m_chargesImages[i].gameObject.SetActive(false);
            }
        }
    }

    private void SetTotalImageToText(int p_value)
    {
        m_totalImages[0].sprite = m_totalNumberStrip[(p_value % 10)];
        p_value /= 10;

        for (int i = 1; i < m_totalImages.Count; i++)
        {
            if (p_value > 0)
            {
                m_totalImages[i].gameObject.SetActive(true);
                m_totalImages[i].sprite = m_totalNumberStrip[(p_value % 10)];
                p_value /= 10;
            }
            else
            {
                m_totalImages[i].gameObject.SetActive(false);
            }
        }
    }
    #endregion
}
