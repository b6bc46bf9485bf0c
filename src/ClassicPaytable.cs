/*
 * Fills a slot paytable screen with the current theme's symbol sprites and lets the player page
 * through its panels. Initialize must run first, because it picks the paytable whose payline
 * matches and stores it in m_currentPaytable, which the open, arrow, close and display methods all
 * read. The arrow handlers hide the current page before changing the shared m_displayIndex, and
 * UpdateDisplay then clamps that index and shows its page.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ClassicPaytable : MonoBehaviour {
    [SerializeField]
    private Button m_left;
    [SerializeField]
    private Button m_right;

    [SerializeField]
    private List<Paytable> m_paytable = new List<Paytable>();

    public GameObject m_paytableParent;

    private Paytable m_currentPaytable;

    public int m_displayIndex = 0;

    public void Initialize(int p_payline) {
        // Every entry is checked, so with duplicate paylines the last match wins; with no match
        // m_currentPaytable keeps its earlier value.
        for (int i = 0; i < m_paytable.Count; i++) {
            if (p_payline == m_paytable[i].payline) {
                m_currentPaytable = m_paytable[i];
            }
        }

        //------ Initialize images in paytable
        //------ High1
        for (int i = 0; i < MAX_LINE; i++) {
            m_currentPaytable.m_high1[i].sprite = MonoManager<ClassicSpriteStorage>.Instance.m_classicThemeCell[ClassicSlotSymbol.High1];
        }

        //------ High2
        for (int i = 0; i < MAX_LINE; i++) {
            m_currentPaytable.m_high2[i].sprite = MonoManager<ClassicSpriteStorage>.Instance.m_classicThemeCell[ClassicSlotSymbol.High2];
        }

        //------ Low0
        for (int i = 0; i < MAX_LINE; i++) {
            m_currentPaytable.m_low0[i].sprite = MonoManager<ClassicSpriteStorage>.Instance.m_classicThemeCell[ClassicSlotSymbol.Low0];
        }

        //------ Jackpot
        for (int i = 0; i < 3; i++) {
            m_currentPaytable.m_jackpot[i].sprite = MonoManager<ClassicSpriteStorage>.Instance.m_classicThemeCell[ClassicSlotSymbol.Jackpot];
        }

        //------ Low1, High0
        for (int i = 0, count = m_currentPaytable.m_low1.Length;i < count; i++) {
            m_currentPaytable.m_low1[i].sprite = MonoManager<ClassicSpriteStorage>.Instance.m_classicThemeCell[ClassicSlotSymbol.Low1];
            m_currentPaytable.m_high0[i].sprite = MonoManager<ClassicSpriteStorage>.Instance.m_classicThemeCell[ClassicSlotSymbol.High0];

            // Only the 9-payline table skips Low2 sprites here, and only it gets a third wild
            // below.
            if (p_payline != 9) {
                m_currentPaytable.m_low2[i].sprite = MonoManager<ClassicSpriteStorage>.Instance.m_classicThemeCell[ClassicSlotSymbol.Low2];
            }
        }

        //------ Wild1, Wild2
        m_currentPaytable.m_wild1.sprite = MonoManager<ClassicSpriteStorage>.Instance.m_classicThemeCell[ClassicSlotSymbol.Wild1];
        m_currentPaytable.m_wild2.sprite = MonoManager<ClassicSpriteStorage>.Instance.m_classicThemeCell[ClassicSlotSymbol.Wild2];
        if (p_payline == 9) {
            m_currentPaytable.m_wild3.sprite = MonoManager<ClassicSpriteStorage>.Instance.m_classicThemeCell[ClassicSlotSymbol.Wild3];
        }
    }

    public void Open() {
        m_paytableParent.SetActive(true);
        m_currentPaytable.m_panel.SetActive(true);

        UpdateDisplay();
    }

    public void OnClickLeft() {
        // The page is hidden before the index moves so it doesn't stay visible; UpdateDisplay
        // clamps the new index, so pressing left on page 0 stays on 0.
        m_currentPaytable.m_display[m_displayIndex].SetActive(false);
        m_displayIndex--;
        UpdateDisplay();
    }

    public void OnClickRight() {
        m_currentPaytable.m_display[m_displayIndex].SetActive(false);
        m_displayIndex++;
        UpdateDisplay();
    }

    public void OnClickClose() {
        m_currentPaytable.m_display[m_displayIndex].SetActive(false);
        // Resetting to 0 makes the next Open start on the first page.
        m_displayIndex = 0;
        m_currentPaytable.m_panel.SetActive(false);
    }

    /// <summary>
    /// Both arrows are re-enabled, then the index is clamped and the arrow that points past the end
    /// is disabled. With three pages, index 3 after a right press becomes 2 and right is disabled,
    /// while index 1 leaves both arrows on.
    /// </summary>
    private void UpdateDisplay() {
        m_right.interactable = true;
        m_left.interactable = true;

        if (m_displayIndex <= 0) {
            m_displayIndex = 0;
            m_left.interactable = false;
        }
        else if(m_displayIndex >= (m_currentPaytable.m_display.Count - 1)) {
            m_displayIndex = m_currentPaytable.m_display.Count - 1;
            m_right.interactable = false;
        }

        m_currentPaytable.m_display[m_displayIndex].SetActive(true);
    }

    /// <summary>
    /// Row length used for the High1, High2 and Low0 images in Initialize.
    /// </summary>
    private const int MAX_LINE = 4;
}
