/*
 * Checks single rules apart from a whole level. RuleTests builds bare objects in an empty world
 * through Engine.Build, sets named fields with Scenes.Set and steps time with Engine.Frame. It
 * covers save strings, id wrapping, rotation comparison, sound replay and volume, animation
 * fallback and traffic light groups. LevelRuleTests starts Level 1 in its constructor instead,
 * then moves the car, lights and seats by hand to test stop entry, fares, penalties and seating.
 */
using System;
using System.Collections.Generic;
using Bus_UI;
using Traffic;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Events;
using Xunit;
using Sound = AudioManager.SoundBehavior;

/// <summary>The rules and branches that the jobs rest on, each on its own in an empty world.</summary>
public class RuleTests : TestWorld
{
    [Theory]
    [InlineData("0_1_250", false, true, 250)]
    [InlineData("x_7_10", false, true, 10)]
    [InlineData("0_1_abc", false, true, 0)]
    [InlineData("0_1", true, false, 99)]
    [InlineData("0_1_5_6", true, false, 99)]
    public void ALevelReadsItsSaveStringAndWritesItBack(string save, bool unlocked, bool completed, int score)
    {
        // Unlocked true and Score 99 are set first, so a save string that is not taken shows up as
        // those values left unchanged.
        Level level = new GameObject("Level").AddComponent<Level>();
        level.Unlocked = true;
        level.Score = 99;
        // As the data show, a first part of x reads as locked, a second part of 7 as completed and
        // a score of abc as 0, while a string of two or four parts leaves all three values as they
        // were.
        level.SetData(save);
        Assert.Equal((unlocked, completed, score), (level.Unlocked, level.Completed, level.Score));
        // Written back, the flags become 1 or 0, so "x_7_10" comes back as "0_1_10".
        Assert.Equal((unlocked ? 1 : 0) + "_" + (completed ? 1 : 0) + "_" + score, level.GetSaveData());
    }

    [Theory]
    [InlineData(2, false, false, 2, 2)]
    [InlineData(1, false, true, 2, 3)]
    [InlineData(1, false, true, 3, 1)]
    [InlineData(-1, false, true, 1, 3)]
    [InlineData(1, true, true, 3, 3)]
    public void TheSelectedIdIsSetOrAddedAndWrapsOrStopsAtTheEnd(int index, bool stopAtEnd, bool add, int current, int expected)
    {
        // With bounds 1 and 4 the ids run from 1 to 3. Adding 1 to 2 gives 3, 3 + 1 wraps to 1 and
        // 1 - 1 wraps to 3, while with stopAtEnd 3 + 1 stays at 3; with add off, the index is
        // taken as it is.
        Assert.Equal(expected, UtilityFunctions.CalculateSelectedId(index, stopAtEnd, 1, 4, add, current));
    }

    [Theory]
    [InlineData(350, 10, true, true)]
    [InlineData(0, 40, true, false)]
    [InlineData(0, 40, false, true)]
    public void RotationsAreComparedTheShortWayRoundOnTheChosenAxes(float a, float b, bool checkY, bool expected)
    {
        // With a tolerance of 25 degrees, 350 and 10 lie 20 apart the short way and count as
        // equal. 0 and 40 lie 40 apart and fail only when Y is checked, since X and Z hold 5 and 0
        // in both.
        Assert.Equal(expected, UtilityFunctions.RoughlyEqualRotations(new Vector3(5, a, 0), new Vector3(5, b, 0), 25, true, checkY, true));
    }

    [Theory]
    [InlineData(Sound.Ignore_If_Same_Sound_Is_Playing, 1, 0)]
    [InlineData(Sound.Interrupt_Same_Sound, 1, 1)]
    [InlineData(Sound.Make_Duplicate_Sound, 2, 1)]
    public void ASoundPlayedAgainIsIgnoredRestartedOrDoubled(Sound behaviour, int sources, int playing)
    {
        AudioManager audio = new GameObject("Audio").AddComponent<AudioManager>();
        AudioClip bell = new AudioClip("bell", 1);
        // The clip lasts one second, and each play is followed by 0.6 s, so the check runs at 1.2
        // s.
        audio.PlaySound(bell, AudioManager.TypeOfSound.SoundEffect, behaviour, 1, 1);
        Engine.Frame(0.6f);
        audio.PlaySound(bell, AudioManager.TypeOfSound.SoundEffect, behaviour, 1, 1);
        Engine.Frame(0.6f);
        AudioSource[] all = audio.GetComponentsInChildren<AudioSource>();
        Assert.Equal(sources, all.Length);
        // Ignored, the second play does nothing and the first sound has ended by 1.2 s.
        // Interrupted, the one source restarts at 0.6 s and is still playing. Doubled, a second
        // source starts, and only it still plays once the first ends at 1.0 s.
        Assert.Equal(playing, Array.FindAll(all, s => s.isPlaying).Length);
    }

    [Fact]
    public void VolumesAreScaledByTheirSettingAndMusicOffSilencesTheMusic()
    {
        // The prefs file is written before the world is cleared and SaveScore is added, so the
        // sound effects setting of 0.5 is in place when the sounds play.
        System.IO.File.WriteAllText(Environment.GetEnvironmentVariable("PLAYERPREFS_FILE"), "SoundEffectsVolume=f:0.5\n");
        Engine.Clear();
        new GameObject("SaveScore").AddComponent<SaveScore>();
        AudioManager audio = new GameObject("Audio").AddComponent<AudioManager>();
        AudioClip song = new AudioClip("song", 60);
        AudioClip bell = new AudioClip("bell", 60);
        audio.PlaySound(song, AudioManager.TypeOfSound.Music, Sound.Ignore_If_Same_Sound_Is_Playing, 1, 0.75f);
        Assert.Equal(0.75f, audio.GetSound(song).volume);
        EventSystem.Instance.Raise(new SettingsEvent(SetToActivity.Inactive, TypeOfSettings.MUSIC));
        // The music-off settings event drops the music that is already playing to 0.
        Assert.Equal(0f, audio.GetSound(song).volume);
        audio.PlaySound(song, AudioManager.TypeOfSound.Music, Sound.Ignore_If_Same_Sound_Is_Playing, 1, 0.75f);
        audio.PlaySound(bell, AudioManager.TypeOfSound.SoundEffect, Sound.Interrupt_Same_Sound, 1, 0.5f);
        // Music asked for again stays at 0 while music is off, and the bell's 0.5 scaled by the
        // 0.5 setting gives 0.25.
        Assert.Equal((0f, 0.25f), (audio.GetSound(song).volume, audio.GetSound(bell).volume));
        // Played again at the volume it has, the sound keeps it.
        audio.PlaySound(bell, AudioManager.TypeOfSound.SoundEffect, Sound.Interrupt_Same_Sound);
        audio.PlaySound(bell, AudioManager.TypeOfSound.SoundEffect, Sound.Interrupt_Same_Sound);
        Assert.Equal(0.25f, audio.GetSound(bell).volume);
    }

    [Fact]
    public void ABehaviourWithNoClipsPlaysTheClipOfTheOneItFallsBackTo()
    {
        AnimatedPerson person = null;
        Engine.Build(() =>
        {
            GameObject go = new GameObject("Person");
            go.AddComponent<Animation>();
            // Only walk clips are set, so the Run behaviour has none of its own.
            person = Scenes.Set(go.AddComponent<AnimatedPerson>(), "walkAnimations", new[] { new AnimationClip("walk", 1) });
        });
        person.SwitchAnimation(Traffic.Behaviour.Run);
        Animation animation = person.GetComponent<Animation>();
        Assert.True(animation.isPlaying);
        Assert.Equal("walk", animation.clip.name);
    }

    [Fact]
    public void AQueuedLightGroupTurnsGreenOnlyAfterTheSwitchTimeAndNeverWithAConflictingOne()
    {
        TrafficLightGroup[] groups = new TrafficLightGroup[2];
        TrafficLight[] lights = new TrafficLight[2];
        Engine.Build(() =>
        {
            for (int i = 0; i < 2; i++)
            {
                lights[i] = new GameObject("Light " + i).AddComponent<TrafficLight>();
                // The lights sit 20 units apart, each with a trigger collider for the car's box to
                // enter.
                lights[i].transform.position = new Vector3(20 * i, 0, 0);
                lights[i].gameObject.AddComponent<BoxCollider>().isTrigger = true;
                groups[i] = Scenes.Set(new GameObject("Group " + i).AddComponent<TrafficLightGroup>(), "theTrafficLightsOfThisGroup", new[] { lights[i] });
            }
            // Each group cancels the other, so at most one of them may be green.
            Scenes.Set(groups[0], "cancelsOutTheseTrafficGroups", new List<TrafficLightGroup> { groups[1] });
            Scenes.Set(groups[1], "cancelsOutTheseTrafficGroups", new List<TrafficLightGroup> { groups[0] });
            TrafficLightHandler handler = new GameObject("Handler").AddComponent<TrafficLightHandler>();
            // The switch time of 1 second is what the timing loop below measures against.
            Scenes.Set(Scenes.Set(handler, "allTrafficGroups", groups), "timeTillTrafficLightsAreSwitched", 1f);
        });
        Assert.NotEqual(groups[0].Passable, groups[1].Passable);
        Transform car = new GameObject("Car").AddComponent<BoxCollider>().transform;
        // The red light is visited first; its turning green makes the other red, so that one is
        // visited second.
        foreach (int light in groups[0].Passable ? new[] { 1, 0 } : new[] { 0, 1 })
        {
            car.position = lights[light].transform.position;
            float time = 0;
            // Frames run in steps of 0.06 s until the light is green. The range check fails if the
            // light is still red at 1.02 s, and time > 1 fails if it turned green by 0.96 s, so it
            // must turn green on exactly the 17th frame.
            for (; !lights[light].Passable; time += 0.06f)
            {
                Assert.InRange(time, 0, 1);
                Engine.Frame(0.06f);
                Assert.False(lights[0].Passable && lights[1].Passable);
            }
            Assert.True(time > 1);
            Assert.False(groups[1 - light].Passable);
        }
    }

    [Fact]
    public void EveryGroupGetsAStartingLightWhenTwoGroupsCancelTheSameThird()
    {
        // Each of the twelve rounds builds a fresh world and clears it at the end, so the start
        // state is checked more than once.
        for (int round = 0; round < 12; round++)
        {
            TrafficLightGroup[] groups = new TrafficLightGroup[4];
            Engine.Build(() =>
            {
                for (int i = 0; i < 4; i++)
                {
                    TrafficLight light = new GameObject("Light " + i).AddComponent<TrafficLight>();
                    groups[i] = Scenes.Set(new GameObject("Group " + i).AddComponent<TrafficLightGroup>(), "theTrafficLightsOfThisGroup", new[] { light });
                }
                // Groups 0 and 1 both cancel group 2 but not each other.
                groups[0].CancelsOutTheseTrafficGroups.Add(groups[2]);
                groups[1].CancelsOutTheseTrafficGroups.Add(groups[2]);
                groups[2].CancelsOutTheseTrafficGroups.AddRange(new[] { groups[0], groups[1] });
                Scenes.Set(new GameObject("Handler").AddComponent<TrafficLightHandler>(), "allTrafficGroups", groups);
            });
            // Group 3 conflicts with none, so it is always green.
            Assert.True(groups[3].Passable);
            // Group 2 and group 0 differ, so one side of the conflict starts green.
            Assert.NotEqual(groups[2].Passable, groups[0].Passable);
            Engine.Clear();
        }
    }
}

/// <summary>The rules of a level, started through the example.</summary>
public class LevelRuleTests : Play
{
    private readonly Transform car;
    private readonly Transform stop;

    /// <summary>
    /// Every test starts on Level 1 through the menus and keeps the player car and Stop 1 for
    /// placing the car.
    /// </summary>
    public LevelRuleTests()
    {
        Run("click Play", "click Level 1", "wait 0.1");
        car = Car.transform;
        stop = GameObject.Find("Stop 1").transform;
    }

    private bool DoorOpenable
    {
        // The door counts as openable when the button named Door is interactable.
        get { return Array.Find(UnityEngine.Object.FindObjectsOfType<Button>(), b => b.name == "Door").interactable; }
    }

    private void PlaceCar(float x, float turn)
    {
        // The car is moved along world x from the stop and turned relative to the stop's own
        // rotation; one frame lets the stop see the change.
        car.position = stop.position + new Vector3(x, 0, 0);
        car.rotation = stop.rotation * Quaternion.Euler(0, turn, 0);
        Frame();
    }

    [Theory]
    [InlineData(70, true)]
    [InlineData(80, false)]
    public void TheStopCountsOnlyACarFacingItsWayWithin75Degrees(float turn, bool openable)
    {
        // 70 degrees lies inside the 75-degree limit and opens the door; 80 lies outside it.
        PlaceCar(0, turn);
        Assert.Equal(openable, DoorOpenable);
    }

    [Fact]
    public void SeveralCarCollidersInTheHitSpotsCountAsOneEntryAndOneExit()
    {
        GameObject side = new GameObject("Side");
        side.tag = "Player";
        side.transform.SetParent(car, false);
        // The side box is a Player-tagged child 2 units to the side of the body and 2 wide, so it
        // spans 1 to 3 units from the car.
        side.transform.localPosition = new Vector3(2, 0, 0);
        side.AddComponent<BoxCollider>().size = new Vector3(2, 2, 6);
        PlaceCar(0, 0);
        Assert.True(DoorOpenable);
        // The body leaves both hit spots while the side box stays in them.
        PlaceCar(-3.5f, 0);
        Assert.True(DoorOpenable);
        // At -6 the side box spans -5 to -3 from the stop, and with every collider out the stop
        // counts its one exit and the door closes.
        PlaceCar(-6, 0);
        Assert.False(DoorOpenable);
    }

    /// <summary>Passes Light A that many times with its group green, or red.</summary>
    private static void PassLightA(bool green, int times)
    {
        TrafficLightHandler handler = UnityEngine.Object.FindObjectOfType<TrafficLightHandler>();
        // Pausing keeps the forced group in place for every pass.
        handler.PauseCalculateNextTrafficGroups();
        handler.ForceLightsPassable(GameObject.Find(green ? "Group A" : "Group B").GetComponent<TrafficLightGroup>());
        for (int i = 0; i < times; i++)
        {
            PassLight("Light A");
        }
    }

    private static int Shown(string shown, string text)
    {
        // Skips the label, the colon and the space, then parses up to the next newline. int.Parse
        // accepts a leading plus sign, so "+400" reads as 400.
        int start = shown.IndexOf(text + ": ") + text.Length + 2;
        return int.Parse(shown.Substring(start, shown.IndexOf('\n', start) - start));
    }

    [Fact]
    public void HappinessPastItsBorderMultipliesTheFaresButNotTheBonuses()
    {
        // Five green passes at +50 make 250, which with the +150 that FinishLevel earns gives the
        // +400 driving total.
        PassLightA(true, 5);
        Assert.Equal("happy", Array.Find(UnityEngine.Object.FindObjectsOfType<Image>(), i => i.name == "Happiness").sprite.name);
        FinishLevel();
        string shown = Run("show");
        Assert.Contains("Happiness Bonus: +50%", shown);
        Assert.Contains("Driving Total: +400", shown);
        // The 1.5 multiplier, cut down to a whole number, applies to the fee alone, and the
        // driving total is added after it.
        Assert.Equal((int)(Shown(shown, "Fee Earned") * 1.5f) + 400, Shown(shown, "Total Gold"));
    }

    [Fact]
    public void PenaltiesBeyondTheFaresEndTheLevelWithNoGoldRatherThanLess()
    {
        // Twelve red passes at -100 make -1200, which with FinishLevel's +150 gives -1050.
        PassLightA(false, 12);
        FinishLevel();
        string shown = Run("show");
        Assert.Contains("Happiness Bonus: -50%", shown);
        Assert.Contains("Driving Total: -1050", shown);
        // That loss outweighs the fee, and the gold shows 0, not a negative amount.
        Assert.Contains("Total Gold: 0", shown);
    }

    [Fact]
    public void PassengersBeyondTheSeatsGetNone()
    {
        // The current car's prefab, read through its carPrefab field, is cut down to its first two
        // seats, and Restart then spawns the level with that car.
        PlayerVariables car = ((GameObject)Scenes.Get(Singleton<CustomizationManager>.Instance.CurrentCar, "carPrefab")).GetComponent<PlayerVariables>();
        Scenes.Set(car, "placesToSit", new[] { car.PlacesToSit[0], car.PlacesToSit[1] });
        Run("click Restart");
        Passenger[] seated = Array.FindAll(UnityEngine.Object.FindObjectsOfType<Passenger>(), p => p.MySeat != null);
        Assert.True(UnityEngine.Object.FindObjectsOfType<Passenger>().Length > 2);
        Assert.Equal(2, seated.Length);
        // The two seated passengers hold different seats.
        Assert.NotSame(seated[0].MySeat, seated[1].MySeat);
    }
}
