using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One square of a bingo card: its ball, whether that ball has been drawn, and the daub the player
/// (or auto-daub) put on it. The free centre square is a SPECIAL ball and always counts as daubed.
/// </summary>
public class BingoCell : MonoBehaviour
{
    #region Variables
    [SerializeField] private Text m_numberText;
    [SerializeField] private Image m_daubMark;

    private BingoModel m_model;
    private bool m_isAutoDaubed;
    private bool m_isDaubed;

    public bool isDrawn;
    #endregion

    #region Properties
    public BingoModel Model { get { return m_model; } }

    public bool isAutoDaubed
    {
        get { return m_isAutoDaubed; }
        set
        {
            m_isAutoDaubed = value;
            m_daubMark.gameObject.SetActive(isDaubed);
        }
    }

    public bool isDaubed { get { return m_isDaubed || m_isAutoDaubed || m_model.Type == B_ModelType.SPECIAL; } }
    #endregion

    public void Set(BingoModel p_model)
    {
        m_model = p_model;
        isDrawn = false;
        m_isDaubed = false;
        m_numberText.text = p_model.Type == B_ModelType.SPECIAL ? "FREE" : p_model.Value.ToString();
        isAutoDaubed = false;
    }

    /// <summary>
    /// The player's tap daubs the square once its ball has been drawn.
    /// </summary>
    public void OnClickCell()
    {
        if (!isDrawn || m_isDaubed)
            return;
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        m_isDaubed = true;
        m_daubMark.gameObject.SetActive(true);
    }
}
