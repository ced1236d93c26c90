/*
 * An empty MonoBehaviour in the global namespace, separate from the Jigsaw.GameObjectBase type
 * that has the same name.
 */
using UnityEngine;

public class GameObjectBase : MonoBehaviour 
{
}
