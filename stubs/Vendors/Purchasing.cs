// Stand-in for Unity IAP (billing, not rebuilt): the store answers half a second later (its purchase dialog), unpaid unless a test approved the next purchase.
using System;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason
    {
        PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid,
        UserCancelledPayment, PaymentDeclined, DuplicateTransaction, Unknown
    }

    public class ProductDefinition
    {
        public string storeSpecificId;
    }

    public class ProductMetadata
    {
        public decimal localizedPrice;
        public string isoCurrencyCode;
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
        public string transactionID;
    }

    [RequireComponent(typeof(Button))]
    public class IAPButton : MonoBehaviour
    {
        [Serializable]
        public class OnPurchaseCompletedEvent : UnityEvent<Product>
        {
        }

        [Serializable]
        public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason>
        {
        }

        static bool approveNext;

        public string productId;
        public Text priceText;
        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
        public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();

        // Stand-in only, for tests: the next purchase (that one only) is paid. Nothing else makes a purchase paid.
        public static void StandInApproveNextPurchase()
        {
            approveNext = true;
        }

        void OnEnable()
        {
            GetComponent<Button>().onClick.AddListener(Purchase);
        }

        void OnDisable()
        {
            GetComponent<Button>().onClick.RemoveListener(Purchase);
        }

        void UpdateText()
        {
            // Only logs; Unity IAP's IAPButton writes the product's localized price into
            // priceText, which this stub leaves as it is.
            Debug.Log("IAP: no price known for " + productId);
        }

        void Purchase()
        {
            bool paid = approveNext;
            approveNext = false;
            Debug.Log("IAP: purchase " + productId);
            StartCoroutine(Answer(productId, paid));
        }

        IEnumerator Answer(string id, bool paid)
        {
            yield return new WaitForSeconds(0.5f);
            var product = new Product
            {
                definition = new ProductDefinition { storeSpecificId = id },
                metadata = new ProductMetadata()
            };
            if (paid)
            {
                product.transactionID = Guid.NewGuid().ToString();
                // The same price and currency for every product here, where a real store reports
                // each product's own.
                product.metadata.localizedPrice = 0.99m;
                product.metadata.isoCurrencyCode = "USD";
                Debug.Log("IAP: purchase " + id + " paid, transaction " + product.transactionID);
                onPurchaseComplete.Invoke(product);
            }
            else
            {
                // Every unpaid purchase fails as PaymentDeclined here, whereas a real store
                // reports the actual reason, such as UserCancelledPayment.
                Debug.Log("IAP: purchase " + id + " failed: " + PurchaseFailureReason.PaymentDeclined);
                onPurchaseFailed.Invoke(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
