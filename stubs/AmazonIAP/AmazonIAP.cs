// Stand-in for the Amazon in-app purchase plug-in (AmazonIAP). Nothing is ever paid: a purchase
// answers on the next frame through purchaseFailedEvent. Only test code raises purchaseSucceededEvent.
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public static class AmazonIAP
{
    public static Action<string> purchaseSucceededEvent;
    public static Action<string> purchaseFailedEvent;

    // The plug-in ships its AmazonIAPManager prefab in its Resources folder.
    [ModuleInitializer]
    internal static void Ship() => Resources.Ship("AmazonIAPManager");

    public static void initiateItemDataRequest(string[] skus) => Debug.Log("AmazonIAP: item data asked for " + string.Join(", ", skus));

    public static void initiatePurchaseRequest(string sku)
    {
        Debug.Log("AmazonIAP: purchase of " + sku);
        Player.Later(() => purchaseFailedEvent?.Invoke("Amazon: " + sku + " was not paid"));
    }
}
