// Stands in for Prime31's GoogleIABManager: the billing events, raised on a later frame as the device service would.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    /// <summary>
    /// Results come from queued answers run in a hidden component's Update, or after a
    /// WaitForSeconds delay, instead of from Google Play billing through Prime31's native plugin.
    /// </summary>
    public class GoogleIABManager : MonoBehaviour
    {
        public static event Action billingSupportedEvent;

        /// <summary>
        /// billingNotSupportedEvent, queryInventoryFailedEvent and
        /// purchaseCompleteAwaitingVerificationEvent have no raise method in this class, so they
        /// never fire, unlike in Prime31's manager.
        /// </summary>
        public static event Action<string> billingNotSupportedEvent;

        public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;

        public static event Action<string> queryInventoryFailedEvent;

        public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;

        public static event Action<GooglePurchase> purchaseSucceededEvent;

        public static event Action<string, int> purchaseFailedEvent;

        public static event Action<GooglePurchase> consumePurchaseSucceededEvent;

        public static event Action<string> consumePurchaseFailedEvent;

        private static readonly Queue<Action> Pending = new Queue<Action>();

        private static GoogleIABManager _instance;

        internal static void Answer(Action answer)
        {
            Instance();
            Pending.Enqueue(answer);
        }

        /// <summary>
        /// Answers once <paramref name="seconds"/> of game time have passed.
        /// </summary>
        internal static void Answer(Action answer, float seconds)
        {
            Instance().StartCoroutine(AnswerAfter(answer, seconds));
        }

        private static GoogleIABManager Instance()
        {
            if (_instance == null)
            {
                var go = new GameObject("GoogleIABManager");
                go.hideFlags = HideFlags.HideAndDontSave;
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<GoogleIABManager>();
            }
            return _instance;
        }

        private static IEnumerator AnswerAfter(Action answer, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            answer();
        }

        private void Update()
        {
            var count = Pending.Count;
            for (var i = 0; i < count; i++)
            {
                Pending.Dequeue()();
            }
        }

        internal static void RaiseBillingSupported()
        {
            if (billingSupportedEvent != null)
            {
                billingSupportedEvent();
            }
        }

        internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
        {
            if (queryInventorySucceededEvent != null)
            {
                queryInventorySucceededEvent(purchases, skus);
            }
        }

        internal static void RaisePurchaseSucceeded(GooglePurchase purchase)
        {
            if (purchaseSucceededEvent != null)
            {
                purchaseSucceededEvent(purchase);
            }
        }

        internal static void RaisePurchaseFailed(string error, int response)
        {
            if (purchaseFailedEvent != null)
            {
                purchaseFailedEvent(error, response);
            }
        }

        internal static void RaiseConsumePurchaseSucceeded(GooglePurchase purchase)
        {
            if (consumePurchaseSucceededEvent != null)
            {
                consumePurchaseSucceededEvent(purchase);
            }
        }

        internal static void RaiseConsumePurchaseFailed(string error)
        {
            if (consumePurchaseFailedEvent != null)
            {
                consumePurchaseFailedEvent(error);
            }
        }
    }
}
