/*
 * Carries one seller SKU as a plain string; with no JsonProperty attribute it serializes under its
 * property name.
 */
namespace Ms.Lazada.Sdk.Model.ProductModel {
    public class GetGlobalProductStatusReq {
        /// <summary>
        /// 商家SKU
        /// </summary>
        public string SellerSku {
            get;
            set;
        }
    }
}
