/*
 * Holds a brand list read from the "brand_list" JSON field; Newtonsoft.Json leaves it null when
 * that field is absent.
 */
namespace Ms.TikTok.Sdk.Standard.Model.Response.Product
{
    using Newtonsoft.Json;
    
    public class GetBrandsRes
    {
        #region public - properties
        /// <summary>
        /// List of brand info.
        /// </summary>
        [JsonProperty("brand_list")]
        public BrandList[] BrandList { get; set; }
        #endregion
    }
}
