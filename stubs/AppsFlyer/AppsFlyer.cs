// Stand-in for the AppsFlyer attribution SDK: nothing is sent and no callbacks come back; the rich
// events tracked are kept in memory (TrackedEvents), each with a copy of its values.
using System.Collections.Generic;

public static class AppsFlyer
{
    public sealed class TrackedEvent
    {
        public TrackedEvent(string p_name, IReadOnlyDictionary<string, string> p_values)
        {
            Name = p_name;
            Values = p_values;
        }

        public string Name { get; private set; }
        public IReadOnlyDictionary<string, string> Values { get; private set; }
    }

    private static readonly List<TrackedEvent> s_trackedEvents = new List<TrackedEvent>();

    /// <summary>Every trackRichEvent call, in order.</summary>
    public static IReadOnlyList<TrackedEvent> TrackedEvents { get { return s_trackedEvents; } }

    public static void setAppsFlyerKey(string p_key) { }
    public static void setAppID(string p_appID) { }
    public static void setCollectIMEI(bool p_collect) { }
    public static void init(string p_devKey) { }

    public static void trackRichEvent(string p_eventName, Dictionary<string, string> p_eventValues)
    {
        var values = p_eventValues == null ? new Dictionary<string, string>() : new Dictionary<string, string>(p_eventValues);
        s_trackedEvents.Add(new TrackedEvent(p_eventName, values));
    }

    public static void loadConversionData(string p_callbackObject, string p_onSuccess, string p_onError) { }
    public static void getConversionData() { }

    public static void createValidateInAppListener(string p_callbackObject, string p_onSuccess, string p_onFailure) { }

    public static void validateReceipt(string p_publicKey, string p_purchaseData, string p_signature, string p_price,
        string p_currency, Dictionary<string, string> p_extraParams) { }
}
