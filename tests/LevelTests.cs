/*
 * Drives the bus game end to end through the Play base. Run takes text commands such as click,
 * wait, gas, goto and show, and the asserts search the text that show returns for panels, labels
 * and button states. Each test starts from the main menu and Level 1, so the counters begin at
 * three stops, two passengers and 200 gold. The first test follows one level through a stop, two
 * light passes, speed, braking, a timeout and a crash. The other tests cover the level end with
 * its saves, pause and camera, and the tutorial page.
 */
using Bus_UI;
using Traffic;
using UnityEngine;
using Xunit;

public class LevelTests : Play
{
    [Fact]
    public void ALevelIsPlayedStopByStopWithRewardsAndPenalties()
    {
        // The short wait lets the level finish loading before the car's start position and the
        // labels are read.
        string shown = Run("click Play", "click Level 1", "wait 0.1", "show");
        Assert.Equal(Vector3.zero, Car.transform.position);
        Assert.Contains("Stops To Go: 3", shown);
        Assert.Contains("Passengers: 2", shown);
        Assert.Contains("[Door] (not interactable)", shown);

        // Reaching the stop turned round leaves the door shut; leaving and coming back the right
        // way round opens it.
        Car.transform.position = GameObject.Find("Stop 1").transform.position;
        // Turned 180 degrees at the stop, the car faces against the stop's way, so the door button
        // stays disabled.
        Car.transform.rotation = Quaternion.Euler(0, 180, 0);
        Frame();
        Assert.Contains("[Door] (not interactable)", Run("show"));
        // Moving the car 45 units away and back through goto makes it leave and enter the stop
        // again, and that new entry is what checks its facing once more.
        Car.transform.position = new Vector3(0, 0, 45);
        Frame();
        Run("goto Stop 1");
        Assert.DoesNotContain("(not interactable)", Run("show"));

        int people = Scenes.All<Passenger>().Length;
        // Ten seconds give the passengers time to walk out before the passengers panel is read.
        shown = Run("click Door", "wait 10", "show");
        Assert.Contains("panel GAME_SCREEN_PASSENGERS", shown);
        Assert.True(Scenes.All<Passenger>().Length < people, "passengers walked out and left");
        shown = Run("click Continue", "show");
        Assert.Contains("Passengers: 4", shown);
        Assert.Contains("Stops To Go: 2", shown);
        Assert.Contains("Penalty Text: Arrived in time!", shown);
        // The 450 is the 200 gold held at the start plus what the first stop earned.
        Assert.Contains("Gold: 450", shown);

        TrafficLightHandler lights = Object.FindObjectOfType<TrafficLightHandler>();
        // Pausing the handler keeps the forced group from being replaced, so each pass meets Light
        // A in the state just set.
        lights.PauseCalculateNextTrafficGroups();
        // With group B forced passable, Light A is red and the pass costs 100; forcing group A
        // afterwards makes the same pass earn 50.
        lights.ForceLightsPassable(GameObject.Find("Group B").GetComponent<TrafficLightGroup>());
        PassLight("Light A");
        shown = Run("show");
        Assert.Contains("Penalty Text: Red Light!", shown);
        Assert.Contains("Penalty Amount: -100", shown);
        lights.ForceLightsPassable(GameObject.Find("Group A").GetComponent<TrafficLightGroup>());
        PassLight("Light A");
        shown = Run("show");
        Assert.Contains("Penalty Text: Green Light!", shown);
        Assert.Contains("Penalty Amount: +50", shown);

        // Three seconds at full gas make 30 km/h, shown cut down to whole km/h.
        Assert.Contains("Speed: 29", Run("gas 1", "wait 3", "show"));
        Assert.Contains("Penalty Text: Hard Brake!", Run("gas 0", "brake 1", "wait 1", "show"));

        // The timer stands still while the tutorial page is up.
        shown = Run("click Got It", "wait 41", "show");
        Assert.Contains("Penalty Text: Out of time!", shown);
        // Forty-one seconds run the clock past zero, and it then reads -0:0.
        Assert.Contains("Time Left: -0:0", shown);

        shown = Run("goto Traffic Car", "show");
        Assert.Contains("Penalty Text: Caused a Traffic Accident!", shown);
        // The gold has fallen from the 450 held after the first stop to 50 through the light,
        // braking, timeout and crash changes.
        Assert.Contains("Gold: 50", shown);

        // At the next stop those who came aboard at the last one walk out.
        people = Scenes.All<Passenger>().Length;
        Run("goto Stop 2", "click Door", "wait 10");
        Assert.True(Scenes.All<Passenger>().Length < people, "passengers walked out at stop 2");
    }

    [Fact]
    public void TheEndOfALevelPaysSavesUnlocksAndLeadsOnToTheLevelSelectAfterThePack()
    {
        Run("click Play", "click Level 1", "wait 0.1");
        // FinishLevel plays the rest of Level 1 through to the win panel.
        FinishLevel();
        string shown = Run("show");
        Assert.Contains("panel GAME_SCREEN_WIN", shown);
        Assert.Contains("Passengers Carried: 8", shown);
        Assert.Contains("Fee Earned: 800", shown);
        Assert.Contains("Driving Total: +150", shown);
        // Eight passengers at 100 each give the 800 fee, and that fee plus the +150 driving total
        // gives 950.
        Assert.Contains("Total Gold: 950", shown);
        // The score, and the daily missions met on the way (full bus 500, safe driver 300).
        Assert.Equal(950 + 800, Money);
        // The level flags are read from the game manager's current pack right after the win.
        Level[] city = Singleton<GameManager>.Instance.CurrentLevelPack.LevelsOfThisPack;
        Assert.True(city[0].Completed);
        Assert.True(city[1].Unlocked);

        // Next Level moves to index 1, the pack's second level, which has two stops.
        Assert.Contains("Stops To Go: 2", Run("click Next Level", "wait 0.1", "show"));
        Assert.Equal(1, Singleton<GameManager>.Instance.CurrentLevelIndex);
        FinishLevel();
        Run("click Next Level", "wait 0.1");
        FinishLevel();
        // After the third level of the pack, Next Level goes back to the level select in scene 1
        // with the next pack, index 1, open.
        shown = Run("click Next Level", "wait 0.1", "show");
        Assert.Contains("scene 1", shown);
        Assert.Contains("panel LEVEL_SELECT", shown);
        Assert.Contains("Pack Open: choose a level", shown);
        Assert.Equal(1, Singleton<GameManager>.Instance.CurrentLevelPackIndex);

        // Restart drops the running game, so the score, completion and unlocked pack read
        // afterwards come from saved data.
        Restart();
        city = Singleton<GameManager>.Instance.LevelPacksOf(CarType.Bus)[0].LevelsOfThisPack;
        Assert.Equal(950, city[0].Score);
        Assert.True(city[2].Completed);
        Assert.True(Singleton<GameManager>.Instance.LevelPacksOf(CarType.Bus)[1].Unlocked);
    }

    [Fact]
    public void PauseHoldsTheGameTheCameraChangesViewAndRestartStartsTheLevelAgain()
    {
        // The first stop and its door bring the car to the leg where the camera, pause and traffic
        // are checked.
        Run("click Play", "click Level 1", "wait 0.1", "goto Stop 1", "click Door", "click Continue");
        Transform camera = GameObject.Find("Camera").transform;
        Assert.Equal(GameObject.Find("Camera Behind").transform.position, camera.position);
        Run("click Camera View");
        Assert.Equal(GameObject.Find("Camera Inside").transform.position, camera.position);
        Assert.Null(GameObject.Find("Arrow"));

        Run("click Got It", "gas 1", "wait 1");
        Vector3 where = Car.transform.position;
        Transform traffic = GameObject.Find("Traffic Car").transform;
        Vector3 trafficWhere = traffic.position;
        // Two seconds under pause move neither the player car nor the traffic car.
        string shown = Run("click Pause", "wait 2", "show");
        Assert.Contains("panel GAME_SCREEN_PAUSE", shown);
        Assert.Equal(where, Car.transform.position);
        Assert.Equal(trafficWhere, traffic.position);
        // The timer stood still through the pause.
        Assert.Contains("Time Left: 0:38", Run("click Resume", "show"));
        Run("wait 1");
        // After the resume, both cars move forward along z again.
        Assert.True(Car.transform.position.z > where.z);
        Assert.True(traffic.position.z > trafficWhere.z);

        // Restart rebuilds the level: the controls panel, three stops, the starting 200 gold, the
        // car at the origin and the camera behind it.
        shown = Run("click Restart", "wait 0.1", "show");
        Assert.Contains("panel GAME_SCREEN_CONTROLS", shown);
        Assert.Contains("Stops To Go: 3", shown);
        Assert.Contains("Gold: 200", shown);
        Assert.Equal(Vector3.zero, Car.transform.position);
        Assert.Equal(GameObject.Find("Camera Behind").transform.position, camera.position);
    }

    [Fact]
    public void TheTutorialPageShowsAtTheFirstStopUntilTheTutorialIsFinished()
    {
        string shown = Run("click Play", "click Level 1", "wait 0.1", "goto Stop 1", "show");
        Assert.Contains("popup TUTORIAL", shown);
        // The first stop of Level 1 shows the fourth tutorial page and not the first.
        Assert.Contains("Tutorial 4: stop here and open the door", shown);
        Assert.DoesNotContain("Tutorial 1", shown);
        Run("click Got It");
        FinishLevel();
        // Once the tutorial page has been closed and Level 1 finished, the next level's first stop
        // shows no tutorial popup.
        Assert.DoesNotContain("popup TUTORIAL", Run("click Next Level", "wait 0.1", "goto Stop 1", "show"));
    }
}
