/*
 * Saves a numbered screenshot each time F3 is pressed while IsActive is set, named from
 * ScreenShotName plus a three-digit counter; for example, the name Shot with counter 7 gives
 * Shot_007.png. ScreenShotSuperSize is passed on as the capture's resolution multiplier.
 */
using UnityEngine;

public class ScreenShotTaker : MonoBehaviour 
{
    public int ScreenShotSuperSize = 0;
    public int ScreenShotCounter = 0;
    public bool IsActive = false;
    public string ScreenShotName = string.Empty;
    public bool KeepAlive = false;

    private static ScreenShotTaker mInstance = null;

    void Awake()
    {
        // Only an instance with KeepAlive set is recorded and kept across scene loads. After that,
        // any new copy is destroyed at once, and without such an instance every copy survives.
        if ( null != mInstance )
        {
            // Immediately destroy!

            DestroyImmediate( this.transform.gameObject );
        }
        else if( KeepAlive )
        {
            mInstance = this;
            DontDestroyOnLoad( this.transform.gameObject );
        }
    }

    void Update()
    {
        if ( true == IsActive )
        {
            if (Input.GetKeyDown("f3")) 
            {
                Application.CaptureScreenshot( string.Format("{0}_{1:000}.png", ScreenShotName, ScreenShotCounter), ScreenShotSuperSize);
                ScreenShotCounter++;
            }
        }
    }
}
