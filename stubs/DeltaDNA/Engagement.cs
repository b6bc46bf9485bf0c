// Stand-in for the DeltaDNA SDK's Engage types: Engagement (a decision-point request and the JSON it
// got back) and ImageMessage (made only from a response that holds an "image" entry).
using System;
using System.Collections.Generic;

namespace DeltaDNA
{
    public class Engagement
    {
        public Engagement(string p_decisionPoint) { DecisionPoint = p_decisionPoint; }

        public string DecisionPoint { get; private set; }

        /// <summary>The response, filled in by DDNA.RequestEngagement (null until it has answered).</summary>
        public Dictionary<string, object> JSON { get; internal set; }
    }

    public class ImageMessage
    {
        public event Action OnDidReceiveResources;

        private ImageMessage() { }

        /// <summary>Null when the engagement's response holds no image message.</summary>
        public static ImageMessage Create(Engagement p_engagement)
        {
            if (p_engagement == null || p_engagement.JSON == null || !p_engagement.JSON.ContainsKey("image")) return null;
            return new ImageMessage();
        }

        /// <summary>Nothing to download: the resources count as received at once.</summary>
        public void FetchResources()
        {
            if (OnDidReceiveResources != null) OnDidReceiveResources();
        }
    }
}
