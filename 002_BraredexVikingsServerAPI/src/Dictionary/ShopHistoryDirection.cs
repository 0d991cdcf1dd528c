using System;

namespace Braredex.Vikings.Server.API.Dictionary {
    [Serializable]
    public enum ShopHistoryDirection {
		/// <summary>
		/// Undefined
		/// </summary>
        Undefined = 0,
		/// <summary>
		/// Приобретено из каталога
		/// </summary>
        FromCatalog = 1,
		/// <summary>
		/// Куплено из лавки
		/// </summary>
        FromShop = 2
	}
}
