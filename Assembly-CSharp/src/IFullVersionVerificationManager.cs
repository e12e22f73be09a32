/*
 * Contract for checking, initializing and buying the full version, with completion callbacks.
 */
using System;

public interface IFullVersionVerificationManager
{
    bool FullVersionPurchased();
    void _Initialize(Action completionHandler);
    void _PurchaseItem(string itemName, Action completionHandler);
}
