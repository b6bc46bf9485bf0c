/*
 * Stores the age-gate answer under the PlayerPrefs key AgePermitted. RestrictGame writes 2,
 * disables every permit button and shows the notice text, while Close writes 1 before the fading
 * close.
 */
using UnityEngine;
using UnityEngine.UI;

public class AgeRangeOverlay : BaseOverlay<AgeRangeOverlay>
{
    [SerializeField]
    private Button[] m_permittedButton;

    [SerializeField]
    private GameObject permittedText;

    public void RestrictGame()
    {
        for (int i = 0; i < m_permittedButton.Length; i++)
        {
            m_permittedButton[i].interactable = false;
        }
        permittedText.SetActive(true);
        PlayerPrefs.SetInt("AgePermitted", 2);
    }

    public void Close()
    {
        PlayerPrefs.SetInt("AgePermitted", 1);
        base.Close();
    }
}
