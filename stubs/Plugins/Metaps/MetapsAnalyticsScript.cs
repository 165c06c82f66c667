// Stand-in for the Metaps Analytics plugin (MetapsAnalyticsScript): no analytics service here;
// each tracked event is written to the log.
using UnityEngine;

public static partial class MetapsAnalyticsScript
{
    public static void TrackEvent(string category, string name)
    {
        Debug.Log("[Metaps] event " + category + ": " + name);
    }

    public static void TrackAction(string name)
    {
        Debug.Log("[Metaps] action " + name);
    }

    public static void TrackAction(string name, string value)
    {
        Debug.Log("[Metaps] action " + name + ": " + value);
    }

    public static void SetUserProfile(string key, string value)
    {
        Debug.Log("[Metaps] profile " + key + " = " + value);
    }

    public static void SetCurrentPage(string page)
    {
        Debug.Log("[Metaps] page " + page);
    }

    public static void TrackSpend(string category, string name, int quantity)
    {
        Debug.Log("[Metaps] spend " + category + ": " + name + " x" + quantity);
    }

    public static void TrackPurchase(string productId, double price, string currency)
    {
        Debug.Log("[Metaps] purchase " + productId + " " + price + " " + currency);
    }
}
