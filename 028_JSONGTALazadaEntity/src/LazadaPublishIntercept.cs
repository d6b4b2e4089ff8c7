using System.Collections.Generic;

namespace JSON.GTA.Lazada.Entity
{
    /// <summary>
    /// 店铺的发布拦截：整店禁止发布，或按类目禁止（类目Id -> 原因）
    /// </summary>
    public class LazadaPublishIntercept
    {
        public bool DisabledPublish { get; set; }

        public string DisabledReason { get; set; }

        public Dictionary<long, string> DisabledCategoryId { get; set; } = new Dictionary<long, string>();
    }
}
