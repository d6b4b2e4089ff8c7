namespace Ms.Lazada.Model.DataMoat
{
    /// <summary>
    /// Input for reporting a login to the risk service.
    /// </summary>
    public class LoginDto
    {

        /// <summary>
        /// 用户登录请求期间由ATI SDK生成的令牌
        /// </summary>

        public string ati { get; set; }

        /// <summary>
        /// 登录错误时的消息
        /// </summary>
        public string LoginMessage { get; set; }
    }
    /// <summary>
    /// 传入参数
    /// </summary>
    public class ComputeRiskDto
    {
        /// <summary>
        /// 用户登录请求期间由ATI SDK生成的令牌
        /// </summary>
        public string ati { get; set; }
    }

    /// <summary>
    /// 传出参数
    /// </summary>
    public class ComputeRiskResult
    {
        /// <summary>
        /// 基于数据录入运行的指令的风险评估值
        /// </summary>
        public decimal risk { get; set; }

        /// <summary>
        /// 为风险评估值生成的消息
        /// </summary>
        public string riskDescription { get; set; }

        /// <summary>
        /// 为记录生成的风险类型
        /// </summary>
        public string riskType { get; set; }
    }

}
