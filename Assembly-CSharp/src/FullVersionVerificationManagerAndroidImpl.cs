/*
 * Wraps an in-app purchase plugin for the full-version product. _Initialize sets up the plugin
 * with the app id and fetches product data, storing it before calling the optional completion
 * handler. _PurchaseItem buys a non-consumable item, writes the success flag to the controller's
 * FullVersion, then refreshes product data the same way. FullVersionPurchased returns false in
 * every case.
 */
using System;
using System.Collections.Generic;
using MeldeTroLib;

public class FullVersionVerificationManagerAndroidImpl : IFullVersionVerificationManager
{
    private List<IAPProduct> m_ProductList = new List<IAPProduct>();

    public bool FullVersionPurchased()
    {
        return false;
    }
    
    public void _Initialize(Action completionHandler)
    {
        IAP.init(MonConfig.AppId);
        IAP.requestProductData(null, new string[] { MonConfig.FullVersionIAPId }, productList =>
        {
            m_ProductList = productList;
            if (completionHandler != null)
            {
                completionHandler();
            }
        });
    }

    public void _PurchaseItem(string itemName, Action completionHandler)
    {
        UnityEngine.Debug.Log("[FullVersionVerficationManager] - Purchasing MON Full Version");
        IAP.purchaseNonconsumableProduct (itemName, (success, message) =>
        {
            // Set as soon as the purchase result arrives, before the product list is refreshed.
            MONController.Instance.FullVersion = success;
            IAP.requestProductData(null, new string[] { MonConfig.FullVersionIAPId }, productList =>
            {
                m_ProductList = productList;
                if (completionHandler != null)
                {
                    completionHandler();
                }
            });
        });
    }
}
