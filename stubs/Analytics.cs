// Stand-in for the DevToDev analytics SDK (DevToDev.Analytics, CustomEventParams), the AppsFlyer
// SDK and the TapticPlugin haptics: they record each call where a test can read it and log one line.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DevToDev
{
    public class CustomEventParams
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        public void AddParam(string name, int value) => Values[name] = value;
        public void AddParam(string name, float value) => Values[name] = value;
        public void AddParam(string name, string value) => Values[name] = value;
    }

    public static class Analytics
    {
        /// <summary>Every event sent, with a copy of its parameters at the time.</summary>
        public static readonly List<(string Name, Dictionary<string, object> Params)> Sent = new List<(string, Dictionary<string, object>)>();

        public static void Initialize(string appId, string secretKey) => Debug.Log("[DevToDev] Initialize " + appId);

        public static void CustomEvent(string name, CustomEventParams eventParams)
        {
            var copy = new Dictionary<string, object>(eventParams.Values);
            Sent.Add((name, copy));
            Debug.Log($"[DevToDev] {name} {{{string.Join(", ", copy.Select(p => p.Key + "=" + p.Value))}}}");
        }
    }
}

public static class AppsFlyer
{
    public static readonly List<string> Calls = new List<string>();

    private static void Record(string call)
    {
        Calls.Add(call);
        Debug.Log("[AppsFlyer] " + call);
    }

    public static void setAppsFlyerKey(string key) => Record("setAppsFlyerKey " + key);
    public static void setAppID(string appId) => Record("setAppID " + appId);
    public static void init(string key, string callbackObject) => Record("init " + key + " " + callbackObject);
}

namespace TapticPlugin
{
    public enum ImpactFeedback { Light, Medium, Heavy }

    public static class TapticManager
    {
        public static readonly List<ImpactFeedback> Impacts = new List<ImpactFeedback>();

        public static void Impact(ImpactFeedback feedback)
        {
            Impacts.Add(feedback);
            Debug.Log("[Taptic] Impact " + feedback);
        }
    }
}
