/*
 * Photo-bank operations: temporary and grouped uploads, each in a plain and an SDK variant, plus
 * deletion, paged and per-group listing, lookup by paths, bank info, and relaying a main image
 * from a source URL. Every method returns an AriseResponse, so callers check IsError before
 * reading Body.
 */
using MS.Arise.SDK.Api;
using MS.Arise.SDK.Dtos.Request;
using MS.Arise.SDK.Dtos.Response;

namespace MS.Arise.SDK.Interface
{
    /// <summary>
    /// GetPhotoBankInfo is the only method here that takes no request object.
    /// </summary>
    public interface IAriseImage
    {
        /// <summary>
        /// 上传图片
        /// </summary>
        AriseResponse<AriseUploadTempImageResult> UploadTempImage(AriseUploadTempImageRequest request);

        /// <summary>
        /// 上传图片
        /// </summary>
        AriseResponse<AriseUploadTempImageForSdkResult> UploadTempImageForSdk(AriseUploadTempImageForSdkRequest request);

        /// <summary>
        /// 上传图片
        /// </summary>
        AriseResponse<AriseUploadImageResult> UploadImage(AriseUploadImageRequest request);

        /// <summary>
        /// 上传图片
        /// </summary>
        AriseResponse<AriseUploadImageForSdkResult> UploadImageForSdk(AriseUploadImageForSdkRequest request);

        /// <summary>
        /// 删除图片图库中的图片
        /// </summary>
        AriseResponse<AriseDelUnusePhotoResult> DelUnusePhoto(AriseDelUnusePhotoRequest request);
        /// <summary>
        /// 查询分页
        /// </summary>
        AriseResponse<AriseListImagePagInationResult> ListImagePagInation(AriseListImagePagInationRequest request);
        /// <summary>
        /// 查询分组
        /// </summary>
        AriseResponse<AriseListGroupResult> ListGroup(AriseListGroupRequest request);
        /// <summary>
        /// Looks images up by their paths; the request can carry several paths in one call.
        /// </summary>
        AriseResponse<AriseQueryPhotoBankImageByPathsResult> QueryPhotoBankImageByPaths(AriseQueryPhotoBankImageByPathsRequest request);
        /// <summary>
        /// 查询图片银行信息
        /// </summary>
        AriseResponse<AriseGetPhotoBankInfoResult> GetPhotoBankInfo();
        /// <summary>
        /// 商品中转主图服务
        /// </summary>
        AriseResponse<AriseWbimageGetResult> WbimageGet(AriseWbimageGetRequest request);
    }
}
