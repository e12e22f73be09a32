// Stand-in for Prime31's IAP combo plug-in (store billing): lists the products asked for; purchases answer unpaid.
using System;
using System.Collections.Generic;

public class IAPProduct
{
    public string productId;
}

public static class IAP
{
    // Not Prime31's: only a test's own call may set this, to make the store answer paid. Nothing else sets it.
    public static bool PurchasesSucceed;

    public static void init(string androidPublicKey)
    {
    }

    public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler)
    {
        List<IAPProduct> products = new List<IAPProduct>();
        foreach (string id in androidSkus ?? iosProductIdentifiers ?? new string[0])
        {
            products.Add(new IAPProduct { productId = id });
        }
        completionHandler?.Invoke(products);
    }

    public static void purchaseNonconsumableProduct(string productId, Action<bool, string> completionHandler)
    {
        completionHandler?.Invoke(PurchasesSucceed, PurchasesSucceed ? string.Empty : "Purchase of " + productId + " failed: not paid");
    }
}
