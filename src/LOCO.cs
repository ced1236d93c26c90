using UnityEngine;

/// <summary>
/// Wrapper for LOCA -Named after the Loco-loco
/// </summary>
public class LOCO
{
    /// <summary>
    /// Wrapper for LocalizationManager.LocalizeText
    /// </summary>
    public static string TEXT(string locStringID, params System.Object[] locStringParams)
    {
        // The params go to LocalizeText for formatting, and the string ID is not checked here.
        return Jigsaw.LocalizationManager.GetInstance().LocalizeText(locStringID, locStringParams);
    }
};
