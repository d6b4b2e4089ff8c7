using MS.Miravia.SDK.Api;
using MS.Miravia.SDK.Dtos.Request.GlobalMediacenter;
using MS.Miravia.SDK.Dtos.Response.GlobalMediacenter;

namespace MS.Miravia.SDK.Interface
{
    /// <summary>
    /// Miravia 图片管理中心API
    /// </summary>
    public interface IMiraviaGlobalMediacenter
    {
        /// <summary>
        /// 图片分页查询
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<ImageListpageResponse> ImageListpage(ImageListpageRequest request);

        /// <summary>
        /// 根据图片名称查询图片
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<ImageListbypathResponse> ImageListbypath(ImageListbypathRequest request);

        /// <summary>
        /// 上传图片文件
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<ImageUploadResponse> ImageUpload(ImageUploadRequest request);

        /// <summary>
        /// 将图片文件从淘宝平台传输至AE国际平台
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<ImageChannelTransferResponse> ImageChannelTransfer(ImageChannelTransferRequest request);
        
        /// <summary>
        /// 删除本地的原始图片文件
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<ImageDeleteResponse> ImageDelete(ImageDeleteRequest request);

        /// <summary>
        /// 查询图库基本信息
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<GetBaseinfoResponse> GetBaseinfo(GetBaseinfoRequest request);

        /// <summary>
        /// 查询图库文件夹
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<QueryFolderResponse> QueryFolder(QueryFolderRequest request);
    }
}
