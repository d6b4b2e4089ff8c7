namespace Ms.Lazada.Model.DataMoat
{
    /// <summary>
    /// 决策服务请求方法实体
    /// </summary>
    public class ComputeRiskDto
    {

        /// <summary>
        /// 初始化获取sessionId标识
        /// </summary>
        public string ati { get; set; }
        /// <summary>
        /// 请求当前方法IP地址
        /// </summary>
        public string ClientIp { get; set; }
    }
}
