/*
 * Offers a rating prompt to players who haven't clicked it yet, have played over five minutes and
 * saw a new world last session. OK records the click, opens the store page and moves to the next
 * offer.
 */
using UnityEngine;
using UnityEngine.Events;

public class RateMe : IsReadyAble
{
    [SerializeField]
    private OffersSceneManager offerSceneManager;
    private GameObject holder;

    public override bool IsReady()
    {
        return
            PlayerPrefsAdapter.WasRateMeClicked == false &&
            PlayerPrefsAdapter.TotalGameplayTime.TotalMinutes > 5 &&
            PlayerPrefsAdapter.NewWorldSeenLastSession;
    }

    public override void SetActiveOffer()
    {
        this.holder = Instantiate(Resources.Load(string.Format("Offers/{0}Offer", this.gameObject.name.GetRealName()))) as GameObject;
        this.holder.transform.SetParent(this.transform, false);
        this.holder.SetActive(false);
        // Toggling the spawned offer off and on makes its enable callbacks run after it has been
        // parented.
        this.holder.SetActive(true);

        Offer offer = this.holder.GetComponent<Offer>();
        this.offerSceneManager.InitExitOfferButton(offer);
        offer.OKButton.onClick.AddListener(this.OnRateMeButtonClick);
    }

    public void OnRateMeButtonClick()
    {
        PlayerPrefsAdapter.WasRateMeClicked = true;
        Application.OpenURL("market://details?id=com.telrenex.driftychase");
        this.offerSceneManager.OnNextButtonClick();
    }
}
