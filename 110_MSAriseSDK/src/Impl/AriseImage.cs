/*
 * Wraps the image-bank endpoints: deleting, reading space and groups, paged listing, lookup by
 * path, permanent and temporary uploads, and fetching watermark images. Each call builds a fresh
 * ApiUtils from the endpoint name and the shared access token, attaches its parameters and calls
 * Post, typed to its result class. Parameters take three shapes: flat strings, a whole request
 * object serialized to JSON by FastJSON, or a file part built from a file name and its bytes. The
 * calls are independent, and none depends on another having run first.
 */
using Iop.Api.Util;
using MS.Arise.SDK.Api;
using MS.Arise.SDK.Dtos;
using MS.Arise.SDK.Dtos.Request;
using MS.Arise.SDK.Dtos.Response;
using MS.Arise.SDK.Interface;
using System;

namespace MS.Arise.SDK.Impl
{
	public class AriseImage : AriseServiceBase, IAriseImage
	{
		public AriseImage(AriseAccountInfo ariseAuthInfo)
			: base(ariseAuthInfo)
		{ }
		/// <summary>
		/// 删除图片 aliexpress.photobank.redefining.delunusephoto
		/// </summary>
		/// <param name="request"></param>
		/// <returns></returns>
		public AriseResponse<AriseDelUnusePhotoResult> DelUnusePhoto(AriseDelUnusePhotoRequest request)
		{
			ApiUtils api = new ApiUtils("aliexpress.photobank.redefining.delunusephoto", _ariseAuthInfo.AccessToken);

			// A repository id of zero or below adds no parameter, yet the request is still posted;
			// for 123 the value sent is {"image_repository_id":"123"}, with the id quoted as text.
			if (request.ImageRepositoryId > 0)
				api.AddApiParameter("aeop_delete_image_request", "{\"image_repository_id\":\"" + request.ImageRepositoryId + "\"}");

			return api.Post<AriseDelUnusePhotoResult>();
		}
		/// <summary>
		/// 图片银行查询图片空间 aliexpress.photobank.redefining.getphotobankinfo
		/// </summary>
		/// <returns></returns>
		public AriseResponse<AriseGetPhotoBankInfoResult> GetPhotoBankInfo()
		{
			// This endpoint takes no parameters beyond the access token.
			ApiUtils api = new ApiUtils("aliexpress.photobank.redefining.getphotobankinfo",_ariseAuthInfo.AccessToken);
			
			return api.Post<AriseGetPhotoBankInfoResult>();
		}
		/// <summary>
		/// 查询图片银行分组信息 aliexpress.photobank.redefining.listgroup
		/// </summary>
		/// <returns></returns>
		public AriseResponse<AriseListGroupResult> ListGroup(AriseListGroupRequest request)
		{
			ApiUtils api = new ApiUtils("aliexpress.photobank.redefining.listgroup", _ariseAuthInfo.AccessToken);
			// group_id is passed as given, without conversion.
			api.AddApiParameter("group_id", request.group_id);
			return api.Post<AriseListGroupResult>();
		}
		/// <summary>
		/// 获取图片银行的图片 aliexpress.photobank.redefining.listimagepagination
		/// </summary>
		/// <returns></returns>
		public AriseResponse<AriseListImagePagInationResult> ListImagePagInation(AriseListImagePagInationRequest request)
		{
			ApiUtils api=new ApiUtils("aliexpress.photobank.redefining.listimagepagination", _ariseAuthInfo.AccessToken);
			// The request object is serialized directly with FastJSON, the same call that
			// JsonConvert in AriseServiceBase wraps.
			api.AddApiParameter("aeop_image_pagination_request",FastJSON.JSON.ToJSON(request));
			return api.Post<AriseListImagePagInationResult>();
		}
		/// <summary>
		/// 通过路径查询图片银行的图片信息 aliexpress.photobank.redefining.queryphotobankimagebypaths
		/// </summary>
		/// <returns></returns>
		public AriseResponse<AriseQueryPhotoBankImageByPathsResult> QueryPhotoBankImageByPaths(AriseQueryPhotoBankImageByPathsRequest request)
		{
			ApiUtils api = new ApiUtils("aliexpress.photobank.redefining.queryphotobankimagebypaths", _ariseAuthInfo.AccessToken);
			// Paths are joined with commas, so ["a.jpg","b.jpg"] becomes "a.jpg,b.jpg" and an
			// empty list becomes an empty string; a null paths value makes String.Join throw
			// ArgumentNullException before anything is posted.
			api.AddApiParameter("paths", String.Join(",", request.paths));
			return api.Post<AriseQueryPhotoBankImageByPathsResult>();
		}
		/// <summary>
		/// 上传图片 aliexpress.photobank.redefining.uploadimage
		/// </summary>
		/// <param name="request"></param>
		/// <returns></returns>
		public AriseResponse<AriseUploadImageResult> UploadImage(AriseUploadImageRequest request)
		{
			ApiUtils api = new ApiUtils("aliexpress.photobank.redefining.uploadimage", _ariseAuthInfo.AccessToken);

			// The bytes go in a file part named image_bytes, and the same FileName is also sent as
			// the file_name text parameter.
			api.AddFileParameter("image_bytes",new FileItem(request.FileName,request.FileData));
			api.AddApiParameter("file_name",request.FileName);
			api.AddApiParameter("group_id",request.GroupId);
			return api.Post<AriseUploadImageResult>();
		}
		/// <summary>
		/// 上传多语言图片 aliexpress.photobank.redefining.uploadimageforsdk
		/// </summary>
		/// <returns></returns>
		public AriseResponse<AriseUploadImageForSdkResult> UploadImageForSdk(AriseUploadImageForSdkRequest request)
		{
			ApiUtils api = new ApiUtils("aliexpress.photobank.redefining.uploadimageforsdk",_ariseAuthInfo.AccessToken);
			// Sends the same fields as UploadImage; only the endpoint and the result type differ.
			api.AddFileParameter("image_bytes",new FileItem(request.FileName,request.FileData));
			api.AddApiParameter("file_name",request.FileName);
			api.AddApiParameter("group_id",request.GroupId);

			return api.Post<AriseUploadImageForSdkResult>();
		}
		/// <summary>
		/// 上传临时图片 aliexpress.image.redefining.uploadtempimage
		/// </summary>
		/// <param name="request"></param>
		/// <returns></returns>
		public AriseResponse<AriseUploadTempImageResult> UploadTempImage(AriseUploadTempImageRequest request)
		{
			ApiUtils api = new ApiUtils("aliexpress.image.redefining.uploadtempimage", _ariseAuthInfo.AccessToken);
			// Temporary uploads use the file part name file_data and the src_file_name parameter,
			// and carry no group_id.
			api.AddFileParameter("file_data",new FileItem(request.FileName,request.FileData));
			api.AddApiParameter("src_file_name",request.FileName);
			return api.Post<AriseUploadTempImageResult>();
		}
		/// <summary>
		/// 上传多语言临时图片 aliexpress.image.redefining.uploadtempimageforsdk
		/// </summary>
		/// <returns></returns>
		public AriseResponse<AriseUploadTempImageForSdkResult> UploadTempImageForSdk(AriseUploadTempImageForSdkRequest request)
		{
			ApiUtils api = new ApiUtils("aliexpress.image.redefining.uploadtempimageforsdk",_ariseAuthInfo.AccessToken);
			api.AddFileParameter("file_data",new FileItem(request.FileName,request.FileData));
			api.AddApiParameter("src_file_name",request.FileName);

			return api.Post<AriseUploadTempImageForSdkResult>();
		}
		/// <summary>
		/// 获取水印图片图片银行分组 aliexpress.photobank.redefining.wbimage.get
		/// </summary>
		/// <returns></returns>
		public AriseResponse<AriseWbimageGetResult> WbimageGet(AriseWbimageGetRequest request)
		{
			ApiUtils api = new ApiUtils("aliexpress.photobank.redefining.wbimage.get", _ariseAuthInfo.AccessToken);

			// The whole request is serialized with FastJSON into the single get_wb_image_request
			// value.
			api.AddApiParameter("get_wb_image_request", FastJSON.JSON.ToJSON(request));

			return api.Post<AriseWbimageGetResult>();
		}
	}
}
