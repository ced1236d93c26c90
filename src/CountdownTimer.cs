using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Plays each child value's animation in turn, in hierarchy order, then waits a short delay and
/// plays the start sound.
/// </summary>
public class CountdownTimer : MonoBehaviour
{
    // VARIABLES ==============================================================
    private List<CountdownTimerVal> mCountdownTimerValues;

    // CLASS METHODS ==========================================================
    private void Awake()
    {
        mCountdownTimerValues = new List<CountdownTimerVal>();
        // Every direct child is expected to carry a CountdownTimerVal; a child without one adds
        // null, and Reset or DoStartTimer then fail on it.
        for(int c = 0; c < transform.childCount; ++c)
        {
            mCountdownTimerValues.Add(transform.GetChild(c).GetComponent<CountdownTimerVal>());
        }
    }

    /*---------------------------------
     * Reset()
     * 
     * Resets the animation of all countdown timer values
     * ---------------------------------*/
    public void Reset()
    {
        foreach(CountdownTimerVal countdownVal in mCountdownTimerValues)
        {
            countdownVal.Reset();
        }
    }

    /*---------------------------------
     * DoStartTimer()
     * 
     * Starts the countdown timer at the first value and plays the animations 
     * sequentially through all countdown values.
     * ---------------------------------*/
    public IEnumerator DoStartTimer()
    {
        // Hides all values first so a replayed countdown starts from a clean state.
        Reset();
        foreach (CountdownTimerVal timerVal in mCountdownTimerValues)
        {
            // Waits for each value to finish before the next, so only one shows at a time.
            yield return StartCoroutine(timerVal.Play());
        }

        // The start sound plays only after the last value is gone plus this delay.
        yield return new WaitForSeconds(GAMETWEAK.UI.CountdownTimerRoundDelay);

        MELODY.PLAYSFXONESHOT(AUDIO.SFX_COUNTDOWN_START);
    }
}
