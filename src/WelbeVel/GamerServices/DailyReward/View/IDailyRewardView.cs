using System;
using WelbeVel.GamerServices.DailyReward.Model;

namespace WelbeVel.GamerServices.DailyReward.View
{
	// Interface for a daily reward view
	public interface IDailyRewardView
	{
		/// <summary>
		/// Model the view reads its state from.
		/// </summary>
		IDailyRewardModel Model { get; set; }

		//Set the reward titles on the view
		void SetRewardTitles(string[] titles);

		//Set the reward count on the view
		void SetRewardAmounts(string[] amounts);	

		//Update the view after setting the reward amounts and titles
		void UpdateView();

		/// <summary>
		/// Shows the view in its reward-available state; Show displays it without that state.
		/// </summary>
		void ShowAvailable();
		void Show();
		void Hide();

		//Fires when the claim button is pressed
		event Action OnClaimReward;
	}
}
