/*
 * Declares the daily reward model's state: day counters, two DateTime stamps and two reset flags,
 * plus a Reset method.
 */
using System;

namespace WelbeVel.GamerServices.DailyReward.Model
{
	// Interface for the Daily Reward Model
	public interface IDailyRewardModel
	{
		int CurrentDay {get;set;}
		int MaxDays { get;set; }
		DateTime SecureTime { get;set; }
		DateTime LastRewardedTime { get;set; }
		bool ResetAfterAbscence { get;set; }
		bool ResetAfterMaxDays { get;set; }

		void Reset();
	}
}
