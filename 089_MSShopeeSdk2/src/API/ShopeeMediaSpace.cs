/*
 * Wraps the media-space upload endpoints and combines them into two higher-level flows. An image
 * goes up in one multipart call. A video goes through init, then part uploads in file order, then
 * a completion call listing every part sequence number; the upload id from init ties these calls
 * together and is what UploadVideo returns. The URL overloads download the bytes through a shared
 * helper that rejects WEBP content, then hand off to the byte-array overloads. Video failures come
 * back as a message tagged with the stage, but errors raised while downloading are thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Text;

using MS.Shopee.Sdk2.RequestModel.MediaSpace;
using MS.Shopee.Sdk2.ResponseModel;
using MS.Shopee.Sdk2.ResponseModel.MediaSpace;

using Newtonsoft.Json;
using RestSharp;

namespace MS.Shopee.Sdk2.API
{
    /// <summary>
    /// Shop-scoped client: the base gets the shop id, the token and the flag false, while
    /// ShopeeMerchant passes true.
    /// </summary>
    public class ShopeeMediaSpace : ShopeeBase
    {
        public ShopeeMediaSpace(long shopId, string accessToken) : base(shopId, accessToken, false)
        {
        }

        /// <summary>
        /// 指定URL上传商品图片
        /// </summary>
        /// <param name="url">图片URL</param>
        /// <returns></returns>
        public BaseResponseModel<UploadImageResponseModel> UploadProductImg(string url)
        {
            // Download errors, a malformed URL and the WEBP rejection are all thrown from this
            // call, before any upload starts.
            var model = Upload(url);

            return UploadProductImg(model);
        }

        /// <summary>
        /// 通过文件内容上传商品图片
        /// </summary>
        /// <param name="fileUploadInfo">图片文件信息（文件名不传则随机生成）</param>
        /// <returns></returns>
        public BaseResponseModel<UploadImageResponseModel> UploadProductImg(FileUploadInfo fileUploadInfo)
        {
            if (fileUploadInfo == null)
            {
                throw new ArgumentNullException(nameof(fileUploadInfo));
            }

            string fileName = fileUploadInfo.FileName;
            if (string.IsNullOrWhiteSpace(fileName))
            {
                // A missing name becomes 32 hex digits from a new GUID plus ".jpg"; a name the
                // caller supplies is kept as is, extension included.
                fileName = $"{Guid.NewGuid().ToString("N")}.jpg";
            }

            // Only the bytes go into the form, under the key "image"; the name is a separate
            // argument to PostUpload.
            Dictionary<string, object> dic = new Dictionary<string, object> {
               {"image",fileUploadInfo.FileContent }
            };
            return PostUpload<UploadImageResponseModel>("/api/v2/media_space/upload_image", dic, fileName);
        }

        /// <summary>
        /// 开启视频切片上传
        /// </summary>
        /// <param name="file_md5">整个视频文件的MD5值</param>
        /// <param name="file_size">整个视频文件的大小</param>
        /// <returns></returns>
        public BaseResponseModel<InitVideoUploadResponseModel> InitVideoUpload(string file_md5, int file_size)
        {
            // The anonymous members are named after the endpoint's keys; the MD5 and the size
            // describe the whole file, not one part.
            var req = new
            {
                file_md5,
                file_size
            };

            var response = Post<InitVideoUploadResponseModel>("/api/v2/media_space/init_video_upload",
                req, false);

            return response;
        }

        /// <summary>
        /// 按切片顺序上传视频切片
        /// </summary>
        /// <returns></returns>
        public BaseResponseModel<object> UploadVideoPart(UploadVideoPartRequestModel info, string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName))
            {
                // Unlike the image upload, the generated name has no extension.
                fileName = Guid.NewGuid().ToString("N");
            }

            // UploadVideo fills these with part_seq 0, 1, 2… in file order and later sends the
            // same numbers in part_seq_list on completion.
            Dictionary<string, object> data = new Dictionary<string, object> {
               {"content_md5",info.content_md5 },
               {"part_seq",info.part_seq },
               {"video_upload_id",info.video_upload_id },
               {"part_content",info.part_content }
           };
            return PostUpload<object>("/api/v2/media_space/upload_video_part", data, fileName);
        }

        /// <summary>
        /// 完成视频上传
        /// </summary>
        /// <returns></returns>
        public BaseResponseModel<object> CompleteVideoUpload(CompleteVideoUploadRequestModel info)
        {
            // UploadVideo sets report_data.upload_cost to the elapsed milliseconds of the part
            // phase.
            return Post<object>("/api/v2/media_space/complete_video_upload", info, false);
        }

        /// <summary>
        /// 轮询视频上传结果
        /// </summary>
        /// <param name="video_upload_id">系统返回的视频ID</param>
        /// <returns></returns>
        public BaseResponseModel<GetVideoUploadResultResponseModel> GetVideoUploadResult(string video_upload_id)
        {
            var req = new
            {
                video_upload_id
            };

            // UploadVideo never calls this, so a caller who needs the processing outcome polls it
            // with the id that UploadVideo returns.
            var response = Get<GetVideoUploadResultResponseModel>("/api/v2/media_space/get_video_upload_result",
                req, false);

            return response;
        }

        /// <summary>
        /// 取消视频上传
        /// </summary>
        /// <param name="video_upload_id">系统返回的视频ID</param>
        /// <returns></returns>
        public BaseResponseModel<object> CancelVideoUpload(string video_upload_id)
        {
            var req = new
            {
                video_upload_id
            };

            // Sent as a POST, with the same single-key body as the status query.
            var response = Post<object>("/api/v2/media_space/cancel_video_upload",
                req, false);

            return response;
        }

        #region 视频上传组合方法

        /// <summary>
        /// 指定URL上传商品视频
        /// </summary>
        /// <param name="url">视频URL</param>
        /// <returns></returns>
        public BaseResponseModel<string> UploadVideo(string url)
        {
            // Upload runs before the byte overload's try block, so its exceptions propagate. The
            // downloaded video also goes through the WEBP header check.
            var model = Upload(url);

            return UploadVideo(model);
        }

        /// <summary>
        /// 通过文件内容上传商品视频
        /// </summary>
        /// <param name="fileUploadInfo">视频文件信息（文件名不传则随机生成）</param>
        /// <returns></returns>
        public BaseResponseModel<string> UploadVideo(FileUploadInfo fileUploadInfo)
        {
            if (fileUploadInfo == null)
            {
                throw new ArgumentNullException(nameof(fileUploadInfo));
            }

            // Inside this block, any exception, including one from the HTTP calls, becomes a
            // failed response whose message carries the exception text.
            try
            {
                // Null or empty content returns a message without any request being sent.
                if (fileUploadInfo.FileContent == null || fileUploadInfo.FileContent.Length == 0)
                {
                    return new BaseResponseModel<string> { message = "请提供文件流" };
                }

                // The limit is 31,457,280 bytes. A file of exactly that size passes; one byte more
                // is refused.
                if (fileUploadInfo.FileContent.Length > 30 * 1024 * 1024)
                {
                    return new BaseResponseModel<string> { message = "视频最大只能30MB" };
                }

                var fileName = fileUploadInfo.FileName;
                if (string.IsNullOrWhiteSpace(fileName))
                {
                    fileName = Guid.NewGuid().ToString("N");
                }

                // The MD5 of the whole file goes to init; each part gets its own MD5 further down.
                var strFileMd5 = Common.GetMD5Hash(fileUploadInfo.FileContent);

                var initVideoUploadResponse = InitVideoUpload(strFileMd5, fileUploadInfo.FileContent.Length);

                // The prefixes [Init], [Part] and [Complete] tell the caller which stage failed.
                if (!initVideoUploadResponse.IsSuccess)
                {
                    return new BaseResponseModel<string> { message = $"[Init]{initVideoUploadResponse.message}" };
                }

                // One id links all part uploads and the completion call, and it is the value
                // returned on success.
                var upload_id = initVideoUploadResponse.response.video_upload_id;

                int fileSize = Convert.ToInt32(fileUploadInfo.FileContent.Length);
                byte[] fileb = fileUploadInfo.FileContent;
                int offset = 0;
                int partSeq = 0;
                List<int> partSeqList = new List<int>();

                // Timing starts after init, so upload_cost covers hashing and uploading the parts,
                // not the init call.
                DateTime dtStart = DateTime.Now;
                // Parts are 4 MiB. A 10,485,760-byte file gives parts of 4,194,304, 4,194,304 and
                // 2,097,152 bytes with part_seq 0, 1 and 2, so partSeqList is [0,1,2]. The 30 MB
                // cap allows at most 8 parts.
                while (fileSize - offset > 0)
                {
                    partSeqList.Add(partSeq);

                    // The last part takes only the remaining bytes, so no part is empty or padded.
                    byte[] fileDataPart = new byte[fileSize - offset > (4 * 1024 * 1024) ? (4 * 1024 * 1024) : fileSize - offset];
                    Buffer.BlockCopy(fileb, offset, fileDataPart, 0, fileDataPart.Length);
                    offset = offset + fileDataPart.Length;

                    string strFileDataMd5 = Common.GetMD5Hash(fileDataPart);

                    var uploadVideoPartResponse = UploadVideoPart(new UploadVideoPartRequestModel
                    {
                        content_md5 = strFileDataMd5,
                        part_content = fileDataPart,
                        video_upload_id = upload_id,
                        part_seq = partSeq
                    }, fileName);

                    // A failed part returns at once; no later part and no completion call is sent
                    // for this upload id.
                    if (!uploadVideoPartResponse.IsSuccess)
                    {
                        return new BaseResponseModel<string> { message = $"[Part]{uploadVideoPartResponse.message}" };
                    }

                    partSeq++;
                }

                var completeVideoResponse = CompleteVideoUpload(new CompleteVideoUploadRequestModel()
                {
                    video_upload_id = upload_id,
                    part_seq_list = partSeqList,
                    report_data = new Report_data()
                    {
                        upload_cost = (int)(DateTime.Now - dtStart).TotalMilliseconds
                    }
                });

                if (!completeVideoResponse.IsSuccess)
                {
                    return new BaseResponseModel<string> { message = $"[Complete]{completeVideoResponse.message}" };
                }

                // Only the upload id is returned; processing of the video is not awaited here.
                var result = new BaseResponseModel<string> { response = upload_id };

                return result;
            }
            catch (Exception ex)
            {
                return new BaseResponseModel<string> { message = $"调用上传视频接口失败：{ex.Message}" };
            }
        }

        #endregion

        #region 图片上传组合方法

        /// <summary>
        /// 上传图片(视频)
        /// </summary>
        /// <param name="url">网络url地址</param>
        /// <returns></returns>
        private static FileUploadInfo Upload(string url)
        {
            // Shared by the image and video URL overloads; it reports problems by throwing, not by
            // returning a message.
            if (string.IsNullOrWhiteSpace(url))
            {
                throw new ArgumentNullException(nameof(url));
            }

            FileUploadInfo fileUploadInfo = null;

            //使用TLS 1.2，避免HTTPS下载时出现"未能为SSL/TLS 安全通道建立信任关系"错误。
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
            // DownloadData holds the whole body in memory. The name is the last path segment, so a
            // path /img/a.png gives "a.png".
            using (System.Net.WebClient webClient = new System.Net.WebClient())
            {
                fileUploadInfo = new FileUploadInfo
                {
                    FileName = new Uri(url).Segments.LastOrDefault(),
                    FileContent = webClient.DownloadData(url)
                };
            }

            //官方说明不支持传WEBP格式的图片，仅支持 JPG, JPEG, PNG
            if (fileUploadInfo.FileContent != null && fileUploadInfo.FileContent.Length > 0)
            {
                //WEBP格式以“RIFF$~~WEBPVP8”开头，因此可以通过文件头来判断类型是否为WEBP格式。
                var header = fileUploadInfo.FileContent.Take(18).ToArray();
                // A file shorter than 18 bytes is decoded from whatever bytes it has.
                var type = Encoding.UTF8.GetString(header);
                if (type.StartsWith("RIFF") && type.IndexOf("WEBPVP8") > -1)
                {
                    // This plain Exception is caught by neither URL overload.
                    throw new Exception("不支持上传WEBP格式的图片，仅支持 JPG, JPEG, PNG");
                }
            }

            return fileUploadInfo;
        }

        #endregion
    }
}
