using Ms.Lazada.Sdk.Common;

namespace Ms.Lazada
{
    /// <summary>
    /// 服务地址
    /// </summary>
    public class UrlUtility
    {
        public static UrlUtility Instance { get; } = new UrlUtility();

        /// <summary>
        /// The Malaysia host, ending in "/".
        /// </summary>
        public string MalaysiaService
        {
            get { return ApiUrlHelper.GetUrl("https://api.lazada.com.my/"); }
        }
    }
}
