/*
 * Wraps an Android Java purchase object: it reads the product id and passes the chosen resolution
 * to it as the enum's integer value through JNI calls.
 */
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Android
{
  internal class CustomInAppPurchase : ICustomInAppPurchase
  {
    private UnityEngine.AndroidJavaObject purchase;

    public CustomInAppPurchase(UnityEngine.AndroidJavaObject purchase)
    {
      this.purchase = purchase;
    }

    public string ProductId
    {
      get
      {
        return purchase.Call<string>("getProductId");
      }
    }

    public void RecordResolution(PurchaseResolutionType resolution)
    {
      purchase.Call("recordResolution", (int)resolution);
    }
  }
}
