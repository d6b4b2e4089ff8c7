namespace JSON.GTA.API.Contract.Entity.SkuPairing
{
    /// <summary>A store SKU to look up among the pairings of one overseas warehouse (the carrier's number).</summary>
    public class SkuModelRequest
    {
        public string OverseasWarehouseCode { get; set; }

        public string ProductSku { get; set; }
    }

    /// <summary>A store SKU paired with the SKU the overseas warehouse stocks it under.</summary>
    public class SkuPairingModel
    {
        public string OverseasWarehouseCode { get; set; }

        public string ProductSku { get; set; }

        public string WareHouseSku { get; set; }
    }
}
