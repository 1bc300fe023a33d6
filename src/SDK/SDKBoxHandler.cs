/*
 * Receives Sdkbox in-app purchase callbacks on a Unity object and keeps the product list and
 * pending callbacks. SetInited stores a callback that runs each time a product request succeeds,
 * and IsInited turns true once at least one product has arrived. Buy stores one result callback
 * and starts the purchase; OnBuySuccess and OnBuyFailed report through it. A new Buy replaces the
 * stored callback, and OnCancel does not call it. Prices are looked up by product name in the
 * received list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SDK
{
    public class SDKBoxHandler : MonoBehaviour
    {
        public static SDKBoxHandler Ins;

        List<Sdkbox.Product> listRequestProducts = new List<Sdkbox.Product>();
        Action<bool, string> buyCB;
        Action onFinishInit;
        void Awake()
        {
            // Every Awake overwrites Ins, so the last instance to wake wins.
            Ins = GetComponent<SDKBoxHandler>();
        }

        /**
	 * Called with initialized result
	 */
        public void OnInitSuccess(bool success)
        {
            MDebug.Ins.Log($"init sdk box success");
        }

        /**
         * Called with requested products
         */
        public void OnRequestProductSuccess(Sdkbox.Product[] product)
        {
            MDebug.Ins.Log($"OnRequestProductSuccess ");
            // Clearing before AddRange makes each successful request replace the list rather than
            // append to it.
            listRequestProducts.Clear();
            listRequestProducts.AddRange(product);
            if (onFinishInit != null)
            {
                // onFinishInit is kept after running, so it runs again on every later successful
                // product request.
                onFinishInit();
            }
        }

        /**
         * Called for request product failed
         */
        public void OnRequestProductFailed(string error)
        {
            MDebug.Ins.Log($"OnRequestProductFailed ");
        }

        /**
	 * Called after the purchase action completed successfully
	 */
        public void OnBuySuccess(Sdkbox.Product product) {
            MDebug.Ins.Log($"OnBuySuccess ");
            // buyCB comes from the most recent Buy; a purchase result before any Buy call finds it
            // unset.
            buyCB(true, string.Empty);
        }

		/**
		 * Called when error occurred in the time of purchase
		 */
		public void OnBuyFailed(Sdkbox.Product product, string errorMsg)
        {
			MDebug.Ins.Log($"OnBuyFailed {errorMsg}");
            buyCB(false, errorMsg);
        }


		/**
		 * Triggered after the purchase is cancelled
		 */
		public void OnCancel(Sdkbox.Product product) {
            // A cancelled purchase only logs, so the onFinish given to Buy is not called.
            MDebug.Ins.Log($"OnCancel ");
        }

        public bool IsInited()
        {
            return listRequestProducts != null && listRequestProducts.Count > 0;
		}
        public void SetInited(Action onFinish)
        {
            onFinishInit = onFinish;
        }

        public void Buy(string packageID, Action<bool, string> onFinish)
        {
            buyCB = onFinish;
            Sdkbox.IAP.sdkbox_iap_purchase(packageID);
        }

        public string GetLocalizePrice(string globalName)
        {
            Sdkbox.Product iapProduct = FindProduct(globalName);
            // For example, currencyCode "USD" and price "0.99" give "USD 0.99".
            return iapProduct.currencyCode + " " + iapProduct.price;
        }

        Sdkbox.Product FindProduct(string globalName)
        {
            // Returns the first product whose name matches globalName exactly.
            return listRequestProducts.Find(item => item.name == globalName);
        }
    }
}
