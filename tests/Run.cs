using System;
using System.IO;
using System.Linq;
using Play;
using UnityEngine;

/// <summary>A fresh run of the example's scene with its own prefs file, its log captured.</summary>
public sealed class Run : IDisposable
{
    private readonly StringWriter _log = new StringWriter();
    private readonly TextWriter _console = Console.Out;
    public readonly string Prefs = Path.Combine(Path.GetTempPath(), "paint-prefs-" + Guid.NewGuid() + ".json");
    public Host Host;

    public Run(Options options = null, string prefsJson = null)
    {
        if (prefsJson != null) File.WriteAllText(Prefs, prefsJson);
        PlayerPrefs.FilePath = Prefs;
        DevToDev.Analytics.Sent.Clear();
        TapticPlugin.TapticManager.Impacts.Clear();
        AppsFlyer.Calls.Clear();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Console.SetOut(_log);
        Host = new Host(options ?? new Options()).Start();
    }

    public string Log => _log.ToString();

    public Run Do(params string[] lines)
    {
        foreach (var line in lines) Host.Execute(line);
        return this;
    }

    public string State => Host.State();

    public (string Name, System.Collections.Generic.Dictionary<string, object> Params)[] Events(string name) =>
        DevToDev.Analytics.Sent.Where(e => e.Name == name).ToArray();

    public void Dispose()
    {
        Console.SetOut(_console);
        Engine.Reset();
        PlayerPrefs.FilePath = null;
        if (File.Exists(Prefs)) File.Delete(Prefs);
    }
}

public static class Plays
{
    /// <summary>Throws that colour every side of the tutorial's two parts (two and three tiers).</summary>
    public static readonly string[] FirstTutorialPart = { "tap TapToPlayButton", "wait 1.5", "pull 0.5", "wait 1", "pull 0.3", "wait 2.5" };
    public static readonly string[] SecondTutorialPart = { "tap TapToNextButton", "wait 1.5", "pull 0.5", "wait 1", "pull 0.3", "wait 1", "pull 0.8", "wait 2.5" };

    public static Run FinishTutorialLevel(this Run run) =>
        run.Do(FirstTutorialPart).Do(SecondTutorialPart).Do("tap TapToNextButton", "wait 1.5");
}

public static class Walls
{
    /// <summary>Stops the orbits and turns each so its first wall stands at the given angle from
    /// the front of the object: 0 is in the way of a throw, 90 clears it.</summary>
    public static Run WallsAt(this Run run, float angle)
    {
        foreach (var orbit in Resources.FindObjectsOfTypeAll<WallBlockOrbit>())
        {
            orbit.GetComponent<ObjectSequenceRotator>().rotationSpeed = 0;
            var rotor = orbit.GetComponentsInChildren<WallRotor>().FirstOrDefault();
            if (rotor != null) orbit.transform.rotation = Quaternion.Euler(0, angle, 0) * Quaternion.Inverse(rotor.transform.localRotation);
        }
        return run;
    }

    public static Run HitAWall(this Run run) => run.WallsAt(0).Do("pull 0.5", "wait 0.5");
}
