/*
 * Builds one ProductData per entry of the event's "bnk" array, giving bank products whose display
 * prices are formatted as they are built.
 */
using System.Collections.Generic;
using Server;

namespace Data
{
    public class BankProductEventData
    {
        public readonly List<ProductData> Products;

        public BankProductEventData(SocketEventData data)
        {
            Products = new List<ProductData>();
            SimpleJson.JSONArray array = data.GetArray("bnk");
            foreach (SimpleJson.JSONNode element in array)
            {
                Products.Add(new ProductData(element));
            }
        }
    }
}
