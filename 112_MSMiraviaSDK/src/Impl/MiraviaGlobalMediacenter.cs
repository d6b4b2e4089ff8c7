/*
 * Wraps seven image-space operations: paged listing, lookup by path, upload, transfer by original
 * link, deletion, base-info retrieval and folder listing. Each method throws ArgumentNullException
 * for a null request before any ApiUtils object is built, so nothing is sent for a missing
 * request. Six methods serialise the whole request with FastJSON into a single requestParams
 * parameter. The upload instead sends the file name, the file bytes as a FileItem and the folder
 * id as separate fields. Listing and lookup calls use Get, while upload, transfer and delete use
 * Post. No method here changes a channel or seller id.
 */
using MS.Miravia.SDK.Api;
using MS.Miravia.SDK.Dtos;
using MS.Miravia.SDK.Dtos.Request.GlobalMediacenter;
using MS.Miravia.SDK.Dtos.Response.GlobalMediacenter;
using MS.Miravia.SDK.Interface;
using FastJSON;
using System;

namespace MS.Miravia.SDK.Impl
{
    public class MiraviaGlobalMediacenter : MiraviaServiceBase, IMiraviaGlobalMediacenter
    {
        public MiraviaGlobalMediacenter(MiraviaAccountInfo accountInfo) : base(accountInfo) { }
        /// <summary>
        /// 分页图片列表
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public MiraviaResponse<ImageListpageResponse> ImageListpage(ImageListpageRequest request)
        {
            // The guard runs first, so a null request fails here rather than during serialisation.
            if (request == null)
            {
                throw new ArgumentNullException("ImageListpageRequest");
            }
            ApiUtils api = new ApiUtils("global.mediacenter.image.listpage", _accountInfo.AccessToken);
            // requestParams holds the entire request as one JSON string, with the DTO's property
            // names as its keys.
            api.AddApiParameter("requestParams", JSON.ToJSON(request));
            return api.Get<ImageListpageResponse>();
        }
        /// <summary>
        /// 根据链接地址查询图片基础信息
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public MiraviaResponse<ImageListbypathResponse> ImageListbypath(ImageListbypathRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException("ImageListbypathRequest");
            }
            ApiUtils api = new ApiUtils("global.mediacenter.image.listbypath", _accountInfo.AccessToken);
            api.AddApiParameter("requestParams", JSON.ToJSON(request));
            // Lookup by path follows the same JSON-in-requestParams form as the paged listing and
            // is also sent with Get.
            return api.Get<ImageListbypathResponse>();
        }
        /// <summary>
        /// 图片上传
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public MiraviaResponse<ImageUploadResponse> ImageUpload(ImageUploadRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException("ImageUploadRequest");
            }
            ApiUtils api = new ApiUtils("global.mediacenter.image.upload", _accountInfo.AccessToken);
            // The same origin_file_name is used twice, as its own parameter and as the name on the
            // file item built from content.
            api.AddApiParameter("origin_file_name", request.origin_file_name);
            api.AddFileParameter("content", new Iop.Api.Util.FileItem(request.origin_file_name, request.content));
            // folder_id is sent as text through ToString; the target folder comes only from this
            // field.
            api.AddApiParameter("folder_id", request.folder_id.ToString());
            return api.Post<ImageUploadResponse>();
        }
        /// <summary>
        /// 根据原图链接迁移图片
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public MiraviaResponse<ImageChannelTransferResponse> ImageChannelTransfer(ImageChannelTransferRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException("ImageChannelTransferRequest");
            }
            ApiUtils api = new ApiUtils("global.mediacenter.image.channel.transfer", _accountInfo.AccessToken);
            api.AddApiParameter("requestParams", JSON.ToJSON(request));
            // Transfer sends the JSON request with Post, because it changes the image space rather
            // than reading it.
            return api.Post<ImageChannelTransferResponse>();
        }
        /// <summary>
        /// 根据资源ID删除图片
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public MiraviaResponse<ImageDeleteResponse> ImageDelete(ImageDeleteRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException("ImageDeleteRequest");
            }
            ApiUtils api = new ApiUtils("global.mediacenter.image.delete", _accountInfo.AccessToken);
            api.AddApiParameter("requestParams", JSON.ToJSON(request));
            // Deletion also posts the whole JSON request; which resources are removed depends
            // entirely on its contents.
            return api.Post<ImageDeleteResponse>();
        }
        /// <summary>
        /// 图片基础信息获取
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public MiraviaResponse<GetBaseinfoResponse> GetBaseinfo(GetBaseinfoRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException("GetBaseinfoRequest");
            }
            ApiUtils api = new ApiUtils("global.mediacenter.baseinfo.get", _accountInfo.AccessToken);
            api.AddApiParameter("requestParams", JSON.ToJSON(request));
            // Base-info retrieval reads data, so it goes through Get with the same requestParams
            // form.
            return api.Get<GetBaseinfoResponse>();
        }
        /// <summary>
        /// 获取图片空间下文件夹
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public MiraviaResponse<QueryFolderResponse> QueryFolder(QueryFolderRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException("QueryFolderRequest");
            }
            ApiUtils api = new ApiUtils("global.mediacenter.folder.query", _accountInfo.AccessToken);
            api.AddApiParameter("requestParams", JSON.ToJSON(request));
            // Folder listing is the last Get call and uses the same single JSON parameter.
            return api.Get<QueryFolderResponse>();
        }
    }
}
