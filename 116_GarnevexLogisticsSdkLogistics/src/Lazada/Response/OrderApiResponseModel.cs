using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Garnevex.Logistics.Sdk.Logistics.Lazada.Request;

namespace Garnevex.Logistics.Sdk.Logistics.Lazada.Response
{
    /// <summary>
    /// 成功输出模型
    /// </summary>
    /// <typeparam name="TData"></typeparam>
    public class BaseResponseModel<TData>
    {
        /// <summary>
        /// 结果代码
        /// </summary>
        [JsonProperty("code")]
        public string Code { get; set; }

        /// <summary>
        /// 请求的唯一标识
        /// </summary>
        [JsonProperty("request_id")]
        public string RequestId { get; set; }

        /// <summary>
        /// 错误码类型
        /// </summary>
        [JsonProperty("type")]
        public string Type { get; set; }

        /// <summary>
        /// 错误信息
        /// </summary>
        [JsonProperty("message")]
        public string Message { get; set; }

        /// <summary>
        /// 结果信息类型
        /// </summary>
        public bool IsSuccess { get; set; }
        /// <summary>
        /// 打包输出内容
        /// </summary>
        [JsonProperty("data")]
        public TData Data { get; set; }

    }
    /// <summary>
    /// 成功输出模型
    /// </summary>
    /// <typeparam name="TData"></typeparam>
    public class BaseResultData<TData>
    {
        /// <summary>
        /// 结果代码
        /// </summary>
        [JsonProperty("code")]
        public string Code { get; set; }

        /// <summary>
        /// 请求的唯一标识
        /// </summary>
        [JsonProperty("request_id")]
        public string RequestId { get; set; }

        /// <summary>
        /// 错误码类型
        /// </summary>
        [JsonProperty("type")]
        public string Type { get; set; }

        /// <summary>
        /// Raw message text as deserialized; the getter decorates it.
        /// </summary>
        private string _message;
        /// <summary>
        /// 错误信息
        /// </summary>
        [JsonProperty("message")]
        public string Message
        {
            get
            {
                // A message that is not blank gets the prefix "Lazada:" plus the code, e.g. Code
                // "15" and message "x" read as "Lazada:15：x". A null or blank message is returned
                // as it is.
                return !string.IsNullOrWhiteSpace(_message) ? "Lazada:" + Code + "：" + _message : _message;
            }
            set
            {
                _message = value;
            }
        }

        /// <summary>
        /// 结果信息类型
        /// </summary>
        public bool IsSuccess => Code == "0";
        /// <summary>
        /// 打包输出内容
        /// </summary>
        [JsonProperty("result")]
        public BaseData<TData> Result { get; set; }

    }
    /// <summary>
    /// 成功输出模型
    /// </summary>
    /// <typeparam name="TData"></typeparam>
    public class BaseData<TData>
    {
        /// <summary>
        /// 业务输出内容
        /// </summary>
        public TData Data { get; set; }

        /// <summary>
        /// 业务输出：错误信息
        /// </summary>
        [JsonProperty("error_msg")]
        public string ErrorMsg { get; set; }
        /// <summary>
        /// 业务输出：错误码
        /// </summary>
        [JsonProperty("error_code")]
        public string ErrorCode { get; set; }

        /// <summary>
        /// 业务输出类型
        /// </summary>
        [JsonProperty("success")]
        public bool Success { get; set; }

    }
    /// <summary>
    /// 获取单号输出model
    /// </summary>
    public class OrderDocumentResponseModel
    {
        /// <summary>
        /// 待打印文档
        /// </summary>
        [JsonProperty("document")]
        public OrderDocumentModel Document { get; set; }
    }
    /// <summary>
    /// 获取单号输出model
    /// </summary>
    public class OrderDocumentModel
    {

        /// <summary>
        /// 文档，BASE64编码的PDF文件流
        /// </summary>
        [JsonProperty("file")]
        public string File { get; set; }

        /// <summary>
        /// Mime类型
        /// </summary>
        [JsonProperty("mime_type")]
        public string MimeType { get; set; }

        /// <summary>
        /// 11.10面单：lable10_10   默认和延用连续兼容
        /// </summary>
        [JsonProperty("document_type")]
        [JsonConverter(typeof(StringEnumConverter))]
        public DocType DocumentType { get; set; }
    }
    /// <summary>
    /// 订单打包model
    /// </summary>
    public class OrderPackResponseModel
    {
        /// <summary>
        /// 订单打包输出model集合
        /// </summary>
        [JsonProperty("order_items")]
        public OrderPackModel[] OrderItems { get; set; }
    }

    /// <summary>
    /// 订单打包model
    /// </summary>
    public class OrderPackModel : ShipmentModel
    {

        /// <summary>
        /// 物流单号
        /// </summary>
        [JsonProperty("tracking_number")]
        public string TrackingNumber { get; set; }

        /// <summary>
        /// 物流服务商名称
        /// </summary>
        [JsonProperty("shipment_provider")]
        public string ShipmentProvider { get; set; }

        /// <summary>
        /// 合并打印包裹ID
        /// </summary>
        [JsonProperty("package_id")]
        public string PackageId { get; set; }

    }
    /// <summary>
    /// 订单物流通用model
    /// </summary>
    public class ShipmentModel
    {
        /// <summary>
        /// 订单商品行ID
        /// </summary>
        [JsonProperty("order_item_id")]
        public long OrderItemId { get; set; }

        /// <summary>
        /// 采购单ID
        /// </summary>
        [JsonProperty("purchase_order_id")]
        public long PurchaseOrderId { get; set; }

        /// <summary>
        /// 采购单号
        /// </summary>
        [JsonProperty("purchase_order_number")]
        public string PurchaseOrderNumber { get; set; }
    }

}
