/*
 * Fills the tier info screen for one tier. SetTierInfo takes the name, colour and car sprite from
 * LeaderboardsManager.TierDataProvider. It then shows a completed badge for tiers below the
 * current tier, or a grid of reward rows for the current and higher tiers. Each row is a
 * TierRewardElement filled from the RewardManager reward with the same index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace VelraDor.UI
{
    /// <summary>
    /// Manages the Tier Info screen's visuals, using the tier data provider and the reward manager.
    /// </summary>
    public class TierInfoVisualManager : MonoBehaviour
    {
        [SerializeField] private Text tierTitle;
        [SerializeField] private Image[] tierTitleStars;
        [SerializeField] private Image car;

        [SerializeField] private GameObject checkmark;
        [SerializeField] private GameObject completed;

        [SerializeField] private GameObject tierGrid;
        /// <summary>
        /// Its count sets how many rewards SetNextTierInfo asks RewardManager for: indices 0 to
        /// Count-1 of the given tier.
        /// </summary>
        [SerializeField] private List<TierRewardElement> tierRewards;

        public void SetTierInfo(int tier)
        {
            tierTitle.text = LeaderboardsManager.TierDataProvider.GetTierName(tier);
            
            foreach (Image star in tierTitleStars)
            {
                star.color = LeaderboardsManager.TierDataProvider.GetTierColor(tier, false);
            }
            
            // Color title
            tierTitle.color = LeaderboardsManager.TierDataProvider.GetTierColor(tier, false);

            // Set car image
            car.sprite = LeaderboardsManager.TierDataProvider.GetCarSprite(tier);
            
            // Only tiers strictly below the current tier count as completed; the current tier
            // itself shows its reward grid.
            if (tier < LeaderboardsManager.TierDataProvider.GetCurrentTier()) 
            {
                SetTierCompletedInfo();
            }
            else
            {
                SetNextTierInfo(tier);
            }
        }

        private void SetTierCompletedInfo()
        {
            checkmark.SetActive(true);
            completed.SetActive(true);
            tierGrid.SetActive(false);
        }

        private void SetNextTierInfo(int tier)
        {
            int minPlace = 0;
            int maxPlace = 0;
            int cash = 0;
            int count = tierRewards.Count;

            for (int i = 0; i < count; i++) 
            {
                // Row i shows reward i of this tier, and the reward is fetched again for each
                // value read. After the loop the locals hold only the last row's values.
                minPlace = Singleton<RewardManager>.Instance.GetReward(tier, i).GetMinPlaceWithThisReward();
                maxPlace = Singleton<RewardManager>.Instance.GetReward(tier, i).GetMaxPlaceWithThisReward();
                cash = Singleton<RewardManager>.Instance.GetReward(tier, i).GetCashValue();
                tierRewards[i].SetInfo(minPlace, maxPlace, cash);
            }

            //Hide checkmark/complete and show tier grid.
            checkmark.SetActive(false);
            completed.SetActive(false);
            tierGrid.SetActive(true);
        }
    }

    public class TierRewardElement : MonoBehaviour
    {
        [SerializeField] private Text places;
        [SerializeField] private Text reward;

        public void SetInfo(int minPlace, int maxPlace, int cashValue)
        {
            // Writes the place range as given, so min 1 and max 3 gives "1-3 PLACES". cashValue is
            // formatted by CommonMethods.GetCashStringWithSpacing.
            places.text = string.Format("{0}-{1} PLACES", minPlace, maxPlace);
            reward.text = string.Format("+    &    {0}", CommonMethods.GetCashStringWithSpacing(cashValue));
        }
    }
}
