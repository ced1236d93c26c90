/// <summary>
/// Analytics event: The game mode that a game starts with.
/// </summary>
public class GameTypeEvent : Jigsaw.AnalyticsEvents.GenericEvent
{
    public GameTypeEvent(string gameModeID) : base("GameType", gameModeID)
    {
    }
}
