using UnityEngine;

/// <summary>
/// Fuse bar that shrinks along x as time runs out, with the fuse sprite kept at the bar's right
/// end.
/// </summary>
public class FuseTimer : MonoBehaviour
{
    // VARIABLES ==============================================================
    private Transform mTransformTimerBar;
    private SpriteRenderer mTimerBar; // How long until the fuse runs out
    private SpriteRenderer mFuseTube; // The tube the fuses run through
    private float mTimerPct; // How far along the fuse is

    /// <summary>
    /// Bar width and scale are captured in Awake as the 100% reference.
    /// </summary>
    private float mMaxTimerBarWidth = 0.0f;
    private float mMaxTimerWidth = 0.0f;
    private float mMaxTimerLength = 0.0f;
    private float mCurrTimerLength = 0.0f;
    private GameObject mFuseObject = null;

    private Vector3 mMaxTimerBarScale = Vector3.zero;

    public FuseTimer()
    {

    }

    // CLASS METHODS ==============================================================
    private void Awake()
    {
        mTransformTimerBar = transform.FindChild(GameObjectID.TIMER_BAR);
        mTimerBar = mTransformTimerBar.GetComponent<SpriteRenderer>();
        // Child names must match GameObjectID, or FindChild returns null and Awake throws.
        mFuseTube = transform.FindChild(GameObjectID.FUSE_TUBE).GetComponent<SpriteRenderer>();

        mMaxTimerBarScale = mTransformTimerBar.localScale;
        mMaxTimerBarWidth = mTimerBar.sprite.bounds.size.x;
        // Both widths are equal, so the bar's full length is its original size.
        mMaxTimerWidth = mMaxTimerBarWidth;

        mFuseObject = transform.FindChild(GameObjectID.TIMER_FUSE).gameObject;
    }

    /*---------------------------------
     * SetColour()
     * 
     * Sets the colour of the fuse timer bar
     * ---------------------------------*/
    public void SetColour(Color timerColour)
    {
        mTimerBar.color = timerColour;
    }

    /*---------------------------------
     * SetVisible()
     * 
     * Shows/hides the fuse tube and the bar within the fuse
     * ---------------------------------*/
    public void SetVisible(bool isVisible)
    {
        // Hidden means dimmed, not removed: the tube stays on screen with the inactive colour.
        mFuseTube.color = isVisible ? Color.white : GAMETWEAK.BATTLE.InactiveFuseTubeColour;
        mTransformTimerBar.gameObject.SetActive(isVisible);
    }

    /*---------------------------------
     * SetFuseVisible()
     * 
     * Shows/hides the fuse image in the timer
     * ---------------------------------*/
    public void SetFuseVisible(bool isFuseVisible)
    {
        mFuseObject.SetActive(isFuseVisible);
    }

    /*---------------------------------
     * SetMaxTimerLength()
     * 
     * Sets the maximum duration of the fuse timer (includes penalties and other
     * mods)
     * ---------------------------------*/
    public void SetMaxTimerLength(float maxTimerLength)
    {
        // Doesn't clamp the current length or redraw; call SetTimerLength afterward to apply the
        // new range.
        mMaxTimerLength = maxTimerLength;
    }

    /*---------------------------------
     * GetTimerLength()
     * 
     * Returns the current timer length
     * ---------------------------------*/
    public float GetTimerLength()
    {
        return mCurrTimerLength;
    }

    /*---------------------------------
     * SetTimerLength()
     * 
     * Sets the current timer length
     * ---------------------------------*/
    public void SetTimerLength(float timerLength)
    {
        // Range 0..max; with max still 0 every value clamps to 0.
        mCurrTimerLength = Mathf.Clamp(timerLength, 0.0f, mMaxTimerLength);
        UpdatePct();
    }

    /*---------------------------------
     * ReduceTimer()
     * 
     * Reduces the current timer with the given length.
     * ---------------------------------*/
    public void ReduceTimer(float timerLength)
    {
        // Floors at exactly 0 so IsDone's equality check is reached.
        mCurrTimerLength = Mathf.Max(mCurrTimerLength - timerLength, 0.0f);
        UpdatePct();
    }

    /*---------------------------------
     * IsDone()
     * 
     * Returns true if the timer reaches zero
     * ---------------------------------*/
    public bool IsDone()
    {
        // Exact compare relies on the clamps in SetTimerLength and ReduceTimer producing 0.0f.
        return (0.0f == mCurrTimerLength);
    }

    /*---------------------------------
     * UpdatePct()
     * 
     * Updates the timer percentage based on the current timer length.
     * ---------------------------------*/
    private void UpdatePct()
    {
        // With max 0 this divides by zero, and the clamp does not remove NaN. Example: 3s of 12s
        // gives 0.25.
        mTimerPct = Mathf.Clamp(mCurrTimerLength / mMaxTimerLength, 0.0f, 1.0f);
        
		// Ensure the timer bar is scaled to its proper percentage
        Vector3 timerBarScale = mMaxTimerBarScale;
        float timerBarWidth = mTimerPct * mMaxTimerWidth;
        // Because both widths are equal, scale.x is the original x times pct. Example: original x
        // of 2 at 0.25 gives 0.5.
        timerBarScale.x = mMaxTimerBarScale.x * (timerBarWidth / mMaxTimerBarWidth);
        mTransformTimerBar.localScale = timerBarScale;

        // Ensure the fuse object's position is accurately positioned based on the new timer bar scale
        Vector3 fuseObjectLocalPos = mFuseObject.transform.localPosition;
        // Puts the fuse at the bar's right end, which assumes the bar's pivot is on its left edge.
        // Example: sprite width 4 at scale 0.5 sits 2 units from the bar's origin.
        fuseObjectLocalPos.x = mTransformTimerBar.localPosition.x + mTimerBar.sprite.bounds.size.x * timerBarScale.x;
        mFuseObject.transform.localPosition = fuseObjectLocalPos;
    }

    private class GameObjectID
    {
        public static string TIMER_BAR = "Fuse_Timer_Bar";
        public static string TIMER_FUSE = "Fuse_Colour";
        public static string FUSE_TUBE = "Fuse_tube";
    }
}
