/*
 * Shared string identifiers naming control press, release and move events.
 */
using UnityEngine;

public class ControlEvents
{
    public static string CONTROL_PRESSED = "ControlPressed";
    public static string CONTROL_RELEASED = "ControlReleased";
    public static string CONTROL_MOVED = "ControlMoved";
}
