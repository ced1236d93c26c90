/// <summary>
/// A receiver of the events that a Control sends.
/// </summary>
public interface ControlHandler
{
    void HandleEvent(string controlID, string eventID, string eventValue);
}
