/*
 * Offers an update once over a minute has been played and the live version number from
 * GTMParameters is higher than the running app's version. OK opens the store page and advances the
 * offer scene.
 */
using UnityEngine;

public class UpdateNowOffer : IsReadyAble {
    [SerializeField]
    private OffersSceneManager offerSceneManager;
    private GameObject holder;

    public override bool IsReady() {
        return PlayerPrefsAdapter.TotalGameplayTime.TotalMinutes > 1 && GTMParameters.LiveVersionNumber.IsFirstVersionHigherThanSecond(Application.version);
    }

    public override void SetActiveOffer() {
        // The prefab is loaded from Offers/ plus the result of GetRealName on this object's name,
        // then Offer.
        this.holder = Instantiate(Resources.Load(string.Format("Offers/{0}Offer", this.gameObject.name.GetRealName()))) as GameObject;
        this.holder.transform.SetParent(this.transform, false);
        this.holder.SetActive(false);
        this.holder.SetActive(true);

        Offer offer = this.holder.GetComponent<Offer>();
        this.offerSceneManager.InitExitOfferButton(offer);
        offer.OKButton.onClick.AddListener(this.OnUpdateNowOfferClicked);
    }

    public void OnUpdateNowOfferClicked()
    {
        Application.OpenURL("market://details?id=com.telrenex.driftychase");
        this.offerSceneManager.OnNextButtonClick();
    }
}
