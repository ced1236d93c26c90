/*
 * Keeps one canvas object shown while callers hold references to it, and hides it again once the
 * count returns to zero. The static CANVAS wrapper forwards to the CanvasManager that last ran
 * Awake, so it cannot be used before then. Reset hides the canvas and zeroes the count. AddRef
 * counts up and shows the canvas. DecRef counts down and hides it at zero.
 */
using UnityEngine;

/// <summary>
/// Wrapper class for CANVAS.
/// </summary>
public class CANVAS
{
    public static void RESET ()
    {
        CanvasManager.GetInstance().Reset();
    }

    public static void ADDREF()
    {
        CanvasManager.GetInstance().AddRef();
    }

    public static void DECREF()
    {
        CanvasManager.GetInstance().DecRef();
    }
}

public class CanvasManager : MonoBehaviour
{
    private class GameObjectID
    {
        public static string MAIN_CANVAS = "Canvas";
    }

    private static CanvasManager mInstance = null;

    private GameObject mMainCanvas;

    private int mCanvasRefCount;


    // FUNCTIONS

    void Awake()
    {
        mInstance = this;
        mMainCanvas = GameObject.Find(GameObjectID.MAIN_CANVAS);
    }

    public static CanvasManager GetInstance()
    {
        return mInstance;
    }

    public void Reset()
    {
        // Disable!
        mMainCanvas.SetActive(false);

        // Reset ref count
        mCanvasRefCount = 0;
    }

    public void AddRef ()
    {
        ++mCanvasRefCount;

        DEBUG.LOG("AddRef: Canvas Ref Count: {0}", mCanvasRefCount);

        if (false == mMainCanvas.activeSelf)
        {
            DEBUG.LOG("AddRef: Enabling canvas!");
            mMainCanvas.SetActive(true);
        }
    }

    public void DecRef ()
    {
        // The clamp at zero means surplus DecRef calls after Reset leave the count at 0, so the
        // next AddRef counts 1 rather than catching up.
        mCanvasRefCount = Mathf.Max(mCanvasRefCount - 1, 0);

        DEBUG.LOG("DecRef: Canvas Ref Count: {0}", mCanvasRefCount);

        if (0 == mCanvasRefCount && true == mMainCanvas.activeSelf)
        {
            DEBUG.LOG("DecRef: Disabling canvas!");
            mMainCanvas.SetActive(false);
        }
    }
}
