// Stand-in for the Google Play billing plug-in (GoogleIAB). Nothing is ever paid: a purchase answers
// on the next frame through purchaseFailedEvent. Only test code raises purchaseSucceededEvent.
using System;
using UnityEngine;

public static class GoogleIAB
{
    public static Action<string> purchaseSucceededEvent;
    public static Action<string> purchaseFailedEvent;

    public static void init(string publicKey) => Debug.Log("GoogleIAB: billing set up");

    public static void queryInventory(string[] skus) => Debug.Log("GoogleIAB: inventory asked for " + string.Join(", ", skus));

    public static void purchaseProduct(string sku)
    {
        Debug.Log("GoogleIAB: purchase of " + sku);
        Player.Later(() => purchaseFailedEvent?.Invoke("Google Play: " + sku + " was not paid"));
    }
}
