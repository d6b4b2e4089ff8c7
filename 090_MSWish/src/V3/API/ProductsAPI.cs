using System.Collections.Generic;
using MS.Wish.Common;
using MS.Wish.Common.Converters;
using MS.Wish.V3.Model.Request.Product;
using MS.Wish.V3.Model.Response;
using MS.Wish.V3.Model.Response.Product;
using Newtonsoft.Json;
namespace MS.Wish.V3.API
{
    /// <summary>
    /// Product, variation, brand and color calls. Product ids go into the path unchecked.
    /// </summary>
    public class ProductsAPI : WishBase
    {
        public ProductsAPI(string accessToken) : base(accessToken) { }
        /// <summary>
        /// Fetch info of a product
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public BaseResponse<GetProductRes> GetProduct(string productId)
        {
            return HttpGet<GetProductRes>($"products/{productId}");
        }

        /// <summary>
        /// Create a new product
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public BaseResponse<GetProductRes> CreateProduct(CreateProductReq req)
        {
            // BulkUpdateRequest derives from CreateProductReq and can be passed here too.
            return HttpPostPayload<CreateProductReq, GetProductRes>("products", req, true);
        }

        /// <summary>
        /// Update a product
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="req"></param>
        /// <returns></returns>
        public BaseResponse<GetProductRes> UpdateProduct(string productId, CreateProductReq req)
        {
            // Reuses the create payload; the product is addressed by the path id.
            return HttpPut<CreateProductReq, GetProductRes>($"products/{productId}", req, true);
        }

        /// <summary>
        /// Delete a product
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public BaseResponse<object> DeleteProduct(string productId)
        {
            // The response body is deserialized as an untyped object.
            return HttpDelete<object>($"products/{productId}");
        }

        /// <summary>
        /// Update a product's first mile shippings
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="request"></param>
        /// <returns></returns>
        public BaseResponse<FirstMileShippingRes> UpdateFirstMileProductShipping(string productId, List<UpdateFirstMileProductShippingReq> request)
        {
            // Sends all warehouse entries together, but a single result comes back, unlike the
            // list from GetFirstMileShipping.
            return HttpPut<List<UpdateFirstMileProductShippingReq>, FirstMileShippingRes>($"products/{productId}/first_mile_shipping", request, true);
        }

        /// <summary>
        /// Get a product's first mile shippings
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public BaseResponse<List<FirstMileShippingRes>> GetFirstMileShipping(string productId)
        {
            return HttpGet<List<FirstMileShippingRes>>($"products/{productId}/first_mile_shipping");
        }

        /// <summary>
        /// Get all the brands in the category
        /// </summary>
        /// <returns></returns>
        public BaseResponse<List<GetBrandsReponse>> GetBrands(GetBaseDataRequest req)
        {
            // Pages with GetBaseDataRequest, sorted by BrandSortConstant values.
            return HttpGet<GetBaseDataRequest, List<GetBrandsReponse>>("brands", req);
        }

        /// <summary>
        /// create a product variation for a product
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="request"></param>
        /// <returns></returns>
        public BaseResponse<CreateVariationRes> CreateProductVariation(string productId, CreateVariationReq request)
        {
            return HttpPostPayload<CreateVariationReq, CreateVariationRes>($"products/{productId}/variations", request, true);
        }

        /// <summary>
        /// Get all product color Possibilities
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public BaseResponse<List<GetColorsRes>> GetColors(GetBaseDataRequest request)
        {
            // Shares the brands paging filter.
            return HttpGet<GetBaseDataRequest, List<GetColorsRes>>($"products/variations/colors", request);
        }

        /// <summary>
        /// fetch a list of merchant's products
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public BaseResponse<List<GetProductListRes>> GetProductList(GetProductListReq request)
        {
            // Dates and statuses are sent as query parameters, and null date bounds stay open.
            return HttpGet<GetProductListReq, List<GetProductListRes>>("products", request);
        }
    }
}
