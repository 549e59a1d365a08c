/*
 * Offers the VIP account to non-VIP players after seven minutes of play. OK hands the loading
 * object to the IAP manager and starts the purchase. A purchase event advances the offer scene
 * through a subscription held only while this component is enabled.
 */
using UnityEngine;

public class VIPOffer : IsReadyAble
{
    [SerializeField]
    private OffersSceneManager offerSceneManager;
    [SerializeField]
    private GameObject loadingObject;
    private GameObject holder;

    private void OnEnable()
    {
        IAPManager.OnPurchased += this.offerSceneManager.OnNextButtonClick;
    }

    private void OnDisable()
    {
        IAPManager.OnPurchased -= this.offerSceneManager.OnNextButtonClick;
    }

    public override bool IsReady()
    {
        return VIP.IsVIPAccount == false && PlayerPrefsAdapter.TotalGameplayTime.TotalMinutes > 7;
    }

    public override void SetActiveOffer()
    {
        this.holder = Instantiate(Resources.Load(string.Format("Offers/{0}Offer", this.gameObject.name.GetRealName()))) as GameObject;
        this.holder.transform.SetParent(this.transform, false);
        this.holder.SetActive(false);
        this.holder.SetActive(true);

        Offer offer = this.holder.GetComponent<Offer>();
        this.offerSceneManager.InitExitOfferButton(offer);
        offer.OKButton.onClick.AddListener(this.OnOkButtonClick);
    }

    public void OnOkButtonClick()
    {
        // The loading object is passed before BuyProduct, so the manager already holds it when the
        // purchase starts.
        Singleton<PrefabReferences>.Instance.IAPManager.SetLoadingObject(this.loadingObject);
        Singleton<PrefabReferences>.Instance.IAPManager.BuyProduct(IAPManager.Products.VipAccount);
    }
}
