using UnityEngine;
using Jigsaw;
using Tracking;

/// <summary>
/// Passes every analytics event to the two tracking services on the objects that the game is given.
/// </summary>
public static class AnalyticsTrackingManager
{
    /// <summary>
    /// Sends category, action and label to the web analytics tracker.
    /// </summary>
    private class GoogleAnalyticsObserver : AnalyticsEventObserver
    {
        private GoogleAnalyticsTracker mTracker;

        public GoogleAnalyticsObserver(GoogleAnalyticsTracker tracker)
        {
            mTracker = tracker;
        }

        public void NotifyEvent(AnalyticsEvents.EventData eventData)
        {
            mTracker.LogEvent(eventData.GetData(0), eventData.GetData(1), eventData.GetData(2));
        }
    }

    /// <summary>
    /// Sends all of the event's data as one design event ID to the game analytics tracker.
    /// </summary>
    private class GameAnalyticsObserver : AnalyticsEventObserver
    {
        private GameAnalyticsTracker mTracker;

        public GameAnalyticsObserver(GameAnalyticsTracker tracker)
        {
            mTracker = tracker;
        }

        public void NotifyEvent(AnalyticsEvents.EventData eventData)
        {
            string[] dataItems = new string[eventData.GetEventDataCount()];
            for (int i = 0; i < dataItems.Length; i++)
            {
                dataItems[i] = eventData.GetData(i);
            }
            mTracker.NewDesignEvent(string.Join(":", dataItems));
        }
    }

    /// <summary>
    /// Registers an observer for each tracking service found on the given objects.
    /// </summary>
    public static void Init(GameObject googleAnalytics, GameObject gameAnalytics)
    {
        AnalyticsManager analyticsManager = AnalyticsManager.GetInstance();
        analyticsManager.Reset();
        if (null != googleAnalytics && null != googleAnalytics.GetComponent<GoogleAnalyticsTracker>())
        {
            analyticsManager.RegisterObserver(new GoogleAnalyticsObserver(googleAnalytics.GetComponent<GoogleAnalyticsTracker>()));
        }
        if (null != gameAnalytics && null != gameAnalytics.GetComponent<GameAnalyticsTracker>())
        {
            analyticsManager.RegisterObserver(new GameAnalyticsObserver(gameAnalytics.GetComponent<GameAnalyticsTracker>()));
        }
    }
}
