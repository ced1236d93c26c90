// Stand-in for the ad network SDK behind AdManager (videos and banners). There is no ad network here:
// it never has a video ready and never reports a video watched or a reward, unless a test's own call
// sets it; showing a video that is not ready reports a failure.
using System;
using UnityEngine;

namespace AdNetwork
{
    public static class AdNetworkService
    {
        private static bool mVideoReady;
        private static bool mVideoWatched;

        /// <summary>
        /// The SDK's listener object, handed over at Init.
        /// </summary>
        public static GameObject ListenerObject { get; private set; }
        public static bool VideosInitialized { get; private set; }
        public static bool IsPaused { get; private set; }
        public static string BannerPosition { get; private set; }

        public static event Action VideoShowFailed;
        public static event Action<string> VideoRewarded;

        public static void Init(GameObject listenerObject)
        {
            ListenerObject = listenerObject;
        }

        public static void InitVideos()
        {
            VideosInitialized = true;
        }

        public static bool IsVideoAvailable()
        {
            return VideosInitialized && mVideoReady;
        }

        /// <summary>
        /// Shows a video: a failure when none is ready, the reward when a test set it watched.
        /// </summary>
        public static void ShowVideo(string placement)
        {
            if (!IsVideoAvailable())
            {
                if (null != VideoShowFailed)
                {
                    VideoShowFailed();
                }
            }
            else if (mVideoWatched && null != VideoRewarded)
            {
                mVideoReady = false;
                VideoRewarded(placement);
            }
        }

        public static void LoadBanner()
        {
            BannerPosition = "Hidden";
        }

        public static void ShowBanner(string position)
        {
            BannerPosition = position;
        }

        public static void HideBanner()
        {
            BannerPosition = "Hidden";
        }

        public static void DestroyBanner()
        {
            BannerPosition = null;
        }

        public static void OnPause()
        {
            IsPaused = true;
        }

        public static void OnResume()
        {
            IsPaused = false;
        }

        /// <summary>
        /// For tests only: a video is ready, and whether showing it is watched to the end.
        /// </summary>
        public static void SetTestVideo(bool ready, bool watched)
        {
            mVideoReady = ready;
            mVideoWatched = watched;
        }
    }
}
