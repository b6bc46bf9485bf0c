// Stand-in for Unity IAP's store: UnityPurchasing.Initialize hands the listener a store controller,
// IStoreController.InitiatePurchase asks for a product, and the store answers the listener with
// ProcessPurchase (paid) or OnPurchaseFailed. There is no store and no payment: every purchase fails
// as not paid, unless a test's own call set PaysForTest.
using System;

namespace UnityEngine.Purchasing
{
    public enum PurchaseProcessingResult { Complete, Pending }

    public enum PurchaseFailureReason { PaymentDeclined }

    public class ProductDefinition
    {
        public string id { get; internal set; }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public static class UnityPurchasing
    {
        /// <summary>For tests only: while true the store takes every purchase as paid.</summary>
        public static bool PaysForTest;

        public static void Initialize(IStoreListener p_listener)
        {
            p_listener.OnInitialized(new StoreController(p_listener));
        }

        private class StoreController : IStoreController
        {
            private readonly IStoreListener m_listener;

            public StoreController(IStoreListener p_listener) { m_listener = p_listener; }

            public void InitiatePurchase(string p_productId)
            {
                Product product = new Product { definition = new ProductDefinition { id = p_productId } };
                if (!PaysForTest)
                {
                    m_listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                product.receipt = "{\"Store\":\"none\",\"TransactionID\":\"" + Guid.NewGuid().ToString("N") + "\",\"Payload\":\"\"}";
                m_listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            }
        }
    }
}
