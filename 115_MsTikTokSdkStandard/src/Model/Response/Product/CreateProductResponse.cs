namespace Ms.TikTok.Sdk.Standard.Model.Response.Product
{
    using Newtonsoft.Json;
    
    /// <summary>
    /// Reply after creating a product. Skus carries the IDs given to each SKU, including a
    /// seller_sku made by the server when the request left it out, so read the seller SKUs back
    /// from here, not from the request.
    /// </summary>
    public class CreateProductResponse
    {
        #region public - properties
        /// <summary>
        /// Product ID.
        /// </summary>
        [JsonProperty("product_id")]
        public string ProductId { get; set; }
        
        /// <summary>
        /// Server generated default seller_sku if none has been provided in the request.
        /// </summary>
        [JsonProperty("skus")]
        public CreateProductSku[] Skus { get; set; }
        #endregion
    }

    /// <summary>
    /// SKU created with the product. SalesAttributes uses the SalesAttribute type from the shared
    /// model; attribute values are case sensitive when matched.
    /// </summary>
    public class CreateProductSku
    {
        #region public - properties
        /// <summary>
        /// Sku ID.
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }
        
        /// <summary>
        /// Seller sku.
        /// </summary>
        [JsonProperty("seller_sku")]
        public string SellerSku { get; set; }
        
        /// <summary>
        /// Seller can specify different sales attributes of SKU within the SKU range specified by category_id. The value of each attribute can not be empty, and is case sensitive.
        /// </summary>
        [JsonProperty("sales_attributes")]
        public SalesAttribute[] SalesAttributes { get; set; }
        #endregion
    }
}

//---- Edit ---

namespace Ms.TikTok.Sdk.Standard.Model.Response.Product
{
    /// <summary>
    /// The edit reply has the same shape as the create reply, so it adds no members.
    /// </summary>
    public class EditProductResponse : CreateProductResponse
    {
        
    }
}
