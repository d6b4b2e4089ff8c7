namespace Garnevex.Logistics.Sdk
{
    /// <summary>
    /// 网店配置信息
    /// </summary>
    public class ConfigInfo
    {
        /// <summary>
        /// 配置值(目前支持：基础类型(int,string,bool),list(基础类型))
        /// </summary>
        public object ConfigValue { get; set; }

        /// <summary>
        /// 配置标识
        /// </summary>
        public string Identity { get; set; }
    }
}
