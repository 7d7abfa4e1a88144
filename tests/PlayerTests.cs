/*
 * Checks walking, running, strafing, mouse look and jumping, and the aim-based prompts and pickups
 * for the key, door, cassettes and phone. Input lines go through Play, and the tests read
 * positions, enabled UI images, the static Door.hasKey flag and counts of log lines.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class PlayerTests
{
    [Fact]
    public void WalkingRunningAndStrafingPlayFootstepsAndBob()
    {
        Game();
        Do("axis Vertical 1", "wait 0.5");
        // Half a second of walking ends at z 2.5, so walking covers about 5 units a second.
        Assert.Equal(2.5f, Player.z, 1);
        Assert.NotEqual(1.7f, At("/Character/Main Camera").position.y, 3);
        Assert.Equal(1, Count("play Character: walk"));
        Do("hold LeftShift", "wait 1", "release LeftShift");
        // One second with LeftShift held goes from 2.5 to 11.5, about 9 units a second, and starts
        // the run clip once.
        Assert.Equal(11.5f, Player.z, 1);
        Assert.Equal(1, Count("play Character: run"));
        Do("axis Vertical 0", "axis Horizontal 1", "wait 1", "axis Horizontal 0", "wait 0.04");
        Assert.Equal(5f, Player.x, 1);
        Assert.Equal(1, Count("stop Character: walk"));
        Assert.False(Get<AudioSource>("/Character").isPlaying);
        // 0.04 s after the axes return to 0, the walk clip is stopped and the camera is back at
        // 1.7, the height it left while bobbing.
        Assert.Equal(1.7f, At("/Character/Main Camera").position.y, 3);
    }

    [Fact]
    public void MouseTurnsAndPitchesWithinBoundsAndSpaceJumps()
    {
        Game();
        Turn(90, 100);
        Assert.Equal(90f, At("/Character").eulerAngles.y, 1);
        // Turn(90, 100) sends mouse 45 50; the pitch of 100 up is held at 90, which eulerAngles
        // shows as 270, and the later 300 down is held at 90 down.
        Assert.Equal(270f, At("/Character/Main Camera").eulerAngles.x, 1);
        Turn(0, -300);
        Assert.Equal(90f, At("/Character/Main Camera").eulerAngles.x, 1);
        Do("press Space", "wait 0.6");
        Assert.InRange(Player.y, 2.7f, 3.01f);
        Do("wait 1");
        // The jump tops out near 3 by 0.6 s and lands back on y 1 within another second, where
        // Move reports grounded.
        Assert.Equal(1f, Player.y, 3);
        Assert.True(Get<CharacterController>("/Character").isGrounded);
    }

    [Fact]
    public void KeyShowsItsPromptAndIsCollectedWithE()
    {
        Game();
        At("/key").position = new Vector3(0, 1.7f, 2);
        Turn(90);
        Do("press E");
        Assert.False(Get<Image>("/Canvas/key prompt").enabled);
        Turn(-90);
        Assert.True(Get<Image>("/Canvas/key prompt").enabled);
        Assert.False(Door.hasKey);
        Do("press E");
        Assert.Equal(1, Count("Key collected!"));
        Assert.Equal(1, Count("play key: key pickup"));
        Assert.True(Door.hasKey);
        // A collected key is moved below ground to y -5 instead of being removed.
        Assert.Equal(-5f, At("/key").position.y);
        Do("wait 0.04");
        Assert.False(Get<Image>("/Canvas/key prompt").enabled);
    }

    /// <summary>
    /// These are x and z pairs where the key may be placed when the hunt starts, compared by exact
    /// float equality.
    /// </summary>
    static readonly float[][] keySpots =
    {
        new[] { 55.36f, 215.274f }, new[] { 44.446f, 125.799f }, new[] { 63.549f, 148.749f }, new[] { 140.111f, 98.56f },
        new[] { 180.396f, 94.125f }, new[] { 161.84f, 36.438f }, new[] { 197.1f, 116.94f }, new[] { 150.789f, 124.937f },
    };

    [Fact]
    public void KnockingWithoutTheKeyStartsTheHuntAndHidesTheKeyWithinReach()
    {
        Game();
        Walk(0.4f);
        Assert.True(Get<Image>("/Canvas/door prompt").enabled);
        Turn(0, -60);
        Assert.False(Get<Image>("/Canvas/door prompt").enabled);
        Turn(0, 60);
        // Two presses a second apart give one ahCaliss, and the hunt starts between 2.9 and 3 s
        // after the first press, lifting activateSlender to y 5.
        Do("press E", "wait 1", "press E");
        Assert.Equal(1, Count("play door: ahCaliss"));
        Do("wait 1.9");
        Assert.False(Get<SlendermanEnemy>("/Slenderman").isActivated);
        Do("wait 0.1");
        Assert.Equal(5f, At("/activateSlender").position.y);
        Assert.Equal(1, Count("play Main Camera: chase music"));
        Assert.True(Get<SlendermanEnemy>("/Slenderman").isActivated);
        Vector3 key = At("/key").position;
        Assert.Contains(keySpots, s => s[0] == key.x && s[1] == key.z);
        At("/Character").position = new Vector3(key.x, 1, key.z - 1);
        // From 1 unit away, atan2(key height - 1.7, 1) is the pitch that aims the camera at the
        // key.
        Turn(0, System.MathF.Atan2(key.y - 1.7f, 1) * Mathf.Rad2Deg);
        Do("press E");
        Assert.True(Door.hasKey);
    }

    [Theory]
    [InlineData(0, 90f)]
    [InlineData(1, 270f)]
    public void TheKeyOpensTheDoorOnce(int doorID, float openedY)
    {
        Game();
        Get<Door>("/door").doorID = doorID;
        Door.hasKey = true;
        Walk(0.4f);
        Do("press E", "wait 0.74");
        Assert.Equal(1, Count("play door: door creak"));
        Assert.InRange(At("/door").eulerAngles.y, openedY == 90f ? 40f : 310f, openedY == 90f ? 50f : 320f);
        Do("wait 0.8", "press E", "wait 1.6");
        Assert.Equal(openedY, At("/door").eulerAngles.y, 1);
        Assert.Equal(1, Count("play door: door creak"));
        Assert.Equal(0, Count("ahCaliss"));
    }

    [Fact]
    public void CollectingTheFourCassettesPausesTheHunt()
    {
        Game();
        var slender = Get<SlendermanEnemy>("/Slenderman");
        Turn(180);
        for (int i = 1; i <= 4; i++)
        {
            Assert.True(Get<Image>("/Canvas/cassette prompt").enabled);
            // Activating Slenderman just before the fourth pickup shows that collecting all four
            // deactivates him for between 7.4 and 7.5 s.
            if (i == 4) slender.isActivated = true;
            Do("press E");
            Assert.Equal(i, Count("Cassette pogned!"));
            Assert.Equal(1, Count($"play cassette {i}: cassette {i}"));
            Assert.Equal(-50f, At($"/cassette {i}").position.y);
            Assert.False(Get<Image>("/Canvas/cassette prompt").enabled);
            if (i < 4) Walk(2);
        }
        var globals = Get<Globals>("/Globals");
        Assert.True(globals.cassette1 && globals.cassette2 && globals.cassette3 && globals.cassette4);
        Do("wait 0.02");
        Assert.False(slender.isActivated);
        Assert.Equal(new Vector3(234.6f, -0.011f, 219.18f).ToString(), At("/Mario Pre Posed").position.ToString());
        Assert.Equal(1, Count("play Globals: onsenva"));
        Do("wait 7.4");
        Assert.False(slender.isActivated);
        Do("wait 0.1");
        Assert.True(slender.isActivated);
        Assert.Equal(1, Count("play Globals: onsenva"));
    }

    [Fact]
    public void ThePhoneRingsOnceAndLetsTheAimPass()
    {
        Game();
        Turn(-90);
        Assert.True(Get<Image>("/Canvas/phone prompt").enabled);
        // The second E, 0.04 s later, rings nothing more, and the disabled phone collider lets the
        // raycast pass.
        Do("press E", "wait 0.04", "press E");
        Assert.Equal(1, Count("play phone: phone ring"));
        Assert.False(Get<BoxCollider>("/phone").enabled);
        Assert.False(Get<Image>("/Canvas/phone prompt").enabled);
    }

    [Fact]
    public void APromptIsLetGoWhenTheAimLeavesAndAfterAReload()
    {
        Game();
        Turn(180);
        Assert.True(Get<Image>("/Canvas/cassette prompt").enabled);
        Turn(90);
        Assert.False(Get<Image>("/Canvas/cassette prompt").enabled);
        Turn(-90);
        Assert.True(Get<Image>("/Canvas/cassette prompt").enabled);
        // Escape then Return reloads the game, and the new scene's cassette prompt must still
        // respond to aim and E.
        Do("press Escape", "press Return", "wait 0.02");
        Turn(180);
        Assert.True(Get<Image>("/Canvas/cassette prompt").enabled);
        Do("press E");
        Assert.Equal(1, Count("Cassette pogned!"));
    }
}
