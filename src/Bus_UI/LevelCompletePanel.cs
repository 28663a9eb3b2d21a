/*
 * Fills the level results screen with the passengers, fee, happiness bonus, driving bonus or
 * penalty and total gold. When a rewarded video ad is credited, it pays that gold a second time.
 * SetLevelCompleteScreen stores the total, and the ad callback reads it.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Events;
using System.Text;

namespace Bus_UI
{
    public class LevelCompletePanel : Panel
    {
        [SerializeField]
        private Text amountOfPassengerText;
        [SerializeField]
        private Text feeEarnedText;
        [SerializeField]
        private Text happinessBonusText;
        [SerializeField]
        private Text penaltyOrBonusText;
        [SerializeField]
        private Text totalPenaltyOrBonusText;
        [SerializeField]
        private Text totalGoldEarnedText;

        [SerializeField]
        private HouseAd theHouseAd;

        [SerializeField]
        private Color bonus;
        [SerializeField]
        private Color penalty;

        private int currentGold;


        private void OnEnable()
        {
            // The subscription lasts only while the panel is enabled, so a credited ad pays out
            // only then. House ads start each time the panel is enabled.
            SupersonicEvents.onRVAdCreditedEvent += onRVAdCreditedEvent;
            theHouseAd.StartAds();
        }

        private void OnDisable()
        {
            SupersonicEvents.onRVAdCreditedEvent -= onRVAdCreditedEvent;
        }

        /// <summary>
        /// The amount argument is ignored. The stored total is added to Money again and shown
        /// doubled; for example, 150 earned adds another 150 and shows 300.
        /// </summary>
        private void onRVAdCreditedEvent(int obj)
        {
            Singleton<SaveScore>.Instance.Money = Singleton<SaveScore>.Instance.Money + currentGold;
            SetTotalGoldAmount(currentGold * 2);
        }

        public void SetLevelCompleteScreen(int amountOfPassengers, int feeEarned, float happinessMultiplier, int totalPenaltyOrBonus, int totalGold)
        {
            amountOfPassengerText.text = amountOfPassengers.ToString();
            feeEarnedText.text = feeEarned.ToString();

            // Turns the multiplier into a percentage change: 1.5 becomes "+50%", and 1.0 becomes
            // "0" with no sign and no percent.
            happinessMultiplier -= 1f;
            happinessMultiplier *= 100f;
            StringBuilder hapinessText = new StringBuilder();

            if(happinessMultiplier > 0)
            {
                hapinessText.Append("+");
            }

            hapinessText.Append(happinessMultiplier);

            if (happinessMultiplier != 0)
            {
                hapinessText.Append("%");
            }


            happinessBonusText.text = hapinessText.ToString();

            StringBuilder penaltyText = new StringBuilder();

            // Zero counts as a bonus and shows "+0". Negative values get their minus sign from the
            // number itself, e.g. "-30".
            if (totalPenaltyOrBonus >= 0)
            {
                penaltyOrBonusText.text = "Driving Bonus";
                totalPenaltyOrBonusText.color = bonus;
                penaltyText.Append("+");
            }
            else
            {
                penaltyOrBonusText.text = "Driving Penalty";
                totalPenaltyOrBonusText.color = penalty;
            }

            penaltyText.Append(totalPenaltyOrBonus);

            totalPenaltyOrBonusText.text = penaltyText.ToString();

            SetTotalGoldAmount(totalGold);
        }

        private void SetTotalGoldAmount(int totalGold)
        {
            // Kept so the ad reward can pay the same total again.
            currentGold = totalGold;
            totalGoldEarnedText.text = totalGold.ToString();

        }
    }
}
