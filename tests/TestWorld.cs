using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using WelbeVel.Events;

/// <summary>
/// An empty world for each test: saved values in a file of its own, Random seeded, no objects
/// and no event listeners left from another test.
/// </summary>
public abstract class TestWorld : IDisposable
{
    private readonly string prefsFile = Path.GetTempFileName();

    protected TestWorld()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
        // The house ad's requests go to this machine, where no server answers unless a test starts one.
        Environment.SetEnvironmentVariable("UNITY_WWW_PROXY", "http://127.0.0.1:9");
        Constants.CURRENT_CAR_TYPE = CarType.Bus;
        UnityEngine.Random.InitState(1);
        Engine.Clear();
        typeof(EventSystem).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    public void Dispose()
    {
        Engine.Clear();
        File.Delete(prefsFile);
    }
}
