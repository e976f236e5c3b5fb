// Stand-in for the Firebase Analytics plug-in: LogEvent only writes the event name to the log.
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name)
        {
            Debug.Log("FirebaseAnalytics.LogEvent " + name);
        }
    }
}
