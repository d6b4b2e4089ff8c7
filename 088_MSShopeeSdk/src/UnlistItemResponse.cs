using System.Collections.Generic;

namespace MS.Shopee.Sdk
{
    /// <summary>
    /// Reply after delisting. One request can partly succeed, so both lists need to be read.
    /// </summary>
    public class UnlistItemResponse : Model.ErrorBase
    {
        /// <summary>
        /// 失败的数组
        /// </summary>
        public List<UnlistFailed> failed { get; set; }
        /// <summary>
        /// 成功的数组
        /// </summary>
        public List<UnlistSuccess> success { get; set; }
    }

    /// <summary>
    /// A product that could not be delisted, with the reason it failed.
    /// </summary>
    public class UnlistFailed
    {
        /// <summary>
        /// 失败的产品Id
        /// </summary>
        public long item_id { get; set; }
        /// <summary>
        /// 失败的原因
        /// </summary>
        public string error_description { get; set; }
    }

    /// <summary>
    /// A product that was handled. The unlist field gives its resulting listing state.
    /// </summary>
    public class UnlistSuccess
    {
        /// <summary>
        /// 成功的产品Id
        /// </summary>
        public long item_id { get; set; }
        /// <summary>
        /// 是否下架
        /// </summary>
        public bool unlist { get; set; }
    }
}
