/*
 * Shows one tile of the pick game. Init sets its symbol sprite from the current chapter's theme
 * row. SetSelected or SetNotSelected then disables the button and writes the prize into one of two
 * labels, keeping picked and revealed tiles apart.
 */
using UnityEngine;
using UnityEngine.UI;


public class MinigameItem : MonoBehaviour
{
    [SerializeField] private Text m_selectedText;
    [SerializeField] private Text m_notSelectedText;
    [SerializeField] private Button m_button;
    [SerializeField] private Image m_image;

    public void Init(SlotSymbol p_symbol)
    {
        m_image.sprite = MonoManager<SpriteStorage>.Instance.m_themeCell[Profile.GetCurrentChapter() - 1][(int)p_symbol];
    }

    public void SetSelected(long p_value)
    {
        // Disabling the button stops a second tap on this tile.
        m_button.interactable = false;
        m_selectedText.gameObject.SetActive(true);
        m_selectedText.text = p_value.ToString();
    }

    public void SetNotSelected(long p_value)
    {
        m_button.interactable = false;
        m_notSelectedText.gameObject.SetActive(true);
        m_notSelectedText.text = p_value.ToString();
    }
}
