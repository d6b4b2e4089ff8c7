/*
 * Wraps photo-bank operations: deleting unused photos, reading bank info, listing groups, paging
 * images, looking images up by path, four upload variants and fetching external images. Every call
 * is a POST built on ApiUtils with the account's access token. No method checks the request for
 * null or changes a channel or seller id. Parameters are passed in four ways: whole requests as
 * FastJSON strings, one hand-built JSON string for deletion, single fields as plain values, and
 * file bytes through AddFileParameter with a FileItem named after the file.
 */
using MS.Miravia.SDK.Api;
using MS.Miravia.SDK.Dtos;
using MS.Miravia.SDK.Dtos.Response;
using MS.Miravia.SDK.Interface;
using MS.Miravia.SDK.Dtos.Request;
using FastJSON;

namespace MS.Miravia.SDK.Impl
{
    public class MiraviaImage : MiraviaServiceBase, IMiraviaImage
    {
        public MiraviaImage(MiraviaAccountInfo accountInfo) : base(accountInfo) { }
		/// <summary>
        /// 删除无用图片
        /// </summary>
        /// <param name="request"></param>
		/// <returns></returns>
        public MiraviaResponse<MiraviaDelUnusePhotoResult> DelUnusePhoto(MiraviaDelUnusePhotoRequest request)
        {
            ApiUtils api = new ApiUtils("aliexpress.photobank.redefining.delunusephoto", _accountInfo.AccessToken);
            // The id is only sent when it is positive; for 0 or a negative id the call goes out
            // with no request parameter at all.
            if (request.ImageRepositoryId > 0)
            {
                // The JSON is built by hand with the number quoted as a string: ImageRepositoryId
                // 42 becomes {"image_repository_id":"42"}.
                api.AddApiParameter("aeop_delete_image_request", "{\"image_repository_id\":\"" + request.ImageRepositoryId.ToString() + "\"}");
            }
            return api.Post<MiraviaDelUnusePhotoResult>();
        }
		/// <summary>
        /// 图片空间信息
        /// </summary>
		/// <returns></returns>
        public MiraviaResponse<MiraviaGetPhotoBankInfoResult> GetPhotoBankInfo()
        {
            // Only the method name and token are sent, so the result depends on the account alone.
            ApiUtils api = new ApiUtils("aliexpress.photobank.redefining.getphotobankinfo", _accountInfo.AccessToken);
            return api.Post<MiraviaGetPhotoBankInfoResult>();
        }
		/// <summary>
        /// 查询图片分组
        /// </summary>
        /// <param name="request"></param>
		/// <returns></returns>
        public MiraviaResponse<MiraviaListGroupResult> ListGroup(MiraviaListGroupRequest request)
        {
            ApiUtils api = new ApiUtils("aliexpress.photobank.redefining.listgroup", _accountInfo.AccessToken);
            // group_id is passed through unchanged as the only parameter.
            api.AddApiParameter("group_id", request.group_id);
            return api.Post<MiraviaListGroupResult>();
        }
		/// <summary>
        /// 图片分页列表
        /// </summary>
        /// <param name="request"></param>
		/// <returns></returns>
        public MiraviaResponse<MiraviaListImagePagInationResult> ListImagePagInation(MiraviaListImagePagInationRequest request)
        {
            ApiUtils api = new ApiUtils("aliexpress.photobank.redefining.listimagepagination", _accountInfo.AccessToken);
            // The pagination request is sent whole as one FastJSON string, so its property names
            // become the JSON keys.
            api.AddApiParameter("aeop_image_pagination_request", JSON.ToJSON(request));
            return api.Post<MiraviaListImagePagInationResult>();
        }
		/// <summary>
        /// 根据链接查新图片详情
        /// </summary>
        /// <param name="request"></param>
		/// <returns></returns>
        public MiraviaResponse<MiraviaQueryPhotoBankImageByPathsResult> QueryPhotoBankImageByPaths(MiraviaQueryPhotoBankImageByPathsRequest request)
        {
            ApiUtils api = new ApiUtils("aliexpress.photobank.redefining.queryphotobankimagebypaths", _accountInfo.AccessToken);
            // Paths are joined with commas into one value: a.jpg and b.jpg become "a.jpg,b.jpg".
            // An empty list sends an empty string, and a null list makes string.Join throw.
            api.AddApiParameter("paths", string.Join(",", request.paths));
            return api.Post<MiraviaQueryPhotoBankImageByPathsResult>();
        }
		/// <summary>
        /// 图片上传
        /// </summary>
        /// <param name="request"></param>
		/// <returns></returns>
        public MiraviaResponse<MiraviaUploadImageResult> UploadImage(MiraviaUploadImageRequest request)
        {
            ApiUtils api = new ApiUtils("aliexpress.photobank.redefining.uploadimage", _accountInfo.AccessToken);
            // The bytes go under image_bytes. FileName serves both as the file item's name and as
            // the file_name parameter.
            api.AddFileParameter("image_bytes", new Iop.Api.Util.FileItem(request.FileName, request.FileData));
            api.AddApiParameter("file_name", request.FileName);
            // GroupId chooses the photo-bank group for the upload and is sent as given.
            api.AddApiParameter("group_id", request.GroupId);
            return api.Post<MiraviaUploadImageResult>();
        }
		/// <summary>
        /// 图片上传
        /// </summary>
        /// <param name="request"></param>
		/// <returns></returns>
        public MiraviaResponse<MiraviaUploadImageForSdkResult> UploadImageForSdk(MiraviaUploadImageForSdkRequest request)
        {
            ApiUtils api = new ApiUtils("aliexpress.photobank.redefining.uploadimageforsdk", _accountInfo.AccessToken);
            // Same three parameters as UploadImage; only the remote method and the result type
            // differ.
            api.AddFileParameter("image_bytes", new Iop.Api.Util.FileItem(request.FileName, request.FileData));
            api.AddApiParameter("file_name", request.FileName);
            api.AddApiParameter("group_id", request.GroupId);
            return api.Post<MiraviaUploadImageForSdkResult>();
        }
		/// <summary>
        /// 临时图片上传
        /// </summary>
        /// <param name="request"></param>
		/// <returns></returns>
        public MiraviaResponse<MiraviaUploadTempImageResult> UploadTempImage(MiraviaUploadTempImageRequest request)
        {
            ApiUtils api = new ApiUtils("aliexpress.image.redefining.uploadtempimage", _accountInfo.AccessToken);
            // Temporary uploads use different keys, file_data for the bytes and src_file_name for
            // the name, and send no group id.
            api.AddFileParameter("file_data", new Iop.Api.Util.FileItem(request.FileName, request.FileData));
            api.AddApiParameter("src_file_name", request.FileName);
            return api.Post<MiraviaUploadTempImageResult>();
        }
		/// <summary>
        /// 临时图片上传
        /// </summary>
        /// <param name="request"></param>
		/// <returns></returns>
        public MiraviaResponse<MiraviaUploadTempImageForSdkResult> UploadTempImageForSdk(MiraviaUploadTempImageForSdkRequest request)
        {
            ApiUtils api = new ApiUtils("aliexpress.image.redefining.uploadtempimageforsdk", _accountInfo.AccessToken);
            // Same two parameters as UploadTempImage; only the remote method and the result type
            // differ.
            api.AddFileParameter("file_data", new Iop.Api.Util.FileItem(request.FileName, request.FileData));
            api.AddApiParameter("src_file_name", request.FileName);
            return api.Post<MiraviaUploadTempImageForSdkResult>();
        }
		/// <summary>
        /// 获取外部图片
        /// </summary>
        /// <param name="request"></param>
		/// <returns></returns>
        public MiraviaResponse<MiraviaWbimageGetResult> WbimageGet(MiraviaWbimageGetRequest request)
        {
            ApiUtils api = new ApiUtils("aliexpress.photobank.redefining.wbimage.get", _accountInfo.AccessToken);
            // The external-image request is sent whole as one FastJSON string under
            // get_wb_image_request.
            api.AddApiParameter("get_wb_image_request", JSON.ToJSON(request));
            return api.Post<MiraviaWbimageGetResult>();
        }
    }
}
