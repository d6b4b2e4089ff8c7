using MS.Miravia.SDK.Api;
using MS.Miravia.SDK.Dtos.Request;
using MS.Miravia.SDK.Dtos.Response;

namespace MS.Miravia.SDK.Interface
{
    /// <summary>
    /// Miravia 图片API
    /// </summary>
    public interface IMiraviaImage
    {
        /// <summary>
        /// 上传图片Url获取图片文件ID
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<MiraviaUploadTempImageResult> UploadTempImage(MiraviaUploadTempImageRequest request);

        /// <summary>
        /// 上传图片Url获取图片文件ID（Sdk）
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<MiraviaUploadTempImageForSdkResult> UploadTempImageForSdk(MiraviaUploadTempImageForSdkRequest request);

        /// <summary>
        /// 上传图片Url获取图片文件ID。直接上传图片内容，目前不支持文件流上传，只支持图片文件内容字节数组
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<MiraviaUploadImageResult> UploadImage(MiraviaUploadImageRequest request);


        /// <summary>
        /// 上传图片Url获取图片文件ID。直接上传图片内容，目前不支持文件流上传，只支持图片文件内容字节数组（Sdk）
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<MiraviaUploadImageForSdkResult> UploadImageForSdk(MiraviaUploadImageForSdkRequest request);

        /// <summary>
        /// 已经托管至Aliexpress图片的删除接口。此接口的作用：只有删除了云端已经托管到文件银行的图片之后，图片的路径才能重用，才能上传新图片。
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<MiraviaDelUnusePhotoResult> DelUnusePhoto(MiraviaDelUnusePhotoRequest request);

        /// <summary>
        /// 图片分页查询
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<MiraviaListImagePagInationResult> ListImagePagInation(MiraviaListImagePagInationRequest request);

        /// <summary>
        /// 图片分组查询
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<MiraviaListGroupResult> ListGroup(MiraviaListGroupRequest request);

        /// <summary>
        /// 文件银行图片查询（通过Url）
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<MiraviaQueryPhotoBankImageByPathsResult> QueryPhotoBankImageByPaths(MiraviaQueryPhotoBankImageByPathsRequest request);

        /// <summary>
        /// 查询卖家图片基本信息
        /// </summary>
        /// <returns></returns>
        MiraviaResponse<MiraviaGetPhotoBankInfoResult> GetPhotoBankInfo();

        /// <summary>
        /// WB 地址编码
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<MiraviaWbimageGetResult> WbimageGet(MiraviaWbimageGetRequest request);

    }
}
