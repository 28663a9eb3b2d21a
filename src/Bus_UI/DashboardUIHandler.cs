using UnityEngine;
using UnityEngine.UI;

namespace Bus_UI
{
    /// <summary>
    /// The dashboard while driving: passengers on board, time left, stops to go, gold earned,
    /// speed, the happiness icon and the brake pointer.
    /// </summary>
    public class DashboardUIHandler : MonoBehaviour
    {
        [SerializeField]
        private Text passengerCounterText;
        [SerializeField]
        private Text timeRemainingText;
        [SerializeField]
        private Text busStopsText;
        [SerializeField]
        private Text goldText;
        [SerializeField]
        private Text kmPerHourText;
        [SerializeField]
        private Image happinessIcon;

        /// <summary>
        /// Turned around its z axis from minBrakeAngle (no braking) to maxBrakeAngle (the most).
        /// </summary>
        [SerializeField]
        private Transform brakePointer;
        [SerializeField]
        private float minBrakeAngle = 90f;
        [SerializeField]
        private float maxBrakeAngle = -90f;

        public void UpdatePassengerCounter(int amount)
        {
            passengerCounterText.text = amount.ToString();
        }

        /// <summary>
        /// Shows the time as minutes and seconds, e.g. 75.4 as 1:15 and -5.2 as -0:05.
        /// </summary>
        public void UpdateTimeRemainingCounter(float time)
        {
            int seconds = (int)Mathf.Abs(time);
            string sign = time < 0f ? "-" : "";
            timeRemainingText.text = sign + (seconds / 60) + ":" + (seconds % 60).ToString("00");
        }

        public void UpdateBusStops(int amountOfStopsToGo)
        {
            busStopsText.text = amountOfStopsToGo.ToString();
        }

        public void UpdateGold(int gold)
        {
            goldText.text = gold.ToString();
        }

        public void UpdateDashBoardKMPerHour(float kmPerHour)
        {
            kmPerHourText.text = ((int)kmPerHour).ToString();
        }

        public void UpdateHappinessIcon(Difficulty.HappinessLevel happinessLevel)
        {
            happinessIcon.sprite = happinessLevel.HappinessIcon;
        }

        public void UpdateBrakePointer(float min, float max, float value)
        {
            float angle = Mathf.Lerp(minBrakeAngle, maxBrakeAngle, (value - min) / (max - min));
            brakePointer.localEulerAngles = new Vector3(0f, 0f, angle);
        }
    }
}
