/*
 * Plays the game-modes help sequence with the same Petey entrance and exit, tap prompts and panel
 * timing as the first-time help. It steps through game-mode texts while fading the images BG-1,
 * BG-3, BG-4 and BG-5. Which closing texts appear depends on whether a stamina meter, found at a
 * fixed scene path, reports enough stamina. DoShowingPanel starts the sequence without waiting, so
 * the base marks the panel visible and the final HidePanel is accepted. Shutdown only deactivates
 * the panel and saves nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class HelpPanelGameModes : HelpPanel 
{
	public float ShowPanelDelay;
	public float PeteyScaleSpeed;
	public float DisplayImageSpeed;
	public float TextPauseDelay;
	public float TapFadeSpeed;
	public Color HideScreenColour = Color.clear;
	public AnimationCurve PeteyGrowScaleCurve = new AnimationCurve();
	public AnimationCurve PeteyHideScaleCurve = new AnimationCurve();
	public Color TapTextColourActive = Color.white;
	public Color TapTextColourInactive = Color.white;

	private class GameObjectID
	{
		/// <summary>
		/// This is a full hierarchy path for GameObject.Find, which searches the whole scene rather
		/// than this panel's children.
		/// </summary>
		public static string STAMINA_METER = "Canvas/Panel_Main/Panel_Duel/Stamina_Card/Toggle_Stamina/StaminaMeter";
	};

	protected override IEnumerator DoShowingPanel()
	{
		GetMainPanel().SetActive( true );

		yield return new WaitForSeconds( ShowPanelDelay );

		// Not waited on, so the base can move to visible before the sequence calls HidePanel at
		// its end.
		StartCoroutine( DoShowHelp() );
	}

	protected override IEnumerator DoHidingPanel()
	{
		yield return null;
	}

	protected override void ShutdownPanel()
	{
		GetMainPanel().SetActive( false );
	}

	private IEnumerator DoShowHelp()
	{
		yield return StartCoroutine( DoShowPetey() );
		yield return StartCoroutine( DoShowHelpData() );

		HidePanel();
	}

	private IEnumerator DoShowPetey()
	{
		Transform helpTransform = GetMainPanel().transform;
		Transform posStart = helpTransform.FindChild( "Location_Hide" );
		Transform posEnd = helpTransform.FindChild( "Location_Show" );
		Image imagePetey = helpTransform.FindChild( "Image_Petey" ).GetComponent<Image>();
		
		// Captured full scale, which DoHidePetey restores after the exit.
		Vector3 targetScale = imagePetey.transform.localScale;
		imagePetey.transform.localScale = Vector3.zero;
		
		imagePetey.gameObject.SetActive( true );
		
		MELODY.PLAYSFXONESHOT( AUDIO.SFX_TOGGLE_HELP );
		
		float timerPct = 0.0f;
		while ( 1.0f > timerPct )
		{
			timerPct = Mathf.Min( timerPct + PeteyScaleSpeed * Time.deltaTime, 1.0f );
			imagePetey.transform.localScale = targetScale * PeteyGrowScaleCurve.Evaluate( timerPct );
			imagePetey.transform.position = Vector3.Lerp( posStart.position, posEnd.position, timerPct );
			
			yield return null;
		}
	}
	
	private IEnumerator DoHidePetey()
	{
		Transform helpTransform = GetMainPanel().transform;
		Transform posStart = helpTransform.FindChild( "Location_Show" );
		Transform posEnd = helpTransform.FindChild( "Location_Hide" );
		Image imagePetey = helpTransform.FindChild( "Image_Petey" ).GetComponent<Image>();
		
		Vector3 targetScale = imagePetey.transform.localScale;
		
		MELODY.PLAYSFXONESHOT( AUDIO.SFX_TOGGLE_HELP );
		
		float timerPct = 0.0f;
		while ( 1.0f > timerPct )
		{
			timerPct = Mathf.Min( timerPct + PeteyScaleSpeed * Time.deltaTime, 1.0f );
			imagePetey.transform.localScale = targetScale * PeteyHideScaleCurve.Evaluate( timerPct );
			imagePetey.transform.position = Vector3.Lerp( posStart.position, posEnd.position, timerPct );
			
			yield return null;
		}
		
		imagePetey.gameObject.SetActive( false );
		imagePetey.transform.localScale = targetScale;
	}

	private IEnumerator DoShowHelpData()
	{
		// Looked up once at the start, although the stamina check happens only after the fourth
		// text.
		StaminaMeter staminaMeter = GameObject.Find( GameObjectID.STAMINA_METER ).GetComponent<StaminaMeter>();
		TextScrollDisplay textDisplay = GetMainPanel().transform.FindChild( "Text_Help1" ).GetComponent<TextScrollDisplay>();

		yield return new WaitForSeconds( TextPauseDelay );

		yield return StartCoroutine( textDisplay.DoShowText( LOCO.TEXT( LOC.ID_HELP_GAME_MODE1 ) ) );
		yield return new WaitForSeconds( TextPauseDelay );
		yield return StartCoroutine( DoWaitForTap() );
		// Started without yielding, so the image fades while the next text scrolls; each matching
		// reverse fade is yielded, so it finishes before the next image starts.
		StartCoroutine( DoDisplayImage( "BG-1", false ) );
		yield return StartCoroutine( textDisplay.DoShowText( LOCO.TEXT( LOC.ID_HELP_GAME_MODE2 ) ) );
		yield return new WaitForSeconds( TextPauseDelay );
		yield return StartCoroutine( DoWaitForTap() );
		yield return StartCoroutine( DoDisplayImage( "BG-1", true ) );
		StartCoroutine( DoDisplayImage( "BG-3", false ) );
		yield return StartCoroutine( textDisplay.DoShowText( LOCO.TEXT( LOC.ID_HELP_GAME_MODE3 ) ) );
		yield return new WaitForSeconds( TextPauseDelay );
		yield return StartCoroutine( DoWaitForTap() );
		yield return StartCoroutine( DoDisplayImage( "BG-3", true ) );
		StartCoroutine( DoDisplayImage( "BG-4", false ) );
		yield return StartCoroutine( textDisplay.DoShowText( LOCO.TEXT( LOC.ID_HELP_GAME_MODE4 ) ) );
		yield return new WaitForSeconds( TextPauseDelay );
		yield return StartCoroutine( DoWaitForTap() );

		// With enough stamina, one closing text (MODE7) shows over BG-5. Otherwise MODE5 shows
		// first over BG-4, then MODE6 over BG-5. Both paths leave BG-5 in the state that the fade
		// after ClearText reverses.
		if ( staminaMeter.HasEnoughStamina() )
		{
			yield return StartCoroutine( DoDisplayImage( "BG-4", true ) );
			StartCoroutine( DoDisplayImage( "BG-5", false ) );
			yield return StartCoroutine( textDisplay.DoShowText( LOCO.TEXT( LOC.ID_HELP_GAME_MODE7 ) ) );
			yield return new WaitForSeconds( TextPauseDelay );
			yield return StartCoroutine( DoWaitForTap() );
		}
		else
		{
			yield return StartCoroutine( textDisplay.DoShowText( LOCO.TEXT( LOC.ID_HELP_GAME_MODE5 ) ) );
			yield return new WaitForSeconds( TextPauseDelay );
			yield return StartCoroutine( DoWaitForTap() );
			yield return StartCoroutine( DoDisplayImage( "BG-4", true ) );
			StartCoroutine( DoDisplayImage( "BG-5", false ) );
			yield return StartCoroutine( textDisplay.DoShowText( LOCO.TEXT( LOC.ID_HELP_GAME_MODE6 ) ) );
			yield return new WaitForSeconds( TextPauseDelay );
			yield return StartCoroutine( DoWaitForTap() );
		}
		
		textDisplay.ClearText();

		yield return StartCoroutine( DoDisplayImage( "BG-5", true ) );
		yield return StartCoroutine( DoHidePetey() );
	}

	/// <summary>
	/// With isShowing false the colour moves from HideScreenColour to fully transparent; with true
	/// it runs from transparent back to HideScreenColour. For example, at timerPct 0.25 with false,
	/// the colour is a quarter of the way to clear.
	/// </summary>
	private IEnumerator DoDisplayImage( string image, bool isShowing )
	{
		Image hideImage = GetMainPanel().transform.FindChild( image ).GetComponent<Image>();
		float timerPct = 0.0f;
		while ( 1.0f > timerPct )
		{
			timerPct = Mathf.Min( timerPct + DisplayImageSpeed * Time.deltaTime, 1.0f );
			hideImage.color = Color.Lerp( HideScreenColour, Color.clear, isShowing ? 1.0f - timerPct : timerPct );
			
			yield return null;
		}
	}

	private IEnumerator DoWaitForTap()
	{
		GameObject tapTextObject = GetMainPanel().transform.FindChild( "Text_Tap" ).gameObject;
		Text tapText = tapTextObject.GetComponent<Text>();
		tapText.color = TapTextColourInactive;

		tapTextObject.SetActive( true );
		
		float timerPct = 0.0f;
		bool isTap = false;
		
		while ( !isTap )
		{
			timerPct = Mathf.Min( timerPct + TapFadeSpeed * Time.deltaTime, 1.0f );
			if ( 1.0f == timerPct )
			{
				timerPct = 0.0f;
			}
			
			// colourPct falls from 1 to 0 over the first half of each cycle and rises back over
			// the second, so the text pulses between the two colours.
			float colourPct = Mathf.Abs( timerPct - 0.50f ) / 0.50f;
			tapText.color = Color.Lerp( TapTextColourActive, TapTextColourInactive, colourPct );
			
			// Only a touch in its Began phase or a mouse press in this frame ends the wait, so a
			// finger still held from the previous prompt does not skip this one.
			if ( 0 < Input.touchCount )
			{
				isTap = ( TouchPhase.Began == Input.touches[0].phase );
			}
			else
			{
				isTap = Input.GetMouseButtonDown( 0 );
			}
			
			yield return null;
		}
		
		tapTextObject.SetActive( false );
	}
}
