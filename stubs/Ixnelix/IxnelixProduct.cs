// Stands in for the Ixnelix SDK's store product.
namespace Ixnelix
{
    public class IxnelixProduct
    {
        public string ProductId
        {
            get; private set;
        }

        public string FormattedPrice
        {
            get; private set;
        }

        public IxnelixProduct(string productId, string formattedPrice)
        {
            ProductId = productId;
            FormattedPrice = formattedPrice;
        }
    }
}
