namespace GTA.Collect.Model.SizeTempalte
{
    /// <summary>
    /// 类目属性数据
    /// </summary>
    public class CategoryProperty
    {
        /// <summary>
        /// 平台Id
        /// </summary>
        public int PropertyId { get; set; }

        /// <summary>
        /// 英文名称
        /// </summary>
        public string EnName { get; set; }

        /// <summary>
        /// 中文描述
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        public string Unit { get; set; }

        /// <summary>
        /// 是否为范围（范围值可以计算重量）
        /// </summary>
        public bool IsRange { get; set; }

        /// <summary>
        /// 是否为重量
        /// </summary>
        public bool IsWeight { get; set; }

        /// <summary>
        /// 属性值
        /// </summary>
        public double? Value { get; set; }

        /// <summary>
        /// 最大值
        /// </summary>
        public double? MaxValue { get; set; }

        /// <summary>
        /// 最小值
        /// </summary>
        public double? MinValue { get; set; }
    }
}
