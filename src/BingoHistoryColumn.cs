/*
 * Labels a history column's cells with consecutive numbers starting at column * 15 + 1 and marks
 * cells by zero-based index.
 */
using UnityEngine;

public class BingoHistoryColumn : MonoBehaviour
{
    #region Variable
    [SerializeField]
    BingoHistoryCell[] m_cell;
    [SerializeField]
    int column;
    #endregion

    #region Methods
    public void Initialize()
    {
        for (int c = 0; c < m_cell.Length; c++)
        {
            // Column 2, cell 0 is labelled 2 * 15 + 1 = 31.
            m_cell[c].Initialize((column * 15) + (c + 1));
        }
    }

    public void MarkCell(int p_index)
    {
        m_cell[p_index].Mark();
    }
    #endregion
}
