// Stands in for Prime31's GoogleSkuInfo (store details of one product; billing here reports none).
namespace Prime31
{
    public class GoogleSkuInfo
    {
        public string productId { get; internal set; }

        public string price { get; internal set; }

        public string priceCurrencyCode { get; internal set; }
    }
}
