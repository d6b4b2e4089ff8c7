/*
 * Builds SOAP 1.1 requests by hand, posts them with WebClient and reads the answers back by
 * reflection. Each public call names an operation and passes its arguments to Call. Call wraps
 * each argument in an arg0, arg1… element and turns objects into child elements with ToXml. It
 * throws on a SOAP fault and maps every return element onto a new instance of the answer type with
 * FromXml. The parcel, returnObject and shipType classes use public fields because both
 * conversions read and write public fields only.
 */
using System;
using System.Linq;
using System.Net;
using System.Security;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using System.Xml;

namespace JSON.GTA.Logistics.Etg56.Service
{
    /// <summary>
    /// A parcel as the carrier's ParcelOprWebService takes it (field names are the service's).
    /// </summary>
    public class parcel
    {
        public double actualWeight;
        public DateTime apTdate;
        public string apmethod, apname, apaddress, apdestination, aptrackingNumber, apnote, apTel, apTel2, zipCode, refNo, apdescription,
            city, province, address2, taxNumber, vatNumber, apItemTitle, apdescriptions, apquantitys, apweights, apvalues, customsArticleNames, sku, imageUrl, hsCodes;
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

        public override string ToString()
        {
            return shipName;
        }
    }

    /// <summary>
    /// Calls the carrier's parcel SOAP service (SOAP 1.1, arguments arg0, arg1..., an array argument and the
    /// answer as repeated elements) at the endpoint address Helper.Create gives it.
    /// </summary>
    public class ParcelOprWebServiceClient
    {
        /// <summary>
        /// Used as the namespace of the operation element in every request.
        /// </summary>
        private const string Namespace = "http://service.parcel.webservice/";
        private readonly Uri _address;

        public ParcelOprWebServiceClient(Binding binding, EndpointAddress remoteAddress)
        {
            // Only the endpoint's Uri is kept, and every call posts to it.
            _address = remoteAddress.Uri;
        }

        public returnObject[] addParcelService(string userId, string password, parcel[] parcels)
        {
            return Call<returnObject>("addParcelService", userId, password, parcels);
        }

        public returnObject[] forecastByRefNoService(string userId, string password, string[] refNos)
        {
            return Call<returnObject>("forecastByRefNoService", userId, password, refNos);
        }

        public shipType[] queryShipType(string userId, string password)
        {
            return Call<shipType>("queryShipType", userId, password);
        }

        private T[] Call<T>(string operation, params object[] args)
        {
            var sb = new StringBuilder("<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>");
            sb.Append("<ns:" + operation + " xmlns:ns=\"" + Namespace + "\">");
            for (int i = 0; i < args.Length; i++)
            {
                // An array argument gives one element per item, all sharing the same index. For
                // example, user "u", password "p" and two parcels give
                // <arg0>u</arg0><arg1>p</arg1><arg2>…</arg2><arg2>…</arg2>. A string is not an
                // Array, so it stays a single element.
                foreach (var item in args[i] as Array ?? new[] { args[i] })
                    sb.Append("<arg" + i + ">" + ToXml(item) + "</arg" + i + ">");
            }
            sb.Append("</ns:" + operation + "></soap:Body></soap:Envelope>");
            var doc = new XmlDocument();
            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "text/xml; charset=utf-8";
                // SOAP 1.1 expects a SOAPAction header; here it is sent as an empty quoted value.
                client.Headers["SOAPAction"] = "\"\"";
                doc.LoadXml(Encoding.UTF8.GetString(client.UploadData(_address, Encoding.UTF8.GetBytes(sb.ToString()))));
            }
            // A faultstring anywhere in the answer turns into an exception carrying its text.
            var fault = doc.GetElementsByTagName("faultstring").Cast<XmlNode>().FirstOrDefault();
            if (fault != null)
                throw new Exception(fault.InnerText);
            // No answer element reads as null, as the service proxy gives it.
            var returns = doc.GetElementsByTagName("return").Cast<XmlElement>().Select(FromXml<T>).ToArray();
            return returns.Length == 0 ? null : returns;
        }

        private static string ToXml(object value)
        {
            if (value == null || value is string)
                return SecurityElement.Escape((string)value);
            // Writes each public field that is not null as an element named after the field, so
            // null strings are left out entirely. Value fields such as actualWeight or apquantity
            // are always written, even when they are 0. Numbers use the invariant culture, so 1.5
            // is written as "1.5" in any locale.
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
                // Takes the first child element with the field's name. A missing element leaves
                // the field at its default. Text is converted with the invariant culture, e.g.
                // "true" becomes true and "3" becomes 3, while an empty text in an int or bool
                // field throws FormatException.
                var node = element[field.Name];
                if (node != null)
                    field.SetValue(result, Convert.ChangeType(node.InnerText, field.FieldType, System.Globalization.CultureInfo.InvariantCulture));
            }
            return result;
        }
    }
}
