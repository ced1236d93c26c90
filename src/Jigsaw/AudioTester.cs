/*
 * Plays one AudioClip at a time by instantiating a prefab loaded from Resources and removing that
 * instance once playback ends. Play destroys any earlier instance, creates a new one and starts
 * the clip. The caller must keep calling Check so that the live instance can poll its AudioSource
 * and destroy itself after the clip stops. ExecuteInEditMode lets Awake run outside play mode as
 * well.
 */
using UnityEngine;

namespace Jigsaw
{
    [ExecuteInEditMode]
    public class AudioTester : MonoBehaviour 
    {

        private static AudioTester mInstance = null;

        private class GameObjectID
        {
            public static string AUDIO_TESTER = "AudioTester";
            public static string PREFAB_AUDIO_TESTER = "Jigsaw/Prefabs/AudioTester";
        }

        private AudioSource mAudioSource = null;
        private bool mAudioStarted = false;

        void Awake()
        {
            mAudioSource = this.transform.GetComponent<AudioSource>();
        }

        public static void Play( AudioClip audioClip, float volume )
        {
            if ( null != audioClip )
            {
                if ( null != mInstance )
                {
                    DestroyImmediate( mInstance.gameObject );
                }

                // The prefab must carry both an AudioTester and an AudioSource; when the prefab is
                // active, Awake runs inside Instantiate and caches the source before PlayAudioClip
                // uses it.
                mInstance = Instantiate( Resources.Load<GameObject>( GameObjectID.PREFAB_AUDIO_TESTER ) ).GetComponent<AudioTester>();
                mInstance.name = GameObjectID.AUDIO_TESTER;
                mInstance.PlayAudioClip( audioClip, volume );
            }
        }

        public static void Check()
        {
            // Once the instance has destroyed itself, Unity's overloaded equality makes mInstance
            // compare equal to null, so this check skips it.
            if ( null != mInstance )
            {
                mInstance.CheckUpdate();
            }
        }

        public void PlayAudioClip( AudioClip audioClip, float volume )
        {
            mAudioSource.volume = volume;
            mAudioSource.clip = audioClip;
            mAudioSource.Play();
            mAudioStarted = true;
        }


        public void CheckUpdate()
        {
            // The started flag keeps a tester whose source has not yet been given a clip from
            // being destroyed just because it is idle.
            if ( true == mAudioStarted )
            {
                if ( false == mAudioSource.isPlaying )
                {
                    // immediately destroy
                    DestroyImmediate( this.transform.gameObject );
                }
            }
        }
    }
}
