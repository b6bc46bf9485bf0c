/*
 * Gives a roulette chip its value, experience amount, label and sprite from tables indexed by the
 * current location and a denomination index.
 */
using UnityEngine;

public class Chip : MonoBehaviour
{
    #region Variables

    public TextMesh m_text;
    private ulong m_chipValue;
    public int m_chipValueIndex;
    public long m_expValue;

    #endregion Variables

    #region Normal Methods

    //inits the chip value
    public void initChipValue(int p_valueIndex)
    {
        // Both tables are read at the same location and index, so the value and the experience
        // stay paired.
        m_chipValue = Constants.rouletteDen[(int)Profile.GetLocation(), p_valueIndex];
        m_expValue = Constants.rouletteExp[(int)Profile.GetLocation(), p_valueIndex];
        m_text.text = Tools.ConvertChips(m_chipValue);
        transform.GetComponent<SpriteRenderer>().sprite = MonoManager<SpriteStorage>.Instance.rouletteChips[p_valueIndex];
        m_chipValueIndex = p_valueIndex;           
    }

    #endregion Normal

    #region Properties

    public ulong GetValue
    {
        get
        {
            return m_chipValue;
        }
    }

    #endregion Properties 
}
