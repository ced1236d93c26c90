/*
 * A pressable control that also carries a selected flag for callers. A press or the pointer
 * entering engages it, leaving disengages it, and a release event is sent only while engaged.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterButton : Control
{
    private bool mEngaged;
    private bool mSelected;


    // FUNCTIONS

    public void Select()
    {
        mSelected = true;
    }

    public void Deselect()
    {
        mSelected = false;
    }

    public bool IsSelected()
    {
        return mSelected;
    }

    // INPUT

    public override void HandlePress(Vector3 screenPos)
    {
        mEngaged = true;
        SendControlEvent(ControlEvents.CONTROL_PRESSED);
    }

    public override void HandleRelease()
    {
        // A release after the pointer has left sends nothing.
        if (mEngaged)
        {
            mEngaged = false;
            SendControlEvent(ControlEvents.CONTROL_RELEASED);
        }
    }

    public override void HandleEnter()
    {
        mEngaged = true;
    }

    public override void HandleExit()
    {
        mEngaged = false;
    }
}
