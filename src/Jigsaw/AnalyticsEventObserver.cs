namespace Jigsaw
{
    /// <summary>
    /// A receiver of the analytics events that AnalyticsManager sends.
    /// </summary>
    public interface AnalyticsEventObserver
    {
        void NotifyEvent(AnalyticsEvents.EventData eventData);
    }
}
