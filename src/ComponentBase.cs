using UnityEngine;
using System.Collections;

/// <summary>
/// Base for animated UI pieces. Only one animation runs at a time; the state must be set back to
/// idle by something outside this class, such as an animation event calling SetAnimState, or
/// DoPlayAnimation never finishes.
/// </summary>
public class ComponentBase : MonoBehaviour
{
    // VARIABLES ==============================================================
    private Animator mAnimator = null;         // The animator component
    /// <summary>
    /// Starts idle so the first DoPlayAnimation call is accepted.
    /// </summary>
    private AnimState mAnimState = AnimState.State_Idle;

    // Animation States
    public enum AnimState
    {
        State_Idle = 0,
        State_Animating,
    }

    // CLASS METHODS ==========================================================
    private void Awake()
    {
        // Cache our components
        mAnimator = transform.GetComponent<Animator>();

        // Initialize this screen
        InitComponent();
    }

    /*---------------------------------
     * DoPlayAnimation()
     * 
     * Plays the animation associated with the specified animation ID, and sets
     * the animation state to animating while the animation is occuring. After
     * the animation has finished, sets the animator to disabled.
     * ---------------------------------*/
    public IEnumerator DoPlayAnimation(string animationID)
    {
        if (null != mAnimator)
        {
            // A second request while animating is dropped, not queued.
            if (AnimState.State_Idle == mAnimState)
            {
                // Set the state to animating
                SetAnimState(AnimState.State_Animating);

                // Ensure animator is enabled
                mAnimator.enabled = true;

                // Rebind the animator in preparation for the animation
                mAnimator.Rebind();

                // Start the animation
                mAnimator.Play(animationID);

                // Wait until the animation state completes
                while (AnimState.State_Idle != mAnimState)
                {
                    // Polls once per frame until SetAnimState(State_Idle) is called from
                    // elsewhere.
                    yield return null;
                }

                // Disable the animator after our animation finishes
                mAnimator.enabled = false;
            }
            else
            {
                // Can't play animation
                DEBUG.LOG("Cannot play animation {0} because currently in another animation!", animationID);
            }
        }
        else
        {
            // Can't play animation
            DEBUG.ASSERT(false, "Screen animator is null! Cannot play animation {0}!", animationID);
        }
    }

    /*---------------------------------
     * DisableAnimator()
     * 
     * Disables the current animator
     * ---------------------------------*/
    public void DisableAnimator()
    {
        if (null != mAnimator)
        {
            mAnimator.enabled = false;
        }
        else
        {
            // Can't pause animator
            DEBUG.ASSERT(false, "Screen animator is null! Cannot pause animator!");
        }
    }


    /*---------------------------------
     * EnableAnimator()
     * 
     * Enables the current animator
     * ---------------------------------*/
    public void EnableAnimator()
    {
        if (null != mAnimator)
        {
            mAnimator.enabled = true;
        }
        else
        {
            // Can't enable animator
            DEBUG.ASSERT(false, "Screen animator is null! Cannot pause animator!");
        }
    }

    /*---------------------------------
     * SetAnimState()
     * 
     * Sets the current animation state
     * ---------------------------------*/
    public void SetAnimState(AnimState newState)
    {
        // Logs every transition, including a change to the same state.
        DEBUG.LOG("Anim state change {0} to {1}", mAnimState, newState);
        mAnimState = newState;
    }

    /*---------------------------------
     * IsAnimating()
     * 
     * Returns true if the screen is currently animating, false if not
     * ---------------------------------*/
    public bool IsAnimating()
    {
        // Only the animating state counts, so this is the inverse of being idle.
        return AnimState.State_Animating == mAnimState;
    }

    // VIRTUALS ---------------------------------------------------------------

    /*---------------------------------
     * InitComponent()
     * 
     * Does any custom processing in Awake() for this class
     * ---------------------------------*/
    protected virtual void InitComponent()
    {
        // Do nothing
    }
}
