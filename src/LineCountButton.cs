using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A marker beside the reels showing the machine's payline count on the theme's button art.
/// </summary>
public class LineCountButton : MonoBehaviour
{
    [SerializeField]
    private Image m_image;
    [SerializeField]
    private Text m_lineCountText;

    public void UpdateSprite(Sprite p_sprite)
    {
        m_image.sprite = p_sprite;
    }

    public void UpdateLineCount(int p_lineCount)
    {
        m_lineCountText.text = p_lineCount.ToString();
    }
}
