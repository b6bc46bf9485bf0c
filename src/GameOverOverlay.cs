/*
 * Shows a mini-game's result title and prize amount and logs the amount as an AppsFlyer event. On
 * Close it credits the prize through ApplyBonusWin and then runs the caller's action.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GameOverOverlay : BaseOverlay<GameOverOverlay>
{

    [SerializeField] private Text m_titleText;
    [SerializeField] private Text m_amountText;

    private long m_winAmount;
    private Action m_Callback;

    public void Open(string p_title, long p_amount, Action p_Callback)
    {
        Open();
        m_titleText.text = p_title;
        m_winAmount = p_amount;
        m_amountText.text = Tools.ConvertChips((ulong)p_amount);
        m_Callback = p_Callback;

        System.Collections.Generic.Dictionary<string, string> properties = new System.Collections.Generic.Dictionary<string, string>();
        properties.Add("Amount", p_amount.ToString());
        AppsFlyer.trackRichEvent("MiniGame Prize Result", properties);

    }

    public override void Close()
    {
        base.Close();
        MonoManager<SlotsGameController>.Instance.ApplyBonusWin(1, m_winAmount);
        // Open must have received a non-null action, since the callback is called directly here.
        m_Callback();
    }
}
