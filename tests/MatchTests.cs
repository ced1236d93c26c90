/*
 * Plays an Easy 3 match through the MatchTest helpers until the bottom result text is set. It then
 * turns the exit toggle on and checks the return to mode selection, one game played, 3 to 5 rounds
 * and both tracker events for the mode.
 */
using System.Linq;
using Jigsaw;
using Tracking;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MatchPlayTests : MatchTest
{
    [Fact]
    public void MatchIsPlayedToThePostGamePanelAndExits()
    {
        BuildMatch(GAMEMODE.EASY_3);
        GameObject postGame = Canvas.FindChild("PostGamePanels/PanelData").gameObject;
        Text bottomResult = postGame.transform.FindChild("BottomPostGameScreen/Text_Result").GetComponent<Text>();
        PlayUntil(() => !string.IsNullOrEmpty(bottomResult.text));
        Assert.Contains(bottomResult.text, new[] { "Winner!", "Defeated" });

        // The first toggle named Toggle_Exit under the panel data is used, whichever side it
        // belongs to.
        Toggle exit = postGame.GetComponentsInChildren<Toggle>().First(toggle => "Toggle_Exit" == toggle.name);
        exit.isOn = true;
        Assert.True(RunUntil(() => SCENE._03_GAME_MODE_SELECTION == SceneManager.LoadedScene));
        Assert.Equal(1, StatsDataManager.GetInstance().GetTotalGamesPlayed());
        Assert.InRange(StatsDataManager.GetInstance().GetTotalRoundsPlayed(), 3, 5);
        var events = GameObject.Find("GoogleAnalytics").GetComponent<GoogleAnalyticsTracker>().Events;
        Assert.Contains("GameType/Easy-3/", events);
        Assert.Contains("Game/Complete/Easy-3", events);
    }
}
