// Stand-in for Unity Analytics (UnityEngine.Analytics): a service that can't be had here; the events it
// is given go nowhere.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void SetUserId(string userId)
        {
        }

        public static void CustomEvent(string customEventName)
        {
        }

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
        }

        public static void Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
        {
        }
    }
}
