using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game as the example does, with saved values in a file of the test's own, Random
/// seeded and the world cleared; the tests then type the example's commands.
/// </summary>
public abstract class Play : IDisposable
{
    protected readonly string prefsFile = Path.GetTempFileName();

    protected Play()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
        // The house ad's requests go to this machine, where no server answers unless a test starts one.
        Environment.SetEnvironmentVariable("UNITY_WWW_PROXY", "http://127.0.0.1:9");
        Constants.CURRENT_CAR_TYPE = CarType.Bus;
        UnityEngine.Random.InitState(1);
        Engine.Clear();
        Program.Start();
    }

    /// <summary>Types the commands, one a line, and gives back what they showed.</summary>
    protected static string Run(params string[] commands)
    {
        string shown = "";
        foreach (string command in commands)
        {
            shown += Program.Execute(command);
        }
        return shown;
    }

    /// <summary>Starts the game again on the same saved values, as the next run would.</summary>
    protected static void Restart()
    {
        Constants.CURRENT_CAR_TYPE = CarType.Bus;
        Engine.Clear();
        Program.Start();
    }

    protected static int Money
    {
        get { return Singleton<SaveScore>.Instance.Money; }
    }

    public void Dispose()
    {
        Engine.Clear();
        File.Delete(prefsFile);
    }
}
