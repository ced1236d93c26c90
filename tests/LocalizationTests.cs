/*
 * Checks the localization lookup: parameters fill a text, and an unknown ID gives empty text and
 * logs one [Fail] line. Every public static LOC field must resolve to non-empty text without
 * logging.
 */
using System.Linq;
using System.Reflection;
using Xunit;

public class LocalizationTests : GameTest
{
    [Fact]
    public void TextIsFilledWithItsParameters()
    {
        Assert.Equal("Estimated time: 2:05", LOCO.TEXT(LOC.ID_GAME_MODE_ESTIMATED_TIME, "2:05"));
    }

    [Fact]
    public void UnknownIdGivesEmptyTextAndFails()
    {
        Assert.Equal(string.Empty, LOCO.TEXT("No.Such.Text"));
        Assert.Equal(new[] { "[Fail] No string found for loc string ID No.Such.Text" }, Log);
    }

    [Fact]
    public void EveryTextIdHasText()
    {
        foreach (FieldInfo field in typeof(LOC).GetFields(BindingFlags.Public | BindingFlags.Static))
        {
            Assert.False(string.IsNullOrEmpty(LOCO.TEXT((string)field.GetValue(null), "x")), field.Name);
        }
        Assert.Empty(Log);
    }
}
