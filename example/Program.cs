using System;
using System.Collections.Generic;
using System.Text;
using Bus_UI;
using Traffic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host: it does the engine's part. It builds the game's scenes in code, loads scene 0, runs
/// frames, and takes the player's actions as typed commands, one a line, until quit.
/// </summary>
public static class Program
{
    public const float FrameTime = 0.02f;

    public static void Main(string[] args)
    {
        if (args.Length > 0)
        {
            UnityEngine.Random.InitState(int.Parse(args[0]));
        }
        Start();
        Console.Write(Show());
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.Write(Execute(line));
        }
    }

    /// <summary>Registers the scenes, loads scene 0 and runs frames until the menu is up.</summary>
    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene(Constants.INITIALIZATION_SCENE_NUMBER);
        for (int i = 0; i < 10 && SceneManager.GetActiveScene().buildIndex != Constants.MENU_SCREEN_SCENE_NUMBER; i++)
        {
            Engine.Frame(FrameTime);
        }
        Engine.Frame(FrameTime);
    }

    /// <summary>Carries out one command and gives back what it shows.</summary>
    public static string Execute(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 2);
        string argument = words.Length > 1 ? words[1].Trim() : "";
        RCCCarControllerV2 car = UnityEngine.Object.FindObjectOfType<RCCCarControllerV2>();
        switch (words[0])
        {
            case "show":
                return Show();
            case "click":
                return Click(argument);
            case "wait":
                Run(float.Parse(argument, System.Globalization.CultureInfo.InvariantCulture));
                return "";
            case "gas":
            case "brake":
            case "steer":
                if (car == null)
                {
                    return "no car\n";
                }
                float value = float.Parse(argument, System.Globalization.CultureInfo.InvariantCulture);
                if (words[0] == "gas") car.gasInput = value;
                else if (words[0] == "brake") car.brakeInput = value;
                else car.steerInput = value;
                return "";
            case "goto":
                GameObject target = GameObject.Find(argument);
                if (car == null || target == null)
                {
                    return "no car or no " + argument + "\n";
                }
                car.transform.position = target.transform.position;
                car.transform.rotation = target.transform.rotation;
                Engine.Frame(FrameTime);
                return "";
            default:
                return "commands: show, click NAME, wait SECONDS, gas V, brake V, steer V, goto NAME, quit\n";
        }
    }

    /// <summary>Runs frames of the fixed delta time for that long.</summary>
    public static void Run(float seconds)
    {
        for (float t = 0; t < seconds - FrameTime / 2; t += FrameTime)
        {
            Engine.Frame(FrameTime);
        }
    }

    private static string Click(string name)
    {
        foreach (Button button in Scenes.All<Button>())
        {
            if (button.name == name && button.gameObject.activeInHierarchy)
            {
                if (!button.interactable)
                {
                    return name + " is not interactable\n";
                }
                PanelManager screens = UnityEngine.Object.FindObjectOfType<PanelManager>();
                button.onClick.Invoke();
                Engine.Frame(FrameTime);
                if (screens == null)
                {
                    // The new scene's scripts start on the frame after its load.
                    Engine.Frame(FrameTime);
                }
                return "";
            }
        }
        return "no button " + name + "\n";
    }

    /// <summary>The panels and popups showing, the texts, the buttons and the money.</summary>
    public static string Show()
    {
        StringBuilder screen = new StringBuilder("scene " + SceneManager.GetActiveScene().buildIndex + "\n");
        foreach (Panel panel in Scenes.All<Panel>())
        {
            if (panel.IsVisable())
            {
                screen.Append("panel " + panel.MyType + "\n");
            }
        }
        foreach (PopUp popUp in Scenes.All<PopUp>())
        {
            if (((GameObject)Scenes.Get(popUp, "container")).activeSelf)
            {
                screen.Append("popup " + popUp.MyType + "\n");
            }
        }
        foreach (Text text in Scenes.All<Text>())
        {
            if (text.gameObject.activeInHierarchy)
            {
                screen.Append("  " + text.name + ": " + text.text + "\n");
            }
        }
        foreach (Button button in Scenes.All<Button>())
        {
            if (button.gameObject.activeInHierarchy)
            {
                Image image = button.GetComponent<Image>();
                screen.Append("  [" + button.name + "]" + (button.interactable ? "" : " (not interactable)") + (image == null ? "" : " " + Name(image.color)) + "\n");
            }
        }
        if (SceneManager.GetActiveScene().buildIndex == Constants.GAME_LEVEL_1_SCENE_NUMBER)
        {
            ShowGame(screen);
        }
        screen.Append("money: " + Singleton<SaveScore>.Instance.Money + "\n");
        return screen.ToString();
    }

    /// <summary>The player's car with its paint and driver, the camera's view distance and the lit lamps.</summary>
    private static void ShowGame(StringBuilder screen)
    {
        Transform car = Array.Find(Scenes.All<Transform>(), t => t.tag == "Player");
        if (car != null)
        {
            AnimatedPerson[] driver = car.GetComponent<PlayerVariables>().PlaceForDriverToSit.placeToSit.GetComponentsInChildren<AnimatedPerson>();
            screen.Append("car: " + Name(car) + ", " + Name(car.GetComponent<MeshRenderer>().material.color) + (driver.Length == 0 ? "" : ", " + Name(driver[0].transform)) + "\n");
        }
        screen.Append("far clip plane: " + UnityEngine.Object.FindObjectOfType<Camera>().farClipPlane + "\n");
        List<string> lit = new List<string>();
        foreach (TrafficLight light in Scenes.All<TrafficLight>())
        {
            foreach (MeshRenderer lamp in light.GetComponentsInChildren<MeshRenderer>())
            {
                if (lamp.enabled)
                {
                    lit.Add(lamp.name);
                }
            }
        }
        screen.Append("lit: " + string.Join(", ", lit) + "\n");
    }

    /// <summary>An object's name without the "(Clone)" that Instantiate adds.</summary>
    private static string Name(Transform copy)
    {
        return copy.name.Replace("(Clone)", "");
    }

    /// <summary>A colour by its name where the engine has one, else its values.</summary>
    private static string Name(Color color)
    {
        return color == Color.white ? "white" : color == Color.red ? "red" : color == Color.green ? "green" : color.ToString();
    }
}
