/*
 * Tracks life as a row of LifeHeart children. Init collects every child heart, SetMaxHearts shows
 * the first N and spaces them around the centre, and damage and healing hit or restore one heart
 * at a time with animations. Hearts are hit from the highest unhit index down and restored from
 * the lowest hit index up, so the last heart left is always heart 0. Heart 0 gets the heartbeat
 * when one life remains.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LifeMeter : MonoBehaviour 
{
	private List<LifeHeart> mHearts;
	private int mMaxHearts;
	private Character mCharacter;

	public void Init()
	{
		mHearts = new List<LifeHeart>();
		for ( int i = 0; i < transform.childCount; ++i )
		{
			LifeHeart heartObject = transform.GetChild( i ).GetComponent<LifeHeart>();
			heartObject.Init();
			mHearts.Add( heartObject );
		}

		mMaxHearts = mHearts.Count;
	}

	public void SetCharacter( Character character )
	{
		mCharacter = character; 
		SetColour( mCharacter.GameHeartsColour );
	}

	public void ClearHearts()
	{
		foreach ( LifeHeart heart in mHearts )
		{
			if ( heart.gameObject.activeSelf )
			{
				heart.Hit();
			}
		}
	}

	public int GetHearts()
	{
		int hearts = 0;
		foreach ( LifeHeart heart in mHearts )
		{
			if ( heart.gameObject.activeSelf )
			{
				hearts += heart.IsHit() ? 0 : 1;
			}
		}

		return hearts;
	}

	public int GetMaxHearts()
	{
		return mMaxHearts;
	}

	public void SetMaxHearts( int hearts )
	{
		if ( 0 < hearts && hearts <= mHearts.Count )
		{
			mMaxHearts = hearts;

			for ( int i = 0; i < mHearts.Count; ++i )
			{
				bool showHeart = ( i < hearts );
				mHearts[i].gameObject.SetActive( showHeart );
			}

			float firstHeart = mHearts[0].transform.localPosition.x;
			float lastHeart = mHearts[mHearts.Count - 1].transform.localPosition.x;
			// Spacing starts from the scene layout: with 5 hearts at x -2 and 2, the gap is 1, and
			// each hidden heart widens it by HeartDistance.
			float deltaHeart = ( lastHeart - firstHeart ) / ( mHearts.Count - 1 );
			deltaHeart += ( mHearts.Count - mMaxHearts ) * GAMETWEAK.BATTLE.HeartDistance;
			float posHeart = 0.0f;
			if ( 2 <= mMaxHearts )
			{
				// Centres the visible row on x 0: with 3 hearts and a gap of 1.5, they sit at
				// -1.5, 0 and 1.5.
				posHeart = -( ( mMaxHearts - 1 ) / 2.0f ) * deltaHeart;
			}
			for ( int i = 0; i < mHearts.Count; ++i )
			{
				if ( mHearts[i].gameObject.activeSelf )
				{
					Vector3 pos = mHearts[i].transform.localPosition;
					pos.x = posHeart;
					mHearts[i].transform.localPosition = pos;
					posHeart += deltaHeart;
				}
			}
		}
		else
		{
			DEBUG.ASSERT( false, "Invalid number of max hearts: {0}", hearts );
		}
	}

	public IEnumerator DoTakeDamage( int damage )
	{
		while ( 0 < damage )
		{
			// Each point of damage hits one heart, the highest-index one not yet hit; if all are
			// already hit, the point is used up with no effect.
			for ( int i = mMaxHearts - 1; i >= 0; --i )
			{
				LifeHeart heart = mHearts[i];
				if ( !heart.IsHit() )
				{
					yield return StartCoroutine( heart.DoHeartAttack() );

					GameObject attackHeart = POOLBOY.CREATE( PoolObjects.ATTACK_HEART );
					attackHeart.SetActive( true );
					attackHeart.transform.position = heart.transform.position;
					attackHeart.transform.eulerAngles = heart.transform.eulerAngles;
					ObjectPoolParticle poolParticle = attackHeart.GetComponent<ObjectPoolParticle>();
					poolParticle.SetColour( mCharacter.GamePlayerAttackedColour );
					poolParticle.StartEffect();

					yield return new WaitForSeconds( GAMETWEAK.BATTLE.CharacterHitDelay );

					MELODY.PLAYSFXONESHOT( AUDIO.SFX_PLAYER_HIT );
					heart.Hit();

					yield return new WaitForSeconds( GAMETWEAK.BATTLE.CharacterDoneHitDelay );

					break;
				}
			}

			--damage;
		}

		// Checked only after all damage is dealt, so the beat starts on heart 0 once a single
		// heart remains.
		if ( 1 == GetHearts() )
		{
			mHearts[0].StartHeartBeat();
		}
	}

	public bool IsAlive()
	{
		bool isAlive = 0 < GetHearts(); 
		return isAlive;
	}

	public IEnumerator AddHeart( int hearts )
	{
		while ( 0 < hearts )
		{
			// Each point restores the lowest-index hit heart within the maximum; healing at full
			// health does nothing.
			for ( int i = 0; i < mMaxHearts; ++i ) 
			{
				LifeHeart heart = mHearts[i];
				if ( heart.IsHit() )
				{
					yield return StartCoroutine( heart.Reset() );
					break;
				}
			}

			hearts--;
		}
	}

	public bool IsFullHealth()
	{
		bool isFull = ( mMaxHearts == GetHearts() );
		return isFull;
	}

	public void ClearHeartBeat()
	{
		mHearts[0].StopHeartBeat();
	}

	private void SetColour( Color heartColour )
	{
		foreach ( LifeHeart heart in mHearts )
		{
			heart.SetColour( heartColour );
		}
	}
}
