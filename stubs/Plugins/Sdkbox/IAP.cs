// Stand-in for Sdkbox.IAP (SDKBox IAP plug-in component): a store that reports itself initialised, lists
// the products it was given, and answers every purchase unpaid (onFailure) on a later frame. Its callback
// fields stand for the plug-in's Inspector-wired callbacks (the host wires them, e.g. to SDK.SDKBoxHandler).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sdkbox
{
    public class IAP : MonoBehaviour
    {
        /// <summary>The catalogue the store lists (the host fills it with the products the game sells).</summary>
        public List<Product> products = new List<Product>();

        public Action<bool> onInitialized;
        public Action<Product[]> onProductRequestSuccess;
        public Action<string> onProductRequestFailure;
        public Action<Product> onSuccess;
        public Action<Product, string> onFailure;

        static IAP current;
        static bool nextPurchasePaid;
        readonly List<string> pendingPurchases = new List<string>();
        bool initAnswered;

        /// <summary>Stand-in only: a test's own call to let the next purchase be paid (onSuccess once).</summary>
        public static void SetNextPurchasePaidForTest(bool paid)
        {
            nextPurchasePaid = paid;
        }

        /// <summary>Asks the store to buy the product with this name; the answer comes on a later frame.</summary>
        public static void sdkbox_iap_purchase(string name)
        {
            if (current == null)
            {
                Debug.LogError("Sdkbox.IAP: no IAP component in the scene, purchase of " + name + " goes unanswered");
                return;
            }
            current.pendingPurchases.Add(name);
        }

        void Awake()
        {
            current = this;
        }

        void OnDestroy()
        {
            if (current == this) current = null;
        }

        void Update()
        {
            if (!initAnswered)
            {
                // Store answers come one frame after start, as a store connection would.
                initAnswered = true;
                if (onInitialized != null) onInitialized(true);
                if (products.Count > 0)
                {
                    if (onProductRequestSuccess != null) onProductRequestSuccess(products.ConvertAll(p => p.Copy()).ToArray());
                }
                else if (onProductRequestFailure != null) onProductRequestFailure("no products in the store");
                return;
            }
            if (pendingPurchases.Count == 0) return;
            string[] names = pendingPurchases.ToArray();
            pendingPurchases.Clear();
            foreach (string name in names) Answer(name);
        }

        void Answer(string name)
        {
            Product product = products.Find(p => p.name == name);
            if (product == null)
            {
                if (onFailure != null) onFailure(new Product(name, null, null), "product " + name + " is not in the store");
                return;
            }
            if (nextPurchasePaid)
            {
                nextPurchasePaid = false;
                if (onSuccess != null) onSuccess(product.Copy());
                return;
            }
            if (onFailure != null) onFailure(product.Copy(), "payment not completed");
        }
    }
}
