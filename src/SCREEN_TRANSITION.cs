/// <summary>
/// Wrapper class for ScreenTransition.
/// </summary>
public class SCREEN_TRANSITION
{
    /// <summary>
    /// Event IDs that ScreenTransition passes to a screen's HandleScreenEvent when a fade ends.
    /// </summary>
    public static string TRANSITION_IN = "TRANSITION_IN";
    public static string TRANSITION_OUT = "TRANSITION_OUT";

    public static void TRANS_IN(Screen screen)
    {
        ScreenTransition.GetInstance().TransitionIn(screen);
    }

    public static void TRANS_OUT(Screen screen)
    {
        ScreenTransition.GetInstance().TransitionOut(screen);
    }

    /// <summary>
    /// True while a fade runs or the screen stays covered.
    /// </summary>
    public static bool IS_ENABLED()
    {
        return ScreenTransition.GetInstance().IsEnabled();
    }
}
