/*
 * Drives a row of five UI toggles that show stamina: each toggle that is on counts as one
 * available point. SetupStamina must run first, because it collects the toggles and lights as many
 * as the saved stamina value. ApplyConsumptionEffect and AdjustStaminaPct preview a pending cost
 * on the last lit toggles, and ResetConsumptionEffect clears that preview. The ConsumeStamina and
 * RefillStamina coroutines animate toggles off or on, then save the new count. Every count is
 * rebuilt from the live toggle states through GetAvailableStamina, so no separate stamina number
 * is kept here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class StaminaMeter : MonoBehaviour
{
    // Generic stamina
    public AnimationCurve ConsumeCurve = new AnimationCurve();

    // Player stamina
    public float ConsumeSpeed;
    /// <summary>
    /// ConsumeStartDelay is the wait before the consume animation starts. ConsumeOnOffThreshold is
    /// compared with ConsumeCurve each frame to decide whether the consumed toggles show as on.
    /// </summary>
    public float ConsumeStartDelay;
    public float ConsumeOnOffThreshold;
    public float ConsumeWaitDelay;

    /// <summary>
    /// RefillSpeed sets how long each point takes, about 1/RefillSpeed seconds, so a value of 2
    /// lights one point every half second.
    /// </summary>
    public float RefillStartDelay;
    public float RefillSpeed;

    /// <summary>
    /// The full colour marks points a pending cost will take. The partial colour is the default
    /// that ResetConsumptionEffect restores.
    /// </summary>
    public Color StaminaActiveFullColour = Color.white;
    public Color StaminaActivePartialColour = Color.white;

    // Game Object ID
    class GameObjectID
    {
        /// <summary>
        /// The toggle names are looked up as direct children of this object, while the IMAGE_ names
        /// are looked up as children of each toggle.
        /// </summary>
        public static string TOGGLE_STAMINA_1      = "Toggle_Stamina_1";
        public static string TOGGLE_STAMINA_2      = "Toggle_Stamina_2";
        public static string TOGGLE_STAMINA_3      = "Toggle_Stamina_3";
        public static string TOGGLE_STAMINA_4      = "Toggle_Stamina_4";
        public static string TOGGLE_STAMINA_5      = "Toggle_Stamina_5";
        public static string IMAGE_ON              = "Toggle_On";
        public static string IMAGE_STAMINAEFFECT   = "Image_StaminaEffect";
        public static string IMAGE_STAMINAREQUIRED = "Image_StaminaRequired";
    }

    /// <summary>
    /// Holds Toggle_Stamina_1 to 5 in order. It stays null until SetupStamina runs, so every other
    /// method depends on that call.
    /// </summary>
    private List<Toggle>                mToggleStaminaList;
    /// <summary>
    /// The cost last passed to ApplyConsumptionEffect, or zero after setup.
    /// </summary>
    private int                         mStaminaRequired;

    public void SetupStamina()
    {
        mToggleStaminaList = new List<Toggle>();
        mToggleStaminaList.Add(transform.FindChild(GameObjectID.TOGGLE_STAMINA_1).GetComponent<Toggle>());
        mToggleStaminaList.Add(transform.FindChild(GameObjectID.TOGGLE_STAMINA_2).GetComponent<Toggle>());
        mToggleStaminaList.Add(transform.FindChild(GameObjectID.TOGGLE_STAMINA_3).GetComponent<Toggle>());
        mToggleStaminaList.Add(transform.FindChild(GameObjectID.TOGGLE_STAMINA_4).GetComponent<Toggle>());
        mToggleStaminaList.Add(transform.FindChild(GameObjectID.TOGGLE_STAMINA_5).GetComponent<Toggle>());

        // With a saved value of 3, toggles 0 to 2 turn on and 3 to 4 turn off. A value of 5 or
        // more lights all of them, and zero or less lights none.
        int currentStamina = GAMEDATA.GETINT(DATA.ID_STAMINA);
        for (int i = 0; i < mToggleStaminaList.Count; i++)
        {
            mToggleStaminaList[i].isOn = i < currentStamina;
        }

        mStaminaRequired = 0;
    }

    public int GetStamina()
    {
        List<Toggle> availableStamina = GetAvailableStamina();
        return availableStamina.Count;
    }

    public int GetStaminaRequired()
    {
        return mStaminaRequired;
    }

    /// <summary>
    /// A cost of zero returns false, so a preview must have been applied before this can report
    /// true.
    /// </summary>
    public bool HasEnoughStamina()
    {
        int consumedStamina = GetStaminaRequired();
        int availableStamina = GetStamina();

        return consumedStamina > 0 && availableStamina > 0 && consumedStamina <= availableStamina;
    }

    /// <summary>
    /// Hides both overlay animations on every toggle and restores the partial colour. It leaves
    /// mStaminaRequired unchanged.
    /// </summary>
    public void ResetConsumptionEffect()
    {
        foreach (Toggle stamina in mToggleStaminaList)
        {
            SimpleAnim anim;

            anim = stamina.transform.FindChild(GameObjectID.IMAGE_STAMINAEFFECT).GetComponent<SimpleAnim>();
            anim.SetAlpha(0f);
            anim.Reset(false);

            anim = stamina.transform.FindChild(GameObjectID.IMAGE_STAMINAREQUIRED).GetComponent<SimpleAnim>();
            anim.SetAlpha(0f);
            anim.Reset(false);

            Image image = stamina.transform.FindChild(GameObjectID.IMAGE_ON).GetComponent<Image>();
            image.color = StaminaActivePartialColour;
        }
    }

    /// <summary>
    /// Walks the lit toggles from last to first. For example, with 4 lit and a cost of 2, indices 3
    /// and 2 get the full colour and restart the effect animation, while 1 and 0 get the partial
    /// colour. The cost is stored whichever branch runs.
    /// </summary>
    public void ApplyConsumptionEffect(int stamina)
    {
        List<Toggle> availableStamina = GetAvailableStamina();
        if (stamina <= availableStamina.Count)
        {
            for (int i = 0; i < availableStamina.Count; i++)
            {
                int index = availableStamina.Count - i - 1;
                Toggle toggle = availableStamina[index];

                Image image = toggle.transform.FindChild(GameObjectID.IMAGE_ON).GetComponent<Image>();
                if (i < stamina)
                {
                    image.color = StaminaActiveFullColour;

                    SimpleAnim anim = toggle.transform.FindChild(GameObjectID.IMAGE_STAMINAEFFECT).GetComponent<SimpleAnim>();
                    anim.SetAlpha(0f);
                    anim.Reset(true);
                }
                else
                {
                    image.color = StaminaActivePartialColour;
                }
            }
        }
        else
        {
            // The cost is not affordable, so the required animation plays on each unlit slot among
            // the first stamina slots, marking the shortfall.
            for (int i = 0; i < stamina; i++)
            {
                Toggle toggle = mToggleStaminaList[i];
                if (!toggle.isOn)
                {
                    SimpleAnim anim = toggle.transform.FindChild(GameObjectID.IMAGE_STAMINAREQUIRED).GetComponent<SimpleAnim>();
                    anim.SetAlpha(0f);
                    anim.Reset(true);
                }
            }
        }
        mStaminaRequired = stamina;
    }

    public IEnumerator ConsumeStamina ( int staminaConsumed )
    {
        List<Toggle> staminaToggleList = GetAvailableStamina();
        if (staminaConsumed <= staminaToggleList.Count)
        {
            // The new count is taken from the lit toggles at call time, before the delay, and it
            // is what gets saved later.
            int newStamina = staminaToggleList.Count - staminaConsumed;

            yield return new WaitForSeconds ( ConsumeStartDelay ) ;

            int availableStamina = staminaToggleList.Count;
            for (int i = 0; i < staminaConsumed; i++)
            {
                // Takes points from the end of the lit list, the same toggles that
                // ApplyConsumptionEffect highlighted.
                Toggle toggle = staminaToggleList[availableStamina - i - 1];

                SimpleAnim anim = toggle.transform.FindChild(GameObjectID.IMAGE_STAMINAEFFECT).GetComponent<SimpleAnim>();
                anim.SetAlpha(0f);
                anim.Reset(false);
            }

            MELODY.PLAYSFXONESHOT(AUDIO.SFX_STAMINA_CONSUMED);

			float timerPct = 0.0f ;

			while ( timerPct < 1.0f )
			{
				// The clamp ensures the last frame evaluates the curve at exactly 1. For example,
				// a ConsumeSpeed of 2 ends the loop after about half a second.
				timerPct = Mathf.Min ( timerPct + (Time.deltaTime * ConsumeSpeed), 1.0f ) ;

                float staminaOnOff = ConsumeCurve.Evaluate(timerPct);
                for (int i = 0; i < staminaConsumed; i++)
                {
                    Toggle toggle = staminaToggleList[availableStamina - i - 1];
                    // The final state comes from ConsumeCurve.Evaluate(1), so the toggles end off
                    // only if that value is at or below the threshold.
                    toggle.isOn = (staminaOnOff > ConsumeOnOffThreshold);
                }
                
                yield return null ;
            }

			GAMEDATA.SETINTSAVE ( DATA.ID_STAMINA, newStamina ) ;
        }
        else
        {
            DEBUG.ASSERT(false, "Not enough stamina to consume!");
        }
    }

    /// <summary>
    /// Each pass waits about 1/RefillSpeed seconds and then lights one point. It stops when
    /// staminaToRefill runs out or the lit count reaches MAX_STAMINA.
    /// </summary>
    public IEnumerator RefillStamina(int staminaToRefill)
    {
        yield return new WaitForSeconds(RefillStartDelay);

        while (0 < staminaToRefill && CommonDefines.MAX_STAMINA > GetStamina())
        { 
            float timerPct = 0.0f;

            while (timerPct < 1.0f)
            {
                timerPct = Mathf.Min(timerPct + (Time.deltaTime * RefillSpeed), 1.0f);
                yield return null;
            }

            // The sound is chosen by the lit count before the new point: 0 picks REFILL_STAMINA1
            // and 4 picks REFILL_STAMINA5. Any other count lights nothing, yet staminaToRefill
            // still drops by one.
            int currentStamina = GetStamina();
            if (currentStamina == 0)
            {
                RefillStaminaObject(AUDIO.SFX_REFILL_STAMINA1);
            }
            else if (currentStamina == 1)
            {
                RefillStaminaObject(AUDIO.SFX_REFILL_STAMINA2);
            }
            else if (currentStamina == 2)
            {
                RefillStaminaObject(AUDIO.SFX_REFILL_STAMINA3);
            }
            else if (currentStamina == 3)
            {
                RefillStaminaObject(AUDIO.SFX_REFILL_STAMINA4);
            }
            else if (currentStamina == 4)
            {
                RefillStaminaObject(AUDIO.SFX_REFILL_STAMINA5);
            }

            staminaToRefill--;
        }

        // Saves a recount, so the saved value includes every point lit during the loop.
        GAMEDATA.SETINTSAVE(DATA.ID_STAMINA, GetStamina());
    }

    /// <summary>
    /// Blends the colour of the last staminaReq lit toggles: a staminaPct of 0 gives the partial
    /// colour, 1 gives the full colour and 0.5 gives the midpoint. Once ctr reaches staminaReq, the
    /// remaining iterations do nothing.
    /// </summary>
    public void AdjustStaminaPct ( float staminaPct, int staminaReq )
    {
        int ctr = 0 ;
        var tglList = GetAvailableStamina();

        for ( int i = 0; i < tglList.Count; i++ )
        {
            if ( ctr < staminaReq )
            {
                var tgl = tglList[ tglList.Count - i - 1 ];
                var img = tgl.transform.FindChild(GameObjectID.IMAGE_ON).GetComponent<Image>() ;
                img.color = Color.Lerp( StaminaActivePartialColour, StaminaActiveFullColour, staminaPct );
                ctr++ ;
            }
        }
    }

    /// <summary>
    /// Builds a new list on each call, holding only the lit toggles in mToggleStaminaList order.
    /// </summary>
    List<Toggle> GetAvailableStamina()
    {
        List<Toggle> availableStamina = new List<Toggle>();
        foreach (Toggle stamina in mToggleStaminaList)
        {
            if (stamina.isOn)
            {
                availableStamina.Add(stamina);
            }
        }

        return availableStamina;
    }
     
    /// <summary>
    /// The sound plays first, even when every toggle is already lit and none changes.
    /// </summary>
    void RefillStaminaObject(string audioID)
    {
        MELODY.PLAYSFXONESHOT(audioID);
        for (int i = 0; i < mToggleStaminaList.Count; i++)
        {
            if (!mToggleStaminaList[i].isOn)
            {
                mToggleStaminaList[i].isOn = true;
                break;
            }
        }
    }
}
