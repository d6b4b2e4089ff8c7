using JSON.GTA.API.Contract.Client;

namespace JSON.GTA
{
    public static partial class ApiClient
    {
        public static SkuPairingClient GetSkuPairingClient() { return new SkuPairingClient(); }
    }
}

namespace JSON.GTA.API.Contract.Client
{
    using JSON.GTA.API.Contract.Entity.SkuPairing;

    /// <summary>
    /// The account's SKU pairings on the account server: which warehouse SKU an overseas warehouse keeps a store SKU under.
    /// </summary>
    public class SkuPairingClient
    {
        /// <summary>The pairing of the request's store SKU at its warehouse, or null when there is none.</summary>
        public SkuPairingModel GetListBySku(SkuModelRequest request)
        {
            return ApiClient.Post<SkuPairingModel>("SkuPairing", "GetListBySku", new
            {
                MemberId = AppContext.AccountId,
                request.OverseasWarehouseCode,
                request.ProductSku
            });
        }
    }
}
