/*
 * Drives a stamina refill overlay that rewards the player either after a video ad or after a timed
 * interstitial panel. ShowOverlay enters State_ShowingOverlay. RefillStamina runs
 * DoRefillStaminaCheck, which fetches a text file and plays a video only if the reply matches the
 * expected text and the ad manager has or readies a video within 5 seconds; otherwise it shows the
 * interstitial. Both paths end in DoRewardStaminaRefill, which refills the meter, asks the screen
 * to refresh and returns to State_Idle. Between Start and OnDestroy the component is the ad
 * manager's video handler, which is how the ad callbacks reach it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class StaminaRefill : MonoBehaviour, VideoAdHandler
{
	/// <summary>
	/// Multiplies frame time in each fade: at 2 a fade takes about half a second.
	/// </summary>
	public float FadeSpeed;
	public AnimationCurve FadeInCurve = new AnimationCurve();
	public AnimationCurve FadeOutCurve = new AnimationCurve();

	private Screen mScreen;
	private StaminaMeter mStaminaMeter;

	private GameObject mPanelDataObject;
	private GameObject mPanelDataContentObject;

	private GameObject mPanelInterstitial;
	private CanvasGroup mPanelInterstitialCanvasGroup;
	private Text mTextInterstitialTimer;

	/// <summary>
	/// Starts at State_Idle, the enum's first value, so IsBusy is false until ShowOverlay.
	/// </summary>
	private RefillState mRefillState;

	public class EventID
	{
		public static string REFRESH_SCREEN = "REFRESH_SCREEN";
	}

	private class GameObjectID
	{
		public static string PANEL_DATA = "Panel_Data";
		public static string PANEL_CONTENT = "Content";
		public static string PANEL_INTERSTITIAL = "Panel_Interstitial";
		public static string TEXT_INTERSTITIAL_TIMER = "Panel_Interstitial/Text_Timer";
	}

	private enum RefillState
	{
		State_Idle,
		State_ShowingOverlay,
		State_RefillingStamina
	}

	// Use this for initialization
	void Awake() 
	{
		mPanelDataObject = transform.FindChild (GameObjectID.PANEL_DATA).gameObject;
		mPanelDataContentObject = mPanelDataObject.transform.FindChild (GameObjectID.PANEL_CONTENT).gameObject;

		mPanelInterstitial = mPanelDataObject.transform.FindChild (GameObjectID.PANEL_INTERSTITIAL).gameObject;
		// The timer path is nested under the interstitial panel, so it is looked up from the data
		// panel.
		mTextInterstitialTimer = mPanelDataObject.transform.FindChild(GameObjectID.TEXT_INTERSTITIAL_TIMER).GetComponent<Text>();
		mPanelInterstitialCanvasGroup = mPanelInterstitial.GetComponent<CanvasGroup>();

		// Content and interstitial start hidden until ShowOverlay or an ad fallback shows them.
		mPanelDataContentObject.SetActive (false);
		mPanelInterstitial.SetActive (false);
		mTextInterstitialTimer.text = string.Empty;
	}

	void Start() 
	{
		AdManager.SetVideoHandler (this);
	}

	void OnDestroy()
	{
		AdManager.ClearVideoHandler ();
	}

	public void SetScreen(Screen screen)
	{
		mScreen = screen;
	}

	public void SetStaminaMeter(StaminaMeter staminaMeter)
	{
		mStaminaMeter = staminaMeter;
	}

	public void FlipPanelData()
	{
		// Rotates the data panel 180 degrees about z, turning it upside down.
		mPanelDataObject.transform.eulerAngles = new Vector3 (0, 0, 180);
	}

	public void ShowOverlay()
	{
		SetRefillState (RefillState.State_ShowingOverlay);
		mPanelDataContentObject.SetActive (true);
		mPanelDataObject.SetActive (true);
	}

	public bool IsBusy()
	{
		return RefillState.State_Idle != mRefillState;
	}

	public void HideOverlay()
	{
		MELODY.PLAYSFXONESHOT (AUDIO.SFX_BUTTON_BACK);

		mPanelDataContentObject.SetActive (false);
		mPanelDataObject.SetActive (false);

		if (null != mScreen) 
		{
			// The screen is told to refresh on close as well as after a reward.
			mScreen.HandleScreenEvent(EventID.REFRESH_SCREEN, string.Empty);
		}

		SetRefillState (RefillState.State_Idle);
	}

	public void RefillStamina()
	{
		// Only a showing overlay starts a refill, so repeated presses while one runs do nothing.
		if (mRefillState == RefillState.State_ShowingOverlay) 
		{
			SetRefillState (RefillState.State_RefillingStamina);
			MELODY.PLAYSFXONESHOT (AUDIO.SFX_BUTTON_REFILL);
			StartCoroutine (DoRefillStaminaCheck ());
		}
	}

	// VideoAdHandler interface implementations:
	public void HandleAdFailed()
	{
		ShowInterstitial ();
	}

	public void HandleAdComplete(string placement)
	{
		// Completions from other placements change nothing here.
		if (VideoAdDefines.ID_DEFAULT_VIDEO == placement) 
		{
			mPanelDataContentObject.SetActive (false);
			StartCoroutine (DoRewardStaminaRefill ());
		}
	}

	public void GoWelderiaApps()
	{
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Developer+Co");
	}

	private void ShowInterstitial()
	{
		StartCoroutine (DoShowInterstitial());
	}

	private IEnumerator DoShowInterstitial()
	{
		int timerLength = CommonDefines.INTERSTITIAL_AD_TIMER;

		mTextInterstitialTimer.text = string.Empty;
		mPanelInterstitial.SetActive (true);
		mPanelDataContentObject.SetActive (false);

		float timerPct = 0f;
		while (timerPct < 1f) 
		{
			// Clamped at 1 so the last frame evaluates the curve at its end.
			timerPct = Mathf.Min (timerPct + (Time.deltaTime * FadeSpeed), 1.0f);

			mPanelInterstitialCanvasGroup.alpha = FadeInCurve.Evaluate(timerPct);
			yield return null;
		}

		timerPct = 0f;
		// timerPct collects seconds; each time it passes 1, one second is taken off and the
		// remainder kept. With a length of 3 the text shows 3, 2 and 1 for about a second each.
		while (0 < timerLength)
		{
			mTextInterstitialTimer.text = timerLength.ToString();

			timerPct += Time.deltaTime;
			if (1f < timerPct)
			{
				timerLength--;
				timerPct -= 1f;
			}

			yield return null;
		}

		mTextInterstitialTimer.text = string.Empty;

		timerPct = 0f;
		while (timerPct < 1f) 
		{
			timerPct = Mathf.Min (timerPct + (Time.deltaTime * FadeSpeed), 1.0f);

			mPanelInterstitialCanvasGroup.alpha = FadeOutCurve.Evaluate(timerPct);
			yield return null;
		}

		mPanelInterstitial.SetActive (false);

		// The interstitial grants the same reward as a finished video.
		yield return StartCoroutine (DoRewardStaminaRefill ());
	}

	private IEnumerator DoRefillStaminaCheck()
	{
		bool isVideoReady = false;

		// A download error or any reply other than the expected text skips ads and falls back to
		// the interstitial.
		WWW www = new WWW("http://www.studio.example/appdata/connect.txt");
		yield return www; 

		if (null == www.error)
		{	
			DEBUG.LOG("Text data returned is {0}", www.text);
			if ("Welderia" == www.text)
			{
				// this could be the case where a previous time-out set up the video.
				if (AdManager.IsVideoAvailable())
				{
					isVideoReady = true;
				}
				else if (!AdManager.IsVideoInit()) // otherwise setup the video if it's not yet set up
				{
					AdManager.SetupVideos ();

					// time the initialization
					float timerPct = 0f;
					// Polls once per frame until 5 seconds of frame time have passed.
					while (timerPct < 5f) // at 5 seconds without reaching that state, assume video ads are not valid.
					{
						timerPct += Time.deltaTime;
						if (AdManager.IsVideoAvailable())
						{
							isVideoReady = true;
							break;
						}
						yield return null;
					}
				}
			}
		}
		// Disposed on every path, after the text has been read.
		www.Dispose();

		if (isVideoReady)
		{
			// Music is paused for the video; DoRewardStaminaRefill resumes it.
			MELODY.PAUSEMUSIC();
			AdManager.ShowVideo ();
		}
		else // time-out or no welderia ads, the internet is unreachable, show the interstitial
		{
			ShowInterstitial();
		}
	}

	private IEnumerator DoRewardStaminaRefill()
	{
		mPanelDataObject.SetActive (false);
		MELODY.RESUMEMUSIC ();

		if (null != mStaminaMeter) 
		{
			mStaminaMeter.ResetConsumptionEffect ();
			MELODY.PLAYSFXONESHOT (AUDIO.SFX_RECHARGE);
			// Waits for the meter's refill coroutine, so the refresh and return to idle come after
			// it.
			yield return StartCoroutine(mStaminaMeter.RefillStamina(99));
		}

		if (null != mScreen) 
		{
			mScreen.HandleScreenEvent(EventID.REFRESH_SCREEN, string.Empty);
		}

		// Set last so IsBusy stays true for the whole refill.
		SetRefillState (RefillState.State_Idle);
	}

	private void SetRefillState(RefillState newState)
	{
		// Only real changes are logged.
		if (mRefillState != newState) 
		{
			DEBUG.LOG("Changing refill state from {0} to {1}", mRefillState, newState);
			mRefillState = newState;
		}
	}
}
