/*
 * Converts image paths between absolute local paths under the shop's platform image directory and
 * paths relative to that directory, for single values and for every img src in an HTML fragment.
 * The constructor fixes the directory once, with a trailing backslash. GetRelativePath strips it
 * from matching file URIs, GetAbsolutePath prepends it to values with no colon, and
 * ProccessDetailImage applies one of the two to each img src.
 */
using System;
using HtmlAgilityPack;
using JSON.GTA.Entity;
using System.Web;
using JSON.GTA.Utilities;
using System.IO;
using System.Text.RegularExpressions;

namespace JSON.GTA.Ali.DAL
{
    class ImageHelper
    {
        private readonly string _imageLocalPath;
        public ImageHelper(OnlineShop currentShop)
        {
            string imgPath = currentShop.GetPlatformImagePath();
            // Ensures the trailing backslash that the prefix match and Path.Combine below rely on;
            // an empty image path throws IndexOutOfRangeException here.
            if (imgPath[imgPath.Length - 1] != @"\"[0])
            {
                imgPath += @"\";
            }
            _imageLocalPath = imgPath;
        }

        /// <summary>
        /// 获取图片的相对路径，不是本地图片则返回原图片uri
        /// </summary>
        /// <param name="imageUrl">图片URI</param>
        /// <remarks>不支持旧的操作系统路径格式</remarks>
        /// <returns>图片相对路径</returns>
        public string GetRelativePath(string imageUrl)
        {
            if (String.IsNullOrWhiteSpace(imageUrl))
            {
                return string.Empty;
            }

            imageUrl = imageUrl.Trim();
            Uri path;
            if (Uri.TryCreate(StringUtility.CompletionUri(imageUrl), UriKind.Absolute, out path))
            {
                if (path.IsFile && path.LocalPath.Length > _imageLocalPath.Length && string.Compare(_imageLocalPath, path.LocalPath.Substring(0, _imageLocalPath.Length), true) == 0)
                {
                    return path.LocalPath.Substring(_imageLocalPath.Length);
                }
            }
            return imageUrl;
        }

        /// <summary>
        /// 转换成当前店铺的平台图片路径
        /// </summary>
        /// <param name="imageUri"></param>
        /// <returns></returns>
        public string GetAbsolutePath(string imageUri)
        {
            if (string.IsNullOrWhiteSpace(imageUri)) { return string.Empty; }

            string imageLocalPath;
            // No colon means no scheme or drive letter, so the value is treated as relative:
            // a\b.jpg becomes D:\Img\a\b.jpg. Values with a colon, such as http links or drive
            // paths, come back unchanged, and if Path.Combine throws, the input is used as is.
            if (imageUri.IndexOf(':') == -1)  //还未本地化的链接  
            {
                try
                {
                    imageLocalPath = Path.Combine(_imageLocalPath, imageUri);
                }
                catch
                {
                    imageLocalPath = imageUri;
                }
            }
            else
            {
                return imageUri;
            }

            return imageLocalPath;
        }


        /// <summary>
        ///  用正则匹配文本中图片的路径，并且替换为符合平台的图片路径
        /// </summary>
        /// <param name="detail">描述文本内容</param>
        /// <param name="IsAbsolute">true获取绝对路径,false获取相对路径</param>
        /// <returns></returns>
        public string ProccessDetailImage(string detail, bool IsAbsolute)
        {
            if (!String.IsNullOrWhiteSpace(detail))
            {
                HtmlDocument html = new HtmlDocument();
                html.LoadHtml(detail);
                HtmlNodeCollection nodes = html.DocumentNode.SelectNodes("//img");
                if (nodes != null)
                {
                    foreach (HtmlNode node in nodes)
                    {
                        // Decoded before parsing, and encoded again when written back, so entities
                        // such as &amp; in the src survive the round trip.
                        var src = HttpUtility.HtmlDecode(node.GetAttributeValue("src", String.Empty));
                        Uri path;
                        if (Uri.TryCreate(StringUtility.CompletionUri(src), UriKind.Absolute, out path))
                        {
                            if (!path.IsFile)
                            {
                                // Protocol-relative links get an http: prefix. Because the result
                                // then contains a colon, GetAbsolutePath leaves it alone, and
                                // GetRelativePath returns it because it is not a file URI.
                                src = src.StartsWith("//", StringComparison.Ordinal) ? ("http:" + src) : src;
                            }
                        }
                        if (!String.IsNullOrWhiteSpace(src))
                        {
                            if (IsAbsolute == true)
                            {
                                src = GetAbsolutePath(src);
                            }
                            else
                            {
                                src = GetRelativePath(src);
                            }

                            node.SetAttributeValue("src", HttpUtility.HtmlEncode(src));
                        }
                    }

                    // Re-serialized only when at least one img exists; otherwise the original text
                    // comes back.
                    return html.DocumentNode.InnerHtml;
                }
            }
            return detail;
        }
    }
}
