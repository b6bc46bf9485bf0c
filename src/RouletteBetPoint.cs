using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A spot on the roulette layout. It covers the numbers in m_betNumbers (37 is double zero), keeps
/// the chips dropped on it as its children and pays 36 / covered - 1 to one, the American table's
/// rates: 35 for one number down to 1 for eighteen.
/// </summary>
public class RouletteBetPoint : MonoBehaviour
{
    /// <summary>
    /// Kinds of spot from the highest paying down: the game keeps the lowest value among the winning
    /// spots to pick the win popup, and RATE_TYPE_COUNT, after them all, is its start value.
    /// </summary>
    public enum RateType
    {
        RATE_TYPE_A,        // straight up, one number
        RATE_TYPE_B,        // split, two numbers
        RATE_TYPE_H,        // street, three numbers
        RATE_TYPE_CORNER,   // four numbers
        RATE_TYPE_TOPLINE,  // 0, 00, 1, 2, 3
        RATE_TYPE_SIXLINE,  // two streets
        RATE_TYPE_DOZEN,    // a dozen or a column
        RATE_TYPE_EVEN,     // odd, even, low or high
        RATE_TYPE_REDBLACK, // red or black
        RATE_TYPE_COUNT
    }

    #region Variables
    public RateType m_rateType;
    public List<int> m_betNumbers = new List<int>();

    private List<GameObject> m_children = new List<GameObject>();
    private ulong m_chipValue;
    #endregion

    #region Properties
    public ulong ChipValue { get { return m_chipValue; } }

    public ulong Rate { get { return (ulong)(36 / m_betNumbers.Count - 1); } }

    /// <summary>
    /// The spot's bet name for the round log, e.g. "Split" or "Column".
    /// </summary>
    public string betTypeTrack
    {
        get
        {
            switch (m_rateType)
            {
                case RateType.RATE_TYPE_A: return "Straight";
                case RateType.RATE_TYPE_B: return "Split";
                case RateType.RATE_TYPE_H: return "Street";
                case RateType.RATE_TYPE_CORNER: return "Corner";
                case RateType.RATE_TYPE_TOPLINE: return "TopLine";
                case RateType.RATE_TYPE_SIXLINE: return "SixLine";
                // A column's numbers step by 3 (1, 4, 7 ...), a dozen's by 1.
                case RateType.RATE_TYPE_DOZEN: return m_betNumbers[1] - m_betNumbers[0] == 3 ? "Column" : "Dozen";
                // Odd and even hold numbers of one parity; low and high are runs of 18.
                case RateType.RATE_TYPE_EVEN: return m_betNumbers[1] - m_betNumbers[0] == 2 ? "OddEven" : "LowHigh";
                default: return "RedBlack";
            }
        }
    }
    #endregion

    #region Chips
    public void AddChild(GameObject p_chip)
    {
        p_chip.transform.SetParent(transform);
        p_chip.transform.localPosition = Vector2.zero;
        m_children.Add(p_chip);
        ShowTopLabel();
    }

    /// <summary>
    /// Adds the chip's value to the spot; the top chip's label shows the spot's total.
    /// </summary>
    public void UpdateChipCount(Chip p_chip)
    {
        m_chipValue += p_chip.GetValue;
        m_children[m_children.Count - 1].GetComponent<Chip>().m_text.text = Tools.ConvertChips(m_chipValue);
    }

    public bool HasChild()
    {
        return transform.childCount > 0;
    }

    /// <summary>
    /// Takes back the last chip placed, lowering the HUD's total bet and experience by it.
    /// </summary>
    public void RemoveLastChip()
    {
        Chip chip = m_children[m_children.Count - 1].GetComponent<Chip>();
        m_chipValue -= chip.GetValue;
        BaseBundledOverlay<RouletteHUD>.Instance.DecrementTotalBet(chip.GetValue);
        BaseBundledOverlay<RouletteHUD>.Instance.DeductExpToEarn(chip.m_expValue);
        // Detached first so HasChild is false at once, not only after the end-of-frame destroy.
        chip.transform.SetParent(null);
        Destroy(chip.gameObject);
        m_children.RemoveAt(m_children.Count - 1);
        ShowTopLabel();
        if (m_children.Count > 0)
        {
            m_children[m_children.Count - 1].GetComponent<Chip>().m_text.text = Tools.ConvertChips(m_chipValue);
        }
    }

    /// <summary>
    /// Clears the spot without touching the HUD totals; the HUD resets its own at the round's end.
    /// </summary>
    public void RemoveAllChips()
    {
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            Transform child = transform.GetChild(i);
            child.SetParent(null);
            Destroy(child.gameObject);
        }
        m_children.Clear();
        m_chipValue = 0;
    }

    /// <summary>
    /// Only the top chip of the stack shows its label.
    /// </summary>
    private void ShowTopLabel()
    {
        for (int i = 0; i < m_children.Count; i++)
        {
            m_children[i].GetComponent<Chip>().m_text.gameObject.SetActive(i == m_children.Count - 1);
        }
    }
    #endregion
}
