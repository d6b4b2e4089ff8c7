/*
 * Wraps the shop's photo bank and image endpoints, which are reached through ApiHelper.GetQmApi:
 * deleting unused photos, reading capacity, listing groups and images, finding bank images by CDN
 * path, and uploading permanent or temporary images. Each call builds a request keyed by
 * CurrentShop.ShopIdentity, sends it, logs the request and response, passes the response to
 * ApiHelper.HandleError, and then maps it with ImageMapping or reads its fields. The upload
 * methods branch on AppContext.IsOss. In one branch they download the image bytes and send them,
 * switching to other CDN hosts when a download fails. In the other they stage the image in OSS
 * under a generated key and send that key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using JSON.GTA.Entity;
using JSON.GTA.Exceptions;
using JSON.GTA.Ali.Entity;
using QimenCloud.Api;
using QimenCloud.Api.scene6h9hgk3463.Request;
using QimenCloud.Api.scene6h9hgk3463.Response;
using JSON.GTA.Utilities;
using JSON.GTA.Ali.API;

namespace JSON.GTA.Ali.API
{
    public class ImageQmAPI : IImageAPI, IMustHaveShopInfo
    {

        /// <summary>
        /// Private, so instances come only from Current; each instance stays bound to one shop for
        /// its lifetime.
        /// </summary>
        private ImageQmAPI(OnlineShop shop)
        {
            CurrentShop = shop;
        }

        public static IImageAPI Current(OnlineShop shop)
        {
            return new ImageQmAPI(shop);
        }

        public OnlineShop CurrentShop { get; }

        public bool DelUnUsePhoto(long imageRepositoryId)
        {
            var request = new AliexpressPhotobankDelunusephotoRequest()
            {
                Id = CurrentShop.ShopIdentity,
                AeopDeleteImageRequest_ = new AliexpressPhotobankDelunusephotoRequest.AeopDeleteImageRequestDomain()
                {
                    ImageRepositoryId = imageRepositoryId
                }
            };
            var response = ApiHelper.GetQmApi(CurrentShop).PhotobankDelunusephoto(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, CurrentShop);
            // True only when the response, its Result and IsSuccess are all present and IsSuccess
            // is true; a null at any level gives false.
            return response?.Result?.IsSuccess == true;
        }

        public bool GetPhotoBankInfo(out long capicity, out long useage)
        {
            var request = new AliexpressPhotobankGetphotobankinfoRequest()
            {
                Id = CurrentShop.ShopIdentity
            };
            var response = ApiHelper.GetQmApi(CurrentShop).PhotobankGetphotobankinfo(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, CurrentShop);
            // Without a Result both outputs are set to 0 and false is returned, so callers should
            // check the return value before trusting the numbers.
            if (response?.Result != null)
            {
                capicity = response.Result.Capicity;
                useage = response.Result.Useage;
                return true;
            }
            else
            {
                capicity = 0;
                useage = 0;
                return false;
            }
        }

        public AliImageGroup2[] ListGroup(long? groupId)
        {
            var request = new AliexpressPhotobankListgroupRequest()
            {
                Id = CurrentShop.ShopIdentity,
                GroupId = groupId?.ToString()
            };
            var response = ApiHelper.GetQmApi(CurrentShop).PhotobankListgroup(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, CurrentShop);
            return ImageMapping.Mapping(response);
        }

        public AliImage2[] ListImagePagination(ImageLocationType locationType,
            long? groupId, int currentPage, int pageSize, out int totalCount)
        {
            // Counts repeats triggered by error code 1180531; at most 3 repeats are made, so there
            // are up to 4 calls in all.
            var retry = 0;
            AliexpressPhotobankListimagepaginatioResponse response = null;
            while (true)
            {
                var request = new AliexpressPhotobankListimagepaginatioRequest()
                {
                    Id = CurrentShop.ShopIdentity,
                    AeopImagePaginationRequest_ = new AliexpressPhotobankListimagepaginatioRequest.AeopImagePaginationRequestDomain()
                    {
                        GroupId = groupId?.ToString(),
                        CurrentPage = currentPage,
                        LocationType = locationType.ToString(),
                        PageSize = pageSize,
                    }
                };
                // From page 140 on, every attempt, retries included, first waits 20 seconds.
                if (currentPage >= 140)
                {
                    System.Threading.Thread.Sleep(1000 * 20);
                }
                response = ApiHelper.GetQmApi(CurrentShop).PhotobankListimagepaginatio(request);
                ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                ApiHelper.HandleError(response, CurrentShop);
                // Only error code 1180531 with fewer than 3 repeats so far causes another attempt,
                // after a 10-second wait; any other result leaves the loop with the last response.
                if ((response != null) && (response.Result != null) && (response.Result.ErrorCode == 1180531) && (retry < 3))
                {
                    System.Threading.Thread.Sleep(1000 * 10);
                    retry = retry + 1;
                    continue;
                }
                break;
            }

            // A missing Total yields 1, not 0; otherwise the long value is cast to int, so a Total
            // of 250 gives totalCount 250.
            totalCount = response?.Result?.Total != null ? (int)response.Result.Total.Value : 1;
            return ImageMapping.Mapping(response);
        }

        internal Dictionary<string, string> GetAeImageBrankPaths(string[] imageUri)
        {
            var paths = new Dictionary<string, string>();
            if (imageUri != null)
            {
                foreach (var image in imageUri.Distinct())
                {
                    if (!string.IsNullOrEmpty(image) && Uri.TryCreate(image, UriKind.Absolute, out Uri uri) && !uri.IsFile)
                    {
                        if (Regex.IsMatch(image, @"https?://.*?alicdn.com/kf/.*?(jpg|jpeg|gif)", RegexOptions.IgnoreCase))
                        {
                            // LocalPath excludes the query string, and GetFileName drops the
                            // directories; the key is the original URL string.
                            paths[image] = Path.GetFileName(uri.LocalPath);
                        }
                    }
                }
            }
            return paths;
        }

        public string[] QueryPhotoBankImageByPaths(string[] imageUris)
        {
            // URLs that GetAeImageBrankPaths does not recognise are never sent, and an empty map
            // skips the API entirely and returns an empty array.
            var dPaths = GetAeImageBrankPaths(imageUris);
            var images = new List<string>();

            if (dPaths.Any())
            {
                var page = 0;
                int pageSize = 20;
                IEnumerable<KeyValuePair<string, string>> imgPaths = null;
                do
                {
                    page++;
                    var maxRetryTimes = 1;
                    // File names are sent 20 per request. With 45 paths the pages hold 20, 20 and
                    // 5, and the loop stops after the short page. With exactly 40 paths a third,
                    // empty page is taken, no request is made for it, and the loop ends.
                    imgPaths = dPaths.Skip((page - 1) * pageSize).Take(pageSize);
                    if (imgPaths != null && imgPaths.Any())
                    {
                        for (int i = 1; i <= maxRetryTimes; i++)
                        {
                            var request = new AliexpressPhotobankQueryphotobankimagRequest()
                            {
                                Id = CurrentShop.ShopIdentity,
                                Paths = string.Join(",", imgPaths.Select(s => s.Value))
                            };
                            var response = ApiHelper.GetQmApi(CurrentShop).PhotobankQueryphotobankimag(request);
                            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                            ApiHelper.HandleError(response, CurrentShop);
                            // The whole path map is passed with every page's response, not only
                            // the current page's slice.
                            images.AddRange(ImageMapping.Mapping(response, dPaths));
                        }
                    }
                } while (imgPaths.Count() == pageSize);
            }

            return images.ToArray();
        }

        public UploadImageResult UploadImage(string imageUrl, string imageName, long? groupId = null)
        {
            var retry = 0;
            // The extension is settled from the URL before either upload branch runs, so both
            // branches send the same name.
            imageName = GetImageName_New(imageUrl, imageName);

            if (!AppContext.IsOss)
            {
                #region Obsolete

                byte[] imageData;
                int imageServer = 0;//指定图片服务器
                while (true)
                {
                    try
                    {
                        Uri imageUri = new Uri(imageUrl);
                        var host = imageUri.Host;
                        // imageServer 0 means the original host. After each download failure it
                        // moves to 2, then 3, 4, 5 and 6. The host is replaced in imageUrl itself,
                        // so the next pass finds and swaps the previously substituted host.
                        if (imageServer > 0)
                        {
                            imageUrl = imageUrl.Replace(host, $"ae0{imageServer}.alicdn.com");
                        }
                        imageData = ImageUtility.DownloadImage(imageUrl);
                    }
                    catch (ImageDownloadException)
                    {
                        // A failure while already on server 6 rethrows, which allows at most six
                        // download attempts: the original host plus five alternates.
                        if (imageServer >= 6)
                        {
                            throw;
                        }

                        if (imageServer == 0)
                        {
                            imageServer = 2;
                        }
                        else
                        {
                            imageServer++;
                        }

                        continue;//下载图片失败,则到ae0x.alicdn.com再次下载
                    }

                    // The downloaded bytes go through ApiHelper.ProcessImage before sending, and a
                    // null name is sent as an empty string.
                    var request = new PhotobankUploadimageByteforsdkRequest()
                    {
                        ShopIdentity = CurrentShop.ShopIdentity,
                        GroupId = groupId?.ToString(),
                        ImageBy = ApiHelper.ProcessImage(imageData),
                        ImgName = imageName ?? ""
                    };
                    var response = ApiHelper.GetQmApi(CurrentShop).PhotobankUploadimageByteforsdk(request);
                    ApiHelper.LoggerInfo("PhotobankUploadimageByteforsdk", new Dictionary<string, string>(), response);
                    ApiHelper.HandleError(response, CurrentShop);
                    // An empty or missing error_message counts as success, including when the
                    // response or its nested objects are null.
                    if (string.IsNullOrEmpty(response?.aliexpress_photobank_redefining_uploadimageforsdk_response?.result?.error_message))
                    {
                        return ImageMapping.Mapping(response);
                    }
                    // A retry returns to the top of the loop, so the image is downloaded again
                    // from the current host before the new upload. The fourth failed upload throws
                    // with the returned code and message.
                    if (retry >= 3)
                    {
                        throw new AliApiException(
                            "PhotobankUploadimageByteforsdk",
                            response?.aliexpress_photobank_redefining_uploadimageforsdk_response?.result?.error_code.ToString(),
                            response?.aliexpress_photobank_redefining_uploadimageforsdk_response?.result?.error_message);
                    }

                    retry++;
                }

                #endregion
            }
            else
            {
                var imageUri = new Uri(imageUrl);
                // The shop identity plus a new GUID gives every staged file a distinct key, so
                // repeated uploads of one URL do not collide.
                var ossFileKey = $"{CurrentShop.ShopIdentity}-{Guid.NewGuid().ToString()}";
                // When staging in OSS fails, no API call is made and the method falls through to
                // return null.
                if (ApiHelper.UploadImageToOss(ossFileKey, imageUrl))
                {
                    while (true)
                    {
                        var request = new AliexpressPhotobankUploadimageforsdkRequest()
                        {
                            Id = CurrentShop.ShopIdentity,
                            FileName = imageName ?? "",
                            GroupId = groupId?.ToString(),
                            ImageFile = ossFileKey
                        };
                        var response = ApiHelper.GetQmApi(CurrentShop).PhotobankUploadimageforsdk(request);
                        ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                        ApiHelper.HandleError(response, CurrentShop);
                        if (string.IsNullOrEmpty(response?.Result?.ErrorMessage))
                        {
                            return ImageMapping.Mapping(response);
                        }
                        if (retry >= 3)
                        {
                            // Reached after the first call plus 3 retries all return an error
                            // message.
                            throw new AliApiException(request.GetApiName(), response.Result.ErrorCode.ToString(), response.Result.ErrorMessage);
                        }

                        retry++;
                    }
                }
            }

            // Reached only when OSS staging failed.
            return null;
        }

        /// <summary>
        /// 获取上传图片的名称
        /// </summary>
        /// <param name="imageName"></param>
        /// <returns></returns>
        private static string GetImageName_New(string imageUrl, string imageName)
        {
            //当imgName没有扩展名默认为jpg
            try
            {
                // The suffix is taken from the last '.' anywhere in the URL and compared
                // case-sensitively. With name x, .../b.png gives x.png, .../b.webp gives x.jpg,
                // .../b.JPG gives x.jpg, and .../b.jpg?v=1 gives x.jpg because the query stays in
                // the suffix.
                int index = imageUrl.LastIndexOf('.');
                if (index > 0 && index < imageUrl.Length)
                {
                    var formats = new string[] { ".jpeg", ".jpg", ".gif", ".png" };
                    var formatStr = imageUrl.Substring(index);
                    if (!string.IsNullOrWhiteSpace(formatStr)
                        && formats.Contains(s => formatStr == s))
                    {
                        imageName = imageName + formatStr;
                    }
                    else
                    {
                        imageName = imageName + DefaultImageExtensionName;
                    }
                }

                return imageName;
            }
            catch (Exception)
            {
            }
            // Any exception, such as a null imageUrl, is swallowed and the name is returned
            // without an extension.
            return imageName;
        }

        private const string DefaultImageExtensionName = ".jpg";

        /// <summary>
        /// 上传临时图片
        /// </summary>
        /// <param name="imageUrl">图片Uri路径，特别注意：</param>
        /// <param name="imageName"></param>
        /// <returns></returns>
        public string UploadTempImage(string imageUrl, string imageName)
        {
            // Unlike UploadImage, the name always gets .jpg appended, whatever the URL's
            // extension, and no group is set.
            var retry = 0;

            if (!AppContext.IsOss)
            {
                #region Obsolete

                byte[] imageData;
                int imageServer = 0;//指定图片服务器
                while (true)
                {
                    try
                    {
                        Uri imageUri = new Uri(imageUrl);
                        var host = imageUri.Host;
                        if (imageServer > 0)
                        {
                            imageUrl = imageUrl.Replace(host, $"ae0{imageServer}.alicdn.com");
                        }
                        // The download and host-switching sequence matches UploadImage: the
                        // original host, then alternate servers 2 through 6, then a rethrow.
                        imageData = ImageUtility.DownloadImage(imageUrl);
                    }
                    catch (ImageDownloadException)
                    {
                        if (imageServer >= 6)
                        {
                            throw;
                        }

                        if (imageServer == 0)
                        {
                            imageServer = 2;
                        }
                        else
                        {
                            imageServer++;
                        }

                        continue;//下载图片失败,则到ae0x.alicdn.com再次下载
                    }

                    var request = new PhotobankUploadimageByteforsdkRequest()
                    {
                        ShopIdentity = CurrentShop.ShopIdentity,
                        ImageBy = ApiHelper.ProcessImage(imageData),
                        ImgName = imageName + DefaultImageExtensionName
                    };
                    // Calls the temporary-image endpoint, and on success returns the uploaded
                    // image's URL rather than a mapped result.
                    var response = ApiHelper.GetQmApi(CurrentShop).PhotobankUploadimageTempByteforsdk(request);
                    ApiHelper.LoggerInfo("PhotobankUploadimageTempByteforsdk", new Dictionary<string, string>(), response);
                    ApiHelper.HandleError(response, CurrentShop);
                    if (string.IsNullOrEmpty(response?.aliexpress_image_redefining_uploadtempimageforsdk_response?.result?.error_message))
                    {
                        return response?.aliexpress_image_redefining_uploadtempimageforsdk_response.result?.url;
                    }
                    // Reaching this point triggers a fresh download and upload; the fourth failure
                    // throws.
                    if (retry >= 3)
                    {
                        throw new AliApiException(
                            "PhotobankUploadimageTempByteforsdk",
                            response?.aliexpress_image_redefining_uploadtempimageforsdk_response?.result?.error_code.ToString(),
                            response?.aliexpress_image_redefining_uploadtempimageforsdk_response?.result?.error_message);
                    }

                    retry++;
                }

                #endregion
            }
            else
            {
                var imageUri = new Uri(imageUrl);
                // For a loopback URL the method first asks ImageUploadOss for an OSS URL matching
                // the local path. If it gets one, that URL is sent directly and nothing is staged.
                if (imageUri.IsLoopback)
                {
                    var uri = BLL.ImageUploadOss.Current().GetOssImageUrl(imageUri.LocalPath);
                    if (uri != null)
                    {
                        AliexpressImageUploadtempimageforsdkRequest request;
                        AliexpressImageUploadtempimageforsdkResponse response;
                        while (true)
                        {
                            request = new AliexpressImageUploadtempimageforsdkRequest()
                            {
                                Id = CurrentShop.ShopIdentity,
                                ImageFile = uri,
                                SrcFileName = imageName + DefaultImageExtensionName
                            };
                            response = ApiHelper.GetQmApi(CurrentShop).ImageUploadtempimageforsdk(request);
                            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                            ApiHelper.HandleError(response, CurrentShop);
                            if (string.IsNullOrEmpty(response?.Result?.ErrorMessage))
                            {
                                break;
                            }
                            if (retry >= 3)
                            {
                                throw new AliApiException(request.GetApiName(), response.Result.ErrorCode.ToString(), response.Result.ErrorMessage);
                            }

                            retry++;
                        }

                        // A success that carries no Result still throws, with an empty error code.
                        if (response?.Result == null)
                        {
                            throw new AliApiException(request.GetApiName(), "", "图片上传失败，无法上传！");
                        }

                        return response?.Result?.Url;
                    }
                }
                // Used for non-loopback URLs and for loopback URLs that have no matching OSS URL;
                // the image is staged under a new shop-and-GUID key.
                var ossFileKey = $"{CurrentShop.ShopIdentity}-{Guid.NewGuid().ToString()}";
                if (ApiHelper.UploadImageToOss(ossFileKey, imageUrl))
                {
                    AliexpressImageUploadtempimageforsdkRequest request;
                    AliexpressImageUploadtempimageforsdkResponse response;
                    while (true)
                    {
                        request = new AliexpressImageUploadtempimageforsdkRequest()
                        {
                            Id = CurrentShop.ShopIdentity,
                            ImageFile = ossFileKey,
                            SrcFileName = imageName + DefaultImageExtensionName
                        };
                        response = ApiHelper.GetQmApi(CurrentShop).ImageUploadtempimageforsdk(request);
                        ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                        ApiHelper.HandleError(response, CurrentShop);
                        if (string.IsNullOrEmpty(response?.Result?.ErrorMessage))
                        {
                            break;
                        }
                        if (retry >= 3)
                        {
                            throw new AliApiException(request.GetApiName(), response.Result.ErrorCode.ToString(), response.Result.ErrorMessage);
                        }

                        retry++;
                    }

                    if (response?.Result == null)
                    {
                        throw new AliApiException(request.GetApiName(), "", "图片上传失败，无法上传！");
                    }

                    return response?.Result?.Url;
                }
            }

            // Reached when OSS staging fails.
            return null;
        }

        /// <summary>
        /// Copies an image into the given OSS bucket under a name built from the MD5 of the
        /// processed bytes, so identical content always lands on the same path. It returns the
        /// public OSS URL, or null when the upload fails.
        /// </summary>
        public string UploadImageByOss(string imageUrl, string folder, bool isUploadWebImg, OssBucketName bucketName)
        {
            Uri imageUri = new Uri(imageUrl);

            // Remote URLs come back unchanged unless isUploadWebImg is set; loopback URLs are
            // always uploaded.
            if (!imageUri.IsLoopback && !isUploadWebImg)
            {
                return imageUrl;
            }
            // For remote URLs the query string is removed before download, unless it contains
            // ?imgeIdentity=. Uri.Query includes its leading '?', so that prefix can match.
            if (!imageUri.IsLoopback && !string.IsNullOrWhiteSpace(imageUri.Query) && !imageUri.Query.Contains("?imgeIdentity="))
            {
                imageUrl = imageUri.OriginalString.Replace(imageUri.Query, "");
            }
            var imageData = ApiHelper.ProcessImage(ImageUtility.DownloadImage(imageUrl));
            // For example, folder p/1 with hash H and a URL ending in .png yields the path
            // p/1/H.png. A URL with no extension falls back to .jpg.
            folder = folder + "/" + ImageUtility.GetMD5HashFromFile(imageData); //用图片的MD5为文件名
            var extension = Path.GetExtension(imageUrl);
            if (string.IsNullOrEmpty(extension))
            {
                extension = DefaultImageExtensionName;
            }

            var path = folder + extension;
            if (ApiHelper.UploadFileByGtaProduct(imageData, path, bucketName))
            {
                // The result URL is built by formatting OfflineApiHelper.OssImageUrl with the
                // bucket's numeric value and the path.
                return string.Format(OfflineApiHelper.OssImageUrl, (byte)bucketName, path);
            }

            return null;

        }
    }
}
