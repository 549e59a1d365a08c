/*
 * Drives the tier tabs of the leaderboard screen. RefreshVisuals recolours each tier icon against
 * the player's current tier and moves the selection marker. ButtonTier, the tab handler, records
 * the chosen tier and shows the leaderboard view for the current tier or the tier info view for
 * any other tier. The arrays tiers, tierIcons, tierActiveSprites and tierInActiveSprites are read
 * by the same tier index.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VelraDor.UI
{
    /// <summary>
    /// Script for the panel that lets you switch between leaderboard tiers
    /// </summary>
    public class LeaderboardEntriesTierPanel : MonoBehaviour
    {
        [SerializeField] private LeaderboardVisualManager leaderboardsScreen;
        [SerializeField] private TierInfoVisualManager tiersScreen;

        [SerializeField] private Image[] tiers;
        [SerializeField] private Image[] tierIcons;
        [SerializeField] private Sprite[] tierActiveSprites;
        [SerializeField] private Sprite[] tierInActiveSprites;
        [SerializeField] private RectTransform selection;

        /// <summary>
        /// Index into tiers used by SetSelection. It is set either by RefreshVisuals with the
        /// default argument or by ButtonTier before it calls RefreshVisuals.
        /// </summary>
        private int selectedTier;

        /// <summary>
        /// Refreshes the panel based on which tier is currently selected.
        /// </summary>
        public void RefreshVisuals(int tier = -1)
        {
            // Only the default -1 recomputes the selection from the current tier, clamped to
            // 0..GetMaxTier(). For example, current tier 5 with max 3 selects 3. Any other value
            // leaves selectedTier as it was already set.
            if (tier == -1) selectedTier = Mathf.Clamp(LeaderboardsManager.TierDataProvider.GetCurrentTier(), 0, LeaderboardsManager.TierDataProvider.GetMaxTier());
            SetColors();
            SetSelection();
        }

        private void SetColors()
        {
            int highestUnlockedTier = LeaderboardsManager.TierDataProvider.GetCurrentTier();
            for (int i = 0; i < tiers.Length; i++)
            {
                try
                {
                    // Tiers at or below the current tier get the active sprite. An index missing
                    // from tierIcons or from either sprite array throws, and the throw is logged
                    // for that index instead of stopping the loop.
                    if (i <= highestUnlockedTier) tierIcons[i].sprite = tierActiveSprites[i];
                    else tierIcons[i].sprite = tierInActiveSprites[i];
                }
                catch
                {
                    Debug.LogError("This tier is probably not set up correctly in LeaderboardsManager. Tier index: " + i);
                }
            }
        }


        private void SetSelection()
        {
            // selectedTier must be a valid index into tiers, or this line throws.
            selection.position = tiers[selectedTier].rectTransform.position;
        }

        public void ButtonTier(int tier)
        {
            selectedTier = tier;

            //Show leaderboard and hide the tier screen.
            if (tier == LeaderboardsManager.TierDataProvider.GetCurrentTier())
            {
                leaderboardsScreen.gameObject.SetActive(true);
                tiersScreen.gameObject.SetActive(false);
            }
            //Otherwise, hide leaderboard and show the tier screen.
            else
            {
                leaderboardsScreen.gameObject.SetActive(false);
                tiersScreen.gameObject.SetActive(true);

                // The tier info is filled only when the tier screen is shown, and always with the
                // tier just chosen.
                tiersScreen.SetTierInfo(selectedTier);
            }
            
            RefreshVisuals(selectedTier);
        }
    }
}
