/*
 * Starts the game from the start screen. Only StartWindow is open at first. After New Game and 3
 * seconds come the game window at level 1, the Warrior, Mage and Priest cards and an Inn, Boss,
 * Battle, Mystery hand. NextButton must change the tutorial text.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void NewGameShowsTheTutorialTeamAndHandThenTheCardTutorialMovesOn()
    {
        GameScene game = Play.Start();
        Assert.Equal(new[] { "StartWindow" }, Play.OpenWindows(game).Select(w => w.name));
        Assert.True(game.Click("New Game"));
        game.Wait(3);
        Assert.Contains("GameWindow", Play.OpenWindows(game).Select(w => w.name));
        Assert.Equal("1", Play.Text("LevelWindow/Level"));
        Assert.Equal(new[] { "Warrior", "Mage", "Priest" }, Enumerable.Range(0, 3).Select(i => Play.Text("Card_" + i + "/Card Title")));
        Assert.Equal(new[] { "Inn", "Boss", "Battle", "Mystery" }, Enumerable.Range(0, 4).Select(i => GameScene.Find("Hand[" + i + "]").name));
        string first = Play.Text("TutorialText");
        Assert.True(game.Click("NextButton"));
        game.Wait(0.5f);
        Assert.NotEqual(first, Play.Text("TutorialText"));
    }
}
