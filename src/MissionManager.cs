using System;
using System.Collections.Generic;
using UnityEngine;
using WelbeVel.Events;
using LostTemple.Objectives;

/// <summary>
/// Holds the missions, picks the daily one, marks the missions met while playing and pays them
/// at the end of a level. A completed mission is saved and stays completed.
/// </summary>
public class MissionManager : Singleton<MissionManager>
{
    private const string DAILY_MISSION_DAY_KEY = "DailyMissionDay";
    private const string DAILY_MISSION_KEY = "DailyMission";

    [SerializeField]
    private Mission[] missions;

    /// <summary>
    /// Null until CheckForDailyMissions has picked one.
    /// </summary>
    public Mission CurrentDailyMission { get; private set; }

    private void Start()
    {
        for (int i = 0; i < missions.Length; i++)
        {
            if (PlayerPrefs.GetInt(MissionSaveKey(i), 0) == 1)
            {
                missions[i].CompletedState = Mission.Completion.Completed;
            }
        }
    }

    /// <summary>
    /// Takes the mission kept for today, else picks one by the date among those not completed
    /// and keeps it; none when all are completed.
    /// </summary>
    public void CheckForDailyMissions()
    {
        int day = (int)(DateTime.Today - DateTime.MinValue).TotalDays;

        if (PlayerPrefs.GetInt(DAILY_MISSION_DAY_KEY, -1) != day)
        {
            List<int> notCompleted = new List<int>();
            for (int i = 0; i < missions.Length; i++)
            {
                if (missions[i].CompletedState != Mission.Completion.Completed)
                {
                    notCompleted.Add(i);
                }
            }

            if (notCompleted.Count == 0)
            {
                return;
            }
            PlayerPrefs.SetInt(DAILY_MISSION_DAY_KEY, day);
            PlayerPrefs.SetInt(DAILY_MISSION_KEY, notCompleted[day % notCompleted.Count]);
            PlayerPrefs.Save();
        }

        CurrentDailyMission = missions[PlayerPrefs.GetInt(DAILY_MISSION_KEY, 0)];
    }

    /// <summary>
    /// Marks as waiting for their reward the missions of this check time whose goal is met; the
    /// end of a level or of its pack is told by the check time.
    /// </summary>
    public void CheckMissionsDuringGameTime(bool endOfLevel, bool endOfLevelPack, int mistakes, int passengersTransported, int speed, int totalTime, int partTime, int happiness, Mission.CheckTime checkTime)
    {
        foreach (Mission mission in missions)
        {
            if (mission.CompletedState == Mission.Completion.NotCompleted && mission.TimeToCheck == checkTime
                && mission.GoalIsMet(mistakes, passengersTransported, speed, totalTime, partTime, happiness))
            {
                mission.CompletedState = Mission.Completion.WaitingForReward;
            }
        }
    }

    /// <summary>
    /// Pays the reward of every mission waiting for it into the money, saves it as completed and
    /// tells so.
    /// </summary>
    public void CompleteMissions()
    {
        for (int i = 0; i < missions.Length; i++)
        {
            if (missions[i].CompletedState == Mission.Completion.WaitingForReward)
            {
                missions[i].CompletedState = Mission.Completion.Completed;
                Singleton<SaveScore>.Instance.Money += missions[i].MissionRewardInGold();
                PlayerPrefs.SetInt(MissionSaveKey(i), 1);
                PlayerPrefs.Save();
                EventSystem.Instance.Raise(new MissionCompletionEvent(missions[i]));
            }
        }
    }

    private static string MissionSaveKey(int missionIndex)
    {
        return "Mission_" + missionIndex;
    }
}
