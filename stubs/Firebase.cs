// Stand-in for the Firebase Analytics service: it records the events logged and sends nothing.
using System.Collections.Generic;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static readonly List<string> logged = new List<string>();

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            logged.Add(name + "|" + parameterName + "|" + parameterValue);
        }
    }
}
