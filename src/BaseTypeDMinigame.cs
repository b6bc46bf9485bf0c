/*
 * A variant of the pick round in which each tap draws from three bands: remaining prizes,
 * extra-pick outcomes and multiplier outcomes. Prize and multiplier picks spend one charge, and an
 * extra pick grants three. Multiplier picks raise m_revealedMultiplier, which is added to
 * initialMultiplier only when the payout is worked out. ResetValues must run first to rebuild the
 * prize pool and choose initialMultiplier. ShowResults pays out once the charges hit zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BaseTypeDMinigame<T> : BaseMinigameController<BaseTypeDMinigame<T>>
{
    #region Variables
    //********** Unity List Variables **********//
    [Space(5)]
    [Header("UI Variables")]
    [SerializeField] protected List<TypeDItem> m_items;
    [SerializeField] protected List<Sprite> m_displayNumberStrip;
    [SerializeField] protected List<Sprite> m_totalNumberStrip;
    [SerializeField] protected List<Image> m_totalImages;
    [SerializeField] protected List<Image> m_multiplierImages;
    [SerializeField] protected List<Image> m_chargesImages;

    //********** Unity Float Variables **********//
    [Space(5)]
    [Header("Prize Values")]
    [SerializeField] protected int m_charges;
    [SerializeField] protected List<int> m_initialMultipliers;
    [SerializeField] protected List<int> m_prizes;
    [SerializeField] protected int m_extraPicksCount;
    [SerializeField] protected int m_multiplierCount;

    protected List<int> m_prizesLeft;
    /// <summary>
    /// Number of multiplier outcomes found this round. During play the multiplier display shows
    /// this count alone.
    /// </summary>
    protected int m_revealedMultiplier;
    #endregion

    #region Methods
    public virtual void OnObjectSelected(TypeDItem p_item)
    {
        // Taps after the charges run out are ignored, including those during the 1.5 s wait in
        // ShowResults.
        if (m_charges > 0)
        {
            p_item.ToggleButtonInteractable(false);
            AudioManager.Instance.PlaySound("minigameTap");

            p_item.OpeningAnimation();

            // With 4 prizes, 2 extra picks and 1 multiplier the draw is 0–6. Results 0–3 give a
            // prize, 4–5 give extra picks and 6 gives a multiplier.
            int random = UnityEngine.Random.Range(0, m_prizesLeft.Count + m_extraPicksCount + m_multiplierCount);

            if (random < m_prizesLeft.Count)
            {
                m_charges--;
                endMultiplier += m_prizesLeft[random];
                p_item.OnTapScore(m_prizesLeft[random], m_displayNumberStrip);
                m_prizesLeft.RemoveAt(random);
                m_prizesLeft.TrimExcess();
            }
            else if (random < m_prizesLeft.Count + m_extraPicksCount)
            {
                // No charge is spent on this branch, so the net gain is three picks.
                m_charges += 3;
                m_extraPicksCount--;
                p_item.OnTapPlusPicks();
                AudioManager.Instance.PlaySound("minigameReveal");
            }
            else
            {
                // A multiplier pick still spends a charge, like a prize pick.
                m_charges--;
                m_revealedMultiplier++;
                m_multiplierCount--;
                p_item.OnTapMultiplier();
                AudioManager.Instance.PlaySound("minigameReveal");
            }

            SetChargeImageToText(m_charges);
            SetMultiplierImageToText(m_revealedMultiplier);
            SetTotalImageToText(endMultiplier);
            
            // Only prize and multiplier picks can bring the charges to zero here.
            if (m_charges <= 0)
                StartCoroutine(ShowResults());
        }
    }

    protected override void ResetValues(int bonusCount)
    {
        endMultiplier = 0;
        m_prizesLeft = new List<int>();
        m_prizesLeft.AddRange(m_prizes);
        // As in the type C round, bonusCount 3 maps to index 0.
        initialMultiplier = m_initialMultipliers[bonusCount - 3];

        SetTotalImageToText(0);
        // Before any tap the display shows the starting multiplier.
        SetMultiplierImageToText(initialMultiplier);
        SetChargeImageToText(m_charges);
    }

    public virtual IEnumerator ShowResults()
    {
        for (int i = 0; i < m_items.Count; i++)
            m_items[i].ToggleButtonInteractable(false);
        
        yield return new WaitForSeconds(1.5f);
        Debug.LogError(slotBet + " " + initialMultiplier + " " + m_revealedMultiplier + " " + endMultiplier);
        // Revealed multipliers add to the initial one before scaling. With bet 100, initial 2,
        // revealed 1 and endMultiplier 50: 100*(3*50)/50 + 100 = 400.
        slotBet = ((slotBet * ((ulong)(initialMultiplier + m_revealedMultiplier) * (ulong)endMultiplier)) / 50) + slotBet;
        GameOver((long)slotBet);
    }

    /// <summary>
    /// Same digit layout as the other counters: ones in slot 0, and slots beyond the value's length
    /// are hidden.
    /// </summary>
    private void SetMultiplierImageToText(int p_value)
    {
        m_multiplierImages[0].sprite = m_totalNumberStrip[(p_value % 10)];
        p_value /= 10;

        for (int i = 1; i < m_multiplierImages.Count; i++)
        {
            if (p_value > 0)
            {
                m_multiplierImages[i].sprite = m_totalNumberStrip[(p_value % 10)];
                p_value /= 10;
            }
            else
            {
                m_multiplierImages[i].gameObject.SetActive(false);
            }
        }
    }

    private void SetChargeImageToText(int p_value)
    {
        m_chargesImages[0].sprite = m_totalNumberStrip[(p_value % 10)];
        p_value /= 10;

        for (int i = 1; i < m_chargesImages.Count; i++)
        {
            if (p_value > 0)
            {
                m_chargesImages[i].gameObject.SetActive(true);
                m_chargesImages[i].sprite = m_totalNumberStrip[(p_value % 10)];
                p_value /= 10;
            }
            else
            {
                m_chargesImages[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// With 305, slot 0 gets 5, slot 1 gets 0 and slot 2 gets 3. The loop keeps going while digits
    /// remain, so an inner zero still shows.
    /// </summary>
    private void SetTotalImageToText(int p_value)
    {
        Debug.LogError("Score: " + p_value);
        m_totalImages[0].sprite = m_totalNumberStrip[(p_value % 10)];
        p_value /= 10;
        Debug.LogError("Score2: " + p_value);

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
            Debug.LogError("Score3: " + p_value);
        }
    }
    #endregion
}
