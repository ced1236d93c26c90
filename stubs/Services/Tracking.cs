// Stand-ins for the two tracking services behind AnalyticsTrackingManager, each a component on the
// service object that the game is given. Nothing is sent anywhere: each event is kept and printed.
using System.Collections.Generic;
using UnityEngine;

namespace Tracking
{
    /// <summary>
    /// Stand-in for the web analytics tracker (category, action, label events).
    /// </summary>
    public class GoogleAnalyticsTracker : MonoBehaviour
    {
        public List<string> Events = new List<string>();

        public void LogEvent(string category, string action, string label)
        {
            string line = string.Format("{0}/{1}/{2}", category, action, label);
            Events.Add(line);
            System.Console.WriteLine("GoogleAnalytics event: " + line);
        }
    }

    /// <summary>
    /// Stand-in for the game analytics tracker (design events with a colon-separated ID).
    /// </summary>
    public class GameAnalyticsTracker : MonoBehaviour
    {
        public List<string> Events = new List<string>();

        public void NewDesignEvent(string eventID)
        {
            Events.Add(eventID);
            System.Console.WriteLine("GameAnalytics event: " + eventID);
        }
    }
}
