// Store stand-in (in-app billing, for the game's IAPManager): every purchase answers not paid unless a test set it to paid.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Billing
{
    public static class BillingStore
    {
        private static bool answerPaid;
        private static BillingPump pump;

        // The result reaches onResult on a later engine frame, never inside this call.
        public static void Purchase(string productId, Action<bool> onResult)
        {
            bool paid = answerPaid;
            Debug.Log("[Billing] purchase " + productId + (paid ? " paid" : " not paid"));

            if (pump == null)
            {
                pump = new GameObject("BillingStore").AddComponent<BillingPump>();
            }

            pump.Queue(() => onResult(paid));
        }

        public static void SetAnswerPaidForTest(bool paid)
        {
            answerPaid = paid;
        }
    }

    // Delivers queued results: one Update moves them to ready, the next one delivers them.
    internal class BillingPump : MonoBehaviour
    {
        private readonly List<Action> queued = new List<Action>();
        private readonly List<Action> ready = new List<Action>();

        internal void Queue(Action result)
        {
            queued.Add(result);
        }

        private void Update()
        {
            Action[] due = ready.ToArray();
            ready.Clear();
            ready.AddRange(queued);
            queued.Clear();

            foreach (Action result in due)
            {
                result();
            }
        }
    }
}
