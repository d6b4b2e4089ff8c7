/*
 * Response for deleting unused photos. The nested Info reports success as is_success and gives a
 * numeric error code, unlike the string codes in BaseResult.
 */
using MS.Miravia.SDK.Model;
using Newtonsoft.Json;

namespace MS.Miravia.SDK.Dtos.Response
{
    public class MiraviaDelUnusePhotoResult
    {
        // 删除图片的返回结果
        public Info result { get; set; }

        public class Info
        {
            // 删除图片失败报错原因
            public string error_message { get; set; }
            // 删除图片失败的错误码
            public long error_code { get; set; }
            // 删除图片是否成功
            public bool is_success { get; set; }
        }
    }
}
