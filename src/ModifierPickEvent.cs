/// <summary>
/// Analytics event: The round modifier that a player picks.
/// </summary>
public class ModifierPickEvent : Jigsaw.AnalyticsEvents.GenericEvent
{
    public ModifierPickEvent(string modifierID) : base("ModifierPick", modifierID)
    {
    }
}
