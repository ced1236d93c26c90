using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A small alpha animation of the Image or SpriteRenderer on its own object, run each frame while the
/// component is enabled. A one-shot animation turns itself off at its end; a looping one starts over.
/// </summary>
public class SimpleAnim : MonoBehaviour
{
    // Fractions of the animation per second
    public float Speed = 1.0f;
    // The alpha over the animation, from 0 to 1
    public AnimationCurve AlphaCurve = new AnimationCurve();
    public bool Loop = false;

    private float mTimerPct = 0.0f;

    void Update()
    {
        mTimerPct = Mathf.Min(mTimerPct + (Speed * Time.deltaTime), 1.0f);
        SetAlpha(AlphaCurve.Evaluate(mTimerPct));
        if (1.0f <= mTimerPct)
        {
            if (Loop)
            {
                mTimerPct = 0.0f;
            }
            else
            {
                enabled = false;
            }
        }
    }

    /// <summary>
    /// Rewinds the animation, and plays it or leaves it stopped.
    /// </summary>
    public void Reset(bool play)
    {
        mTimerPct = 0.0f;
        enabled = play;
    }

    /// <summary>
    /// Sets the alpha of the image, whether the animation runs or not.
    /// </summary>
    public void SetAlpha(float alpha)
    {
        Image image = GetComponent<Image>();
        if (null != image)
        {
            Color colour = image.color;
            colour.a = alpha;
            image.color = colour;
        }
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        if (null != spriteRenderer)
        {
            Color colour = spriteRenderer.color;
            colour.a = alpha;
            spriteRenderer.color = colour;
        }
    }

    /// <summary>
    /// Plays the animation, from the start when it had ended.
    /// </summary>
    public void Enable()
    {
        if (1.0f <= mTimerPct)
        {
            mTimerPct = 0.0f;
        }
        enabled = true;
    }

    public void Disable()
    {
        enabled = false;
    }

    public bool IsEnabled()
    {
        return enabled;
    }
}
