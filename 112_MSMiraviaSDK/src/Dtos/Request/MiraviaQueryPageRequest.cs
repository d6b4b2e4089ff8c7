using System;

namespace MS.Miravia.SDK.Dtos.Request
{
    /// <summary>
    /// 分页查询商品请求
    /// </summary>
    public class MiraviaQueryPageRequest
    {
        /// <summary>
        /// 查询更新时间最后为（可选）
        /// </summary>
        public DateTime? update_before { get; set; }

        /// <summary>
        /// 查询更新时间起始为（可选）
        /// </summary>
        public DateTime? update_after { get; set; }

        /// <summary>
        /// 查询创建时间最后为（可选）
        /// </summary>
        public DateTime? create_before { get; set; }

        /// <summary>
        /// 查询创建时间起始为（可选）
        /// </summary>
        public DateTime? create_after { get; set; }

        /// <summary>
        /// 商品状态（可选）
        /// </summary>
        public string product_status { get; set; }

        /// <summary>
        /// 单页大小
        /// </summary>
        public int page_size { get; set; }

        /// <summary>
        /// 渠道编码
        /// </summary>
        public string channel { get; set; }

        /// <summary>
        /// 渠道卖家Id
        /// </summary>
        public long channel_seller_id { get; set; }

        /// <summary>
        /// 可选值包括
        /// base			//SPU 基本信息
        /// detailSource	//商品详情
        /// properties		//属性信息
        /// multimedia		//媒体文件
        /// skuList		    //sku基本信息
        /// package		    //包裹信息 
        /// </summary>
        public string options { get; set; }

        /// <summary>
        /// 当前页
        /// </summary>
        public long current_page { get; set; }
    }
}
