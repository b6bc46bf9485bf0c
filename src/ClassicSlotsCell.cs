/*
 * Holds one reel cell's symbol and multiplier and keeps its main and glow SpriteRenderers showing
 * that symbol's sprite from ClassicSpriteStorage. Each SetSymbol call also renames the GameObject
 * after the symbol.
 */
using UnityEngine;

public class ClassicSlotsCell : MonoBehaviour {
    private ClassicSlotSymbol m_symbol;

    public ClassicSlotSymbol Symbol {
        get {
            return m_symbol;
        }

        set {
            this.m_symbol = value;
        }
    }

    public GameObject SpriteGameObject {
        get {
            return spriteRenderer.gameObject;
        }
    }

    public SpriteRenderer BaseSpriteRenderer {
        get {
            return spriteRenderer;
        }
    }

    [SerializeField]
    private SpriteRenderer spriteRenderer;

    [SerializeField]
    private SpriteRenderer glowRenderer;

    [SerializeField]
    private Sprite baseSprite;

    public Animator m_animator;

    [SerializeField]
    private int m_multiplier = 1;

    public int Multiplier {
        get {
            return m_multiplier;
        }
    }

    /// <summary>
    /// The multiplier is reset to 1. With p_issetSprite, Blank gets no sprite and any other symbol
    /// gets its storage sprite on both renderers; otherwise p_isNullSprite decides whether both
    /// renderers are cleared or keep their current sprites.
    /// </summary>
    public void SetSymbol(ClassicSlotSymbol symbol, bool p_issetSprite = true, bool p_isNullSprite = true) {
        m_symbol = symbol;
        m_multiplier = 1;
        this.gameObject.name = m_symbol.ToString();

        if (p_issetSprite) {
            if (m_symbol != ClassicSlotSymbol.Blank) {
                Debug.LogError(m_symbol);
                baseSprite = MonoManager<ClassicSpriteStorage>.Instance.m_classicThemeCell[m_symbol];
            } else {
                baseSprite = null;
            }
            spriteRenderer.sprite = baseSprite;
            glowRenderer.sprite = baseSprite;
        } else {
            if (p_isNullSprite) {
                spriteRenderer.sprite = null;
                glowRenderer.sprite = null;
            }
        }
    }

    /// <summary>
    /// Sets a multiplier without fetching a new sprite. The main renderer gets baseSprite as last
    /// stored by the other overload, and the glow renderer is left unchanged.
    /// </summary>
    public void SetSymbol(ClassicSlotSymbol symbol, int p_multiplier) {
        m_symbol = symbol;
        this.gameObject.name = m_symbol.ToString();

        m_multiplier = p_multiplier;

        spriteRenderer.sprite = baseSprite;
    }

    public void SetAnimator(bool p_bool) {
        m_animator.enabled = p_bool;
    }
}
