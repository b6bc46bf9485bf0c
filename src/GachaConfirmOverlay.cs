/*
 * Shows the confirmation panel for one briefcase type along with the player's coins and diamonds,
 * and runs the caller's action once when Buy is tapped. OnClickBuy invokes the stored callback,
 * clears it and then closes. FadeOut hides the overlay at once instead of animating it.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using Sirenix.Serialization;

public class GachaConfirmOverlay : BaseBundledOverlay<GachaConfirmOverlay> {

    [SerializeField]
	private GameObject[] m_gachaConfirmPanel;
    [SerializeField]
    private Text[] gachaRemainingCurrency;

    private Action m_callback;
    public void Open(GatchaType p_type, Action p_callback)
    {
        gachaRemainingCurrency[0].text = MonoManager<PlayerDataManager>.Instance.Coins.ToString("N0");
        gachaRemainingCurrency[1].text = MonoManager<PlayerDataManager>.Instance.Diamonds.ToString("N0");
        gachaRemainingCurrency[2].text = MonoManager<PlayerDataManager>.Instance.Diamonds.ToString("N0");

        Open ();
        for(int i = 0; i < m_gachaConfirmPanel.Length; ++i)
        {
            m_gachaConfirmPanel [i].SetActive (false);
        }
        m_callback = p_callback;
		// (int)p_type indexes the panel array, so the panels must be ordered like the GatchaType
		// values.
		m_gachaConfirmPanel [(int)p_type].SetActive (true);
    }

    public void OnClickBuy()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        if (m_callback != null)
        {
            m_callback();
            m_callback = null;
        }
        base.Close();
    }

    protected override void FadeOut()
    {
        this.GetComponent<CanvasGroup>().alpha = 0f;
        OnClose();
    }
}
