using UnityEngine;

/// <summary>
/// One cell of a five-reel reel: its symbol, the symbol's sprite, its line multiplier and its win
/// animation. Cells built from the animation prefab (reel cells 0 to 4) also carry the theme's
/// bonus, scatter, wild and jackpot effects.
/// </summary>
public class SlotsCell : MonoBehaviour
{
    #region Initialization
    [SerializeField]
    private SpriteRenderer m_spriteRenderer;
    [SerializeField]
    private Animator m_animator;
    [SerializeField]
    private int m_multiplier = 1;

    private SlotSymbol m_symbol;
    private SlotsCellAnimation m_cellAnimation;
    #endregion

    #region Properties
    /// <summary>
    /// An EmptyWild cell reads as Wild, so expanded and converted wilds pay as wilds.
    /// </summary>
    public SlotSymbol Symbol
    {
        get { return m_symbol; }
    }

    public int Multiplier
    {
        get { return m_multiplier; }
    }

    /// <summary>
    /// Null on cells built from the plain cell prefab.
    /// </summary>
    public SlotsCellAnimation CellAnimation
    {
        get
        {
            if (m_cellAnimation == null)
            {
                m_cellAnimation = GetComponent<SlotsCellAnimation>();
            }
            return m_cellAnimation;
        }
    }
    #endregion

    #region Symbol
    /// <summary>
    /// Sets the symbol and resets the multiplier to 1. With p_setSprite the symbol's sprite of the
    /// current theme is shown; without it the sprite is cleared when p_nullSprite is set, or left
    /// as it is. EmptyWild is stored as Wild and shows the wild sprite: the cells an expanded wild
    /// covers pass false and stay blank under its animation.
    /// On a StickyWild theme a visible cell under a stuck wild stays Wild, and a wild landing on a
    /// visible cell sticks until the next paid spin empties the sticky pool.
    /// </summary>
    public void SetSymbol(SlotSymbol p_symbol, bool p_setSprite = true, bool p_nullSprite = true)
    {
        SlotSymbol symbol = p_symbol == SlotSymbol.EmptyWild ? SlotSymbol.Wild : p_symbol;

        if (MonoManager<SlotsGameController>.Instance.CurrentThemeType == ThemeType.StickyWild && IsVisibleReelCell())
        {
            StickyPool stickyPool = MonoManager<SlotsGameController>.Instance.Pool;
            if (stickyPool.HasObjectAt(transform.position))
            {
                symbol = SlotSymbol.Wild;
            }
            else if (symbol == SlotSymbol.Wild)
            {
                stickyPool.PlaceObject(transform.position);
            }
        }

        m_symbol = symbol;
        m_multiplier = 1;
        gameObject.name = m_symbol.ToString();

        if (p_setSprite)
        {
            m_spriteRenderer.sprite = MonoManager<SpriteStorage>.Instance.m_themeCell[(int)Profile.GetTheme()][(int)m_symbol];
        }
        else if (p_nullSprite)
        {
            m_spriteRenderer.sprite = null;
        }
    }

    /// <summary>
    /// Cells 2 to 4 of a reel are the three rows on screen; a cell outside a reel is none of them.
    /// </summary>
    private bool IsVisibleReelCell()
    {
        SlotsWheel wheel = GetComponentInParent<SlotsWheel>();
        if (wheel == null)
        {
            return false;
        }

        int index = System.Array.IndexOf(wheel.m_cells, this);
        return index >= 2 && index <= 4;
    }

    /// <summary>
    /// Shows p_cell's sprite without taking its symbol, for the reel's scrolling tail.
    /// </summary>
    public void CopySprite(SlotsCell p_cell)
    {
        m_spriteRenderer.sprite = p_cell.m_spriteRenderer.sprite;
    }

    /// <summary>
    /// Hides the sprite; the symbol stays, as a collected cumulative symbol still counts.
    /// </summary>
    public void RemoveSprite()
    {
        m_spriteRenderer.sprite = null;
    }
    #endregion

    #region Animation
    public void PlayWinAnimation()
    {
        m_animator.SetBool("Win", true);
    }

    public void StopAnimation()
    {
        m_animator.SetBool("Win", false);
    }
    #endregion
}
