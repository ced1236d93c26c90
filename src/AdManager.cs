/*
 * Wraps the ad network service behind static calls for rewarded videos, banners and pause and
 * resume. Init hands the network the listener object and subscribes to its video outcomes. Those
 * outcomes go to the one handler set by SetVideoHandler and are dropped while none is set. Videos
 * and banners are set up by their own calls, SetupVideos and SetupBanners, apart from Init.
 */
using UnityEngine;
using AdNetwork;

/// <summary>
/// Static access to the ad network: the rewarded videos and the banners.
/// </summary>
public static class AdManager
{
    /// <summary>
    /// The single receiver of video outcomes; each SetVideoHandler call replaces the previous
    /// handler.
    /// </summary>
    private static VideoAdHandler mVideoHandler = null;

    /// <summary>
    /// Hands the ad network its listener object and listens for the video outcomes.
    /// </summary>
    public static void Init(GameObject supersonicObject)
    {
        AdNetworkService.Init(supersonicObject);
        // Removing before adding keeps one subscription when Init runs again, so each outcome
        // reaches the handler once.
        AdNetworkService.VideoShowFailed -= HandleVideoFailed;
        AdNetworkService.VideoShowFailed += HandleVideoFailed;
        AdNetworkService.VideoRewarded -= HandleVideoRewarded;
        AdNetworkService.VideoRewarded += HandleVideoRewarded;
    }

    public static void SetupVideos()
    {
        DEBUG.LOG("AdManager : Setting up videos");
        AdNetworkService.InitVideos();
    }

    public static bool IsVideoInit()
    {
        return AdNetworkService.VideosInitialized;
    }

    public static bool IsVideoAvailable()
    {
        return AdNetworkService.IsVideoAvailable();
    }

    public static void ShowVideo()
    {
        // Always requests the default placement; the placement reported with the reward is passed
        // to the handler as it arrives.
        AdNetworkService.ShowVideo(VideoAdDefines.ID_DEFAULT_VIDEO);
    }

    public static void SetVideoHandler(VideoAdHandler handler)
    {
        mVideoHandler = handler;
    }

    public static void ClearVideoHandler()
    {
        mVideoHandler = null;
    }

    public static void SetupBanners()
    {
        AdNetworkService.LoadBanner();
    }

    /// <summary>
    /// Shows the banner on the side of the player who is choosing.
    /// </summary>
    public static void ShowBanner(bool isBottomPlayer)
    {
        AdNetworkService.ShowBanner(isBottomPlayer ? "Bottom" : "Top");
    }

    public static void HideBanner()
    {
        AdNetworkService.HideBanner();
    }

    public static void ResetBanners()
    {
        AdNetworkService.DestroyBanner();
    }

    public static void Pause()
    {
        DEBUG.LOG("AdManager : Pause");
        AdNetworkService.OnPause();
    }

    public static void Resume()
    {
        DEBUG.LOG("AdManager : Resume");
        AdNetworkService.OnResume();
    }

    private static void HandleVideoFailed()
    {
        // With no handler set, the failure is ignored.
        if (null != mVideoHandler)
        {
            mVideoHandler.HandleAdFailed();
        }
    }

    private static void HandleVideoRewarded(string placement)
    {
        if (null != mVideoHandler)
        {
            mVideoHandler.HandleAdComplete(placement);
        }
    }
}
