using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using Newtonsoft.Json;

namespace JSON.GTA.Logistics.HY_express
{
    /// <summary>
    /// 配置 明细参数
    /// </summary>
    public class GetLabelInfo
    {
        //===== 面单配置(非必填) =====
        public ConfigInfo configInfo { get; set; }

        //===== 运单号集合 =====
        public List<ObtainOrderInfo> listorder { get; set; }
    }

    /// <summary>
    /// 面单配置(非必填)
    /// </summary>
    public class ConfigInfo
    {
        //===== 面单文件类型(可为空,默认PNG) PNG，PDF =====
        public string lable_file_type { get; set; }

        //===== 纸张格式(可为空,默认A4) A4，A5 =====
        public string lable_paper_type { get; set; }

        //===== 显示内容类型(可为空,默认1) 1：发件人地址+收件人地址；2：自定义水印地址+收件人地址；3：发件人地址+自定义水印地址；4：收件人地址+自定义水印地址；

        public string lable_content_type { get; set; }

        //===== 附加信息【暂不支持】 =====
        public ConfigAdditionalInfoItem additional_info { get; set; }

    }

    /// <summary>
    /// 附加信息【暂不支持】
    /// </summary>
    public class ConfigAdditionalInfoItem
    {
        //===== 下单发票信息(可为空) 报关单的发票号,用于面单上显示使用 =====
        public string lable_print_invoiceinfo { get; set; }

        //===== 进出口商品单位代码(可为空) 报关单的进出口商品单位代码,用于面单上显示使用 =====
        public string lable_print_buyerid { get; set; }

        //===== 面单打印时间戳(可为空,默认1) 1：打印时间戳；0 或其他：不打印时间戳 =====
        public string lable_print_datetime { get; set; }

        //===== 报关单实际重量显示(可为空,默认1) 0 或其他：显示系统中实际重量；1：显示报关单的实际重量 =====
        public string customsdeclaration_print_actualweight { get; set; }
    }

    //===== 订单集合 =====
    public class ObtainOrderInfo
    {
        //===== 运单号 =====
        public string reference_no { get; set; }
    }
}
