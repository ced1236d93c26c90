/*
 * Switches on every direct child of this object when it wakes.
 */
using UnityEngine;

public class CanvasInit : MonoBehaviour
{
    // FUNCTIONS

    void Awake ()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(true);
        }
    }
}
