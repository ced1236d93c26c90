/// <summary>
/// Lifetime play stats of one character in one game mode.
/// </summary>
[System.Serializable]
public class StatsDataCharacter
{
    public string CharacterID = string.Empty;
    public int GamesStarted = 0;
    public int GamesPlayed = 0;
    public int GamesWon = 0;
    public int RoundsPlayed = 0;
    public int RoundsWon = 0;
    public int Matches = 0;
    public int Doubles = 0;
    public int TriplesPlus = 0;
    public int TimePlayedSeconds = 0;
    public int DamageTaken = 0;
    public int BlownFuses = 0;
}
