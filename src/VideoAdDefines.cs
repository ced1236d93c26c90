/// <summary>
/// Placements of the video ads.
/// </summary>
public class VideoAdDefines
{
    public static string ID_DEFAULT_VIDEO = "DefaultVideo";
}
