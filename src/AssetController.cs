/*
 * Creates a ScriptableObject of the requested type in memory through
 * ScriptableObject.CreateInstance.
 */
using UnityEngine;

public class AssetController 
{
    public static T Create<T>(string path) where T : ScriptableObject
    {
        T asset = ScriptableObject.CreateInstance<T>();

        return asset;
    }

    public static void Save( object scriptableObject )
    {
    }
}
