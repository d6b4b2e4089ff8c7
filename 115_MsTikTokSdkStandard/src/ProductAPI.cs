/*
 * Covers product create, edit, search, detail, stock, price and status changes, each as one call
 * into TikTokBase. Calls that change products pass true for logSuccess, so successful replies are
 * logged as well, while search and detail do not. The four status calls share one guard that
 * rejects a null or empty id list before any request is made. Each then sends the ids in a body
 * keyed product_ids.
 */
using System;
using Ms.TikTok.Sdk.Standard.Common;
using Ms.TikTok.Sdk.Standard.Model.Request.Product;
using Ms.TikTok.Sdk.Standard.Model.Response;
using Ms.TikTok.Sdk.Standard.Model.Response.Product;

namespace Ms.TikTok.Sdk.Standard
{
    /// <summary>
    /// 商品相关API
    /// </summary>
    public class ProductAPI : TikTokBase
    {

        public ProductAPI(string shopId, string accessToken) : base(shopId, accessToken)
        {

        }

        /// <summary>
        /// 3.2.1 创建商品
        /// </summary>
        public BaseResponseModel<CreateProductResponse> CreateProduct(CreateProductRequest request)
        {
            // Create and edit use the same path: POST here creates, and PUT in EditProduct edits.
            return HttpPost<CreateProductRequest, CreateProductResponse>("/api/products", request, true);
        }

        /// <summary>
        /// 3.2.2 编辑商品
        /// </summary>
        public BaseResponseModel<EditProductResponse> EditProduct(EditProductRequest request)
        {
            return HttpPut<EditProductRequest, EditProductResponse>("/api/products", request, true);
        }

        /// <summary>
        /// 3.2.3 搜索商品列表
        /// </summary>
        public BaseResponseModel<GetProductListResponse> GetProductList(GetProductListRequest request)
        {
            return HttpPost<GetProductListRequest, GetProductListResponse>("/api/products/search", request);
        }

        /// <summary>
        /// 3.2.4 获取商品详情
        /// </summary>
        public BaseResponseModel<GetProductDetailResponse> GetProductDetail(GetProductDetailRequest request)
        {
            // Details are fetched by GET, so the request model's properties become query
            // parameters instead of a body.
            return HttpGet<GetProductDetailRequest, GetProductDetailResponse>("/api/products/details", request);
        }

        /// <summary>
        /// 3.2.5 更新库存
        /// </summary>
        public BaseResponseModel<UpdateStockResponse> UpdateStock(UpdateStockRequest request)
        {
            return HttpPut<UpdateStockRequest, UpdateStockResponse>("/api/products/stocks", request, true);
        }

        /// <summary>
        /// 3.2.6 更新价格
        /// </summary>
        public BaseResponseModel<UpdatePriceResponse> UpdatePrice(UpdatePriceRequest request)
        {
            return HttpPut<UpdatePriceRequest, UpdatePriceResponse>("/api/products/prices", request, true);
        }

        /// <summary>
        /// 3.2.7 删除商品
        /// </summary>
        public BaseResponseModel<FailedProductIdsResponse> DeleteProduct(string[] productIds)
        {
            // An empty array is refused as well as null, and both cases throw
            // ArgumentNullException, which a catch on ArgumentException also receives.
            if (productIds == null || productIds.Length < 1)
            {
                throw new ArgumentNullException("productIds", "集合必须有元素");
            }

            // The DELETE carries the ids in a body built from the anonymous object, whose property
            // name product_ids becomes the key. It goes through the same payload path as POST and
            // PUT.
            return HttpDelete<object, FailedProductIdsResponse>("/api/products", new { product_ids = productIds }, true);
        }
        /// <summary>
        /// 3.2.8 恢复禁用商品
        /// </summary>
        public BaseResponseModel<FailedProductIdsResponse> RecoverDeleteProduct(string[] productIds)
        {
            if (productIds == null || productIds.Length < 1)
            {
                throw new ArgumentNullException("productIds", "集合必须有元素");
            }

            // Same guard and body as DeleteProduct, but sent as a POST.
            return HttpPost<object, FailedProductIdsResponse>("/api/products/recover", new { product_ids = productIds }, true);
        }

        /// <summary>
        /// 3.2.9 激活商品
        /// </summary>
        public BaseResponseModel<FailedProductIdsResponse> ActivateProduct(string[] productIds)
        {
            if (productIds == null || productIds.Length < 1)
            {
                throw new ArgumentNullException("productIds", "集合必须有元素");
            }

            return HttpPost<object, FailedProductIdsResponse>("/api/products/activate", new { product_ids = productIds }, true);
        }

        /// <summary>
        /// 3.2.10 停用商品
        /// </summary>
        public BaseResponseModel<FailedProductIdsResponse> DeactivateProduct(string[] productIds)
        {
            if (productIds == null || productIds.Length < 1)
            {
                throw new ArgumentNullException("productIds", "集合必须有元素");
            }

            // Deactivation posts to inactivated_products; its body has the same shape as the other
            // status calls.
            return HttpPost<object, FailedProductIdsResponse>("/api/products/inactivated_products", new { product_ids = productIds }, true);
        }
    }
}
