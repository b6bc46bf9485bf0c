/*
 * Runs welcome-screen actions in first-in, first-out order. Each Dequeue runs the oldest action,
 * first closing the TopBarHUD promo when WelcomeOverlay.m_model is null, and reopens the promo
 * once the queue is empty. ClearQueue drops all pending actions and reopens the promo.
 */
using System.Collections.Generic;
using UnityEngine;

public class WelcomeScreenManager : NonMonoManager<WelcomeScreenManager> {

    Queue<System.Action> m_welcomeScreens = new Queue<System.Action>();

    public void EnQueue(System.Action p_queue)
    {
        m_welcomeScreens.Enqueue(p_queue);
    }
    public void Dequeue()
    {
        Debug.LogError("DEQUE");

        if(m_welcomeScreens.Count > 0)
        {
            if(WelcomeOverlay.m_model == null)
                BaseCanvas<TopBarHUD>.Instance.ClosePromo();

            m_welcomeScreens.Dequeue()();
        }
        else
        {
            Debug.LogError("Queue has no Data");
            BaseCanvas<TopBarHUD>.Instance.OpenPromo();
        }
    }

    public void ClearQueue()
    {
        BaseCanvas<TopBarHUD>.Instance.OpenPromo();
        m_welcomeScreens.Clear();
    }
}
