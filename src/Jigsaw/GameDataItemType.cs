namespace Jigsaw
{
    /// <summary>
    /// The value types a game data item can hold.
    /// </summary>
    public enum GameDataItemType
    {
        Type_None = 0,
        Type_Integer,
        Type_String,
        Type_Float,
        Type_Boolean
    }
}
