/// <summary>
/// Static access class for the AnalyticsManager instance
/// </summary>
public class CANARY
{
    /// <summary>
    /// Sends the event to every registered analytics observer
    /// </summary>
    public static void SEND(Jigsaw.AnalyticsEvents.EventData eventData)
    {
        Jigsaw.AnalyticsManager.GetInstance().SendEvent(eventData);
    }
}
