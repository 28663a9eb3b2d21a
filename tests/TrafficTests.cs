/*
 * Checks the traffic inside Level 1: light groups that switch and are never green together,
 * crossing lamps that blink, and a traffic car that follows waypoints, halts at red and for the
 * player car, and raises one accident event. Lit reads whether a lamp's renderer is switched on.
 */
using Traffic;
using UnityEngine;
using WelbeVel.Events;
using Xunit;

public class TrafficTests : Play
{
    private static TrafficLightGroup Group(string name)
    {
        return GameObject.Find(name).GetComponent<TrafficLightGroup>();
    }

    private static bool Lit(string lamp)
    {
        return GameObject.Find(lamp).GetComponent<MeshRenderer>().enabled;
    }

    [Fact]
    public void ConflictingGroupsAreNeverGreenTogetherAQueuedGroupTurnsGreenAndTheCrossingBlinksWhileRed()
    {
        Run("click Play", "click Level 1", "wait 0.1");
        Object.FindObjectOfType<TrafficLightHandler>().ForceLightsPassable(Group("Group A"));
        Assert.True(Lit("Light A Green") && !Lit("Light B Green") && Lit("Light B Red"));
        bool first = Lit("Crossing Lamp 0");
        // The two crossing lamps alternate, one lit while the other is dark, and half a second
        // swaps them.
        Assert.NotEqual(first, Lit("Crossing Lamp 1"));
        Run("wait 0.5");
        Assert.NotEqual(first, Lit("Crossing Lamp 0"));
        Assert.NotEqual(Lit("Crossing Lamp 0"), Lit("Crossing Lamp 1"));

        // The player's car in Light B's trigger queues group B, which goes green at the switch.
        Run("goto Light B");
        Car.transform.position = new Vector3(0, 0, -50);
        // Up to 250 waits of 0.02 s give group B five seconds to turn green.
        for (int i = 0; i < 250 && !Group("Group B").Passable; i++)
        {
            Assert.False(Group("Group A").Passable && Group("Group B").Passable);
            Run("wait 0.02");
        }
        Assert.True(Group("Group B").Passable && !Group("Group A").Passable);
        Assert.True(Lit("Light B Green") && Lit("Light A Red") && !Lit("Light A Green"));
        // Once their group is green, neither crossing lamp is lit.
        Assert.False(Lit("Crossing Lamp 0") || Lit("Crossing Lamp 1"));
    }

    [Fact]
    public void ATrafficCarFollowsItsWaypointsStopsAtRedAndForObstaclesAndRaisesOneAccident()
    {
        int accidents = 0;
        System.Action<CausedTrafficAccident> count = e => accidents++;
        // The listener counts every accident event and is removed at the end of the test.
        EventSystem.Instance.AddListener(count);
        Run("click Play", "click Level 1", "wait 0.1");
        TrafficLightHandler lights = Object.FindObjectOfType<TrafficLightHandler>();
        lights.PauseCalculateNextTrafficGroups();
        lights.ForceLightsPassable(Group("Group A"));
        Transform traffic = GameObject.Find("Traffic Car").transform;
        Transform player = Car.transform;

        // From waypoint 1 at z -20 up the lane at x 20 towards waypoint 2, at 8 m/s.
        Run("wait 2");
        Assert.Equal(20f, traffic.position.x);
        // 8 m/s for 2 s makes 16 m, which from z -20 puts the car near z -4 on the lane at x 20.
        Assert.InRange(traffic.position.z, -4f, -2f);
        // Stopped at Light B's border (z 29) while it is red, on again once green.
        Run("wait 6");
        Vector3 stopped = traffic.position;
        Assert.InRange(stopped.z, 29 - 2, 29 + 1);
        Run("wait 2");
        // Two more seconds at red leave the traffic car where it stopped.
        Assert.Equal(stopped, traffic.position);
        lights.ForceLightsPassable(Group("Group B"));
        Run("wait 1");
        // One second after Light B turns green, the car has moved more than 3 m past where it
        // stopped.
        Assert.True(traffic.position.z > stopped.z + 3);

        // The player's car kept 10 m ahead is seen by the next look ahead: the car stops and honks.
        for (int i = 0; i < 60; i++)
        {
            // For 60 waits of 0.02 s, the player car is kept 10 m ahead along the traffic car's
            // facing.
            player.position = traffic.position + traffic.forward * 10;
            Run("wait 0.02");
        }
        Vector3 held = traffic.position;
        Run("wait 4");
        Assert.Equal(held, traffic.position);
        AudioSource horn = traffic.GetComponent<AudioSource>();
        Assert.Equal("car horn", horn.clip.name);
        // Stopping short of the player car raises no accident.
        Assert.Equal(0, accidents);

        player.position = new Vector3(0, 0, -50);
        Run("wait 1.5", "goto Traffic Car");
        player.position = new Vector3(0, 0, -50);
        Run("wait 1.5", "goto Traffic Car");
        // Two crashes, 1.5 s apart, raise a single accident event.
        Assert.Equal(1, accidents);
        EventSystem.Instance.RemoveListener(count);
    }
}
