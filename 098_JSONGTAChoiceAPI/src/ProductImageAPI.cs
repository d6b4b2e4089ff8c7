/*
 * Uploads product images to the shop's image service and checks which image links are already in
 * its photo bank. One ProductImageAPI exists per shop id, handed out by EnsureInstance. Each
 * public call builds a fresh image client from the shop's access token through
 * SdkAriseLogin.CreateMiraviaImage and stores it in ariseImage. It then sends the request, logs it
 * and lets HandleError throw on an error reply. The temporary upload converts the image to GIF or
 * JPEG and names it by its MD5 hash; the photo bank upload sends the downloaded bytes unchanged,
 * optionally into a group.
 */
using JSON.GTA.Choice.API;
using JSON.GTA.Entity;
using MS.Miravia.SDK.Impl;
using MS.Miravia.SDK.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using JSON.GTA.Utilities;
using MS.Miravia.SDK.Dtos.Request;

namespace JSON.GTA.Choice.API
{
    /// <summary>
    ///   AE图片服务API
    /// </summary>
    public class ProductImageAPI
    {
        /// <summary>
        /// Instances keyed by ShopId; EnsureInstance locks this dictionary while it looks up or
        /// adds an entry.
        /// </summary>
        private static readonly Dictionary<long, ProductImageAPI> Dict = new();

        /// <summary>
        /// Matches http or https links that contain alicdn.com/kf/ followed later by jpg, jpeg or
        /// gif; the pattern is unanchored, so it can match inside a longer string.
        /// </summary>
        public const string ProductImagePattern = @"https?://.*?alicdn.com/kf/.*?(jpg|jpeg|gif)";

        public OnlineShop CurrentShop { get; }

        /// <summary>
        /// Replaced by a new client at the start of every upload or query call, so it holds the
        /// client of the latest call on this instance.
        /// </summary>
        public IMiraviaImage? ariseImage;

        private ProductImageAPI(OnlineShop shop)
        {
            CurrentShop = shop;
        }

        /// <summary>
        /// Returns the cached instance for shop.ShopId, creating it on first request; a later call
        /// with another OnlineShop object of the same ShopId gets the earlier instance, whose
        /// CurrentShop is the first object passed.
        /// </summary>
        public static ProductImageAPI EnsureInstance(OnlineShop shop)
        {
            lock (Dict)
            {
                if (!Dict.TryGetValue(shop.ShopId, out var api))
                {
                    api = new ProductImageAPI(shop);
                    Dict[shop.ShopId] = api;
                }
                return api;
            }
        }

        #region 使用文档传图，传直接传转换的CDN服务器路径，此方案图片可以复用，节省用户空间

        /// <summary>
        /// 上传图片到图片银行
        /// 参考文档：https://open.miravia.com/doc/#/apiDetail?apiCode=aliexpress.photobank.upload
        /// </summary>          
        public string UploadTempImageForSdk(string imageUrl)
        {
            ariseImage = SdkAriseLogin.CreateMiraviaImage(CurrentShop);
            var fileType = FileType.Jpeg;
            // The out parameter overwrites the initial Jpeg value with the format actually sent.
            var fileBuffer = ConverterImage(ImageUtility.DownloadImage(imageUrl), out fileType);
            // The name is the MD5 hash of the final bytes plus the file type, so identical images
            // get identical names.
            var fileName = ImageUtility.GetMD5HashFromFile(fileBuffer) + "." + fileType;
            var request = new MiraviaUploadTempImageForSdkRequest
            {
                FileName = fileName,
                FileData = fileBuffer
            };
            var response = ariseImage.UploadTempImageForSdk(request);
            SdkAriseLogin.LoggerInfo("上传图片到临时目录(推荐使用)", request, response);
            SdkAriseLogin.HandleError(response);
            // Returns null when the reply lacks a body, result or url; replies flagged as errors
            // have already thrown in HandleError.
            return response?.Body?.result?.url;
        }

        /// <summary>
        /// 转换图片格式jpg,gif
        /// </summary>     
        private static byte[] ConverterImage(byte[] datas, out FileType fileType)
        {
            // Example: data detected as any type other than GIF or JPEG is re-encoded and reported
            // as Jpeg; GIF or JPEG input is returned as is.
            fileType = FileUtility.GetFileType(datas);
            if (fileType != FileType.Gif && fileType != FileType.Jpeg)
            {
                datas = ImageUtility.ConvertImageFormatTo(datas, FileType.Jpeg, false);
                fileType = FileType.Jpeg;
            }
            return datas;
        }

        /// <summary>
        /// 查询指定图片ae地址的地址
        /// </summary>
        internal Dictionary<string, string> GetAeImageBrankPaths(string[] imageUri)
        {
            var paths = new Dictionary<string, string>();
            if (imageUri != null)
            {
                foreach (var item in imageUri.Distinct())
                {
                    if (!string.IsNullOrEmpty(item) && Uri.TryCreate(item, UriKind.Absolute, out Uri uri) && !uri.IsFile && Regex.IsMatch(item, ProductImagePattern, RegexOptions.IgnoreCase))
                    {
                        paths[item] = System.IO.Path.GetFileName(uri.LocalPath);
                    }
                }
            }
            return paths;
        }

        /// <summary>
        /// 根据路径查询图片是否存在AE的图片银行中
        /// </summary>
        /// <param name="imageUris">全路径</param>
        /// <returns>返回已经在图片银行的图片链接</returns>
        public string[] QueryPhotoBankImageByPaths(string[] imageUris)
        {
            var paths = GetAeImageBrankPaths(imageUris);
            ariseImage = SdkAriseLogin.CreateMiraviaImage(CurrentShop);
            var result = new List<string>();
            // With no valid links, no request is made and an empty array is returned.
            if (paths.Any())
            {
                //分20个分割每次查询
                int page = 0, pageSize = 20;
                IEnumerable<KeyValuePair<string, string>> datas;
                do
                {
                    int reloadTimes = 1;
                    page++;
                    datas = paths.Skip((page - 1) * pageSize).Take(pageSize);
                    if (datas != null && datas.Any())
                    {
                        for (int chongFu = 1; chongFu <= reloadTimes; chongFu++)
                        {
                            var request = new MiraviaQueryPhotoBankImageByPathsRequest { paths = datas.Select(s => s.Value).ToArray() };
                            var response = ariseImage.QueryPhotoBankImageByPaths(request);
                            SdkAriseLogin.LoggerInfo("查询该图片链接是否存在", request, response);
                            SdkAriseLogin.HandleError(response);
                            var reslut = response?.Body?.result?.images;
                            var redyImages = new List<string>();
                            // images is read as text; values of two characters or fewer are
                            // treated as holding no images.
                            if (reslut != null && reslut.Length > 2)
                            {
                                //获取urls
                                foreach (var info in paths)
                                {
                                    // A link counts as present when its file name appears anywhere
                                    // in the returned text, by ordinal comparison.
                                    if (reslut.IndexOf(info.Value, StringComparison.Ordinal) > -1)
                                        result.Add(info.Key);
                                }
                            }
                            result.AddRange(redyImages);
                        }
                    }
                } while (datas.Count() == pageSize);
            }
            return result.ToArray();
        }
        #endregion

        #region 使用官方介绍方法，此方案图片会异步，图片不能复用，制作图片要用户每次制作图片要把图片转存到空间内，允许用户自己处理file对象或url

        /// <summary>
        /// 使用官方方案 切换group-id到图片银行
        /// </summary> 
        public string UploadImageForSdk(string imageUrl, long groupId)
        {
            ariseImage = SdkAriseLogin.CreateMiraviaImage(CurrentShop);
            var buffer = ImageUtility.DownloadImage(imageUrl);
            // Unlike UploadTempImageForSdk, the bytes are not converted; the name uses the
            // detected type.
            var fileType = FileUtility.GetFileType(buffer);
            var request = new MiraviaUploadImageForSdkRequest
            {
                FileData = buffer,
                FileName = ImageUtility.GetMD5HashFromFile(buffer) + "." + fileType,
                GroupId = groupId == 0 ? null : groupId.ToString()
            };
            var response = ariseImage.UploadImageForSdk(request);
            SdkAriseLogin.LoggerInfo("上传图片到图片银行(推荐使用)", request, response);
            SdkAriseLogin.HandleError(response);
            return response?.Body?.result?.photobank_url;
        }
        #endregion
    }
}
