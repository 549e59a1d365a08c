/*
 * Shows a countdown to the next free TV gift, read once from prefs as a date string. Awake picks
 * between the progress and ready offers. Each frame, the label shows availableText once that time
 * has passed, and otherwise the remaining time.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TVOSDailyGiftCounter : MonoBehaviour
{
    [SerializeField]
    private Text counterText;
    [SerializeField]
    private GameObject progressOffer;
    [SerializeField]
    private GameObject tvBankIsReadyOffer;
    private DateTime nextGiftTime;
    [SerializeField]
    private string availableText = "READY";

    private void Awake()
    {
        var nextGiftTimeString = Singleton<PrefsDataFacade>.Instance.GetTVOSNextFreeGiftTime();

        // A null or NO_VALUE entry means no gift time is stored, so the gift shows as ready and
        // the target time is set to now.
        if (nextGiftTimeString != null && nextGiftTimeString != "NO_VALUE")
        {
            nextGiftTime = DateTime.Parse(nextGiftTimeString);

            if (IsAvailable())
            {
                tvBankIsReadyOffer.SetActive(true);
                progressOffer.SetActive(false);
            }
            else
            {
                progressOffer.SetActive(true);
                tvBankIsReadyOffer.SetActive(false);
            }
        }
        else
        {
            tvBankIsReadyOffer.SetActive(true);
            progressOffer.SetActive(false);
            nextGiftTime = DateTime.UtcNow;
        }
    }

    private void Update()
    {
        if (IsAvailable())
        {
            counterText.text = string.Format("<color=#FFFFFFFF>{0}</color>", availableText);
        }
        else
        {
            counterText.text = string.Format("<color=#FFFFFFFF>{0}</color>", FormatTimeSpan(GetTimeToNextGift()));
        }
    }

    private bool IsAvailable()
    {
        // Zero or negative remaining time counts as available.
        return GetTimeToNextGift().TotalSeconds <= 0;
    }

	private TimeSpan GetTimeToNextGift()
    {
        return (nextGiftTime - DateTime.UtcNow);
    }

    /// <summary>
    /// Hours are unpadded while minutes and seconds have two digits; 1 h 5 min 3 s gives 1:05:03.
    /// </summary>
    private string FormatTimeSpan(TimeSpan span)
    {
        return 
            span.Hours + ":" +
            string.Format("{0:00}", span.Minutes) + ":" +
            string.Format("{0:00}", span.Seconds);
    }
}
