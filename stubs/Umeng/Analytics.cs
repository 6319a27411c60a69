// Stand-in for the Umeng analytics SDK (Umeng.Analytics): sends nothing, only logs the calls while logging is on.
using UnityEngine;

namespace Umeng
{
    /// <summary>
    /// Every call only builds a message, which is written with Debug.Log only after
    /// SetLogEnabled(true).
    /// </summary>
    public static class Analytics
    {
        private static bool logEnabled;

        public static void SetLogEnabled(bool value)
        {
            logEnabled = value;
        }

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Log("start, app key " + appKey + ", channel " + channelId);
        }

        public static void onPause()
        {
            Log("pause");
        }

        public static void onResume()
        {
            Log("resume");
        }

        public static void onKillProcess()
        {
            Log("kill process");
        }

        private static void Log(string message)
        {
            if (logEnabled)
            {
                Debug.Log("Umeng analytics: " + message);
            }
        }
    }
}
