using System;

public class FullVersionVerificationManagerStandaloneImpl : IFullVersionVerificationManager
{
    public bool FullVersionPurchased()
    {
        throw new System.NotImplementedException("Levels and game flow: start screen, locations, dialogs, options, ending, full version, achievements");
    }

    public void _Initialize(Action completionHandler)
    {
        throw new System.NotImplementedException("Levels and game flow: start screen, locations, dialogs, options, ending, full version, achievements");
    }

    public void _PurchaseItem(string itemName, Action completionHandler)
    {
        throw new System.NotImplementedException("Levels and game flow: start screen, locations, dialogs, options, ending, full version, achievements");
    }
}
