using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One of the 80 keno tiles. Its number is its place in the controller's tiles, plus one. A
/// picked tile is in the controller's PlayerNumbers under its number; a drawn ball marks its tile,
/// and a drawn picked tile counts a hit.
/// </summary>
public class NumberController : MonoBehaviour
{
    [SerializeField]
    private Image m_tileImage;
    [SerializeField]
    private Color m_pickedColor = Color.yellow;
    [SerializeField]
    private Color m_idleColor = Color.white;
    [SerializeField]
    private GameObject m_drawnMark;
    [SerializeField]
    private GameObject m_hitMark;

    private KenoController m_controller;
    private bool m_isPicked;

    private KenoController Controller
    {
        get
        {
            if (m_controller == null)
            {
                m_controller = GetComponentInParent<KenoController>();
            }
            return m_controller;
        }
    }

    /// <summary>
    /// The tile's keno number, 1 to 80.
    /// </summary>
    private int Number
    {
        get { return System.Array.IndexOf(Controller.m_numbers, this) + 1; }
    }

    #region Picking
    /// <summary>
    /// The tile's button: picks it, or takes the pick back, while no round or lucky pick runs. At
    /// ten picks no more tiles can be picked.
    /// </summary>
    public void OnClickTile()
    {
        if (Controller.onPlay)
        {
            return;
        }

        MonoManager<AudioManager>.Instance.PlaySound("tapbt", false, 0);

        if (m_isPicked)
        {
            m_isPicked = false;
            m_tileImage.color = m_idleColor;
            Controller.PlayerNumbers.Remove(Number.ToString());
            Controller.spots--;
        }
        else if (Controller.spots < 10)
        {
            Pick();
        }
    }

    /// <summary>
    /// Picked by the lucky pick. A tile still marked from before the lucky pick started is counted
    /// again without taking another spot.
    /// </summary>
    public void onLuckClick()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt", false, 0);

        if (m_isPicked)
        {
            Controller.PlayerNumbers[Number.ToString()] = this;
        }
        else
        {
            Pick();
        }
    }

    private void Pick()
    {
        m_isPicked = true;
        m_tileImage.color = m_pickedColor;
        Controller.PlayerNumbers[Number.ToString()] = this;
        Controller.spots++;
    }
    #endregion

    #region Draw
    /// <summary>
    /// A ball with this tile's number was drawn.
    /// </summary>
    public void RandomHit()
    {
        m_drawnMark.SetActive(true);
        if (m_isPicked)
        {
            m_hitMark.SetActive(true);
            Controller.m_hits++;
        }
    }
    #endregion

    #region Resets
    /// <summary>
    /// Clears the last round's draw marks before a new round; picks stay.
    /// </summary>
    public void tileRoundReset()
    {
        m_drawnMark.SetActive(false);
        m_hitMark.SetActive(false);
    }

    /// <summary>
    /// Clears the draw marks before a lucky pick; the marks of earlier picks stay on the board.
    /// </summary>
    public void ResetForLuckyPick()
    {
        tileRoundReset();
    }

    /// <summary>
    /// Back to an unpicked, undrawn tile.
    /// </summary>
    public void tileReset()
    {
        m_isPicked = false;
        m_tileImage.color = m_idleColor;
        tileRoundReset();
    }
    #endregion
}
