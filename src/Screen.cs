using UnityEngine;

/// <summary>
/// Base of the screen controllers. InitScreen runs when the screen wakes, PreStart and PostStart when
/// it starts; control events go to HandleControlEvent, and the device's back key arrives as
/// EventID.BACK.
/// </summary>
public abstract class Screen : ComponentBase, ControlHandler
{
    public class EventID
    {
        public static string BACK = "BACK";
    }

    // The engine's name of the device's back key
    private static string KEY_BACK = "escape";

    // CLASS METHODS ==========================================================
    protected override void InitComponent()
    {
        InitScreen();
    }

    private void Start()
    {
        PreStart();
        PostStart();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KEY_BACK))
        {
            HandleScreenEvent(EventID.BACK);
        }
    }

    /*---------------------------------
     * HandleEvent()
     * 
     * Passes the events of the controls this screen listens to on to the screen
     * ---------------------------------*/
    public void HandleEvent(string controlID, string eventID, string eventValue)
    {
        HandleControlEvent(controlID, eventID, eventValue);
    }

    // VIRTUALS ---------------------------------------------------------------
    protected virtual void InitScreen()
    {
    }

    protected virtual void PreStart()
    {
    }

    protected virtual void PostStart()
    {
    }

    public virtual void HandleScreenEvent(string eventID, string eventValue = "")
    {
    }

    public virtual object GetScreenData(string dataType)
    {
        return null;
    }

    protected abstract void HandleControlEvent(string controlID, string eventID, string eventValue);
}
