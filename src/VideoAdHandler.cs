/// <summary>
/// A receiver of the outcome of a video ad that AdManager shows.
/// </summary>
public interface VideoAdHandler
{
    /// <summary>
    /// No video could be shown
    /// </summary>
    void HandleAdFailed();

    /// <summary>
    /// The video of the placement was watched to its end
    /// </summary>
    void HandleAdComplete(string placement);
}
