/*
 * Builds a SOAP 1.1 client by hand for a parcel service, and holds plain field classes shaped like
 * its messages. Each public client method names an operation and hands its arguments to Call. Call
 * writes the envelope, posts it through RequestLogisticsInfo.HttpXml, throws on a SOAP fault and
 * maps each return element onto the result type. ToXml and FromXml reflect over public fields, so
 * in both directions a field's name is its element name. GetErrorMsg turns a returnObject's
 * errorCode into text.
 */
using System;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml;
using Garnevex.Logistics.Sdk.Common.Common.HTTP;
using Garnevex.Logistics.Sdk.Model;

namespace Garnevex.Logistics.Sdk.Logistics
{
    /// <summary>
    /// 包裹操作 SOAP 服务 ParcelOprWebService（Etg56、Bdt 同一套系统）：报文、返回对象与客户端
    /// </summary>
    internal class ParcelOprWebService
    {
        /// <summary>
        /// 包裹（参数名即服务字段名）
        /// </summary>
        public class parcel
        {
            public double actualWeight;
            public DateTime apTdate;
            public string apmethod, apname, apaddress, apdestination, aptrackingNumber, apnote, apTel, apTel2, zipCode, refNo, apdescription,
                city, province, address2, ebayID, taxNumber, vatNumber, apItemTitle, apdescriptions, apquantitys, apweights, apvalues,
                customsArticleNames, sku, imageUrl, hsCodes;
            public int apquantity;
        }

        public class returnObject
        {
            public bool success;
            public int errorCode;
            public string errorMsg, trackingNo, refNo;
        }

        public class shipType
        {
            public string shipCode, shipName;
        }

        /// <summary>
        /// Codes outside 0 to 5, negative ones included, give the generic unknown-error text.
        /// </summary>
        public static string GetErrorMsg(int errorCode)
        {
            switch (errorCode)
            {
                case 0:
                    return "执行成功";
                case 1:
                    return "验证失败";
                case 2:
                    return "操作失败";
                case 3:
                    return "当前帐号上传中";
                case 4:
                    return "数据不附合要求,如调整状态时,只能调整到已经确认";
                case 5:
                    return "客户参考号重复";
                default:
                    return "未知错误";
            }
        }

        /// <summary>
        /// 以 SOAP 1.1 调用服务：参数依次为 arg0、arg1…，数组参数与返回值为重复的同名元素
        /// </summary>
        public class ParcelOprWebServiceClient
        {
            private const string Namespace = "http://service.parcel.webservice/";
            private readonly string _address;

            public ParcelOprWebServiceClient(string address)
            {
                _address = address;
            }

            public returnObject[] addParcelService(string userId, string password, parcel[] parcels) =>
                Call<returnObject>("addParcelService", userId, password, parcels);

            public returnObject[] forecastByRefNoService(string userId, string password, string[] refNos) =>
                Call<returnObject>("forecastByRefNoService", userId, password, refNos);

            public shipType[] queryShipType(string userId, string password) => Call<shipType>("queryShipType", userId, password);

            private T[] Call<T>(string operation, params object[] args)
            {
                var sb = new StringBuilder();
                sb.Append("<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>");
                sb.Append("<ns:" + operation + " xmlns:ns=\"" + Namespace + "\">");
                for (int i = 0; i < args.Length; i++)
                {
                    // An array argument is written as one argN element per item, all sharing the
                    // argument's index. Any other value, a string included, becomes a single
                    // element. Example: two parcels passed as the third argument give two arg2
                    // elements. An empty array writes nothing for its index, and a null argument
                    // gives an empty element.
                    var items = args[i] as Array ?? new[] { args[i] };
                    foreach (var item in items)
                        sb.Append("<arg" + i + ">" + ToXml(item) + "</arg" + i + ">");
                }
                sb.Append("</ns:" + operation + "></soap:Body></soap:Envelope>");

                var doc = RequestLogisticsInfo.HttpXml(_address, new RequestHeadData { ContentType = "text/xml; charset=utf-8" }, sb.ToString());
                // A faultstring anywhere in the reply ends the call, with its text as the
                // exception message.
                var fault = doc.GetElementsByTagName("faultstring").Cast<XmlNode>().FirstOrDefault();
                if (fault != null)
                    throw new Exception(fault.InnerText);
                // 没有返回元素时为 null（与服务代理一致），调用方据此判断账号错误或请求异常
                var returns = doc.GetElementsByTagName("return").Cast<XmlElement>().Select(FromXml<T>).ToArray();
                return returns.Length == 0 ? null : returns;
            }

            private static string ToXml(object value)
            {
                if (value == null || value is string)
                    return SecurityElement.Escape((string)value);
                // Null fields are left out rather than sent as empty elements. Numbers use the
                // invariant culture, so 1.5 is written as "1.5" whatever the machine's locale.
                return string.Concat(value.GetType().GetFields().Where(f => f.GetValue(value) != null).Select(f =>
                {
                    var v = f.GetValue(value);
                    var text = v is DateTime d ? XmlConvert.ToString(d, XmlDateTimeSerializationMode.Local) : SecurityElement.Escape(Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture));
                    return "<" + f.Name + ">" + text + "</" + f.Name + ">";
                }));
            }

            private static T FromXml<T>(XmlElement element)
            {
                var result = Activator.CreateInstance<T>();
                foreach (var field in typeof(T).GetFields())
                {
                    // The indexer returns the first child element with the field's name. A field
                    // with no such child keeps its default value. Text that does not parse for the
                    // field's type, such as an empty errorCode, makes Convert.ChangeType throw.
                    var node = element[field.Name];
                    if (node != null)
                        field.SetValue(result, Convert.ChangeType(node.InnerText, field.FieldType, System.Globalization.CultureInfo.InvariantCulture));
                }
                return result;
            }
        }
    }
}
