/*
 * Holds the reply to querying a self-delivery record: fail, success and error fields plus one data
 * object. The data gives the self-delivery number, the delivery type as an int with a text
 * description, the logistics provider, the appointment plate and phone, creation and modification
 * times as long, and the related purchase-order, warehouse-entry and express-number lists.
 */
namespace MS.Miravia.SDK.Dtos.Response
{
    public class AscpPoQuerysSelfdeliveryResult
    {
        public Aliexpress_Ascp_Po_Querysselfdelivery_Result result { get; set; }
        public class Aliexpress_Ascp_Po_Querysselfdelivery_Result
        {
            /// <summary>
            /// fail and success are mapped separately, and nothing here derives one from the other,
            /// so read both.
            /// </summary>
            public bool fail { get; set; }
            public string error_msg { get; set; }
            public Aliexpress_Ascp_Po_Querysselfdelivery_Data data { get; set; }
            public bool success { get; set; }
            public string error_code { get; set; }
        }
        public class Aliexpress_Ascp_Po_Querysselfdelivery_Data
        {
            /// <summary>
            /// 创建时间
            /// </summary>
            public long gmt_create { get; set; }
            /// <summary>
            /// 车牌号
            /// </summary>
            public string appointment_license_plate { get; set; }
            public string self_delivery_no { get; set; }
            public string delivery_type_desc { get; set; }
            public string logistics_service_provider { get; set; }
            /// <summary>
            /// delivery_type is the numeric code and delivery_type_desc is its text; compare on the
            /// code.
            /// </summary>
            public int delivery_type { get; set; }
            /// <summary>
            /// 关联的进仓单ID列表
            /// </summary>
            public string[] related_lbxs { get; set; }
            /// <summary>
            /// 修改时间
            /// </summary>
            public long gmt_modified { get; set; }
            /// <summary>
            /// 采购单列表
            /// </summary>
            public string[] related_pos { get; set; }
            /// <summary>
            /// 司机电话
            /// </summary>
            public string appointment_phone_number { get; set; }
            /// <summary>
            /// The express numbers are a plain string array, with nothing that ties each one to an
            /// entry in related_pos or related_lbxs.
            /// </summary>
            public string[] appointment_express_no_list { get; set; }
        }
    }
}
