// Stand-in for the GameAnalytics SDK: an error event is logged, not sent.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAErrorSeverity { Debug }

    public static class GameAnalytics
    {
        public static void NewErrorEvent(GAErrorSeverity severity, string message)
        {
            UnityEngine.Debug.Log("GameAnalytics error event (" + severity + "): " + message);
        }
    }
}
