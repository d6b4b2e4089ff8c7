/*
 * Holds request bodies for the WSY overseas API. WsyApiForm carries one order's reference,
 * warehouse, shipping method, receiver address, contact details, verify flags and lines. Sku is
 * one line, with a SKU and a quantity. ShickInfo names the warehouse whose shipping methods are
 * requested. These classes only store values and do no checking or conversion of their own.
 */
using System.Collections;

namespace Garnevex.Logistics.Sdk.Logistics.WSYOverseas
{
    /// <summary>
    /// createOrder 的请求体
    /// </summary>
    internal class WsyApiForm
    {
        /// <summary>
        /// Each argument is copied into the property of the same name, in parameter order. Nothing
        /// is validated, so null strings or a null items list are kept as given.
        /// </summary>
        public WsyApiForm(string reference_no, string shipping_method, string warehouse_code, string country_code, string province, string city,
            string address1, string address2, string zipcode, string doorplate, string name, string phone, string email, string verify,
            string forceVerify, ArrayList items)
        {
            this.reference_no = reference_no;
            this.shipping_method = shipping_method;
            this.warehouse_code = warehouse_code;
            this.country_code = country_code;
            this.province = province;
            this.city = city;
            this.address1 = address1;
            this.address2 = address2;
            this.zipcode = zipcode;
            this.doorplate = doorplate;
            this.name = name;
            this.phone = phone;
            this.email = email;
            this.verify = verify;
            this.forceVerify = forceVerify;
            // items is an untyped ArrayList, so nothing here enforces that its entries are Sku
            // objects.
            this.items = items;
        }

        public string reference_no { get; set; }
        public string shipping_method { get; set; }
        public string warehouse_code { get; set; }
        public string country_code { get; set; }
        public string province { get; set; }
        public string city { get; set; }
        public string address1 { get; set; }
        public string address2 { get; set; }
        public string zipcode { get; set; }
        public string doorplate { get; set; }
        public string name { get; set; }
        public string phone { get; set; }
        public string email { get; set; }
        public string verify { get; set; }
        public string forceVerify { get; set; }
        public ArrayList items { get; set; }
    }

    /// <summary>
    /// 订单明细：SKU 与数量
    /// </summary>
    internal class Sku
    {
        /// <summary>
        /// The quantity is stored as given; zero or negative values are not rejected here.
        /// </summary>
        public Sku(string product_sku, int quantity)
        {
            this.product_sku = product_sku;
            this.quantity = quantity;
        }

        public string product_sku { get; set; }
        public int quantity { get; set; }
    }

    /// <summary>
    /// getShippingMethod 的请求体
    /// </summary>
    internal class ShickInfo
    {
        public string warehouse_code { get; set; }
    }
}
