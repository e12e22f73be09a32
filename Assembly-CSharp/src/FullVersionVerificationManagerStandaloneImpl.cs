/*
 * Implements the full-version purchase over the IAP plug-in. _Initialize starts the plug-in with
 * MonConfig.AppId, requests the full-version product and calls back once the product list arrives.
 * _PurchaseItem buys a non-consumable item and stores the outcome in MONController.FullVersion,
 * which FullVersionPurchased reads back.
 */
using System;

/// <summary>
/// The full version bought through the billing plug-in, as the Android one does.
/// </summary>
public class FullVersionVerificationManagerStandaloneImpl : IFullVersionVerificationManager
{
    public bool FullVersionPurchased()
    {
        return MONController.Instance.FullVersion;
    }

    public void _Initialize(Action completionHandler)
    {
        IAP.init(MonConfig.AppId);
        IAP.requestProductData(null, new string[] { MonConfig.FullVersionIAPId }, productList =>
        {
            if (completionHandler != null)
            {
                completionHandler();
            }
        });
    }

    public void _PurchaseItem(string itemName, Action completionHandler)
    {
        UnityEngine.Debug.Log("[FullVersionVerficationManager] - Purchasing MON Full Version");
        IAP.purchaseNonconsumableProduct(itemName, (success, message) =>
        {
            // A failed purchase writes false, even over an earlier true.
            MONController.Instance.FullVersion = success;
            if (completionHandler != null)
            {
                completionHandler();
            }
        });
    }
}
