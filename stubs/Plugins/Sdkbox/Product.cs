// Stand-in for Sdkbox.Product (SDKBox IAP plug-in): one store product as the store reports it.
namespace Sdkbox
{
    public class Product
    {
        /// <summary>The product's name in the game's catalogue (what a purchase asks for).</summary>
        public string name;
        /// <summary>Price text as the store shows it, e.g. "0.99".</summary>
        public string price;
        /// <summary>Currency of the price, e.g. "USD".</summary>
        public string currencyCode;

        public Product() { }

        public Product(string name, string price, string currencyCode)
        {
            this.name = name;
            this.price = price;
            this.currencyCode = currencyCode;
        }

        internal Product Copy() { return new Product(name, price, currencyCode); }
    }
}
