using System.Collections.Generic;

namespace JSON.GTA.Logistics.HY_express
{
    /// <summary>
    /// 订单信息
    /// </summary>
    public class OrderInfo
    {
        /// <summary>
        /// 物流订单号
        /// </summary>
        public string reference_no { get; set; }
        /// <summary>
        /// 客户邮寄方式编号
        /// </summary>
        public string shipping_method_no { get; set; }
        /// <summary>
        /// 邮寄方式
        /// </summary>
        public string shipping_method { get; set; }
        /// <summary>
        /// 重量
        /// </summary>
        public string order_weight { get; set; }
        /// <summary>
        /// 总件数
        /// </summary>
        public string order_pieces { get; set; }
        /// <summary>
        /// 物品类型
        /// </summary>
        public string mail_cargo_type { get; set; }
        /// <summary>
        /// 货物类型 W包裹；D文件； B袋子
        /// </summary>
        public string cargotype { get; set; }
        /// <summary>
        /// 不退件服务标记
        /// </summary>
        public string return_sign { get; set; }
        /// <summary>
        /// 订单备注
        /// </summary>
        public string order_info { get; set; }
        /// <summary>
        /// 买家会员ID
        /// </summary>
        public string buyer_id { get; set; }
        /// <summary>
        /// 发货人信息
        /// </summary>
        public ShipperInfo shipper { get; set; }
        /// <summary>
        /// 收件人信息
        /// </summary>
        public ConsigneeInfo consignee { get; set; }
        /// <summary>
        /// 报关清单信息
        /// </summary>
        public List<InvoiceInfo> invoice { get; set; }
        /// <summary>
        /// 附加服务信息
        /// </summary>
        public List<ExtraServiceInfo> extra_service { get; set; }

    }
    /// <summary>
    /// 附加服务信息
    /// </summary>
    public class ExtraServiceInfo
    {
        /// <summary>
        /// 增值服务编码
        /// </summary>
        public string extra_servicecode { get; set; }
        /// <summary>
        /// 增值服务价值
        /// </summary>
        public string extra_servicevalue { get; set; }
        /// <summary>
        /// 增值服务备注
        /// </summary>
        public string extra_servicenote { get; set; }
    }
    /// <summary>
    /// 发货人信息
    /// </summary>
    public class ShipperInfo
    {
        /// <summary>
        /// 联系人姓名
        /// </summary>
        public string shipper_name { get; set; }
        /// <summary>
        /// 发货公司全名
        /// </summary>
        public string shipper_company { get; set; }
        /// <summary>
        /// 国家二字码
        /// </summary>
        public string shipper_countrycode { get; set; }
        /// <summary>
        /// 省/州
        /// </summary>
        public string shipper_province { get; set; }
        /// <summary>
        /// 城市
        /// </summary>
        public string shipper_city { get; set; }
        /// <summary>
        /// 街道
        /// </summary>
        public string shipper_street { get; set; }
        /// <summary>
        /// 邮编
        /// </summary>
        public string shipper_postcode { get; set; }
        /// <summary>
        /// 电话区号
        /// </summary>
        public string shipper_areacode { get; set; }
        /// <summary>
        /// 联系电话
        /// </summary>
        public string shipper_telephone { get; set; }
        /// <summary>
        /// 手机号码
        /// </summary>
        public string shipper_mobile { get; set; }
        /// <summary>
        /// 电子邮箱
        /// </summary>
        public string shipper_email { get; set; }
        /// <summary>
        /// 传真号码
        /// </summary>
        public string shipper_fax { get; set; }

    }
    /// <summary>
    /// 收件人信息
    /// </summary>
    public class ConsigneeInfo
    {
        /// <summary>
        /// 收件人姓名
        /// </summary>
        public string consignee_name { get; set; }
        /// <summary>
        /// 收件公司全名
        /// </summary>
        public string consignee_company { get; set; }
        /// <summary>
        /// 国家二字码
        /// </summary>
        public string consignee_countrycode { get; set; }
        /// <summary>
        /// 省/州
        /// </summary>
        public string consignee_province { get; set; }
        /// <summary>
        /// 城市
        /// </summary>
        public string consignee_city { get; set; }
        /// <summary>
        /// 街道
        /// </summary>
        public string consignee_street { get; set; }
        /// <summary>
        /// 邮编
        /// </summary>
        public string consignee_postcode { get; set; }
        /// <summary>
        /// 电话区号
        /// </summary>
        public string consignee_areacode { get; set; }
        /// <summary>
        /// 联系电话
        /// </summary>
        public string consignee_telephone { get; set; }
        /// <summary>
        /// 手机号码
        /// </summary>
        public string consignee_mobile { get; set; }
        /// <summary>
        /// 电子邮箱
        /// </summary>
        public string consignee_email { get; set; }
        /// <summary>
        /// 传真号码
        /// </summary>
        public string consignee_fax { get; set; }
        /// <summary>
        /// 证件类别
        /// </summary>
        public string consignee_certificatetype { get; set; }
        /// <summary>
        /// 证件号码
        /// </summary>
        public string consignee_certificatecode { get; set; }
        /// <summary>
        /// 证件签发日期
        /// </summary>
        public string consignee_credentials_period { get; set; }
    }
    /// <summary>
    /// 报关清单信息
    /// </summary>
    public class InvoiceInfo
    {
        /// <summary>
        /// 报关品名(英)
        /// </summary>
        public string invoice_enname { get; set; }
        /// <summary>
        /// 报关品名(中)
        /// </summary>
        public string invoice_cnname { get; set; }
        /// <summary>
        /// 商品数量
        /// </summary>
        public string invoice_quantity { get; set; }
        /// <summary>
        /// 数量单位
        /// </summary>
        public string unit_code { get; set; }
        /// <summary>
        /// 商品单价
        /// </summary>
        public string invoice_unitcharge { get; set; }
        /// <summary>
        /// 海关编码
        /// </summary>
        public string hs_code { get; set; }
        /// <summary>
        /// 商品备注
        /// </summary>
        public string invoice_note { get; set; }
        /// <summary>
        /// 商品链接
        /// </summary>
        public string invoice_url { get; set; }
        /// <summary>
        /// 商品URL，SKU码
        /// </summary>
        public string sku { get; set; }
        /// <summary>
        /// 材质
        /// </summary>
        public string invoice_material { get; set; }
    }
}
