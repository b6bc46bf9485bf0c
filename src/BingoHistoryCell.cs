/*
 * Shows one number in the drawn-ball history: Initialize sets its number, grey text and an
 * invisible mark. Mark then whitens the text and blinks the mark before leaving it visible.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BingoHistoryCell : MonoBehaviour
{
    #region Variable
    [SerializeField]
    Image m_mark;
    [SerializeField]
    Text m_valueText;

    private int m_value;
    #endregion

    #region Methods
    public void Initialize(int p_value)
    {
        m_mark.color = new Color(0, 0, 0, 0);

        m_value = p_value;
        m_valueText.text = m_value.ToString();

        m_valueText.color = new Color(.7f, .7f, .7f, 1);
    }

    public void Mark()
    {
        StartCoroutine(MarkAnim());
    }
    #endregion

    #region Coroutine
    private IEnumerator MarkAnim()
    {
        m_valueText.color = Color.white;

        // Four 0.15 s steps alternate shown (c even) and hidden, so the mark blinks twice over 0.6
        // s before staying shown.
        for (int c = 0; c < 4; c++)
        {
            if (c % 2 == 0)
            {
                m_mark.color = Color.white;
            }
            else
            {
                m_mark.color = new Color(0, 0, 0, 0);
            }
            yield return new WaitForSeconds(.15f);
        }

        m_mark.color = Color.white;
    }
    #endregion
}
