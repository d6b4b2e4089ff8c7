/*
 * Uploads images and files for one online shop through the SDK upload client and turns the
 * responses into UploadResult. Each upload builds its request first. It then creates a fresh
 * client for CurrentShop, stores it in _uploadApi, and runs the call through ExcuteHelper with a
 * label and the shop. When the response is not successful, it throws an Exception carrying the
 * response message.
 */
namespace JSON.GTA.TikTok.API
{
	using System;
	using Ms.TikTok.Sdk.Standard;
	using JSON.GTA.TikTok.API.Common;
	using JSON.GTA.TikTok.Entity;
	using JSON.GTA.TikTok.Entity.Enum;
	using Ms.TikTok.Sdk.Standard.Model.Enum;
	using Ms.TikTok.Sdk.Standard.Model.Response;
	using Ms.TikTok.Sdk.Standard.Model.Response.Product.Upload;
	using Ms.TikTok.Sdk.Standard.Model.Request.Product.Upload;

	/// <summary>
	/// 素材上传接口
	/// </summary>
	public class UploadApi
	{
		private UploadAPI _uploadApi;
		public GTA.Entity.OnlineShop CurrentShop { get; }

		public UploadApi(GTA.Entity.OnlineShop shop)
		{
			CurrentShop = shop;
		}

		/// <summary>
		/// 图片上传
		/// </summary>
		/// <param name="imgData">base64数据</param>
		/// <param name="imgType">图片类型</param>
		/// <returns>上传结果</returns>
		public UploadResult UploadImage(string imgData, TikTokImageType imgType)
		{
			var request = new UploadImageRequest()
			{
				ImgData = imgData,
				ImgScene = GetImageScene(imgType)
			};

			// A new client is created for CurrentShop on every upload and replaces whatever the
			// field held before. The field is only read by the lambda on the next line.
			_uploadApi = SdkTikTokLogin.CreateTikTokProduct<UploadAPI>(CurrentShop);
			var res = ExcuteHelper.Excute(x => _uploadApi.UploadImage(x), request, "上传图片", CurrentShop);
			// On success only the image id and URL are filled, leaving FileName and FileType at
			// their defaults. A failure surfaces as an exception, never as a null result.
			if (res.IsSuccess)
			{
				return new UploadResult()
				{
					Id = res.Data.ImgId,
					Url = res.Data.ImgUrl,
				};
			}
			else
			{
				throw new Exception(res.Message);
			}
		}

		/// <summary>
		/// Maps the store's image kinds onto the marketplace's upload scenes; Attribute goes to
		/// SPU_IMAGE. An unlisted kind throws before anything is sent.
		/// </summary>
		private ImgSceneEnum GetImageScene(TikTokImageType imgType)
		{
			switch (imgType)
			{
				case TikTokImageType.Prodcut:
					return ImgSceneEnum.MAIN;
				case TikTokImageType.Description:
					return ImgSceneEnum.DETAIL;
				case TikTokImageType.Attribute:
					return ImgSceneEnum.SPU_IMAGE;
				case TikTokImageType.SiztChart:
					return ImgSceneEnum.SIZE_CHART;
				case TikTokImageType.Certifications:
					return ImgSceneEnum.CERTIFICATION;
				default:
					throw new Exception("图片类型异常");
			}
		}
		
		/// <summary>
		/// 文件上传
		/// </summary>
		/// <param name="fileData">文件数据</param>
		/// <param name="fileName">文件名</param>
		/// <returns>上传结果</returns>
		public UploadResult UploadFile(string fileData, string fileName)
		{
			var request = new UploadFileRequest()
			{
				FileData = fileData,
				FileName = fileName
			};

			_uploadApi = SdkTikTokLogin.CreateTikTokProduct<UploadAPI>(CurrentShop);
			var res = ExcuteHelper.Excute(x => _uploadApi.UploadFile(x), request, "上传文件", CurrentShop);
			if (res.IsSuccess)
			{
				// Unlike image uploads, file uploads also fill FileName and FileType from the
				// response.
				return new UploadResult()
				{
					Id = res.Data.FileId,
					Url = res.Data.FileUrl,
					FileName = res.Data.FileName,
					FileType = res.Data.FileType
				};
			}
			else
			{
				throw new Exception(res.Message);
			}
		}

	}
}
