using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Buys in-app products through the store's billing; the loading object shows while a purchase is
/// open, and a paid VIP account is recorded and announced with OnPurchased.
/// </summary>
public class IAPManager : MonoBehaviour
{
    public enum Products
    {
        VipAccount
    }

    private static readonly Dictionary<Products, string> productIds = new Dictionary<Products, string>
    {
        { Products.VipAccount, "vip_account" }
    };

    public static event Action OnPurchased = delegate { };

    private GameObject loadingObject;

    public void SetLoadingObject(GameObject loadingObject)
    {
        this.loadingObject = loadingObject;
    }

    public void BuyProduct(Products product)
    {
        loadingObject.SetActive(true);
        Billing.BillingStore.Purchase(productIds[product], (bool paid) => OnPurchaseResult(product, paid));
    }

    private void OnPurchaseResult(Products product, bool paid)
    {
        loadingObject.SetActive(false);

        if (paid)
        {
            if (product == Products.VipAccount)
            {
                VIP.SetAccountAsVIP();
            }
            OnPurchased();
        }
    }
}
