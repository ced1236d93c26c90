using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Forwards input to every registered handler under this control's ID; subclasses override the
/// input methods to decide which events to send.
/// </summary>
public class Control : MonoBehaviour, Jigsaw.InputSystemHandler
{
    // VARIABLES ==============================================================
    [SerializeField]
    public string ID = string.Empty;

    /// <summary>
    /// Keeps registration order, so handlers are called in the order they were added.
    /// </summary>
    private List<ControlHandler> mControlHandlers = new List<ControlHandler>();

    // CLASS METHODS ==========================================================
    
    /*---------------------------------
     * RegisterHandler()
     * 
     * Registers a control handler to start recieving any control events this control manages
     * ---------------------------------*/
    public void RegisterHandler(ControlHandler controlHandler)
    {
        // Null and repeat registrations are ignored, so each handler gets an event only once.
        if ((null != controlHandler) && (!mControlHandlers.Contains(controlHandler)))
        {
            mControlHandlers.Add(controlHandler);
        }
    }

    /*---------------------------------
     * SendControlEvent()
     * 
     * Sends an event to all registered control handlers which includes the given event ID and event value
     * ---------------------------------*/
    public void SendControlEvent(string eventID, string eventValue = "")
    {
        // With no handlers the event is dropped and not logged.
        if (0 < mControlHandlers.Count)
        {
            DEBUG.LOG("Control Event [ID:{0}] [EventID:{1}], [Val:{2}]", ID, eventID, eventValue);
            // Send a control event to our control handlers
            foreach (ControlHandler controlHandler in mControlHandlers)
            {
                // Sends the control's own ID so a shared handler can tell controls apart.
                controlHandler.HandleEvent(ID, eventID, eventValue);
            }
        }
    }

    // INPUT SYSTEM HANDLERS ================================================== 
    public virtual void HandlePress(Vector3 screenPos) { }
    /// <summary>
    /// Input handlers do nothing by default, so a bare Control sends no events.
    /// </summary>
    public virtual void HandleRelease() { }
    public virtual void HandleMove(Vector3 screenPos) { }
    public virtual void HandleEnter() { }
    public virtual void HandleExit() { }
}
