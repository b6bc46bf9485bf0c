// Stand-in for Prime31's Google Play billing purchase (Prime31.GooglePurchase). There is no store: no
// purchase is ever made here, and only a test makes one, for a product id it names.
namespace Prime31
{
    public class GooglePurchase
    {
        public string productId { get; private set; }

        internal GooglePurchase() { }

        /// <summary>For tests only: a purchase record of that product id.</summary>
        public static GooglePurchase ForTest(string p_productId)
        {
            return new GooglePurchase { productId = p_productId };
        }
    }
}
