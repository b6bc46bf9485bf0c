using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the ball just drawn, coloured by its letter column and labelled like "B 12", and calls
/// its number.
/// </summary>
public class BingoBallController : MonoBehaviour
{
    #region Variables
    [SerializeField] private Image m_ball;
    [SerializeField] private Text m_ballText;
    #endregion

    public void Initialize()
    {
        m_ballText.text = string.Empty;
        m_ball.gameObject.SetActive(false);
    }

    public void Draw(BingoModel p_model)
    {
        m_ball.sprite = MonoManager<SpriteStorage>.Instance.bingoBalls[(int)p_model.Type];
        m_ballText.text = p_model.Name;
        // Off and on again restarts the ball's drop-in animation.
        m_ball.gameObject.SetActive(false);
        m_ball.gameObject.SetActive(true);
        MonoManager<AudioManager>.Instance.PlaySound(p_model.Value.ToString(), false, 0f);
    }
}
