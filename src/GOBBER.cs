using UnityEngine;

/// <summary>
/// Static access class for GameObjectBaseManager
/// </summary>
public class GOBBER
{
    /// <summary>
    /// Returns a game object by name
    /// </summary>
    /// <param name="objectName">
    /// The name of the game object to return
    /// </param>
    /// <returns>
    /// The game object with the name specified
    /// </returns>
    public static Jigsaw.GameObjectBase GET(string objectName)
    {
        // Passes the name straight to GameObjectBaseManager, so lookup rules such as a missing
        // name are decided there.
        return Jigsaw.GameObjectBaseManager.GetInstance().GetObject(objectName);
    }

};
