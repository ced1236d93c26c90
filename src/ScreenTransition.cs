using UnityEngine;
using System.Collections;

/// <summary>
/// The cover that fades over the screen between scenes. It stays across scene loads, and is busy while
/// a transition runs and while the screen stays covered, from a transition out until the next
/// transition in has ended.
/// </summary>
public class ScreenTransition : MonoBehaviour
{
    public float TransitionSpeed = 2.0f;

    private static ScreenTransition mInstance = null;

    private bool mTransitionRunning;
    private bool mCovered;

    void Awake()
    {
        mInstance = this;
        DontDestroyOnLoad(gameObject);
    }

    public static ScreenTransition GetInstance()
    {
        return mInstance;
    }

    public bool IsEnabled()
    {
        return mTransitionRunning || mCovered;
    }

    /// <summary>
    /// Uncovers the screen; ignored while another transition runs.
    /// </summary>
    public void TransitionIn(Screen screen)
    {
        if (!mTransitionRunning)
        {
            StartCoroutine(DoTransition(screen, false));
        }
    }

    /// <summary>
    /// Covers the screen; ignored while another transition runs.
    /// </summary>
    public void TransitionOut(Screen screen)
    {
        if (!mTransitionRunning)
        {
            StartCoroutine(DoTransition(screen, true));
        }
    }

    private IEnumerator DoTransition(Screen screen, bool isTransitionOut)
    {
        mTransitionRunning = true;
        mCovered = true;
        MELODY.PLAYSFXONESHOT(isTransitionOut ? AUDIO.SFX_SCREEN_TRANS_OUT : AUDIO.SFX_SCREEN_TRANS_IN);
        CanvasGroup cover = GetComponent<CanvasGroup>();
        float timerPct = 0.0f;
        while (timerPct < 1.0f)
        {
            timerPct = Mathf.Min(timerPct + (TransitionSpeed * Time.deltaTime), 1.0f);
            if (null != cover)
            {
                cover.alpha = isTransitionOut ? timerPct : 1.0f - timerPct;
            }
            yield return null;
        }
        mCovered = isTransitionOut;
        mTransitionRunning = false;
        screen.HandleScreenEvent(isTransitionOut ? SCREEN_TRANSITION.TRANSITION_OUT : SCREEN_TRANSITION.TRANSITION_IN, string.Empty);
    }
}
