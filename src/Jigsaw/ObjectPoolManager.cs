/*
 * Instantiates inactive copies of prefabs for each pool ID when the manager wakes, then hands out
 * an inactive copy on request. ObjectPool entries give each pool's ID, prefab and size;
 * PrepareObjects puts each pool's copies under a new parent object named after the ID, which is a
 * child of the manager. CreateObject does not activate what it returns, so an object only counts
 * as taken once the caller activates it, and POOLBOY.RETURN frees it again by deactivating it. The
 * manager that woke most recently becomes the shared instance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Jigsaw
{
    [System.Serializable]
    public class ObjectPool
    {
        /// <summary>
        /// The ID is the key that CreateObject looks up, and it also becomes the name of the pool's
        /// parent object.
        /// </summary>
        public string           ID              = string.Empty; 
        public GameObject       BaseObject      = null;
        public int              PoolSize        = 0;
    }

    public class ObjectPoolManager : MonoBehaviour
    {
        private static ObjectPoolManager mInstance = null;

        public List<ObjectPool> ObjectPoolItems = new List<ObjectPool>();
        /// <summary>
        /// The map stays null until Awake runs PrepareObjects, so calling CreateObject before then
        /// throws.
        /// </summary>
        Dictionary<string, List<GameObject>> mPoolObjects = null;

        void Awake()
        {
            // Each waking manager overwrites the static reference, so with several managers
            // GetInstance returns the one that woke last.
            mInstance = this;
            PrepareObjects();
        }

        public static ObjectPoolManager GetInstance()
        {
            return mInstance;
        }

        /// <summary>
        /// Hands out the first object that is itself inactive; one in use under an inactive parent
        /// does not count as free.
        /// </summary>
        public GameObject CreateObject( string poolID )
        {
            GameObject newObject = null;

            // An unknown ID returns null, and so does a pool whose copies are all active, because
            // pools never grow past PoolSize.
            if ( mPoolObjects.ContainsKey( poolID ) ) 
            {
                List<GameObject> poolObjects = mPoolObjects[ poolID ];
                int length = poolObjects.Count;

                for ( int i = 0; i < length; i++ ) 
                {
                    GameObject obj = poolObjects[ i ];
                    if ( false == obj.activeSelf )
                    {
                        newObject = obj;
                        break;
                    }
                }
            }

            return newObject;
        }

        private void PrepareObjects()
        {
            mPoolObjects = new Dictionary<string, List<GameObject>>();

            foreach( ObjectPool item in ObjectPoolItems )
            {
                // A repeated ID is reported and skipped, so the first entry with that ID decides
                // the pool's prefab and size.
                if ( false == mPoolObjects.ContainsKey( item.ID ) )
                {
                    // create parent
                    GameObject poolParent = new GameObject( item.ID );
                    poolParent.transform.SetParent( this.transform );

                    // populate pool
                    List<GameObject> populatedObjects = new List<GameObject>();
                    // A PoolSize of zero or less produces an empty list, and CreateObject then
                    // always returns null for that ID.
                    for ( int i = 0; i < item.PoolSize; i++ ) 
                    {
                        GameObject newObject = Instantiate( item.BaseObject );
                        newObject.SetActive(false);
                        newObject.transform.SetParent(poolParent.transform);

                        populatedObjects.Add( newObject );
                    }

                    // add to dictionaries
                    mPoolObjects.Add( item.ID, populatedObjects );
                }
                else
                {
                    DEBUG.ASSERT(false, "Pool item ID already exists! {0}", item.ID);
                }
            }
        }
    }
}
