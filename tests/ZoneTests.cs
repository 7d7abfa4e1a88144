/*
 * Walks the player into trigger zones and checks each zone's effect: Slenderman's activation,
 * teleports and lens distortion, the one-time hereWeGo dash and zombie lunge, the BackToHouse
 * ending, and the ambient fade with flashlight flicker. Until stops the frame loop on the frame a
 * log line appears, so state read right after it is the state at the trigger.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using Xunit;
using static Play;

public class ZoneTests
{
    static LensDistortion Lens()
    {
        Get<PostProcessVolume>("/PostProcess Volume").profile.TryGetSettings(out LensDistortion lens);
        return lens;
    }

    [Fact]
    public void WalkingIntoActivateSlenderActivatesHim()
    {
        Game();
        Turn(90);
        Walk(3.6f);
        Assert.Equal(1, Count("Slenderman activated"));
        Assert.True(Get<SlendermanEnemy>("/Slenderman").isActivated);
    }

    [Fact]
    public void SlendermanTeleportsAroundThePlayerAndWarpsTheViewWhileSeen()
    {
        Game();
        At("/Character").position = new Vector3(0, 1, 60);
        Do("wait 1.5");
        // Until he is activated, Slenderman is parked at y 1000.
        Assert.Equal(1000f, At("/Slenderman").position.y);
        Get<SlendermanEnemy>("/Slenderman").isActivated = true;
        LensDistortion lens = Lens();
        // Each 4.9 s wait covers one teleport, and up to 80 are tried until one puts him in view.
        // Every spot must be 8 to 18 flat units from the player, on the ground and facing the
        // player within 0.5 degrees.
        for (int i = 0; i < 80 && Count("Enemy appeared") == 0; i++)
        {
            Do("wait 4.9");
            Transform slender = At("/Slenderman");
            Assert.InRange(Flat(slender.position, Player), 8f, 18.001f);
            Assert.Equal(0f, slender.position.y);
            Vector3 toPlayer = Player - slender.position;
            Assert.True(Vector3.Angle(slender.forward, new Vector3(toPlayer.x, 0, toPlayer.z)) < 0.5f);
        }
        Assert.Equal(1, Count("Distance to hero"));
        Assert.Equal(1, Count("play Slenderman: RAWR"));
        Assert.True(lens.intensity.overrideState);
        // Sampled over eight frames while he is seen, the intensity stays within ±40 and changes.
        var seen = Enumerable.Range(0, 8).Select(_ => { Do("wait 0.02"); return lens.intensity.value; }).ToList();
        Assert.All(seen, v => Assert.InRange(v, -40f, 40f));
        Assert.True(seen.Distinct().Count() > 1);
        Do("wait 4.9");
        Assert.Equal(1, Count("Enemy disappeared within camera view"));
        Assert.Equal(1, Count("Enemy appeared"));
        // Once he leaves the view, the distortion is back at 0.
        Assert.Equal(0f, lens.intensity.value);
    }

    [Fact]
    public void DisableSlenderSendsHimAwayAndClearsTheDistortion()
    {
        Game();
        var slender = Get<SlendermanEnemy>("/Slenderman");
        Lens().intensity.value = 25;
        Turn(-90);
        // Activated after his first teleport (1 s in), so he stays parked out of view until the zone.
        Do("axis Vertical 1", "wait 1.1");
        slender.isActivated = true;
        Until("Slenderman deactivated", 5);
        // Forcing wasInView lets the test check that the zone clears it.
        slender.wasInView = true;
        Do("axis Vertical 0", "wait 0.16");
        Assert.False(slender.isActivated);
        Assert.Equal(1000f, At("/Slenderman").position.x);
        // Just after the zone the override is off; 0.06 s later it is on again with intensity 0
        // instead of the preset 25.
        Assert.False(Lens().intensity.overrideState);
        Do("wait 0.06");
        Assert.Equal(0f, Lens().intensity.value);
        Assert.True(Lens().intensity.overrideState);
        Assert.False(slender.wasInView);
    }

    [Fact]
    public void HereWeGoDashesToWhereThePlayerStoodOnce()
    {
        Game();
        Turn(45);
        Do("axis Vertical 1");
        Until("play hereWeGo: here we go", 8);
        // entry is the player's position on the frame the clip is logged.
        Vector3 entry = Player;
        Do("axis Vertical 0");
        Assert.False(Get<BoxCollider>("/hereWeGo").enabled);
        Do("wait 0.36");
        Assert.Equal(20f, At("/hereWeGo").position.x);
        Do("wait 0.54");
        Assert.Equal(-5f, At("/hereWeGo").position.y);
        // The object is at x 20 at 0.36 s, then is parked at y -5 within 0.2 flat units of where
        // the player entered.
        Assert.InRange(Flat(At("/hereWeGo").position, entry), 0f, 0.2f);
        Walk(2, -1);
        Walk(2);
        // Backing out and walking in again does not play the clip a second time.
        Assert.Equal(1, Count("play hereWeGo"));
    }

    [Fact]
    public void TheZombieLungesOnTheSecondEntry()
    {
        Game();
        Turn(-45);
        Walk(5.2f);
        // The first entry leaves the zombie at y 1. Backing out and walking in again drops it to
        // 0.4, and within 1.6 s it reaches (-20, 0.4, 90).
        Assert.Equal(1f, At("/Zombie").position.y);
        Walk(1, -1);
        Do("axis Vertical 1");
        Until("play Zombie: zombie growl", 2);
        Do("axis Vertical 0");
        Assert.Equal(0.4f, At("/Zombie").position.y);
        Do("wait 1.6");
        Assert.Equal(new Vector3(-20, 0.4f, 90).ToString(), At("/Zombie").position.ToString());
    }

    [Fact]
    public void BackToHouseEndsTheGameOnceAllCassettesAreIn()
    {
        Game();
        Walk(1.4f);
        Walk(1.4f, -1);
        // Without all four cassettes, the zone logs nothing.
        Assert.Equal(0, Count("BackToHouse"));
        var globals = Get<Globals>("/Globals");
        globals.cassette1 = globals.cassette2 = globals.cassette3 = globals.cassette4 = true;
        Do("wait 7.6", "axis Vertical 1");
        Until("play BackToHouse: home", 2);
        double start = When("play BackToHouse: home");
        Do("axis Vertical 0");
        Assert.False(Get<SlendermanEnemy>("/Slenderman").isActivated);
        Assert.Equal(1, Count("stop Main Camera: chase music"));
        Walk(1, -1);
        Walk(1);
        Do("wait 4.76");
        Assert.Null(GameObject.Find("/Canvas/black screen"));
        Do("wait 0.06");
        // The black screen appears between 6.76 and 6.82 s after the home clip, with the
        // flashlight buzz stopped and the Character's audio disabled.
        Assert.NotNull(GameObject.Find("/Canvas/black screen"));
        Assert.Equal(1, Count("stop Point Light: flashlight buzz"));
        Assert.False(Get<AudioSource>("/Character").enabled);
        Assert.Equal(1, Count("play BackToHouse: ending"));
        Do("wait 8.5");
        Assert.InRange(When("scene TitleScreen loaded") - start, 15.2, 15.24);
        Assert.Equal(1, Count("play BackToHouse: home"));
    }

    [Fact]
    public void TheAmbientZoneFadesTheSoundAndFlickersTheFlashlight()
    {
        Game();
        AudioSource[] ambient = GameObject.Find("/AmbientFadeZone").GetComponents<AudioSource>();
        Light flashlight = Get<Light>("/Character/Main Camera/Point Light");
        // At the start the volumes are 1 and 0.5 and the flashlight intensity is 1.
        Assert.Equal((1f, 0.5f, 1f), (ambient[0].volume, ambient[1].volume, flashlight.intensity));
        Turn(180);
        Walk(10);
        // After ten seconds the volumes are about 0.7 and 0.375, and the flashlight flickers
        // between 0.52 and 0.66.
        Assert.Equal((0.7f, 0.375f), (ambient[0].volume, ambient[1].volume), (a, b) => System.Math.Abs(a.Item1 - b.Item1) < 0.01f && System.Math.Abs(a.Item2 - b.Item2) < 0.01f);
        var flicker = Enumerable.Range(0, 10).Select(_ => { Do("wait 0.02"); return flashlight.intensity; }).ToList();
        Assert.All(flicker, v => Assert.InRange(v, 0.52f, 0.66f));
        Assert.True(flicker.Distinct().Count() > 1);
        Walk(2);
        Assert.Equal((0.4f, 0.25f), (ambient[0].volume, ambient[1].volume));
        Assert.InRange(flashlight.intensity, 0.05f, 0.3f);
        Walk(4);
        // After four more seconds every value is back at its starting level.
        Assert.Equal((1f, 0.5f, 1f), (ambient[0].volume, ambient[1].volume, flashlight.intensity));
    }
}
