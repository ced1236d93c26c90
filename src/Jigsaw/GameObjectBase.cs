/*
 * A MonoBehaviour base that registers itself under its GameObject's name with the shared
 * GameObjectBaseManager during Awake and then runs InitObject. On destroy, DestroyObject runs
 * before the object unregisters itself.
 */
using UnityEngine;

namespace Jigsaw
{
    public class GameObjectBase : MonoBehaviour 
    {
        void Awake()
        {
            GameObjectBaseManager.GetInstance().RegisterObject( this );

            InitObject();
        }

        void OnDestroy()
        {
            DestroyObject();
            GameObjectBaseManager.GetInstance().UnregisterObject( this );
        }

        protected virtual void InitObject() 
        {
        }

        protected virtual void DestroyObject() 
        {
        }
    }
}
