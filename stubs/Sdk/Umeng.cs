// Stands for the Umeng analytics SDK (Umeng.Analytics): each call is reported to the log.
using UnityEngine;

namespace Umeng {
    public static class Analytics {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) {
            Debug.Log("Umeng start: " + appKey + " / " + channelId);
        }

        public static void Event(string eventId, string label) {
            Debug.Log("Umeng event: " + eventId + " = " + label);
        }
    }
}
