/*
 * Coupon entry overlay: opening or closing resets it to the input panel with an empty code, and
 * redeeming opens the redeem page in the browser with the typed code appended.
 */
using UnityEngine;
using UnityEngine.UI;

public class CouponOverlay : BaseBundledOverlay<CouponOverlay> {

    [SerializeField]
    private GameObject m_redeemPanel;

    [SerializeField]
    private GameObject m_loading;

    [SerializeField]
    private InputField m_inputCode;

    public override void Open()
    {
        base.Open();
        Init();
    }

    public override void Close()
    {
        base.Close ();
        Init ();
    }

    void Init()
    {
        m_loading.SetActive (false);
        m_redeemPanel.SetActive (true);
        m_inputCode.text = string.Empty;
    }

    public void Redeem()
    {
        m_loading.SetActive (true);
        m_redeemPanel.SetActive (false);
        Debug.Log ("!@#!@#!@#!@#!@#!@# REDEEM!");
        Application.OpenURL ("https://play.google.com/redeem?code="+m_inputCode.text);
        // Close calls Init, so the loading view and the code field are reset as the overlay
        // closes.
        Close ();
    }
}
