// Stand-in for Prime31's Google Play billing purchase (Prime31.GooglePurchase). There is no store: no
// purchase is ever made here.
namespace Prime31
{
    public class GooglePurchase
    {
        public string productId { get; private set; }

        internal GooglePurchase() { }
    }
}
