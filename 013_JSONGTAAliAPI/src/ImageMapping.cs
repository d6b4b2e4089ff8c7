/*
 * Extension methods that turn AliExpress photo bank responses (the Qimen SDK types and an MS.Qm
 * custom response) into this library's own entity types. The group and image listing overloads
 * copy each element field by field into a new array, converting numeric text with ToInt64 or
 * ToInt32. The query overload matches the response text against a dictionary the caller passes in.
 * Both upload overloads build an UploadImageResult the same way. The methods share no state and
 * can be called in any order; missing input gives an empty array, an empty list or null rather
 * than an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QimenCloud.Api.scene6h9hgk3463.Response;
using JSON.GTA.Ali.Entity;

namespace JSON.GTA.Ali.API
{
    /// <summary>
    /// 基本信息
    /// </summary>
    public static class ImageMapping
    {
        /// <summary>
        /// 映射图片分组
        /// </summary>
        public static AliImageGroup2[] Mapping(this AliexpressPhotobankListgroupResponse response)
        {
            // The null-conditional chain with "?? false" treats a null response, a null Result, a
            // null list and an empty list alike, so each of them falls through to the empty array
            // instead of a null return.
            if (response != null && (response.Result?.PhotoBankImageGroupList?.Any() ?? false))
            {
                var photoBankImageGroupList = response.Result?.PhotoBankImageGroupList;

                // The array is sized from the source count, so element i of the source always
                // lands at index i and the original order is kept.
                var aliImageGroups = new AliImageGroup2[photoBankImageGroupList.Count()];
                for (int i = 0; i < aliImageGroups.Length; i++)
                {
                    aliImageGroups[i] = new AliImageGroup2(
                                            photoBankImageGroupList[i].GroupId.ToInt64(), //long groupId,  
                                            photoBankImageGroupList[i].GroupName //string groupName
                                        );
                }

                return aliImageGroups;
            }

            return new AliImageGroup2[0];
        }

        /// <summary>
        /// 映射图片列表
        /// </summary>
        public static AliImage2[] Mapping(this AliexpressPhotobankListimagepaginatioResponse response)
        {
            // This is the same guard as in the group overload, so a response with no images
            // returns an empty array, never null.
            if (response != null && (response.Result?.Images?.Any() ?? false))
            {
                var images = response.Result?.Images;

                var aliImages = new AliImage2[images.Count];
                for (int i = 0; i < aliImages.Length; i++)
                {
                    aliImages[i] = new AliImage2(
                                            images[i].Iid,  //string iid,
                                            images[i].DisplayName,  //string displayName,
                                            images[i].Url,  //string url,  
                                            images[i].GroupId.ToInt64(), //long groupId,
                                            images[i].Width.ToInt32(), //int width,
                                            images[i].Height.ToInt32(), //int height,
                                            images[i].ReferenceCount.ToInt32(), //int referenceCount,
                                            images[i].FileSize //string fileSize
                                        );
                }

                return aliImages;
            }

            return new AliImage2[0];
        }

        /// <summary>
        /// 映射获取图片电商接口响应
        /// </summary>
        public static List<string> Mapping(this AliexpressPhotobankQueryphotobankimagResponse response, 
            Dictionary<string, string> maps)
        {
            // Images is scanned as raw text and never parsed. The length check skips null and any
            // string of two characters or fewer, such as "[]", which yields an empty list.
            string images = response?.Result?.Images;
            var list = new List<string>();

            if (images != null && images.Length > 2)
            {
                // A key is returned when its value appears anywhere in the text as an exact,
                // case-sensitive substring. For example, maps {"a": "x1"} with text containing
                // "x1" gives ["a"]. A value that sits inside a longer identifier also matches.
                foreach (var item in maps)
                {
                    if (images.IndexOf(item.Value, StringComparison.Ordinal) > -1)
                    {
                        list.Add(item.Key);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// 映射上传图片Qimen响应
        /// </summary>
        public static UploadImageResult Mapping(this AliexpressPhotobankUploadimageforsdkResponse response)
        {
            var result = response?.Result;
            if (result != null)
            {
                // Double quotes are removed from Status before it goes to ToEmun, with
                // default(UploadImageStatus) passed as the second argument.
                return new UploadImageResult(
                    result.FileName,
                    result.PhotobankUrl,
                    result.Status.Replace("\"", "").ToEmun(default(UploadImageStatus)),
                    result.Width.ToInt32(),
                    result.Height.ToInt32(),
                    result.PhotobankTotalSize.ToDouble(),
                    result.PhotobankUsedSize.ToDouble()
                );
            }
            // A missing result is reported as null rather than an empty object, so callers must
            // check for null.
            return null;
        }

        /// <summary>
        /// 映射上传图片MS响应
        /// </summary>
        public static UploadImageResult Mapping(this MS.Qm.PhotobankUploadimageforsdkCustomResponse response)
        {
            // This maps the same seven fields, in the same order, as the Qimen overload but reads
            // them from the custom response's snake_case properties, so changes to one overload
            // need matching changes to the other.
            var result = response?.aliexpress_photobank_redefining_uploadimageforsdk_response?.result;
            if (result != null)
            {
                return new UploadImageResult(
                    result.file_name,
                    result.photobank_url,
                    result.status.Replace("\"", "").ToEmun(default(UploadImageStatus)),
                    result.width.ToInt32(),
                    result.height.ToInt32(),
                    result.photobank_total_size.ToDouble(),
                    result.photobank_used_size.ToDouble()
                );
            }
            return null;
        }
    }
}
