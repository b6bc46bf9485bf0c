/*
 * Resets the history columns and marks each drawn ball in the column chosen by its type.
 */
using UnityEngine;

public class BingoHistoryController : MonoBehaviour
{
    #region Variable
    [SerializeField]
    BingoHistoryColumn[] m_column;
    #endregion

    #region Methods
    public void Initialize()
    {
        for (int c = 0; c < m_column.Length; c++)
        {
            m_column[c].Initialize();    
        }
    }

    public void AddHistory(BingoModel p_model)
    {
        // The type's int value picks the column and (Value - 1) % 15 the cell: a type-3 ball of 47
        // marks cell 1, which column 3 labelled 3 * 15 + 2 = 47.
        m_column[(int)p_model.Type].MarkCell((p_model.Value - 1) % 15);
    }
    #endregion
}
