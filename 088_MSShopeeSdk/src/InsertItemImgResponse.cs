using System;
using System.Collections.Generic;

namespace MS.Shopee.Sdk
{
    /// <summary>
    /// 追加产品图片数据实体
    /// </summary>
    public class InsertItemImgResponse : Model.ErrorBase
    {
        /// <summary>
        /// The product the images were added to.
        /// </summary>
        public long ProductId { get; set; }
        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime ModifiedTime { get; set; }
        /// <summary>
        /// 添加至指定产品中的图片url
        /// </summary>
        public List<string> Images { get; set; }
    }
}
