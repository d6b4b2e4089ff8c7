namespace Ms.Lazada.Model.DataMoat
{
    /// <summary>
    /// 登录信息
    /// </summary>
    public class LoginDto
    {
        /// <summary>
        /// 初始化获取sessionId标识
        /// </summary>
        public string ati { get; set; }

        /// <summary>
        /// 请求当前方法IP地址
        /// </summary>
        public string ClientIp { get; set; }

        /// <summary>
        /// 是否登录成功
        /// </summary>
        public bool IsSuccess { get; set; }

        /// <summary>
        /// 登录信息
        /// </summary>
        public string LoginMessage { get; set; }
    }
}
