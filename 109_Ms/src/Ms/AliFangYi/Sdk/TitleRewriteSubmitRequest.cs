namespace Ms.AliFangYi.Sdk
{
    using System.Collections.Generic;

    /// <summary>
    /// 标题改写提交服务
    /// </summary>
    public class TitleRewriteSubmitRequest
    {
        /// <summary>
        /// 改写商品列表
        /// </summary>
        public List<TitleRewriteDetailList> title_rewrite_detail_list { get; set; }


        /// <summary>
        /// 鉴权参数，填入淘宝集市服务码 Token
        /// </summary>
        public string Token { get; set; }
     
    }
}
