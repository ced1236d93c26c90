using UnityEngine;

/// <summary>
/// Static access class for InputSystem instance
/// </summary>
public class INPUT
{
    /// <summary>
    /// Enables input
    /// </summary>
    public static void ENABLE()
    {
        // This changes shared state in InputSystem, so whatever is disabled anywhere must be
        // enabled again by some caller.
        Jigsaw.InputSystem.GetInstance().Enable();
    }

    /// <summary>
    /// Disables input
    /// </summary>
    public static void DISABLE()
    {
        Jigsaw.InputSystem.GetInstance().Disable();
    }

    /// <summary>
    /// Returns if input is enabled
    /// </summary>
    /// <returns>
    /// True if enabled
    /// </returns>
    public static bool IS_ENABLED()
    {
        // Reads the current InputSystem state each time and keeps no copy here.
        return Jigsaw.InputSystem.GetInstance().IsEnabled();
    }
}
