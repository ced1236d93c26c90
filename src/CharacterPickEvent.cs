/// <summary>
/// Analytics event: The character that a player picks.
/// </summary>
public class CharacterPickEvent : Jigsaw.AnalyticsEvents.GenericEvent
{
    public CharacterPickEvent(string characterID) : base("CharacterPick", characterID)
    {
    }
}
