using UnityEngine;

/// <summary>
/// Wrapper for AUDIO - Just a little fun :)
/// </summary>
public class MELODY
{
    /// <summary>
    /// Enables music.
    /// </summary>
    public static void ENABLEMUSIC( bool enabled)
    {
        // Passing false stops the active music, and passing true restarts the last requested
        // track.
        Jigsaw.AudioManager.GetInstance().SetMusicEnabled(enabled);
    }

    /// <summary>
    /// Enables sfx.
    /// </summary>
    public static void ENABLESFX( bool enabled)
    {
        // Passing false stops both SFX sources right away.
        Jigsaw.AudioManager.GetInstance().SetSFXEnabled(enabled);
    }

    /// <summary>
    /// Returns if music is enabled.
    /// </summary>
    public static bool ISMUSICENABLED()
    {
        return Jigsaw.AudioManager.GetInstance().IsMusicEnabled();
    }

    /// <summary>
    /// Returns if sfx is enabled.
    /// </summary>
    public static bool ISSFXENABLED()
    {
        return Jigsaw.AudioManager.GetInstance().IsSFXEnabled();
    }

    /// <summary>
    /// Play a music audio clip.
    /// </summary>
    /// <param name="audioID">
    /// The audio id of the clip to play in the AudioSystem.
    /// </param>
    public static void PLAYMUSIC(string audioID)
    {
        Jigsaw.AudioManager.GetInstance().PlayMusic(audioID);
    }

    /// <summary>
    /// Pauses music.
    /// </summary>
    public static void PAUSEMUSIC()
    {
        Jigsaw.AudioManager.GetInstance().PauseMusic();
    }

    /// <summary>
    /// Resumes music playback.
    /// </summary>
    public static void RESUMEMUSIC()
    {
        Jigsaw.AudioManager.GetInstance().ResumeMusic();
    }

    /// <summary>
    /// Play a sfx as a one shot (cannot be stopped by calling STOPSFX).
    /// </summary>
    /// <param name="audioID">
    /// The audio id of the clip to play in the AudioSystem.
    /// </param>
    public static void PLAYSFXONESHOT(string audioID)
    {
        // Plays on the separate one-shot source, which STOPSFX does not touch.
        Jigsaw.AudioManager.GetInstance().PlaySFXOneShot(audioID);
    }

    /// <summary>
    /// Play a looping sfx.
    /// </summary>
    /// <param name="audioID">
    /// The audio id of the clip to play in the AudioSystem.
    /// </param>
    public static void PLAYSFX(string audioID)
    {
        // Replaces the clip on the shared SFX source, so only one of these sounds plays at a time.
        Jigsaw.AudioManager.GetInstance().PlaySFX(audioID);
    }

    /// <summary>
    /// Stops the playing sfx.
    /// </summary>
    public static void STOPSFX()
    {
        Jigsaw.AudioManager.GetInstance().StopSFX();
    }
};
