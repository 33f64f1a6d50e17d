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
