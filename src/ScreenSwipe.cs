using UnityEngine;

/// <summary>
/// Turns a horizontal swipe across the screen into a swipe event for the current screen.
/// </summary>
public class ScreenSwipe : MonoBehaviour
{
    public class EventID
    {
        public static string SWIPE_LEFT = "SWIPE_LEFT";
        public static string SWIPE_RIGHT = "SWIPE_RIGHT";
    }

    // The shortest horizontal move, in screen units, that counts as a swipe
    public float SwipeMinDistance = 100.0f;

    private Screen mScreen = null;
    private int mFingerID = -1;
    private Vector2 mStartPosition;

    public void SetScreen(Screen screen)
    {
        mScreen = screen;
    }

    void Update()
    {
        for (int i = 0; i < Input.touchCount; ++i)
        {
            Touch touch = Input.GetTouch(i);
            if (TouchPhase.Began == touch.phase && -1 == mFingerID)
            {
                mFingerID = touch.fingerId;
                mStartPosition = touch.position;
            }
            else if (TouchPhase.Ended == touch.phase && mFingerID == touch.fingerId)
            {
                mFingerID = -1;
                float moveX = touch.position.x - mStartPosition.x;
                float moveY = touch.position.y - mStartPosition.y;
                // A swipe moves further across than up or down
                if (null != mScreen && SwipeMinDistance <= Mathf.Abs(moveX) && Mathf.Abs(moveY) < Mathf.Abs(moveX))
                {
                    mScreen.HandleScreenEvent((0 > moveX) ? EventID.SWIPE_LEFT : EventID.SWIPE_RIGHT, string.Empty);
                }
            }
        }
    }
}
