namespace WelbeVel.GamerServices.DailyReward.Model
{
	// Interface for a reward model
	public interface IRewardModel
	{
		/// <summary>
		/// Display name of the reward; Amount is how many are given.
		/// </summary>
		string Name { get;set; }
		int Amount { get;set; }
	}
}
