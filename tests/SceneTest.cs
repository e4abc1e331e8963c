using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example's scene anew, with the scripts' statics reset (they outlive a
/// scene, as in Unity), and counts the adverts shown.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected int adverts;

    protected SceneTest()
    {
        AlraTec.Ad.Interstitial.Finished += CountAdvert;
        Start();
    }

    /// <summary>Builds the scene, lets configure set inspector fields, and runs the first frame.</summary>
    protected static void Start(Action configure = null)
    {
        control.EventTime = null;
        control.recing = false;
        TimeForShowAlert.StartAdsDontAlert = true;
        EffectRack.delay_enabled = EffectRack.distortion_enabled = EffectRack.reverb_enabled = false;
        AlraTec.Ad.Billing.noAdsPaid = false;
        foreach (string kind in DeviceConsole.SETLOG.Keys.ToList())
            DeviceConsole.SETLOG[kind] = true;
        Scene.Build(Data("track.wav"));
        configure?.Invoke();
        Host.Step();
    }

    void CountAdvert() => adverts++;

    public void Dispose() => AlraTec.Ad.Interstitial.Finished -= CountAdvert;

    protected static string Data(string name) =>
        new[] { name, Path.Combine("data", name) }.Select(p => Path.Combine(AppContext.BaseDirectory, p)).First(File.Exists);

    protected static void Do(params string[] actions)
    {
        foreach (string action in actions)
            Scene.Do(action);
    }

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
}
