using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One line of the inbox's claim results, e.g. "Received 5000 coins from Ann".
/// </summary>
public class GiftResultItem : MonoBehaviour
{
    [SerializeField] private Text m_resultText;

    public void BindData(string p_result)
    {
        m_resultText.text = p_result;
    }
}
