/*
 * Argument carrying the full logistics list for the logistics edit. ToString shows the names of
 * the enabled channels, one per line. The array is serialized as a JSON string nested inside the
 * outer object.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Entity;
using JSON.GTA.Shopee.Entity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;

namespace JSON.GTA.Shopee.BatchEdit.Processor
{
    /// <summary>
    /// 产品物流信息
    /// </summary>
    public class ProductLogisticssArgument : ProcessorConvert
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="logistics">物流</param>
        public ProductLogisticssArgument(ShopeeLogistics[] logistics)
        {
            // The array is stored as given. AlterProductLogisticsProcessor returns it as the new
            // value when it is non-empty.
            this.ShopeeLogisticss = logistics;
        }

        /// <summary>
        /// 物流列表
        /// </summary>
        public ShopeeLogistics[] ShopeeLogisticss { get; set; }

        /// <summary>
        /// 转换成字符串
        /// </summary>
        /// <returns>字符串</returns>
        public override string ToString()
        {
            // Only entries with IsEnabled set are named, so a list with nothing enabled shows just
            // the prefix.
            return "启用渠道：" + string.Join(Environment.NewLine, this.ShopeeLogisticss?.Where(s => s.IsEnabled)?.Select(s => s.LogisticsName));
        }

        /// <summary>
        /// 反解JSON字符串
        /// </summary>
        /// <param name="Data">字符串</param>
        public override void DeserializeObject(string Data)
        {
            JObject json = JObject.Parse(Data);
            string ShopeeLogisticss = json.Value<string>("ShopeeLogisticss");
            // The property holds the array as a string, matching the double encoding that
            // SerializeObject writes.
            this.ShopeeLogisticss = JsonConvert.DeserializeObject<ShopeeLogistics[]>(ShopeeLogisticss);
        }

        /// <summary>
        /// 序列化为JSON字符串
        /// </summary>
        /// <returns>字符串</returns>
        public override string SerializeObject()
        {
            return base.SerializeObject(new { ShopeeLogisticss = JsonConvert.SerializeObject(this.ShopeeLogisticss) });
        }
    }
}
