namespace Ms.AliFangYi.Sdk
{
    using System.Collections.Generic;

    /// <summary>
    /// 图片翻译提交服务
    /// </summary>
    public class ImagetranslateSubmitRequest
    {
        /// <summary>
        /// 鉴权参数，填入淘宝集市服务码 Token
        /// </summary>
        public string token { get; set; }

        /// <summary>
        /// 改写商品列表
        /// </summary>
        public List<ImageTranslateDetailList> image_translate_detail_list { get; set; }
    }
}
