using UnityEngine;
using System.Collections;

/// <summary>
/// One countdown step; it needs a SimpleAnim on the same object.
/// </summary>
public class CountdownTimerVal : MonoBehaviour
{
    // CLASS METHODS ==========================================================
    
    /*---------------------------------
     * Reset()
     * 
     * Sets the animation back to its original state and hides the value
     * ---------------------------------*/
    public void Reset()
    {
        transform.GetComponent<SimpleAnim>().Reset(false);
        // Hidden until Play turns it on.
        transform.gameObject.SetActive(false);
    }

    /*---------------------------------
     * Play()
     * 
     * Plays the animation for a countdown value
     * ---------------------------------*/
    public IEnumerator Play()
    {
        SimpleAnim simpleAnim = transform.GetComponent<SimpleAnim>();
        // Starts fully transparent so the value doesn't flash before the animation fades it in.
        simpleAnim.SetAlpha(0.0f);
        simpleAnim.Enable();

        transform.gameObject.SetActive(true);

        // Runs on its own so the sound delay doesn't hold back the animation.
        StartCoroutine(PlaySoundEffect());

        // The SimpleAnim disabling itself marks the end of this step.
        while (simpleAnim.IsEnabled())
        {
            yield return null;
        }

        transform.gameObject.SetActive(false);
    }

    /*---------------------------------
     * PlaySoundEffect()
     * 
     * Plays this countdown val's sound effect.
     * ---------------------------------*/
    private IEnumerator PlaySoundEffect()
    {
        yield return new WaitForSeconds(GAMETWEAK.UI.CountdownTimerSoundDelay);

        MELODY.PLAYSFXONESHOT(AUDIO.SFX_COUNTDOWN);
    }
}
