/*
 * A singleton, created on first access, that maps names to GameObjectBase instances so that other
 * code can fetch an object by name. Objects add and remove themselves from the map. A duplicate
 * registration, a mismatched unregistration or a lookup of an unknown name is reported through
 * DEBUG.ASSERT and leaves the map unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Jigsaw
{
    public class GameObjectBaseManager 
    {
        private static GameObjectBaseManager mInstance = null;

        /// <summary>
        /// Keys are GameObject names at the moment of registration, so an object renamed later can
        /// no longer be found or unregistered under its new name.
        /// </summary>
        Dictionary<string, GameObjectBase> mGameObjects = null;

        private GameObjectBaseManager() 
        {
            mGameObjects = new Dictionary<string, GameObjectBase>(); 
        }

        public static GameObjectBaseManager GetInstance()
        {
            if (mInstance == null) 
            {
                mInstance = new GameObjectBaseManager();
            }
            return mInstance;
        }

        public void RegisterObject(GameObjectBase baseObject) 
        {
            // A second object with a name that is already registered is not added, so GetObject
            // keeps returning the first object.
            if( mGameObjects.ContainsKey( baseObject.name ) == false ) 
            {
                DEBUG.LOG("Registering GameObjectBase {0}", baseObject.name);
                mGameObjects.Add( baseObject.name, baseObject );             
            } 
            else
            {
                DEBUG.ASSERT(false, "GameObjectBase {0} already registered!", baseObject.name);
            }
        }

        public void UnregisterObject(GameObjectBase baseObject) 
        {
            // The entry must be this exact object, so destroying a same-named duplicate that was
            // refused at registration does not remove the original.
            if( mGameObjects.ContainsKey( baseObject.name ) && mGameObjects[ baseObject.name ] == baseObject ) 
            {
                DEBUG.LOG("Unregistering GameObjectBase {0}", baseObject.name);
                mGameObjects.Remove( baseObject.name );
            } 
            else
            {
                DEBUG.ASSERT(false, "GameObjectBase {0} not registered!", baseObject.name);
            }
        }

        /// <summary>
        /// Returns null for an unknown name after the assert, so callers must handle a null result.
        /// </summary>
        public GameObjectBase GetObject(string objectName)
        {
            GameObjectBase baseObject = null;

            if( mGameObjects.ContainsKey(objectName) ) 
            {
                baseObject = mGameObjects[ objectName ];                
            } 
            else 
            {
                DEBUG.ASSERT(false, "GameObjectBase {0} not registered!", objectName);
            }

            return baseObject;
        }
    }
}
