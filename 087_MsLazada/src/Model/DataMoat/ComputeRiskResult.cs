namespace Ms.Lazada.Model.DataMoat
{
    /// <summary>
    /// sdk返回结果
    /// </summary>
    public class ComputeRiskResult
    {
        /// <summary>
        /// 风险分
        /// </summary>
        public decimal risk { get; set; }

        /// <summary>
        /// 风险类型
        /// </summary>
        public string riskType { get; set; }

        /// <summary>
        /// 风险描述
        /// </summary>
        public string riskDescription { get; set; }
    }
}
