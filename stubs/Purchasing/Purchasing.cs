// Stand-in for Unity IAP's UnityEngine.Purchasing types the scripts use: Product (its receipt) and
// MiniJson (JsonDecode). There is no store: no Product is ever bought here, so a product has no
// receipt (see Store.cs).
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class Product
    {
        /// <summary>The store's receipt JSON; null when the product was not bought.</summary>
        public string receipt { get; internal set; }

        /// <summary>The product's store definition (its id).</summary>
        public ProductDefinition definition { get; internal set; }

        internal Product() { }
    }

    public static class MiniJson
    {
        /// <summary>Dictionary&lt;string, object&gt;, List&lt;object&gt;, long, double, bool, string or null
        /// (null when the text is null or not JSON); the same reader as the MiniJSON stand-in.</summary>
        public static object JsonDecode(string p_json) { return global::MiniJSON.JsonCodec.Decode(p_json); }
    }
}
