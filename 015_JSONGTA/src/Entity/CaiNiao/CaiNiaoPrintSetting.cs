using JSON.GTA.API.Contract;

namespace JSON.GTA.Entity.CaiNiao
{
    /// <summary>
    /// User print options for labels and tickets, a plain settings holder with no validation.
    /// </summary>
    public class CaiNiaoPrintSetting
    {
        /// <summary>
        /// 打印机
        /// </summary>
        public string Printer { get; set; }
        /// <summary>
        /// 秒练地址
        /// </summary>
        public string Priew { get; set; }
        /// <summary>
        /// Pdf保存路径
        /// </summary>
        public string PdfPath { get; set; }
        /// <summary>
        /// Pdf生成方式
        /// </summary>
        public PdfGenerationType PdfGenerationType { get; set; }
        /// <summary>
        /// 合并商品信息
        /// </summary>
        public bool IsMergeProduct { get; set; }
        /// <summary>
        /// 拣货单模板
        /// </summary>
        public PickingTemplate PickingTemplate { get; set; }
        /// <summary>
        /// 打印详情
        /// </summary>
        public bool IsPrintDetail { get; set; }
        /// <summary>
        /// 打印详情格式
        /// </summary>
        public CaiNiaoPrintTempl PrintDetailFormat { get; set; }
        /// <summary>
        /// 自定义格式
        /// </summary>
        public string TmplContent { get; set; }
        /// <summary>
        /// 打印图片
        /// </summary>
        public bool IsPrintImage { get; set; }
        /// <summary>
        /// 订单备注
        /// </summary>
        public bool IsPrintOrderRemark { get; set; }
        /// <summary>
        /// 小票打印
        /// </summary>
        public bool IsPrint { get; set; }
        /// <summary>
        /// 打印完成后打标
        /// </summary>
        public bool SetTag { get; set; }
        /// <summary>
        /// 会员标记
        /// </summary>
        public MemberMark[] Marks { get; set; }
        /// <summary>
        /// 条码上方显示交易单号和物流单号
        /// </summary>
        public bool PrintTrackAndOrderId { get; set; }
        /// <summary>
        /// 合并依据
        /// </summary>
        public CaiNiaoPrintMergeBy SelectMergeBy { get; set; }
        /// <summary>
        /// 排序依据
        /// </summary>
        public CaiNiaoOrderBy SelectOrderBy { get; set; }
        /// <summary>
        /// 条码显示
        /// </summary>
        public CaiNiaoBarcode SelectBarcode { get; set; }
        /// <summary>
        /// 经典打印小票是否打印物流单号
        /// </summary>
        public bool PrintTrack { get; set; }
        /// <summary>
        /// 经典打印小票是否打印交易单号
        /// </summary>
        public bool PrintOrderId { get; set; }
    }
}
