// Stands in for the rewarded video service (Supersonic): a video shown is watched at once and
// credited.
using System;
using UnityEngine;

/// <summary>
/// The rewarded video service.
/// </summary>
public class Supersonic
{
    public static readonly Supersonic Agent = new Supersonic();

    /// <summary>
    /// Plays the video to its end, then credits one reward.
    /// </summary>
    public void showRewardedVideo()
    {
        Debug.Log("Supersonic: rewarded video watched");
        SupersonicEvents.Credit(1);
    }
}

/// <summary>
/// The events of the rewarded video service.
/// </summary>
public static class SupersonicEvents
{
    /// <summary>
    /// Raised with the reward amount when a rewarded video has been watched.
    /// </summary>
    public static event Action<int> onRVAdCreditedEvent;

    internal static void Credit(int amount)
    {
        onRVAdCreditedEvent?.Invoke(amount);
    }
}
