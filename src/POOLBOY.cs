/*
 * Static shortcuts for pooling: CREATE fetches an inactive pooled object from the shared manager,
 * and RETURN frees an object by deactivating it.
 */
using UnityEngine;

public class POOLBOY 
{
    // CREATE
    public static GameObject CREATE( string poolID )
    {
        return Jigsaw.ObjectPoolManager.GetInstance().CreateObject( poolID );
    }

    // RETURN 
    public static void RETURN( GameObject obj )
    {
        obj.SetActive(false);
    }
}
