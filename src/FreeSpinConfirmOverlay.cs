/*
 * Confirmation shown before a free spin. It runs a stored callback once, either on tap or after
 * GameLoader's auto-close delay.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class FreeSpinConfirmOverlay : BaseBundledOverlay<FreeSpinConfirmOverlay>
{
    Action m_callback;
    
    public void Open(Action p_callback, float p_delay)
    {
        Open();
        m_callback = p_callback;
        if(GameLoader.Instance.isAutoClose)
        {
        	Invoke ("OnSpin", GameLoader.Instance.delayClose);
        }
    }

    public void OnSpin()
    {
        if (m_callback != null)
        {
            m_callback();
            // Clearing the callback keeps a timer and a tap from both running it.
            m_callback = null;
        }
        CancelInvoke();
        Close();
    }
}
