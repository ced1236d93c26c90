/*
 * Animates one life heart: Reset grows its full sprite back from zero, DoHeartAttack plays a scale
 * curve before the heart is hit, and a looping heartbeat pulses it until stopped. A heart counts
 * as hit when its full sprite is inactive. mHeartBeatAnimation guards against starting a second
 * beat loop and also ends the running one. Init must run first, because the other methods use the
 * child objects it finds.
 */
using UnityEngine;
using System.Collections;

public class LifeHeart : MonoBehaviour 
{
	private class GameObjectID
	{
		public static string HEART_FULL = "Heart_Full";
		public static string HEART_GONE = "Heart_Gone";
	};

	private GameObject mHeartFull;
	private GameObject mHeartGone;
	private bool mHeartBeatAnimation;

	public void Init()
	{
		mHeartFull = transform.FindChild( GameObjectID.HEART_FULL ).gameObject;
		mHeartGone = transform.FindChild( GameObjectID.HEART_GONE ).gameObject;
		mHeartGone.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
	}

	public void SetColour( Color heartColour )
	{
		mHeartFull.GetComponent<SpriteRenderer>().material.color = heartColour; 
	}
	
	public IEnumerator Reset()
	{
		// Clearing the flag ends any running beat loop, so that loop does not fight this grow
		// animation over the scale.
		mHeartBeatAnimation = false;

		mHeartFull.SetActive( true );
		mHeartFull.transform.localScale = Vector3.zero;

		Vector3 targetScale = new Vector3( 1.0f, 1.0f, 1.0f );

		MELODY.PLAYSFXONESHOT( AUDIO.SFX_REFILL_HEART );

		float heartScaleSpeed = GAMETWEAK.BATTLE.HeartScaleSpeed;

		float timerPct = 0.0f;
		while ( 1.0f > timerPct )
		{
			timerPct = Mathf.Min( timerPct + heartScaleSpeed * Time.deltaTime, 1.0f );

			float scaleFactor = GAMETWEAK.BATTLE.HeartScaleCurve.Evaluate( timerPct );
			// The curve value and the linear lerp multiply: at timerPct 0.5 with a curve value of
			// 1.2, the scale is 0.6.
			mHeartFull.transform.localScale = Vector3.Lerp( Vector3.zero, targetScale * scaleFactor, timerPct );

			yield return null;
		}

		yield return new WaitForSeconds( GAMETWEAK.BATTLE.HeartScaleDelay );

		mHeartFull.transform.localScale = targetScale;
	}

	public IEnumerator DoHeartAttack()
	{
		mHeartBeatAnimation = false;

		float heartAttackSpeed = GAMETWEAK.BATTLE.HeartAttackSpeed;

		float timerPct = 0.0f;
		while ( 1.0f > timerPct )
		{
			timerPct = Mathf.Min( timerPct + heartAttackSpeed * Time.deltaTime, 1.0f );
			float scaleAmount = GAMETWEAK.BATTLE.HeartAttackScale.Evaluate( timerPct );
			mHeartFull.transform.localScale = new Vector3( scaleAmount, scaleAmount, 1.0f );

			yield return null;
		}
	}

	public void StartHeartBeat()
	{
		if ( !mHeartBeatAnimation )
		{
			mHeartBeatAnimation = true;
			StartCoroutine( DoStartHeartBeat() );
		}
	}

	public void StopHeartBeat()
	{
		if ( mHeartBeatAnimation )
		{
			mHeartBeatAnimation = false;
			StartCoroutine( DoStopHeartBeat() );
		}
	}

	public void Hit()
	{
		mHeartFull.SetActive( false );
	}

	public bool IsHit()
	{
		return !mHeartFull.activeSelf;
	}

	private IEnumerator DoStartHeartBeat()
	{
		float timerPct = 0.0f;
		while ( mHeartBeatAnimation )
		{
			timerPct += GAMETWEAK.BATTLE.LastHeartBeatSpeed * Time.deltaTime;
			// Wraps progress back into the range 0 to 1 so the beat curve repeats; for example,
			// 1.3 becomes 0.3.
			while ( 1.0f < timerPct )
			{
				timerPct--;
			}

			float heartBeatScale = GAMETWEAK.BATTLE.LastHeartBeatScale.Evaluate( timerPct );
			mHeartFull.transform.localScale = new Vector3( heartBeatScale, heartBeatScale, 1.0f );

			yield return null;
		}
	}

	private IEnumerator DoStopHeartBeat()
	{
		// Waiting until the end of the frame lets any beat-loop write for this frame happen first,
		// so the unit scale set here is not overwritten.
		yield return new WaitForEndOfFrame();
		mHeartFull.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
	}
}
