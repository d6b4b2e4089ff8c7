/*
 * Wraps the Shopee media-space endpoints: one image upload, plus the separate calls of the video
 * upload flow, each returning the parsed response model. Every call goes through HttpHelper, with
 * parameters sent either as a JSON body built by JsonConvert (POST) or as a query string from
 * HttpHelper.GetUrlString. UploadVideo chains the video calls in the order they depend on each
 * other. InitVideoUpload yields a video_upload_id, UploadVideoPart sends each slice under that id
 * with its sequence number, CompleteVideoUpload lists the sequence numbers sent, and
 * GetVideoUploadResult reads the outcome. The class declares no fields of its own; the shop id and
 * token go to the base constructor.
 */
using MS.Shopee.Sdk2.Enum;
using MS.Shopee.Sdk2.RequestModel.MediaSpace;
using MS.Shopee.Sdk2.ResponseModel;
using MS.Shopee.Sdk2.ResponseModel.MediaSpace;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.ERP
{
    /// <summary>
    /// 媒体空间接口
    /// https://open.shopee.com/documents?module=42&type=2&id=284&version=2
    /// </summary>
    public class ShopeeMediaSpace : ShopeeToolBase
    {

        /// <param name="shopId"></param>
        /// <param name="accessToken"></param>
        public ShopeeMediaSpace(long shopId, string accessToken) : base(shopId, accessToken, 0, false)
        {

        }
        #region 可以查看开放平台的认证文档
        /// <summary>
        /// 上传图片
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public BaseResponseModel<UploadImageResponseModel> UploadProductImg(string path)
        {
            // The file at path is handed to HttpHelper.HttpRequest together with the endpoint
            // path, and no other parameters are added here.
            string url = string.Format("/media_space/upload_image");
            return HttpHelper.HttpRequest<BaseResponseModel<UploadImageResponseModel>>(url, path);
        }

        /// <summary>
        /// 初始化视频上传
        /// </summary>
        /// <param name="file_md5"></param>
        /// <param name="file_size"></param>
        /// <returns></returns>
        public BaseResponseModel<InitVideoUploadResponseModel> InitVideoUpload(string file_md5, int file_size)
        {
            string request_url = "/media_space/init_video_upload";
            // The md5 and byte size of the whole file form the JSON body, and the anonymous
            // object's member names become the JSON keys, so renaming them changes what the server
            // receives.
            var requestModel = new
            {
                file_md5 = file_md5,
                file_size = file_size
            };
            string request_params = JsonConvert.SerializeObject(requestModel);

            return HttpHelper.Request<BaseResponseModel<InitVideoUploadResponseModel>>(request_url, request_params, RequestMethodEnum.POST);
        }
        /// <summary>
        /// 分块上传视频
        /// </summary>
        /// <param name="info"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public BaseResponseModel<object> UploadVideoPart(UploadVideoPartRequestModel info, string path)
        {
            string request_url = "/media_space/upload_video_part";
            // Each part carries its own md5, bytes and sequence number, plus the video_upload_id
            // from InitVideoUpload; UploadVideo passes the file name as path.
            return HttpHelper.UploadRequest<BaseResponseModel<object>>(request_url, info, path);
        }
        /// <summary>
        /// 视频上传完毕
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public BaseResponseModel<object> CompleteVideoUpload(CompleteVideoUploadRequestModel info)
        {
            string request_url = "/media_space/complete_video_upload";
            // part_seq_list in info must name every sequence number sent through UploadVideoPart
            // for this video_upload_id; UploadVideo fills it from its loop.
            string request_params = JsonConvert.SerializeObject(info);
            return HttpHelper.Request<BaseResponseModel<object>>(request_url, request_params, RequestMethodEnum.POST);
        }
        /// <summary>
        /// 获取上传结果
        /// </summary>
        /// <param name="video_upload_id"></param>
        /// <returns></returns>
        public BaseResponseModel<GetVideoUploadResultResponseModel> GetVideoUploadResult(string video_upload_id)
        {
            var requestModel = new
            {
                video_upload_id = video_upload_id
            };
            // For this GET the id goes into a query string rather than a body.
            string urlParams = HttpHelper.GetUrlString(requestModel);
            string request_url = string.Format("/media_space/get_video_upload_result");
            return HttpHelper.Request<BaseResponseModel<GetVideoUploadResultResponseModel>>(request_url, urlParams, RequestMethodEnum.GET);
        }

        /// <summary>
        /// 取消视频上传
        /// </summary>
        /// <param name="video_upload_id"></param>
        /// <returns></returns>
        public BaseResponseModel<object> CancelVideoUpload(string video_upload_id)
        {
            var requestModel = new
            {
                video_upload_id = video_upload_id
            };
            // The parameters are built the same way as in GetVideoUploadResult, but this request
            // is sent with POST.
            string urlParams = HttpHelper.GetUrlString(requestModel);
            string request_url = string.Format("/media_space/cancel_video_upload");
            return HttpHelper.Request<BaseResponseModel<object>>(request_url, urlParams, RequestMethodEnum.POST);
        }

        /// <summary>
        /// 上传视频
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public BaseResponseModel<GetVideoUploadResultResponseModel> UploadVideo(string path)
        {
            // Any exception raised below is caught and returned as a response whose message holds
            // the exception text; this covers a failed HTTP call and a missing response object
            // from InitVideoUpload.
            try
            {
                System.IO.FileInfo file = new System.IO.FileInfo(path);
                string video_upload_id = string.Empty;
                if (file != null && file.Exists)
                {
                    // Length in bytes is divided by 1024², so only files strictly under 30 MiB
                    // pass: 31,457,280 bytes gives exactly 30 and is rejected, while one byte
                    // fewer is accepted. Staying under this limit also keeps the Convert.ToInt32
                    // casts below within int range.
                    if (file.Length / Math.Pow(1024, 2) < 30)
                    {
                        string file_md5 = Common.GetMD5HashFromFile(path);
                        // This upload id ties together every later call of the flow.
                        video_upload_id = this.InitVideoUpload(file_md5, Convert.ToInt32(file.Length)).response.video_upload_id;
                        //分片大小
                        int partSize = 4 * 1024 * 1024;//4M
                        //文件大小
                        int fileSize = Convert.ToInt32(file.Length);
                        //文件的二进制
                        byte[] fileByte = System.IO.File.ReadAllBytes(path);
                        //偏移量
                        int offset = 0;
                        // part starts at 0 and becomes each slice's part_seq, and the same numbers
                        // are collected into part_seq_list for CompleteVideoUpload.
                        int part = 0;
                        List<int> part_seq_list = new List<int>();
                        // The timer starts after the file has been read, so upload_cost covers
                        // only the part uploads, in milliseconds.
                        DateTime beginTime = DateTime.Now;
                        //按照分片大小进行上传
                        while ((fileSize - offset) > 0)
                        {
                            //可用的分片大小
                            int usedSize = (fileSize - offset) < partSize ? (fileSize - offset) : partSize;
                            // Slices are 4 MiB except the last: a 10 MiB file of 10,485,760 bytes
                            // gives parts 0 and 1 of 4,194,304 bytes and part 2 of 2,097,152
                            // bytes, so part_seq_list becomes [0, 1, 2].
                            part_seq_list.Add(part);
                            byte[] data = new byte[usedSize];
                            //计算要上传分片的内容
                            System.Buffer.BlockCopy(fileByte, offset, data, 0, data.Length);
                            // Advancing offset by the bytes just copied ends the loop once offset
                            // reaches fileSize.
                            offset += data.Length;
                            // This md5 covers this slice only, while InitVideoUpload received the
                            // md5 of the whole file.
                            string content_md5 = Common.GetMD5Hash(data);
                            UploadVideoPart(new UploadVideoPartRequestModel() { content_md5 = content_md5, part_content = data, video_upload_id = video_upload_id, part_seq = part }, file.Name);
                            //循环
                            part++;
                        }
                        //视频上传完毕
                        CompleteVideoUpload(new CompleteVideoUploadRequestModel()
                        {
                            video_upload_id = video_upload_id,
                            part_seq_list = part_seq_list,
                            report_data = new RequestModel.MediaSpace.Report_data() { upload_cost = (int)(DateTime.Now - beginTime).TotalMilliseconds }
                        });
                        // The result is fetched right after completion, and this response is what
                        // UploadVideo returns.
                        return GetVideoUploadResult(video_upload_id);
                    }
                    else
                    {
                        // Oversized files get a response with only a message set, and no request
                        // is made.
                        return new BaseResponseModel<GetVideoUploadResultResponseModel>()
                        {
                            message = "视频最大只能30MB"
                        };
                    }
                }
                // Reached when path does not name an existing file, and nothing is sent.
                return new BaseResponseModel<GetVideoUploadResultResponseModel>()
                {
                    message = "指定的文件路径不正确",
                };
            }
            catch (Exception ex)
            {
                return new BaseResponseModel<GetVideoUploadResultResponseModel>()
                {
                    message = "调用上传视频接口失败：" + ex.Message,
                };
            }
        }
        #endregion
    }
}
