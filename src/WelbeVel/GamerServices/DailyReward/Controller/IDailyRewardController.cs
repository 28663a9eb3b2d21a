using System;
using WelbeVel.GamerServices.DailyReward.Model;
using WelbeVel.GamerServices.DailyReward.View;
using WelbeVel.GamerServices.DailyReward.Service;

namespace WelbeVel.GamerServices.DailyReward.Controller
{
	/// <summary>
	/// Ties the daily reward model, view and service together and reports results through events.
	/// </summary>
	public interface IDailyRewardController
	{
		IDailyRewardModel Model { get; set; }

		IDailyRewardView View { get; set; }

		IDailyRewardService Service { get; set; }

		//Returns true if a reward is available
		bool RewardAvailable { get; set; }

		//Initializes the model and service
		//maxDays - how many days apart can rewards be received, so if set to 5, maxDays will be 5 and you will receive 5 rewards in 5 days
		//resetAfterAbscence - should the reward go back to the first one if the player doesn't collect the reward for more than 1 day
		//resetAfterMaxDays - should the reward go back to the first one after receiving the last reward
		void Init(int maxDays,bool resetAfterAbscence, bool resetAfterMaxDays);

		/// <summary>
		/// Checks whether a reward is due and updates RewardAvailable.
		/// </summary>
		void CheckForReward();

		//Fires when the view is closed
		//Returns true if a reward was given
		event Action<bool> OnRewardedResult;

		//Fires when the reward is given
		//Returns the index of the reward
		event Action<int> OnRewarded;
	}
}
