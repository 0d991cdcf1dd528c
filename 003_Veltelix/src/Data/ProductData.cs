/*
 * Builds a bank product from JSON and formats its display price during construction.
 */
using Braredex.Vikings.Server.API.Dictionary;

namespace Data
{
    public class ProductData
    {
        public ProductData(SimpleJson.JSONNode data)
        {
            ProductId = data["pid"];
            ProductKey = data["pkk"];
            ProductPriceUsd = data["p"];

            // Currency and numeric price are set to USD and the "p" value before
            // GetPriceWithCurrency runs, because that call receives this object. The user price,
            // country and currency symbol fields stay settable for later.
            ProductUserCurrency = "USD";
            ProductUserPriceValue = data["p"].AsDouble;
            ProductPrice = DataHelper.GetPriceWithCurrency(this, -1);
        }

        public string ProductId { get; private set; }
        public string ProductPrice { get; set; }
        public string ProductPriceUsd { get; private set; }
        public string ProductKey { get; private set; }
        public string ProductUserPrice { get; set; }
        public string ProductUserCurrency { get; set; }
        public double ProductUserPriceValue { get; set; }
        public string CountryCode { get; set; }
        public string CurrencySymbol { get; set; }
    }
}
