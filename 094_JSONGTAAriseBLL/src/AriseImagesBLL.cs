/*
 * Decides whether product image addresses need uploading, and narrows address lists before a
 * photo-bank query. The real work goes to a ProductImageAPI obtained once per shop in the
 * constructor. AriseImage and UploadTempImageForSdk return the given address unchanged when it can
 * already be used, and otherwise return whatever the API upload gives back. The two
 * QueryPhotoBankImageByPaths overloads drop entries that cannot be used and query only with what
 * remains.
 */
using JSON.GTA.Arise.API;
using JSON.GTA.Arise.Entity;
using JSON.GTA.BLL;
using JSON.GTA.Entity;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
namespace JSON.GTA.Arise.BLL
{
    public class AriseImagesBLL
    {
        /// <summary>
        /// Shared API object from ProductImageAPI.EnsureInstance for this shop; every upload and
        /// query in this class goes through it.
        /// </summary>
        ProductImageAPI productImageAPI;

        public AriseImagesBLL(OnlineShop shop)
        {
            productImageAPI = ProductImageAPI.EnsureInstance(shop);
        }
        /// <summary>
        ///检查并上传图片
        /// </summary>
        /// <param name="imageUri"></param>
        /// <param name="IsUploading">是否强制上传</param>
        /// <returns></returns>
        public string AriseImage(string imageUri, string[] aeImageUris, bool IsUploading = false)
        {
            //如果在图片银库中，但不强制上传，则直接返回
            if (aeImageUris != null && aeImageUris.Contains(imageUri) && !IsUploading)
            {
                // Contains is an exact, case-sensitive string match, so the same address in
                // different letter case is uploaded again; a null list always leads to an upload.
                return imageUri;
            }
            else//不在银库中则上传
            {
                return productImageAPI.UploadImageForSdk(imageUri, 0);
            }
        }

        /// <summary>
        ///检查并上传图片
        /// </summary>
        /// <param name="imageUri"></param>
        /// <param name="IsUploading">是否强制上传</param>
        /// <returns></returns>
        public string UploadTempImageForSdk(string imageUri, bool IsUploading = false,
             Dictionary<string, string> /*<文件路径，阿里云的远程地址>*/ImageUris = null
            )
        {
            if (string.IsNullOrWhiteSpace(imageUri))
            {//空地址不做处理
                return imageUri;
            }
            // The cache is checked before IsUploading, so a cached remote address is returned even
            // when an upload is forced.
            if (ImageUris.IsEmptyAndGreaterThanZero() && ImageUris.ContainsKey(imageUri))
            {//优先从缓存的远程文件地址去取
                return ImageUris[imageUri];
            }
            if (IsUploading)
            {//强制上传
                return productImageAPI.UploadTempImageForSdk(imageUri);
            }
            else
            {//非强制上传
                if (!Regex.IsMatch(imageUri, @"https?://.*?alicdn.com/kf/.*?(jpg|jpeg|gif)"))
                {//非1688地址则上传
                    return productImageAPI.UploadTempImageForSdk(imageUri);
                }
                else
                {
                    return imageUri;
                }
            }

        }

        /// <summary>
        ///查询图片银行图片
        /// </summary>
        /// <param name="aeImageUris"></param>
        /// <returns></returns>
        public string[] QueryPhotoBankImageByPaths(params string[] aeImageUris)
        {

            List<string> imageUris = new List<string>();
            //遍历把本地文件过滤出来
            foreach (var item in aeImageUris)
            {
                try
                {
                    // Relative paths such as a.jpg make the Uri constructor throw and are dropped
                    // by the empty catch. Absolute local paths such as C:\img\a.jpg give IsFile
                    // true and are dropped too, so only remote addresses reach the query.
                    Uri uri = new Uri(item);
                    //判断绝对路径是否是一个有效的本地文件路径
                    if (!uri.IsFile)
                    {
                        imageUris.Add(item);
                    }
                }
                catch (Exception)
                {
                }
            }
            //过滤后没有数据则直接返回
            if (!imageUris.IsEmptyAndGreaterThanZero())
            {
                // When the extension check fails, the filtered list is returned as is and no API
                // call is made.
                return imageUris.ToArray();
            }
            else//使用过滤后的数据进行查询
            {
                return productImageAPI.QueryPhotoBankImageByPaths(imageUris.ToArray());
            }
        }

        #region

        /// <summary>
        /// 正对集合进行重构而已
        /// </summary>
        /// <param name="ImageUris"></param>
        /// <returns></returns>
        public string[] QueryPhotoBankImageByPaths(IEnumerable<AriseProductImage> ImageUris)
        {
            // A null collection makes the whole chain null; items with a blank ImageUri are
            // skipped before the addresses are taken.
            string[] imageUris = ImageUris?.Where(o => !string.IsNullOrWhiteSpace(o.ImageUri))?.Select(o => o.ImageUri)?.ToArray(); ;
            //没有图片地址则直接返回
            if (!imageUris.IsEmptyAndGreaterThanZero())
            {
                return imageUris;
            }
            else//使用过滤后的数据进行查询
            {
                return productImageAPI.QueryPhotoBankImageByPaths(imageUris);
            }
        }
        #endregion
    }
}
