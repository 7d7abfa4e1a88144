/*
 * Runs the title screen, the game-over sequence, the Globals object and the rotating props through
 * Play's typed input and wait lines. It then checks scene objects, the static Door.hasKey flag and
 * timestamps read back from the engine log.
 */
using UnityEngine;
using Xunit;
using static Play;

public class HostTests
{
    [Theory]
    [InlineData("Return")]
    [InlineData("Space")]
    [InlineData("Z")]
    [InlineData("X")]
    public void TitleScreenStartsTheGame(string key)
    {
        Title();
        Do($"press {key}");
        Assert.NotNull(GameObject.Find("/Character"));
    }

    [Fact]
    public void EscapeOnTheTitleQuits()
    {
        Title();
        Do("press Escape", "wait 1");
        Assert.True(Engine.quit);
        Assert.Equal(1, Count("Game closed"));
    }

    [Fact]
    public void GameOverShowsSlendermanThenReturnsToTheTitle()
    {
        Game();
        // Putting Slenderman on the player's position should load GameOver within one 0.02 s wait,
        // and start is that load's log time.
        At("/Slenderman").position = Player;
        Do("wait 0.02");
        double start = When("scene GameOver loaded");
        Do("wait 1.96");
        Assert.Equal(0f, At("/Slenderman").position.x);
        Do("wait 0.06");
        // Slenderman keeps x 0 through 1.96 s after the load and is at x 1111 by 2.02 s.
        Assert.Equal(1111f, At("/Slenderman").position.x);
        Do("wait 8");
        Assert.InRange(When("play GameOver: scream") - start, 4.4, 4.45);
        Assert.InRange(When("scene TitleScreen loaded") - start, 9.4, 9.45);
    }

    [Fact]
    public void GlobalsBlinksTheRedDotClearsTheKeyAndEscapes()
    {
        Title();
        Door.hasKey = true;
        Do("press Return");
        GameObject dot = GameObject.Find("/Canvas/cam ui/reddot");
        // The dot is off at 0.74 s, on at 1.44 s and off at 2.14 s, so it toggles every 0.7 s.
        Do("wait 0.74");
        Assert.False(Door.hasKey);
        Assert.False(dot.activeSelf);
        Do("wait 0.7");
        Assert.True(dot.activeSelf);
        Do("wait 0.7");
        Assert.False(dot.activeSelf);
        Do("press Escape");
        Assert.NotNull(GameObject.Find("/Title"));
    }

    [Fact]
    public void RotateGameObjectTurnsInWorldAndLocalMode()
    {
        Game();
        Do("wait 1");
        // One second turns the windmill about 30 degrees and the ceiling fan about 90.
        Assert.InRange(At("/windmill").eulerAngles.y, 29.9f, 30.7f);
        Assert.InRange(At("/ceiling fan").eulerAngles.y, 89.9f, 91.9f);
    }
}
