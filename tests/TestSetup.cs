using System;
using System.IO;
using System.Runtime.CompilerServices;
using StandIn;
using TribeMaster.Conf;
using System.Collections;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Every test run keeps its saves in a fresh temporary folder.
static class TestSetup
{
    [ModuleInitializer]
    internal static void Init()
    {
        string dir = Path.Combine(Path.GetTempPath(), "tribe-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("TRIBE_DATA", dir);
    }
}

// A fresh start from the scene Program builds: the mode chosen, its suggestion confirmed, the intro skipped, "Elk" joined.
static class Play
{
    internal static StageManager NewTribe(int seed, bool culture = false)
    {
        Engine.Reset();
        Environment.SetEnvironmentVariable("TRIBE_DATA", Directory.CreateTempSubdirectory("tribe-play").FullName);
        UnityEngine.Random.InitState(seed);
        Program.BuildScene();
        Engine.Step(2);
        (culture ? (Action)StartManager.Instance.OnCultrueClick : StartManager.Instance.OnStotyClick)();
        StartManager.Instance.VerifyControl.ConfirmButton.onClick.Invoke();
        CreateManager.Instance.OnSkipClick();
        CreateManager.Instance.NameInput.text = "Elk";
        CreateManager.Instance.OnJoinClick();
        Engine.Step();
        return StageManager.Instance;
    }

    // A fixed row makes key due today, and the producer works the day as StageManager's day change does.
    internal static void Due(StageManager stage, string key)
    {
        var row = new TriggerFixed(new Hashtable { { "key", key }, { "mode", 0 }, { "year", 0 }, { "month", -1 }, { "day", -1 } });
        ConfManager.Instance.TriggerFixeds.Add(row);
        stage.EventProducer.Work();
        ConfManager.Instance.TriggerFixeds.Remove(row);
    }
}
