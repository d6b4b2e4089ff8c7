/*
 * Result of AriseImage.QueryPhotoBankImageByPaths; the nested Info holds error fields and the
 * image details as one string rather than a typed list.
 */
namespace MS.Arise.SDK.Dtos.Response
{
    public class AriseQueryPhotoBankImageByPathsResult
    {
        public Info result { get; set; }
        public class Info
        {
            public string error_message { get; set; }
            /// <summary>
            /// 图片详细信息列表
            /// </summary>
            public string images { get; set; }
            public long error_code { get; set; }

        }
    }
}
