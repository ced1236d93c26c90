/*
 * Plays the first-time help sequence: after a delay the Petey image grows and moves into place,
 * two welcome texts scroll in, each followed by a wait for a tap, then Petey shrinks away and the
 * panel hides itself. DoShowingPanel only starts DoShowHelp and does not wait on it, so the base
 * class reaches the visible state right after the delay while the sequence keeps running. Shutdown
 * clears the first-time-player save flag and deactivates the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class HelpPanelFirstTime : HelpPanel 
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

	protected override IEnumerator DoShowingPanel()
	{
		GetMainPanel().SetActive( true );

		yield return new WaitForSeconds( ShowPanelDelay );

		// Not yielded on, so DoShowingPanel ends here and the base marks the panel visible; the
		// HidePanel call at the end of DoShowHelp needs that state, or it would be ignored.
		StartCoroutine( DoShowHelp() );
	}

	protected override IEnumerator DoHidingPanel()
	{
		yield return null;
	}

	protected override void ShutdownPanel()
	{
		GAMEDATA.SETBOOLSAVE( DATA.ID_FIRST_TIME_PLAYER, false );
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
		
		// The scale set in the scene is kept as the full size that the curve multiplies, and the
		// image then starts from zero.
		Vector3 targetScale = imagePetey.transform.localScale;
		imagePetey.transform.localScale = Vector3.zero;

		imagePetey.gameObject.SetActive( true );

		MELODY.PLAYSFXONESHOT( AUDIO.SFX_TOGGLE_HELP );

		float timerPct = 0.0f;
		while ( 1.0f > timerPct )
		{
			// Progress runs from 0 to 1 and is clamped so the last frame lands exactly on the end
			// point; with PeteyScaleSpeed 2 the grow takes about half a second.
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
		
		// The current scale is the base for the hide curve and is restored after the image is
		// deactivated, so the next DoShowPetey captures the same full size.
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
		TextScrollDisplay textDisplay = GetMainPanel().transform.FindChild( "Text_Help1" ).GetComponent<TextScrollDisplay>();

		yield return new WaitForSeconds( TextPauseDelay );

		yield return StartCoroutine( textDisplay.DoShowText( LOCO.TEXT( LOC.ID_HELP_WELCOME1 ) ) );
		yield return new WaitForSeconds( TextPauseDelay );
		yield return StartCoroutine( DoWaitForTap() );
		yield return StartCoroutine( textDisplay.DoShowText( LOCO.TEXT( LOC.ID_HELP_WELCOME2 ) ) );
		yield return new WaitForSeconds( TextPauseDelay );
		yield return StartCoroutine( DoWaitForTap() );

		textDisplay.ClearText();

		yield return StartCoroutine( DoHidePetey() );
	}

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

			// colourPct traces a V over each cycle: at timerPct 0 it is 1 (inactive colour), at
			// 0.25 it is 0.5, and at 0.5 it is 0 (active colour), so the tap text pulses.
			float colourPct = Mathf.Abs( timerPct - 0.50f ) / 0.50f;
			tapText.color = Color.Lerp( TapTextColourActive, TapTextColourInactive, colourPct );

			// While any touch is present, only the first touch in its Began phase counts;
			// otherwise only a left mouse press in this frame counts, so a tap registers once when
			// it starts and not while it is held.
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
