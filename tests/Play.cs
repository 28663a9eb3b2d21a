using UnityEngine;

/// <summary>
/// Starts the game as the example does, in an empty world; the tests then type the example's
/// commands.
/// </summary>
public abstract class Play : TestWorld
{
    protected Play()
    {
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

    protected static RCCCarControllerV2 Car
    {
        get { return Object.FindObjectOfType<RCCCarControllerV2>(); }
    }

    protected static void Frame()
    {
        Engine.Frame(Program.FrameTime);
    }

    /// <summary>Starts the first level from the main menu and plays it to its end.</summary>
    protected static string PlayFirstLevel()
    {
        Run("click Play", "click Level 1", "wait 0.1");
        FinishLevel();
        return Run("show");
    }

    /// <summary>Drives up to every stop left of the level being played, doors opened and closed.</summary>
    protected static void FinishLevel()
    {
        for (int i = 1; GameObject.Find("Stop " + i) != null; i++)
        {
            Run("goto Stop " + i, "click Door", "click Continue");
        }
    }

    /// <summary>Puts the car in a light's trigger and drives it out of the far side.</summary>
    protected static void PassLight(string light)
    {
        Run("goto " + light);
        Car.transform.position += Car.transform.forward * 5;
        Frame();
    }

    protected static int Money
    {
        get { return Singleton<SaveScore>.Instance.Money; }
    }
}
