using UnityEngine;

/// <summary>
/// Static access class for GameDataSystem data manager instance
/// </summary>
public class GAMEDATA
{
    /// <summary>
    /// Returns an integer data value associated with the data ID string
    /// </summary>
    /// <param name="dataID">
    /// The unique data ID associated with the data
    /// </param>
    /// <returns>
    /// The integer data value associated with the data ID
    /// </returns>
    public static int GETINT(string dataID) { return GetMainData().GetIntValue(dataID); }

    /// <summary>
    /// Sets an integer data item associated with the data ID string
    /// </summary>
    /// <param name="dataID">
    /// The unique data ID associated with the data
    /// </param>
    /// <param name="dataValue">
    /// Value to set for data key
    /// </param>
    public static void SETINT(string dataID, int dataValue) { GetMainData().SetIntValue(dataID, dataValue); }
    /// <summary>
    /// Sets the value and then writes it at once, so a crash after this call cannot lose this
    /// change.
    /// </summary>
    public static void SETINTSAVE(string dataID, int dataValue) 
    { 
        // The value must be set before SAVE runs, or the write would store the old value.
        SETINT(dataID, dataValue);
        // Only this data ID is written, and other pending changes stay unsaved until SAVEALL or
        // their own save.
        SAVE(dataID);
    }

    /// <summary>
    /// Returns a string data value associated with the data ID string
    /// </summary>
    /// <param name="dataID">
    /// The unique data ID associated with the data
    /// </param>
    /// <returns>
    /// The string data value associated with the data ID
    /// </returns>
    public static string GETSTRING(string dataID) { return GetMainData().GetStringValue(dataID); }

    /// <summary>
    /// Sets a string data item associated with the data ID string
    /// </summary>
    /// <param name="dataID">
    /// The unique data ID associated with the data
    /// </param>
    /// <param name="dataValue">
    /// Value to associate with the string
    /// </param>
    public static void SETSTRING(string dataID, string dataValue) { GetMainData().SetStringValue(dataID, dataValue); }
    /// <summary>
    /// Same as SETINTSAVE for strings, with the set first and then an immediate write of this ID
    /// only.
    /// </summary>
    public static void SETSTRINGSAVE(string dataID, string dataValue) 
    { 
        SETSTRING(dataID, dataValue);
        SAVE(dataID);
    }

    /// <summary>
    /// Returns a float data value associated with the data ID string
    /// </summary>
    /// <param name="dataID">
    /// The unique data ID associated with the data
    /// </param>
    /// <returns>
    /// The float data value associated with the data ID
    /// </returns>
    public static float GETFLOAT(string dataID) { return GetMainData().GetFloatValue(dataID); }

    /// <summary>
    /// Sets a float data item associated with the data ID string
    /// </summary>
    /// <param name="dataID">
    /// The unique data ID associated with the data
    /// </param>
    /// <param name="dataValue">
    /// Value to associate with the float
    /// </param>
    public static void SETFLOAT(string dataID, float dataValue) { GetMainData().SetFloatValue(dataID, dataValue); }
    /// <summary>
    /// Same as SETINTSAVE for floats, with the set first and then an immediate write of this ID
    /// only.
    /// </summary>
    public static void SETFLOATSAVE(string dataID, float dataValue)
    {
        SETFLOAT(dataID, dataValue);
        SAVE(dataID);
    }

    /// <summary>
    /// Returns a bool data value associated with the data ID string
    /// </summary>
    /// <param name="dataID">
    /// The unique data ID associated with the data
    /// </param>
    /// <returns>
    /// The bool value associated with the data ID
    /// </returns>
    public static bool GETBOOL(string dataID) { return GetMainData().GetBoolValue(dataID); }

    /// <summary>
    /// Sets a bool data item associated with the data ID string
    /// </summary>
    /// <param name="dataID">
    /// The unique data ID associated with the data
    /// </param>
    /// <param name="dataValue">
    /// The bool value to set for the data ID
    /// </param>
    public static void SETBOOL(string dataID, bool dataValue) { GetMainData().SetBoolValue(dataID, dataValue); }
    /// <summary>
    /// Same as SETINTSAVE for bools, with the set first and then an immediate write of this ID
    /// only.
    /// </summary>
    public static void SETBOOLSAVE(string dataID, bool dataValue)
    {
        SETBOOL(dataID, dataValue);
        SAVE(dataID);
    }

    /// <summary>
    /// Saves all game data associated with the data ID
    /// </summary>
    /// <param name="dataID">
    /// The unique data ID associated with the data
    /// </param>
    public static void SAVE(string dataID)
    {
        // Writes the data held under this ID, while the getters and setters above work on the main
        // game data manager.
        Jigsaw.GameDataSystem.GetInstance().WriteData(dataID);
    }
    /// <summary>
    /// Writes every data set, where SAVE writes a single ID.
    /// </summary>
    public static void SAVEALL()
    {
        // Use this when many values have changed, since it writes all of them in a single call.
        Jigsaw.GameDataSystem.GetInstance().WriteAllData();
    }

    /// <summary>
    /// Returns a reference to the main game data manager of the GameDataSystem instance
    /// </summary>
    /// <returns>
    /// The main game data manager of the GameDataSystem instance
    /// </returns>
    private static Jigsaw.GameDataManager GetMainData() { return Jigsaw.GameDataSystem.GetInstance().GetMainGameData(); }
}
