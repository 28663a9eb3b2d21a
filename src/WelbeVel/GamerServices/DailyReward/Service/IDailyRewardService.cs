using System;
using WelbeVel.Utility;

namespace WelbeVel.GamerServices.DailyReward.Service
{
	public interface IDailyRewardService
	{
		/// <summary>
		/// Storage backend used by the load and save methods below.
		/// </summary>
		ILoadSave LoadSave { get;set;}

		//Returns time in device
		DateTime GetUnSecureTime();

		//Returns the secure time from a server
		DateTime GetSecureTime();

		//Returns true if the device has internet connectivity
		bool CheckInternetConnectivity();

		//Loads the current day from PlayerPrefs or another storage option
		int LoadCurrentDay();	

		//Loads the last rewarded time from PlayerPrefs or another storage option
		DateTime LoadLastRewardedDay();	

		//Saves the current day to PlayerPrefs or another storage option
		void SaveCurrentDay(int day);	

		//Saves the last rewarded time to PlayerPrefs or another storage option
		void SaveLastRewardedDay(DateTime time);	
	}
}
