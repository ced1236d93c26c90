using UnityEngine;
using System.Collections;

namespace Jigsaw
{
	/// <summary>
	/// Audio manager is responsible for playing back audio FX in the game
	/// </summary>
	public class AudioManager : MonoBehaviour
	{
#region Private
		/// <summary>
		/// These are the names of child objects that Awake looks up, so renaming a child breaks
		/// Awake.
		/// </summary>
		private class GameObjectID
		{
			public static string MUSIC_1 = "Music1";
			public static string MUSIC_2 = "Music2";
			public static string SFX_ONE_SHOT = "SoundEffectsOneShot";
			public static string SFX = "SoundEffects";
		};
#endregion Private

#region Public
		/// <summary>
		/// Each frame adds this amount to deltaTime as crossfade progress from 0 to 1, so a value
		/// of 0 makes the fade last about 1 second.
		/// </summary>
		public float MusicTransitionSpeed = 0f;
		public float SFXTransitionSpeed = 0f;

		/// <summary>
		/// The curves are evaluated on a range of 0 to 1, where out scales the old volume and in
		/// scales the clip volume.
		/// </summary>
		public AnimationCurve MusicTransitionOutCurve = new AnimationCurve();
		public AnimationCurve MusicTransitionInCurve = new AnimationCurve();
		public AnimationCurve SFXTransitionOutCurve = new AnimationCurve();

#endregion Public


#region Singleton
	/// <summary>
	/// Instance reference for the singleton pattern
	/// </summary>
		private static AudioManager mInstance = null;
#endregion Singleton



#region Private 
		/// <summary>
		/// Music track 1
		/// </summary>
		private AudioSource mMusicAudio1 = null;

		/// <summary>
		/// Music track 2
		/// </summary>
		private AudioSource mMusicAudio2 = null;

		/// <summary>
		/// The SFX one shot audio source.
		/// </summary>
		private AudioSource mSFXOneShotAudio = null;

		/// <summary>
		/// The SFX audio source.
		/// </summary>
		private AudioSource mSFXAudio = null;

		/// <summary>
		/// Audio system provides clip references by ID in resource bundles
		/// </summary>
		private AudioSystem mAudioSystem = null;

		/// <summary>
		/// Indicates if the audio system is enabled and playing sounds
		/// </summary>
		private bool mMusicEnabled = true;

		/// <summary>
		/// Indicates if the sfx is enabled and playing sounds
		/// </summary>
		private bool mSFXEnabled = true;

		/// <summary>
		/// Access to the music audio source that is active while playing
		/// </summary>
		private AudioSource mMusicAudioActive = null;

		/// <summary>
		/// Last played song
		/// </summary>
		private string mMusicAudioID = string.Empty;
#endregion Private


#region MonoBehaviour implementation
		/// <summary>
		/// Awake this instance.
		/// </summary>
		private void Awake()
		{
			// Each of the four children must exist with an AudioSource, or Awake throws.
			mMusicAudio1 = this.transform.FindChild(GameObjectID.MUSIC_1).GetComponent<AudioSource>();
			mMusicAudio1.loop = true;

			mMusicAudio2 = this.transform.FindChild(GameObjectID.MUSIC_2).GetComponent<AudioSource>();
			mMusicAudio2.loop = true;

			mSFXOneShotAudio = this.transform.FindChild(GameObjectID.SFX_ONE_SHOT).GetComponent<AudioSource>();
			mSFXAudio = this.transform.FindChild(GameObjectID.SFX).GetComponent<AudioSource>();

			// Setting the active source to track 2 makes the first crossfade start on track 1.
			mMusicAudioActive = mMusicAudio2;

			mAudioSystem = AudioSystem.GetInstance();

			mMusicEnabled = true;
			mSFXEnabled = true;

			// The instance is set in Awake, so GetInstance returns null before this object wakes.
			mInstance = this;
		}
#endregion MonoBehaviour implementation


#region Public interface
		/// <summary>
		/// Returns the singleton instance of this class
		/// </summary>
		public static AudioManager GetInstance()
		{
			return mInstance;
		}


		/// <summary>
		/// Returns if the music is enabled.
		/// </summary>
		/// <returns>
		/// True if so.
		/// </returns>
		public bool IsMusicEnabled()
		{
			return mMusicEnabled;
		}

		/// <summary>
		/// Sets if the music is enabled.
		/// </summary>
		/// <param name="musicEnabled">
		/// Enables if true, disables music if false.
		/// </param>
		public void SetMusicEnabled( bool musicEnabled )
		{
			mMusicEnabled = musicEnabled;

			if( false == mMusicEnabled )
			{
				mMusicAudioActive.Stop();
			}
			else
			{
				// Only plays the last requested ID when it resolves to a clip, and does so without
				// a crossfade.
				PlayLastMusicTrack();
			}

		}

		/// <summary>
		/// Returns if the SFX is enabled.
		/// </summary>
		/// <returns>
		/// True if so.
		/// </returns>
		public bool IsSFXEnabled()
		{
			return mSFXEnabled;
		}

		/// <summary>
		/// Sets if the SFX is enabled.
		/// </summary>
		/// <param name="sfxEnabled">
		/// Enables if true, disables if false.
		/// </param>
		public void SetSFXEnabled( bool sfxEnabled )
		{
			mSFXEnabled = sfxEnabled;
			if( false == mSFXEnabled )
			{
				mSFXOneShotAudio.Stop();
				mSFXAudio.Stop();
			}
		}

		/// <summary>
		/// Plays the specified music track.
		/// </summary>
		/// <param name="audioID">
		/// The audio identifier of the clip to play (defined within the Unity Editor).
		/// </param>
		public void PlayMusic( string audioID )
		{
			// The ID is recorded even when music is disabled, so enabling music later plays it.
			if( true == mMusicEnabled && mMusicAudioID != audioID )
			{
				// Starting a new song during a fade launches a second coroutine on the same pair
				// of sources.
				StartCoroutine( DoMusicTransition( audioID ) );
			}
			mMusicAudioID = audioID;
		}

		/// <summary>
		/// Pauses the music playback.
		/// </summary>
		public void PauseMusic()
		{
			if( true == mMusicEnabled )
			{
				mMusicAudioActive.Pause();
			}
		}

		/// <summary>
		/// Resumes music playback of that specified in PauseMusic
		/// </summary>
		public void ResumeMusic()
		{
			if( true == mMusicEnabled )
			{
				mMusicAudioActive.UnPause();
			}
		}

		/// <summary>
		/// Plays an SFX one shot.
		/// </summary>
		/// <param name="audioID">
		/// The audio identifier of the clip to play.
		/// </param>
		public void PlaySFXOneShot( string audioID )
		{
			AudioSystemDataItem sfxClip = mAudioSystem.GetAudioClipData( audioID );
			// A missing clip ID is ignored without a message.
			if( true == mSFXEnabled && null != sfxClip )
			{
				mSFXOneShotAudio.PlayOneShot( sfxClip.Clip, sfxClip.Volume );
			}
		}

		/// <summary>
		/// Plays the SFX.
		/// </summary>
		/// <param name="audioID">
		/// The audio identifier of the clip to play.
		/// </param>
		public void PlaySFX( string audioID )
		{
			AudioSystemDataItem sfxClip = mAudioSystem.GetAudioClipData( audioID );
			if( true == mSFXEnabled && null != sfxClip )
			{
				mSFXAudio.volume = sfxClip.Volume;
				mSFXAudio.clip = sfxClip.Clip;
				mSFXAudio.Play();
			}
		}

		/// <summary>
		/// Stops the playing sfx.
		/// </summary>
		public void StopSFX()
		{
			if( true == mSFXEnabled )
			{
				// A coroutine is used only to stop the source, and no fade happens.
				StartCoroutine( DoStopSFX() );
			}

		}
#endregion Public interface

#region Private interface

		private void PlayLastMusicTrack()
		{
			AudioSystemDataItem musicClip = mAudioSystem.GetAudioClipData( mMusicAudioID );
			if( null != musicClip )
			{
				mMusicAudioActive.clip = musicClip.Clip;
				mMusicAudioActive.volume = musicClip.Volume;
				mMusicAudioActive.Play();
			}
		}

		/// <summary>
		/// Transition between current and next track using specific settings.
		/// Coroutine : Uses Time.deltaTime
		/// </summary>
		/// <param name="audioID">
		/// The audio identifier of the clip to transition to.
		/// </param>
		private IEnumerator DoMusicTransition( string audioID )
		{
			AudioSystemDataItem musicClip = mAudioSystem.GetAudioClipData( audioID );
			if( null != musicClip )
			{
				AudioSource audioSourcePrev = mMusicAudioActive;
				// The two music sources take turns, with the next one being whichever is not
				// active.
				AudioSource audioSourceNext = (mMusicAudio1 == mMusicAudioActive ? mMusicAudio2 : mMusicAudio1);

				float currVolumeLevel = 0;
				if( null != audioSourcePrev )
				{
					currVolumeLevel = audioSourcePrev.volume;
				}

				// The next source starts silent and fades in by the curve up to the clip's own
				// volume.
				audioSourceNext.volume = 0;
				audioSourceNext.clip = musicClip.Clip;
				audioSourceNext.Play();

				float timerPct = 0.0f;
				while( 1.0f > timerPct )
				{
					// The value is capped at 1 so the final frame evaluates the curves exactly at
					// their end.
					timerPct = Mathf.Min( timerPct + (Time.deltaTime * MusicTransitionSpeed), 1.0f );

					float volumeOutAmt;
					if( null != audioSourcePrev )
					{
						volumeOutAmt = MusicTransitionOutCurve.Evaluate( timerPct );
						audioSourcePrev.volume = volumeOutAmt * currVolumeLevel;
					}

					float volumeInAmt = MusicTransitionInCurve.Evaluate( timerPct );
					audioSourceNext.volume = volumeInAmt * musicClip.Volume;

					yield return null;
				}

				if( null != audioSourcePrev )
				{
					audioSourcePrev.Stop();
				}

				// The active source only switches after the fade is done, so PauseMusic during a
				// fade pauses the old track.
				mMusicAudioActive = audioSourceNext;
			}
		}

		private IEnumerator DoStopSFX()
		{
			mSFXAudio.Stop();
			yield return null;

		}
#endregion Private interface
	};

} // namespace Jigsaw
