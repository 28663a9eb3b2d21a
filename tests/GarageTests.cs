/*
 * Xunit tests that play the game through Run, with commands such as "click Name", "wait seconds"
 * and "show", and check the shown text, the active scene and the game's singletons. They cover the
 * daily mission card and its payout, the level-select locks, the bus and taxi switch, and garage
 * purchases. Where Restart follows saved values or purchases, the checks after it look at what the
 * restarted game holds.
 */
using System;
using System.Linq;
using LostTemple.Objectives;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GarageTests : Play
{
    /// <summary>The names of the objects under the holder.</summary>
    private static string Under(string holder)
    {
        // GetComponentsInChildren lists the holder's own Transform first, which Skip(1) drops, and
        // the parent test keeps direct children only. A holder with one car whose model has parts
        // of its own gives just "Bus 1(Clone)", and a holder with no children gives an empty
        // string.
        return string.Join(",", GameObject.Find(holder).GetComponentsInChildren<Transform>().Skip(1).Where(t => t.parent.name == holder).Select(t => t.name));
    }

    [Fact]
    public void TheDailyMissionIsShownAndToggledAndAMissionMetInALevelIsPaidAtItsEnd()
    {
        // Today's daily mission is kept as the first one, "Full Bus".
        PlayerPrefs.SetInt("DailyMissionDay", (int)(DateTime.Today - DateTime.MinValue).TotalDays);
        PlayerPrefs.SetInt("DailyMission", 0);
        PlayerPrefs.Save();
        Restart();
        string shown = Run("show");
        // At first the card shows the title, reward and open state but no description, and each
        // Mission Toggle click swaps the two views.
        Assert.Contains("Mission Title: Full Bus\n  Mission Reward: 500\n  Mission Open: open\n", shown);
        Assert.DoesNotContain("Mission Description", shown);
        shown = Run("click Mission Toggle", "show");
        Assert.Contains("Mission Description: Carry 5 passengers in one level", shown);
        Assert.DoesNotContain("Mission Title", shown);
        Assert.Contains("Mission Title: Full Bus", Run("click Mission Toggle", "show"));

        // 8 passengers and no mistake meet "Full Bus" (500) and "Safe Driver" (300).
        shown = PlayFirstLevel();
        // Money is expected at 950 + 500 + 300 = 1750, so both rewards come on top of the 950 that
        // the level screen totals.
        Assert.Contains("Total Gold: 950", shown);
        Assert.Equal(950 + 500 + 300, Money);
        Assert.Equal(Mission.Completion.Completed, Singleton<MissionManager>.Instance.CurrentDailyMission.CompletedState);
        // The wait lets the menu scene load before show, where the card now reads done instead of
        // open.
        shown = Run("click Main Menu", "wait 0.1", "show");
        Assert.Contains("Mission Done: done", shown);
        Assert.DoesNotContain("Mission Open", shown);
    }

    [Fact]
    public void TheLevelSelectShowsTheLocksAndOnlyAnUnlockedLevelStartsTheGame()
    {
        string shown = Run("click Play", "show");
        // In the first pack only levels 2 and 3 carry a lock line, and no fourth level button is
        // listed.
        Assert.Contains("Lock 2: locked\n  Lock 3: locked\n  Pack Open: choose a level\n", shown);
        Assert.DoesNotContain("Lock 1", shown);
        Assert.DoesNotContain("[Level 4]", shown);
        // A locked level, or any level of the locked next pack, leaves the menu scene active.
        Run("click Level 2", "wait 0.1");
        Assert.Equal(Constants.MENU_SCREEN_SCENE_NUMBER, SceneManager.GetActiveScene().buildIndex);

        Assert.Contains("Pack Locked: this pack is locked", Run("click Next Pack", "show"));
        Run("click Level 1", "wait 0.1");
        Assert.Equal(Constants.MENU_SCREEN_SCENE_NUMBER, SceneManager.GetActiveScene().buildIndex);

        // Back on the first pack, the unlocked level 1 loads its scene and creates the level named
        // "City 1" as a clone.
        Run("click Previous Pack", "click Level 1", "wait 0.1");
        Assert.Equal(Constants.GAME_LEVEL_1_SCENE_NUMBER, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("City 1", Singleton<GameManager>.Instance.CurrentLevel.name);
        Assert.NotNull(GameObject.Find("City 1(Clone)"));
    }

    [Fact]
    public void TheBusOrTaxiChoiceSwitchesTheCarsThePacksTheImageAndTheHiddenOffer()
    {
        BusTaxiSwitcher switcher = Singleton<BusTaxiSwitcher>.Instance;
        // The offer is still listed right after choosing Taxi, and it is gone once the level
        // select has been opened and left.
        Assert.Contains("Bus Only Offer", Run("click Taxi", "show"));
        Assert.Same(switcher.CarDataTaxi, Singleton<CustomizationManager>.Instance.CarData);
        Assert.Same(switcher.CarDataTaxi[0], Singleton<CustomizationManager>.Instance.CurrentCar);

        string shown = Run("click Play", "show");
        // The level select shows the taxi picture and a shorter pack, with level 2 but no level 3.
        Assert.Equal("Taxi Town", GameObject.Find("Pack Picture").GetComponent<RawImage>().texture.name);
        Assert.Contains("[Level 2]", shown);
        Assert.DoesNotContain("[Level 3]", shown);

        shown = Run("click Back", "show");
        Assert.Equal("taxi", GameObject.Find("Car Image").GetComponent<Image>().sprite.name);
        Assert.DoesNotContain("Bus Only Offer", shown);

        Run("click Play", "click Level 1", "wait 0.1");
        Assert.Equal("Taxi 1(Clone)", Car.name);

        // Quitting through the pause menu returns to the menu, where Bus restores the bus cars and
        // the City picture.
        Run("click Pause", "click Quit", "wait 0.1", "click Bus", "click Play");
        Assert.Same(switcher.CarDataBus, Singleton<CustomizationManager>.Instance.CarData);
        Assert.Equal("City", GameObject.Find("Pack Picture").GetComponent<RawImage>().texture.name);
        Run("click Back");
        Assert.Equal("bus", GameObject.Find("Car Image").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void TheGarageBrowsesBuysAsksForGoldUnlocksByFacebookAndKeepsTheUnlocks()
    {
        CustomizationManager garage = Singleton<CustomizationManager>.Instance;
        string shown = Run("click Garage", "show");
        Assert.Equal("Bus 1(Clone)", Under("Bus Holder"));
        Assert.Contains("[Drive]", shown);
        shown = Run("click Next", "show");
        Assert.Equal("Bus 2(Clone)", Under("Bus Holder"));
        Assert.Contains("Unlock for: 1000", shown);
        Assert.Contains("popup NOT_ENOUGH_GOLD", Run("click Buy", "show"));
        Run("click OK");
        // Leaving on the locked Bus 2 drives the unlocked Bus 1.
        Run("click Garage Back", "click Play", "click Level 1", "wait 0.1");
        Assert.Equal("Bus 1(Clone)", Car.name);
        Run("click Pause", "click Quit", "wait 0.1", "click Garage");

        // Browsing drivers changes only that part: the second driver costs 500, and the car under
        // Bus Holder stays Bus 1.
        Assert.Contains("Unlock for: 500", Run("click Drivers", "click Next", "show"));
        Assert.Equal("Driver Kim(Clone)", Under("Bus Driver Holder"));
        Assert.Equal("Bus 1(Clone)", Under("Bus Holder"));
        Assert.Contains("Unlock for: 200", Run("click Paints", "click Next", "show"));
        Assert.Contains("Unlock for: 300", Run("click Next", "show"));
        // The second and third paints cost 200 and 300, and Previous goes back to the second,
        // which colours Bus 1 red without changing the current car.
        Run("click Previous");
        Assert.Equal(Color.red, GameObject.Find("Bus 1(Clone)").GetComponent<MeshRenderer>().material.color);
        Assert.Same(garage.CarData[0], garage.CurrentCar);

        // From 1200 gold, the red paint at 200 and Bus 2 at 1000 leave exactly 0.
        Singleton<SaveScore>.Instance.Money = 1200;
        Assert.Contains("[Drive]", Run("click Buy", "show"));
        Assert.True(garage.CarData[0].CarPaints[1].Unlocked);
        Assert.Contains("[Drive]", Run("click Cars", "click Next", "click Buy", "show"));
        Assert.True(garage.CarData[1].Unlocked);
        Assert.Equal(0, Money);

        // The taxi's second car offers Like For Car beside Buy, and with no gold left, liking
        // alone unlocks it and hides that button.
        Run("click Garage Back", "click Taxi", "click Garage", "click Next");
        Assert.Contains("[Buy]\n  [Like For Car]", Run("show"));
        shown = Run("click Like For Car", "show");
        Assert.Contains("[Drive]", shown);
        Assert.DoesNotContain("Like For Car", shown);
        Assert.True(garage.CarData[1].Unlocked);

        Restart();
        BusTaxiSwitcher switcher = Singleton<BusTaxiSwitcher>.Instance;
        Assert.True(switcher.CarDataBus[1].Unlocked);
        Assert.True(switcher.CarDataBus[0].CarPaints[1].Unlocked);
        Assert.True(switcher.CarDataTaxi[1].Unlocked);
        // The choices are kept too: Bus 2, and Bus 1 in red.
        Assert.Same(switcher.CarDataBus[1], Singleton<CustomizationManager>.Instance.CurrentCar);
        Assert.Equal(Color.red, switcher.CarDataBus[0].CurrentCarPaint.PaintColor);
    }
}
