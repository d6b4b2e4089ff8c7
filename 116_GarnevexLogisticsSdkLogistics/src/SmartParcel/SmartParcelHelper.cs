/*
 * Provides the pieces a parcel-provider integration needs around its HTTP calls: a table that
 * turns numeric error codes into Chinese messages, an HMAC-SHA1 signing helper, and the JSON body
 * for submitting an order. GetSubmitBodyContext takes most fields from the order and the rest from
 * settings in the order's ConfigInfo. Several blank settings fall back to the channel code or to
 * fixed defaults. The helpers share no state. The error table is the only static state, and it is
 * built on first read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;

namespace Garnevex.Logistics.Sdk.Logistics.SmartParcel
{
    public static class SmartParcelHelper
    {
        /// <summary>
        /// Backing store for ErrorMessages. It stays null until the property is first read.
        /// </summary>
        private static IEnumerable<KeyValuePair<string, string>> _errorMessages;
        /// <summary>
        /// Pairs each six-digit code string with its message. Keys are strings, so a lookup must
        /// match the text exactly, such as "100002". Because this is a sequence rather than a
        /// dictionary, a search walks the pairs in order. Some codes share a message, such as
        /// 100003 and 100017, or 190018 and 190024, so mapping a message back to a code is not
        /// unique.
        /// </summary>
        public static IEnumerable<KeyValuePair<string, string>> ErrorMessages
        {
            // The ?? assignment builds the array on the first read, and later reads return that
            // cached instance. With no lock, two threads reading first at the same moment may each
            // build an array; both have the same contents and the last assignment stays.
            get { return _errorMessages ?? (_errorMessages = new[]
            {
                new KeyValuePair<string, string>("100001", "数据格式错误"),
                new KeyValuePair<string, string>("100002", "认证失败"),
                new KeyValuePair<string, string>("100003", "包含非法字符"),
                new KeyValuePair<string, string>("100004", "系统内部错误"),
                new KeyValuePair<string, string>("100005", "渠道不合理"),
                new KeyValuePair<string, string>("100006", "发件人出货点错误"),
                new KeyValuePair<string, string>("100007", "没有可用的渠道"),
                new KeyValuePair<string, string>("100008", "没有配置渠道信息"),
                new KeyValuePair<string, string>("100009", "订单不存在"),
                new KeyValuePair<string, string>("100010", "订单已经发送，不能删除"),
                new KeyValuePair<string, string>("100011", "您没有权限处理订单 "),
                new KeyValuePair<string, string>("100012", "您没有权限重发订单 "),
                new KeyValuePair<string, string>("100013", "服务代码错误"),
                new KeyValuePair<string, string>("100014", "跟踪号不唯一"),
                new KeyValuePair<string, string>("100015", "您无权限上传跟踪号"),
                new KeyValuePair<string, string>("100016", "订单未打印标签"),
                new KeyValuePair<string, string>("100017", "包含非法字符"),
                new KeyValuePair<string, string>("110001", "订单号不能为空"),
                new KeyValuePair<string, string>("110002", "订单号长度超过 "),
                new KeyValuePair<string, string>("110003", "订单号不唯一"),
                new KeyValuePair<string, string>("110004", "收货人姓名不能为空"),
                new KeyValuePair<string, string>("110005", "收货人姓名长度超过 "),
                new KeyValuePair<string, string>("110006", "收货人电话长度超过 "),
                new KeyValuePair<string, string>("110007", "收货人电子邮箱地址长度超过 "),
                new KeyValuePair<string, string>("110008", "发货点代码长度超过 "),
                new KeyValuePair<string, string>("110009", "收货公司名称长度超过 "),
                new KeyValuePair<string, string>("110010", "收货人手机号不能为空"),
                new KeyValuePair<string, string>("110011", "收货人邮件地址不能为空"),
                new KeyValuePair<string, string>("110012", "收货人手机号格式错误"),
                new KeyValuePair<string, string>("110013", "收货人邮件地址格式错误"),
                new KeyValuePair<string, string>("110014", "收货人姓名包含非法字符(只允许英文,俄文)"),
                new KeyValuePair<string, string>("110016", "税号不能为空"),
                new KeyValuePair<string, string>("110017", "税号长度必须是  位"),
                new KeyValuePair<string, string>("110018", "税号必须是数字"),
                new KeyValuePair<string, string>("110019", "税号不符合规则"),
                new KeyValuePair<string, string>("110020", "发货人电话过长"),
                new KeyValuePair<string, string>("120001", "收货人地址第一行不能为空"),
                new KeyValuePair<string, string>("120002", "收货人地址第一行长度超过 "),
                new KeyValuePair<string, string>("120003", "收货人地址第二行长度超过 "),
                new KeyValuePair<string, string>("120004", "收货人地址第三行长度超过 "),
                new KeyValuePair<string, string>("120005", "城市不能为空"),
                new KeyValuePair<string, string>("120006", "城市长度超过 "),
                new KeyValuePair<string, string>("120007", "城市与邮编不相符"),
                new KeyValuePair<string, string>("120008", "州名错误"),
                new KeyValuePair<string, string>("120009", "州名不能为空"),
                new KeyValuePair<string, string>("120010", "州名与邮编不相符"),
                new KeyValuePair<string, string>("120011", "邮编不能为空"),
                new KeyValuePair<string, string>("120012", "邮编错误"),
                new KeyValuePair<string, string>("120013", "国家错误"),
                new KeyValuePair<string, string>("120014", "收货人地址第三行缺少 "),
                new KeyValuePair<string, string>("120015", "收货人地址第三行长度超过 "),
                new KeyValuePair<string, string>("120016", "收货人地址第三行无效"),
                new KeyValuePair<string, string>("120017", "城市无效"),
                new KeyValuePair<string, string>("120018", "收货人地址第三行或城市无效"),
                new KeyValuePair<string, string>("120019", "州名长度超过 "),
                new KeyValuePair<string, string>("120020", "邮编长度超过 "),
                new KeyValuePair<string, string>("120021", "国家长度超过 "),
                new KeyValuePair<string, string>("120022", "国家不能为空"),
                new KeyValuePair<string, string>("120023", "国家与服务类型不匹配"),
                new KeyValuePair<string, string>("120024", "服务选项无效"),
                new KeyValuePair<string, string>("120025", "邮政编码必须是数字类型"),
                new KeyValuePair<string, string>("120032", "收货人国家编码有问题"),
                new KeyValuePair<string, string>("120033", "收货人城市邮编长度有问题"),
                new KeyValuePair<string, string>("120034", "收货人州名过长"),
                new KeyValuePair<string, string>("120035", "收货人邮编错误"),
                new KeyValuePair<string, string>("120036", "发货人地址1不能超过个字符"),
                new KeyValuePair<string, string>("120037", "发货人地址2不能超过个字符"),
                new KeyValuePair<string, string>("120038", "发货人地址3不能超过个字符"),
                new KeyValuePair<string, string>("120039", "发货人城市不能超过个字符"),
                new KeyValuePair<string, string>("120040", "发货人州名不能超过个字符"),
                new KeyValuePair<string, string>("120041", "发货人邮编不能超过个字符"),
                new KeyValuePair<string, string>("120042", "发货人国家不能超过个字符"),
                new KeyValuePair<string, string>("130001", "品名不能为空"),
                new KeyValuePair<string, string>("130002", "品名不能超过个字符"),
                new KeyValuePair<string, string>("130003", "重量必填"),
                new KeyValuePair<string, string>("130004", "重量不能超过"),
                new KeyValuePair<string, string>("130005", "重量不能低于"),
                new KeyValuePair<string, string>("130006", "商品价值不能超过 "),
                new KeyValuePair<string, string>("130007", "SKU不能超过个字符"),
                new KeyValuePair<string, string>("130008", "币种错误"),
                new KeyValuePair<string, string>("130009", "商品价值必填"),
                new KeyValuePair<string, string>("130010", "商品价值低于 "),
                new KeyValuePair<string, string>("130011", "长度超出服务标准 "),
                new KeyValuePair<string, string>("130012", "宽度超出服务标准 "),
                new KeyValuePair<string, string>("130013", "高度超出服务标准 "),
                new KeyValuePair<string, string>("130014", "周长超出服务标准 "),
                new KeyValuePair<string, string>("130015", "体积超出服务标准 "),
                new KeyValuePair<string, string>("130016", "周长低于最小限制 "),
                new KeyValuePair<string, string>("130017", "体积低于最小限制 "),
                new KeyValuePair<string, string>("130018", "长＋宽＋高超出服务标准 "),
                new KeyValuePair<string, string>("130019", "本地描述不能为空"),
                new KeyValuePair<string, string>("130020", "本地描述过长"),
                new KeyValuePair<string, string>("130021", "本地描述必须包含中文字符"),
                new KeyValuePair<string, string>("130022", "货物描述过长"),
                new KeyValuePair<string, string>("130040", "实际重量超过最大限量40公斤"),
                new KeyValuePair<string, string>("130046", "商品描述中包含非法字符"),
                new KeyValuePair<string, string>("140001", "条码在系统不存在"),
                new KeyValuePair<string, string>("140002", "邮寄件未预报"),
                new KeyValuePair<string, string>("140003", "邮件超重"),
                new KeyValuePair<string, string>("140004", "请更换标签 "),
                new KeyValuePair<string, string>("140005", "请扣件"),
                new KeyValuePair<string, string>("150001", "退件地址第一行缺失"),
                new KeyValuePair<string, string>("150002", "退件地址第一行不能超过  个字符"),
                new KeyValuePair<string, string>("150003", "退件地址第二行不能超过  个字符"),
                new KeyValuePair<string, string>("150004", "退件地址第三行不能超过  个字符"),
                new KeyValuePair<string, string>("150005", "退件地址邮编与城市/区缺失"),
                new KeyValuePair<string, string>("150006", "退件地址邮编与城市/区过长"),
                new KeyValuePair<string, string>("150007", "退件地址邮编与城市/区不符"),
                new KeyValuePair<string, string>("150008", "退件地址州/省名错误"),
                new KeyValuePair<string, string>("150009", "退件地址州/省名缺失"),
                new KeyValuePair<string, string>("150010", "退件地址邮编与州/省名不符"),
                new KeyValuePair<string, string>("150011", "退件地址邮编必填"),
                new KeyValuePair<string, string>("150012", "退件地址邮编错误"),
                new KeyValuePair<string, string>("150013", "退件国家错误"),
                new KeyValuePair<string, string>("150101", "退件人名过长"),
                new KeyValuePair<string, string>("190001", "Item 缺少"),
                new KeyValuePair<string, string>("190002", "Item count 错误"),
                new KeyValuePair<string, string>("190003", "Item no 缺少"),
                new KeyValuePair<string, string>("190004", "Item sku 缺少"),
                new KeyValuePair<string, string>("190005", "Item desc 缺少"),
                new KeyValuePair<string, string>("190006", "Item unit value 错误"),
                new KeyValuePair<string, string>("190007", "Item origin 缺少"),
                new KeyValuePair<string, string>("190008", "Item sku过长"),
                new KeyValuePair<string, string>("190009", "Item desc过长"),
                new KeyValuePair<string, string>("190010", "Item origin过长"),
                new KeyValuePair<string, string>("190018", "Item hsCode过长"),
                new KeyValuePair<string, string>("190019", "Item value 与 parcel invoice value 不一致"),
                new KeyValuePair<string, string>("190020", "Item 物品描述(中)不能为空"),
                new KeyValuePair<string, string>("190021", "Item 的物品描述(中)过长"),
                new KeyValuePair<string, string>("190022", "Item 物品描述(中)必须包含中文字符"),
                new KeyValuePair<string, string>("190023", "Item hsCode 缺少"),
                new KeyValuePair<string, string>("190024", "Item hsCode过长"),
                new KeyValuePair<string, string>("190025", "Item hsCode 必须是数字"),
                new KeyValuePair<string, string>("190026", "Item hsCode 错误"),
                new KeyValuePair<string, string>("190028", "Item 的物品描述(英)过长"),
                new KeyValuePair<string, string>("190029", "Item 的物品数量太大"),
                new KeyValuePair<string, string>("190030", "物品重量必填"),
                new KeyValuePair<string, string>("190031", "Item 的重量低于最小限制  "),
                new KeyValuePair<string, string>("190032", "物品原产地国家无效"),
                new KeyValuePair<string, string>("190033", "物品重量综合不能大于包裹重量"),
                new KeyValuePair<string, string>("190034", "物品链接不能为空"),
                new KeyValuePair<string, string>("190035", "Item 的产品链接长度过长"),
                new KeyValuePair<string, string>("300000", "包裹已经装袋"),
                new KeyValuePair<string, string>("300001", "袋子的包裹已经全部移除"),
                new KeyValuePair<string, string>("300002", "袋子已经超过最大重量，请关袋"),
                new KeyValuePair<string, string>("300003", "袋子不存在"),
                new KeyValuePair<string, string>("300004", "袋签模板没有配置，请联系系统管理员"),
                new KeyValuePair<string, string>("300005", "打印袋签错误"),
                new KeyValuePair<string, string>("300006", "关闭袋子错误"),
                new KeyValuePair<string, string>("300007", "打开袋子错误"),
                new KeyValuePair<string, string>("300008", "MAWB不能为空"),
                new KeyValuePair<string, string>("300009", "MAWB格式不正确，主单号长度11位，不要包含 '-'"),
                new KeyValuePair<string, string>("500001", "导出报错"),
                new KeyValuePair<string, string>("510001", "状态代码错误"),
                new KeyValuePair<string, string>("600001", "缺失"),
                new KeyValuePair<string, string>("600002", "超出限制，最大长度是个字符")
            });}
        }

        
        /// <summary>
        /// Signs data with HMAC-SHA1 keyed by the UTF-8 bytes of key, and returns the 20-byte
        /// digest as Base64. That string is always 28 characters and ends in a single "=". The same
        /// data and key always give the same string, so the receiver can recompute and compare it.
        /// If either argument is null, the method returns null instead of throwing, so callers must
        /// handle a null signature.
        /// </summary>
        internal static string EncodeAuth(string data, string key)
        {
            string returnResult = null;
            if (data != null && key != null)
            {
                byte[] dataBuffer = Encoding.UTF8.GetBytes(data);
                byte[] keyBuffer = Encoding.UTF8.GetBytes(key);
                using (var hmacsha1 = new HMACSHA1(Encoding.UTF8.GetBytes(key)))
                {
                    // The data bytes are fed to ComputeHash through a stream, which gives the same
                    // digest as hashing the byte array directly.
                    using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(data)))
                    {
                        returnResult = Convert.ToBase64String(hmacsha1.ComputeHash(stream));
                    }
                }
            }
            return returnResult;
        }


        /// <summary>
        /// Builds the order-submission body: one shipment object whose line items sit under
        /// orderItems and whose tax identifiers sit under taxInfo, serialized inside a JSON array.
        /// The order must carry a non-null OrderDetails list, because the item loop and the purpose
        /// field read it without a null check.
        /// </summary>
        internal static string GetSubmitBodyContext(IRequestSubData order)
        {
            var orderStr = String.Empty;
            var serviceOption = CompanyInfoConfig.TryGetValue(order.ConfigInfo, "ServiceOption");
            var facility = CompanyInfoConfig.TryGetValue(order.ConfigInfo, "facility");
            var instruction = CompanyInfoConfig.TryGetValue(order.ConfigInfo, "instruction");
            var vendorid = CompanyInfoConfig.TryGetValue(order.ConfigInfo, "vendorid");
            // For EU orders the IOSS number replaces any configured vendorid, and it is sent as
            // taxInfo.VENDORID.
            if (order.OrderInfo.IsEU)
                vendorid = order.OrderInfo.IossNumber;
            // The gstexemptioncode and abnnumber settings pass unchanged into taxInfo, whether
            // blank or not.
            var gstexem = CompanyInfoConfig.TryGetValue(order.ConfigInfo, "gstexemptioncode");
            var abnnumber = CompanyInfoConfig.TryGetValue(order.ConfigInfo, "abnnumber");
            // Battery type and battery packing are each sent as "No Battery" whenever their
            // setting is blank.
            var batteryType = CompanyInfoConfig.TryGetValue(order.ConfigInfo, "batteryType");
            var batteryPacking = CompanyInfoConfig.TryGetValue(order.ConfigInfo, "batteryPacking");
            // Only the exact setting value "0" marks the parcel as dangerous goods; "1" or any
            // other value gives false.
            var isDangerousGoods = CompanyInfoConfig.TryGetValue(order.ConfigInfo, "dangerousGoods") == "0" ? true : false;
            // A blank ServiceOption setting falls back to the channel code, so ref1 then equals
            // serviceoption, which always carries the channel code.
            serviceOption = string.IsNullOrWhiteSpace(serviceOption) ? order.ChannelCode : serviceOption;
            // This is an anonymous type, so the JSON names are these member names with their exact
            // case, such as con_Mobile and taxInfo.VENDORID. pcode carries the country code while
            // postcode carries the postal code. item_desc joins the English trade names with
            // commas, so "Cup" and "Lid" give "Cup,Lid". con_email joins the SKU codes the same
            // way. purpose takes only the first detail's Chinese name, or null for an empty list.
            // Currency is fixed to USD.
            var jsShip = new
            {
                parcel = "",
                custRef1 = order.OrderInfo.PackageNumber,
                adr1 = order.OrderInfo.Address1,
                adr2 = order.OrderInfo.Address2,
                adr3 = "",
                town = order.OrderInfo.City,
                pcode = order.OrderInfo.GetCountryCode(),
                item_desc = string.Join(",", order.OrderInfo.OrderDetails?.Select(a => a.TradeNameEn)),
                email = order.OrderInfo.Email,
                facility = facility,
                instruction = instruction,
                total_val = order.OrderInfo.TotalDeclarePrice,
                currency = "USD",
                con_Mobile = order.OrderInfo.Tel,
                description = orderStr,
                postcode = order.OrderInfo.PostCode,
                organ_name = order.OrderInfo.CompanyName,
                recipient = order.OrderInfo.Contact,
                ref1 = serviceOption,
                serviceoption = order.ChannelCode,
                con_email = string.Join(",", order.OrderInfo.OrderDetails?.Select(a => a.SkuCode)),
                state = order.OrderInfo.Province,
                vendorcode = "",
                weight = order.OrderInfo.TotalDeclareWeight / 1000,
                customsdescription = "",
                transactionpriority = 0,
                drugstuff = 0,
                highvaluegoods = 0,
                nonstandardpackage = 0,
                batteryType = string.IsNullOrWhiteSpace(batteryType) ? "No Battery" : batteryType,
                batteryPacking = string.IsNullOrWhiteSpace(batteryPacking) ? "No Battery" : batteryPacking,
                isDangerousGoods = isDangerousGoods,
                purpose = order.OrderInfo.OrderDetails.FirstOrDefault()?.TradeNameCn,
                orderItems = new ArrayList(),
                taxInfo = new
                {
                    VENDORID = vendorid,
                    gstexemptioncode = gstexem,
                    abnnumber = abnnumber
                }
            };
            // Each order detail becomes one entry in orderItems, in list order, and an empty list
            // sends an empty orderItems array. con_origin is fixed to CHINA for every item.
            for (int i = 0; i < order.OrderInfo.OrderDetails.Count; i++)
            {
                // Line numbers are "0000" followed by the one-based index, with no padding to a
                // fixed width: the first item gets "00001" and the twelfth gets "000012".
                var jsShipItem = new
                {
                    lineno = orderStr == "Ebay" ? order.OrderInfo.OrderDetails[i].ProductId : ("0000" + (i + 1)),
                    sku = order.OrderInfo.OrderDetails[i].SkuCode,
                    desc = order.OrderInfo.OrderDetails[i].TradeNameEn,
                    con_desc = order.OrderInfo.OrderDetails[i].TradeNameCn,
                    con_hscode = order.OrderInfo.OrderDetails[i].HsCode,
                    con_origin = "CHINA",
                    weight = order.OrderInfo.OrderDetails[i].DeclareWeight / 1000,
                    unitvalue = order.OrderInfo.OrderDetails[i].DeclareValue,
                    qty = order.OrderInfo.OrderDetails[i].Quantity,
                    PRODUCT_URL = order.OrderInfo.OrderDetails[i].LinkUrl // 接收的产品链接
                };
                // orderItems is declared as an ArrayList so that items of this anonymous type can
                // be added after jsShip is built; the serializer writes each item by its runtime
                // members.
                jsShip.orderItems.Add(jsShipItem);
            }
            // The brackets make the body a one-element JSON array, such as [{"parcel":"",...}],
            // rather than a bare object.
            return "[" + Newtonsoft.Json.JsonConvert.SerializeObject(jsShip) + "]";
        }
 
    }

}
