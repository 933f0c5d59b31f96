namespace TalmeTro.Purchase {
    /// <summary>
    /// A product's price as the player sees it, and the currency it is in.
    /// </summary>
    public class ZPurchaseProductInfo {
        public readonly string price;
        public readonly string currencySymbol;

        public ZPurchaseProductInfo(string price, string currencySymbol) {
            this.price = price;
            this.currencySymbol = currencySymbol;
        }
    }
}
