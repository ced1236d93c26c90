namespace Jigsaw
{
    /// <summary>
    /// Storage target that takes the game data system's writes ("TYPE:value") instead of PlayerPrefs.
    /// </summary>
    public interface GameDataSystemInterface
    {
        /// <summary>
        /// Writes one data item
        /// </summary>
        void WriteData(string dataID, string dataValue);
    }
}
