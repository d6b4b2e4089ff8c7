/*
 * One message from the logistics feed, as filled in by BackgroundApi.LogisticsGetMessage, with the
 * old and new mail numbers.
 */
using System;


namespace JSON.GTA.Ali.API.Qm
{
    /// <summary>
    /// 物流单后台实体类
    /// </summary>
    public class LogisticsBackground
    {
        public int Id { get; set; }
        public string LogisticsOrderCode { get; set; }
        public string ShopIdentity { get; set; }
        public string OldMailNo { get; set; }
        public string NewMailNo { get; set; }
        public DateTime CreateTime { get; set; }
    }
}
