/*
 * Uploads images to an Arise shop and checks which image URLs already exist in its photo bank,
 * keeping one cached instance per shop id. Each public call first runs SdkAriseLogin.LoginVerify
 * on the shop. It then builds a fresh Miravia image client from the shop's current access token
 * and stores it in ariseImage. Responses are logged and passed through ApiHelper.HandleError, so
 * an error response throws before any result is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using JSON.GTA.Entity;
using JSON.GTA.Exceptions;
using JSON.GTA.Utilities;
using MS.Miravia.SDK.Api;
using MS.Miravia.SDK.Dtos;
using MS.Miravia.SDK.Dtos.Request;
using MS.Miravia.SDK.Impl;
using MS.Miravia.SDK.Interface;
using System.IO;

namespace JSON.GTA.Arise.API
{
    public class ProductImageAPI
    {
        /// <summary>
        /// Instances keyed by ShopId; EnsureInstance locks this dictionary while reading and
        /// adding.
        /// </summary>
        private static readonly Dictionary<long, ProductImageAPI> Dict = new Dictionary<long, ProductImageAPI>();
        public IMiraviaImage ariseImage;
        /// <summary>
        /// Matching is unanchored and case-insensitive in use: a URL passes if it contains an http
        /// or https address with alicdn.com/kf/ followed later by jpg, jpeg or gif.
        /// </summary>
        public const string ProductImagePattern = @"https?://.*?alicdn.com/kf/.*?(jpg|jpeg|gif)";

        public OnlineShop CurrentShop { get; }

        private ProductImageAPI(OnlineShop shop)
        {
            CurrentShop = shop;
        }

        /// <summary>
        /// The first shop object seen for an id is kept. A later call with another object for the
        /// same id gets the cached instance, whose CurrentShop is still the first object.
        /// </summary>
        public static ProductImageAPI EnsureInstance(OnlineShop shop)
        {
            lock (Dict)
            {
                ProductImageAPI api;
                if (!Dict.TryGetValue(shop.ShopId, out api))
                {
                    api = new ProductImageAPI(shop);
                    Dict[shop.ShopId] = api;
                }
                return api;
            }
        }

        public string UploadTempImageForSdk(string imageUrl)
        {
            #region 完成图片上传操作，并返回上传后的地址
            SdkAriseLogin.LoginVerify(CurrentShop);
            ariseImage = new MiraviaImage(new MiraviaAccountInfo
            {
                AccessToken = CurrentShop.AccessToken
            });
            FileType type = FileType.JPG;
            var datas = ConverterImage(ImageUtility.DownloadImage(imageUrl), out type);
            // The name is the MD5 hash of the final bytes plus the FileType name, so identical
            // bytes always get the same name, for example a hash followed by ".JPG".
            string fileName = ImageUtility.GetMD5HashFromFile(datas) + "." + type.ToString();
            var req = new MiraviaUploadTempImageForSdkRequest
            {
                FileData = @datas,
                FileName = fileName
            };
            var result = ariseImage.UploadTempImageForSdk(req);
            ApiHelper.LoggerInfo("上传图片到临时目录(推荐使用)", req, result);
            ApiHelper.HandleError(result);
            // Returns null if the body or its result is missing.
            return result?.Body?.result?.url;
            #endregion
        }

        /// <summary>
        /// GIF and JPG bytes are returned unchanged. Any other detected type is converted to JPG
        /// and the out type is set to JPG, so the file name extension matches the data.
        /// </summary>
        private static byte[] ConverterImage(byte[] datas, out FileType fileType)
        {
            fileType = FileUtility.GetFileType(datas);
            if (fileType != FileType.GIF&& fileType != FileType.JPG)
            {
                datas = ImageUtility.ConvertImageFormatTo(datas, FileType.JPG, false);
                fileType = FileType.JPG;
            }
            return datas;
        }

        internal Dictionary<string, string> GetAeImageBrankPaths(string[] imageUri)
        {
            var oaurl = new Dictionary<string, string>();
            if (imageUri != null)
            {
                foreach (var url in imageUri.Distinct())
                {
                    Uri uri;
                    if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out uri) || uri.IsFile ||
                        !Regex.IsMatch(url, ProductImagePattern, RegexOptions.IgnoreCase)) continue;
                    oaurl[url] = Path.GetFileName(uri.LocalPath);
                }
            }
            return oaurl;
        }

        public string[] QueryPhotoBankImageByPaths(string[] imageUris)
        {
            SdkAriseLogin.LoginVerify(CurrentShop);
            var images = GetAeImageBrankPaths(imageUris);
            ariseImage = new MiraviaImage(new MiraviaAccountInfo
            {
                AccessToken = CurrentShop.AccessToken
            });
            var exist_ourl = new List<string>();
            if (images.Any())
            {
                int idx = 0;
                // Paths are sent 20 at a time. 45 images make pages of 20, 20 and 5, and the loop
                // stops after the short page.
                int take = 20;
                IEnumerable<KeyValuePair<string, string>> page;
                do
                {
                    int repeateCount = 1;
                    idx++;
                    page = images.Skip((idx - 1) * take).Take(take);
                    // An empty page happens when the count is an exact multiple of 20, for example
                    // the third page for 40 images. Here continue jumps to the while test, which
                    // ends the loop because 0 is not 20.
                    if (page == null || !page.Any()) continue;
                    // With repeateCount fixed at 1, each page is requested once.
                    for (int r = 0; r < repeateCount; r++)
                    {
                        var req = new MiraviaQueryPhotoBankImageByPathsRequest
                        {
                            paths = page.Select(s => s.Value).ToArray()
                        };
                        var result = ariseImage.QueryPhotoBankImageByPaths(req);
                        ApiHelper.LoggerInfo("查询该图片链接是否存在", req, result);
                        ApiHelper.HandleError(result);
                        var imgstr = result?.Body?.result?.images;
                        var imgurls = new List<string>();
                        // Responses of two characters or fewer count as holding no images.
                        // Otherwise each file name is searched for as plain text in the returned
                        // string, across every collected entry rather than only the current page,
                        // and each hit adds the original URL.
                        if (imgstr != null && imgstr.Length > 2)
                        {
                            foreach (var pair in images)
                            {
                                if (imgstr.IndexOf(pair.Value, StringComparison.Ordinal) <= -1) continue;
                                exist_ourl.Add(pair.Key);
                            }
                        }
                        exist_ourl.AddRange(imgurls);
                    }
                } while (page.Count() == take);
            }
            return exist_ourl.ToArray();
        }

        /// <summary>
        /// Unlike the temp upload, the downloaded bytes are sent unconverted, with their detected
        /// type in the file name. A groupId of 0 sends no group, and the photo bank URL is
        /// returned, or null if the result is missing.
        /// </summary>
        public string UploadImageForSdk(string imageUrl, long groupId)
        {
            #region 完成图片上传操作，并返回上传后的地址
            SdkAriseLogin.LoginVerify(CurrentShop);
            ariseImage = new MiraviaImage(new MiraviaAccountInfo
            {
                AccessToken = CurrentShop.AccessToken
            });

            var filedata = ImageUtility.DownloadImage(imageUrl);
            var type = FileUtility.GetFileType(filedata);
            var req = new MiraviaUploadImageForSdkRequest
            {
                FileData = filedata,
                FileName = ImageUtility.GetMD5HashFromFile(filedata) + "." + type.ToString(),
                GroupId = groupId == 0 ? null : groupId.ToString()
            };

            var result = ariseImage.UploadImageForSdk(req);
            ApiHelper.LoggerInfo("上传图片到图片银行(推荐使用)", req, result);
            ApiHelper.HandleError(result);
            return result?.Body?.result?.photobank_url;
            #endregion
        }
    }
}
