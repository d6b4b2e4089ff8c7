/*
 * Uploads product images and videos to Shopee's media space for one online shop. Image uploads
 * return the Shopee URL for each source image, picked by the shop's site region with the first URL
 * as fallback. A batch upload then rejects results in which two images got the same Shopee URL.
 * Video upload checks the file, sends it as an init call, 4 MB parts and a completion call, then
 * polls for the processed result and writes the upload id, thumbnail and video URL back onto the
 * VideoInfo it was given. Each call gets its media client from ApiHelper.GetShopeeMediaApi2 for
 * the shop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.Shopee.Entity;
using MS.Shopee.Sdk2.ERP;
using MS.Shopee.Sdk2;
using JSON.GTA.Exceptions;
using MS.Shopee.Sdk2.RequestModel.MediaSpace;
using System.Threading;
using JSON.GTA.Entity;
using Newtonsoft.Json;

namespace JSON.GTA.Shopee.API
{
    public class MediaApi
    {
        /// <summary>
        /// Shared instance; the class has no fields, so calls through it share no state.
        /// </summary>
        public static MediaApi Current { get; } = new MediaApi();

        /// <summary>
        /// 上传商品图片接口
        /// </summary>
        /// <param name="shopInfo"></param>
        /// <param name="imageUrls"></param>
        /// <returns></returns>
        public Dictionary<string, string> UploadImage(OnlineShop shopInfo, List<string> imageUrls)
        {
            try
            {
                // Keyed by the source URL, so a source URL that appears twice in imageUrls makes
                // Add throw, and that error is rethrown below as a plain Exception.
                Dictionary<string, string> dicImageUrls = new Dictionary<string, string>();
                if (shopInfo == null)
                {
                    throw new DataException("店铺数据信息有误,请检查店铺授权状态!");
                }
                if (imageUrls == null || !imageUrls.Any())
                {
                    throw new DataException("图片地址不能为空!");
                }
                // One client serves every image. Images are sent in list order and the first
                // failure stops the loop, while the images already sent stay uploaded.
                var api = ApiHelper.GetShopeeMediaApi2(shopInfo);
                for (int i = 0; i < imageUrls.Count; i++)
                {
                    var _image = imageUrls[i];
                    // Whatever ApiHelper.ValidationImageSize returns for the URL is what gets
                    // uploaded.
                    var _file = ApiHelper.ValidationImageSize(_image);
                    var response = api.UploadProductImg(_file);
                    ApiHelper.LoggerInfo("UploadProductImg", _image, JsonConvert.SerializeObject(response));
                    if (response != null && response.response != null)
                    {
                        // A BR shop always takes the first returned URL; other sites look for the
                        // URL whose region equals the ShopSite name and fall back to the first
                        // one.
                        if (shopInfo.ShopSite.Equals(ShopSite.BR))
                        {
                            dicImageUrls.Add(_image, response.response.image_info.image_url_list[0].image_url);
                        }
                        else
                        {
                            var data = response.response.image_info.image_url_list.Find(x => x.image_url_region.Equals(shopInfo.ShopSite.ToString()));
                            if (data == null)
                            {
                                data = response.response.image_info.image_url_list[0];
                            }
                            dicImageUrls.Add(_image, data.image_url);
                        }
                    }
                    else
                    {
                        // A response without a body is turned into an AliApiException carrying the
                        // response's error and message.
                        throw new AliApiException(ShopType.ShopeeV2, "UploadProductImg", response.error, response.message);
                    }
                }
                //判断上传图片是否有重复
                if (dicImageUrls.Any())
                {
                    string _repeatDesc = string.Empty;
                    // Only the last value group that occurs more than once is kept, so just one
                    // duplicate pair is reported.
                    foreach (var g in dicImageUrls.Values.GroupBy(v => v))
                    {
                        var itemCount = g.Count();
                        if (itemCount != 1)
                        {
                            _repeatDesc = g.FirstOrDefault()?.ToString();
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(_repeatDesc))
                    {
                        // Positions are 1-based in dictionary order. Example: values a, b, a give
                        // first 1 and second 3, and the message names images 1 and 3.
                        var _repeatFirstIndex = 0; var _repeatSecordIndex = 0;
                        var _index = 0;
                        foreach (var item in dicImageUrls)
                        {
                            ++_index;
                            if (item.Value == _repeatDesc && _repeatFirstIndex == 0)
                            {
                                _repeatFirstIndex = _index;
                            }
                            else if (item.Value == _repeatDesc && _repeatSecordIndex == 0)
                            {
                                _repeatSecordIndex = _index;
                            }
                        }
                        if (_repeatFirstIndex > 0 && _repeatSecordIndex > 0 && _repeatSecordIndex > _repeatFirstIndex)
                        {
                            throw new Exception(string.Format("第【{0}】张,第【{1}】张 图片重复,请选择重试或者删除其中一张发布", _repeatFirstIndex, _repeatSecordIndex));
                        }
                    }
                }
                return dicImageUrls;
            }
            catch (DataException dex)
            {
                // A DataException is reported as code:message; every other exception is rethrown
                // with only its message, so its original type is not kept.
                throw new Exception(dex.Code + ":" + dex.Messge);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 上传图片接口
        /// </summary>
        /// <param name="shopInfo"></param>
        /// <param name="imageUrl"></param>
        /// <returns></returns>
        public string UploadImage(OnlineShop shopInfo, string imageUrl)
        {
            // Single-image variant using the same region rule, but with no duplicate check and no
            // rewrapping of exceptions.
            var api = ApiHelper.GetShopeeMediaApi2(shopInfo);
            var _file = ApiHelper.ValidationImageSize(imageUrl);
            var response = api.UploadProductImg(_file);
            ApiHelper.LoggerInfo("UploadProductImg", imageUrl, JsonConvert.SerializeObject(response));
            if (response != null && response.response != null)
            {
                var _siteType = shopInfo.ShopSite;
                if (_siteType.Equals(ShopSite.BR))
                {
                    return response.response.image_info.image_url_list[0].image_url;
                }
                else
                {
                    var data = response.response.image_info.image_url_list.Find(x => x.image_url_region.Equals(shopInfo.ShopSite.ToString()));
                    if (data == null)
                    {
                        data = response.response.image_info.image_url_list[0];
                    }
                    return data.image_url;
                }
            }
            else
            {
                throw new AliApiException(ShopType.ShopeeV2, "UploadProductImg", response.error, response.message);
            }
        }

        /// <summary>
        /// Uploads a local video in parts and waits for Shopee to finish processing it. On success
        /// model.VideoUploadId is set and, where the MY region has entries, model.ThumbnailUrl and
        /// model.VideoUrl are replaced by Shopee URLs.
        /// </summary>
        public void UploadVideo(OnlineShop shopInfo, VideoInfo model)
        {
            var api = ApiHelper.GetShopeeMediaApi2(shopInfo);

            try
            {
                FileInfo fileInfo = new FileInfo(model.VideoUrl);
                string upLoadID = string.Empty;

                // model.VideoUrl must be a local file path at this point.
                if (fileInfo != null && fileInfo.Exists)  //如果存在该文件
                {
                    // Size is measured in MiB and 30 is already rejected. Example: 31,457,280
                    // bytes is exactly 30.0 and fails, while one byte less passes.
                    if (fileInfo.Length / Math.Pow(1024, 2) >= 30) //视频最大只能30MB
                    {
                        throw new AliApiException(ShopType.ShopeeV2, "UploadVideo", "上传失败", "视频最大只能30MB");
                    }

                    // The whole-file MD5 and the byte length are sent to init; the cast to int
                    // cannot overflow because of the 30 MB limit above.
                    string md5 = Common.GetMD5HashFromFile(model.VideoUrl);
                    var initVideoUploadResponse = api.InitVideoUpload(md5, Convert.ToInt32(fileInfo.Length));

                    // If InitVideoUpload fails, an AliApiException is thrown and model is left
                    // unchanged.
                    if (initVideoUploadResponse.IsSuccess)
                    {
                        upLoadID = initVideoUploadResponse.response.video_upload_id;
                        int fileLength = Convert.ToInt32(fileInfo.Length);
                        byte[] fileBytes = System.IO.File.ReadAllBytes(model.VideoUrl);
                        int fileIndex = 0;
                        int videoPartIndex = 0;
                        List<int> part_seq_list = new List<int>();
                        DateTime time = DateTime.Now;
                        // Cuts the file into 4 MiB parts with the last one shorter, each sent with
                        // its own MD5. Example: a 10 MiB file gives parts of 4, 4 and 2 MiB with
                        // part_seq 0, 1 and 2.
                        while (fileLength - fileIndex > 0)
                        {
                            part_seq_list.Add(videoPartIndex);
                            byte[] part = new byte[fileLength - fileIndex > 4 * 1024 * 1024 ? 4 * 1024 * 1024 : fileLength - fileIndex];
                            Buffer.BlockCopy(fileBytes, fileIndex, part, 0, part.Length);
                            fileIndex += part.Length;
                            string partMD5 = Common.GetMD5Hash(part);
                            var rssp = api.UploadVideoPart(new UploadVideoPartRequestModel()
                            {
                                content_md5 = partMD5,
                                part_content = part,
                                video_upload_id = upLoadID,
                                part_seq = videoPartIndex,
                            }, fileInfo.Name);
                            videoPartIndex++;
                        }
                        // Completion lists every part number sent and reports the milliseconds
                        // since the first part started.
                        api.CompleteVideoUpload(new CompleteVideoUploadRequestModel()
                        {
                            video_upload_id = upLoadID,
                            part_seq_list = part_seq_list,
                            report_data = new Report_data()
                            {
                                upload_cost = (int)(DateTime.Now - time).TotalMilliseconds,
                            },
                        });
                        // The upload id is stored before polling, so the model already carries it
                        // even if polling later throws.
                        model.VideoUploadId = upLoadID;
                        //获取视频
                        var _index = 0;
                        // It waits 15 s before each check and ends on FAILED, which throws, when
                        // video_info is present, or after 40 checks (10 minutes), which throws.
                        while (true)
                        {
                            Thread.Sleep(15000);
                            var videoUploadResult = api.GetVideoUploadResult(upLoadID);
                            ApiHelper.LoggerInfo("UploadVideo", model.VideoUrl, JsonConvert.SerializeObject(videoUploadResult));
                            if (videoUploadResult != null && videoUploadResult.response != null)
                            {
                                if (videoUploadResult.response.status == "FAILED")
                                {
                                    throw new AliApiException(ShopType.ShopeeV2, "UploadVideo", "获取视频失败", videoUploadResult.response.message);
                                }
                                else if (videoUploadResult.response.video_info != null)
                                {
                                    // Thumbnail and video URL are always taken for the MY region
                                    // whatever the shop's site; if none matches, the field keeps
                                    // its old value, which for VideoUrl is the local path.
                                    var _thumbnail = videoUploadResult.response.video_info.thumbnail_url_list.Find(x => x.image_url_region.Equals(ShopSite.MY.ToString()));
                                    if (_thumbnail != null)
                                    {
                                        model.ThumbnailUrl = _thumbnail.image_url;
                                    }
                                    var _video = videoUploadResult.response.video_info.video_url_list.Find(e=> e.video_url_region.Equals(ShopSite.MY.ToString()));
                                    if (_video != null)
                                    {
                                        model.VideoUrl = _video.video_url;
                                    }
                                    break;
                                }
                            }
                            // Every check counts toward the limit, including those that came back
                            // without a response.
                            if (++_index >= 40)
                            {
                                throw new AliApiException(ShopType.ShopeeV2, "UploadVideo", "获取视频失败", "视频处理超时");
                            }
                        }
                    }
                    else
                    {
                        throw new AliApiException(ShopType.ShopeeV2, "InitVideoUpload", initVideoUploadResponse.error, initVideoUploadResponse.message);
                    }
                }
                else //该路径下给出的文件不存在
                {
                    throw new AliApiException(ShopType.ShopeeV2, "UploadVideo", "上传失败", "指定的文件路径不正确");
                }
            }
            catch (Exception ex)
            {
                // Every failure above, including the AliApiExceptions thrown on purpose, is
                // wrapped again with the full exception text as its message.
                throw new AliApiException(ShopType.ShopeeV2, "UploadVideo", "上传失败", ex.ToString());
            }

        }

    }
}
