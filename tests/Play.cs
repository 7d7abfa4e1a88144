using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Plays the example's scenes through the stand-in's frame loop, as typed lines would.
static class Play
{
    public static void Title() => Host.Boot();

    public static void Game()
    {
        Host.Boot();
        Do("press Return", "wait 0.02");
    }

    public static void Do(params string[] lines) { foreach (string line in lines) Host.Run(line); }

    public static T Get<T>(string path) => GameObject.Find(path).GetComponent<T>();
    public static Transform At(string path) => GameObject.Find(path).transform;
    public static Vector3 Player => At("/Character").position;

    public static int Count(string text) => Engine.log.Count(l => l.Contains(text));

    // Game time of the last line that holds text.
    public static double When(string text) =>
        double.Parse(Engine.log.Last(l => l.Contains(text)).Trim().Split(' ')[0], CultureInfo.InvariantCulture);

    // Runs frames until text is printed, at most for seconds.
    public static void Until(string text, float seconds)
    {
        for (int i = 0; i < seconds / Engine.Step && Count(text) == 0; i++) Engine.Frame();
    }

    // Turns the player by yaw degrees and the camera up by pitch degrees (mouse moves of 2 degrees a unit).
    public static void Turn(float yaw, float pitch = 0) =>
        Do(string.Format(CultureInfo.InvariantCulture, "mouse {0} {1}", yaw / 2, pitch / 2));

    public static void Walk(float seconds, float forward = 1) =>
        Do($"axis Vertical {forward.ToString(CultureInfo.InvariantCulture)}", $"wait {seconds.ToString(CultureInfo.InvariantCulture)}", "axis Vertical 0");

    public static float Flat(Vector3 a, Vector3 b) => Vector3.Distance(new Vector3(a.x, 0, a.z), new Vector3(b.x, 0, b.z));
}
