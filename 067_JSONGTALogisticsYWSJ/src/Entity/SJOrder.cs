using System.Collections.Generic;
using System.Linq;
using JSON.GTA.Logistics;

namespace JSON.GTA.Logistics.YWSJ.Entity
{
    /// <summary>
    /// One shipment as the postal-standard request sends it, read from the host's order: receiver,
    /// channel, declared lines and their total weight.
    /// </summary>
    public class SJOrder
    {
        public SJOrder(LogisticsOrder2 order)
        {
            this.Source = order;
            var receiver = order.Receiver;
            this.ReceiverName = receiver.Name;
            // A blank first street line falls back to the second one.
            this.Address1 = string.IsNullOrWhiteSpace(receiver.Street1) ? receiver.Street2 : receiver.Street1;
            this.Address2 = receiver.Street2;
            this.City = receiver.City;
            this.State = receiver.Province;
            this.Country = receiver.Country?.Code;
            this.Zip = receiver.Postcode;
            this.Email = receiver.Email;
            this.CompanyName = receiver.CompanyName;
            // A number of 4 characters or fewer counts as missing, and the mobile number is used instead.
            this.Phone = string.IsNullOrWhiteSpace(receiver.Tel) || receiver.Tel.Length <= 4 ? receiver.Mobile : receiver.Tel;
            this.CustomerOrderNo = order.Number;
            this.TrackNum = order.OldLogistics?.TrackingNumber;
            if (order.ThirdChannel != null)
            {
                this.PostType = new SJPostType(order.ThirdChannel.ChannelName, order.ThirdChannel.ChannelCode);
            }
            this.ProductList = (order.Products ?? new List<LogisticsProduct2>()).Select(p => new SJOrderProduct(p)).ToList();
            // Example: 2 x 0.3 plus 1 x 0.5 gives 1.1.
            this.TotalWeight = this.ProductList.Sum(p => p.Weight * p.Num);
        }

        public LogisticsOrder2 Source { get; private set; }

        public string ReceiverName { get; set; }

        public string Address1 { get; set; }

        public string Address2 { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string Country { get; set; }

        public string Zip { get; set; }

        public string Email { get; set; }

        public string Phone { get; set; }

        public string CompanyName { get; set; }

        public string CustomerOrderNo { get; set; }

        public string TrackNum { get; set; }

        public double? TotalWeight { get; set; }

        public SJPostType PostType { get; set; }

        public List<SJOrderProduct> ProductList { get; private set; }

        public string ErrorMessage { get; set; }
    }

    /// <summary>
    /// One declared line of the shipment.
    /// </summary>
    public class SJOrderProduct
    {
        public SJOrderProduct(LogisticsProduct2 product)
        {
            this.PkgCnName = product.TradeNameCn;
            this.PkgEnName = product.TradeNameEn;
            this.Num = product.Quantity;
            this.ItemCode = product.SkuCode;
            // Picking text: the SKU properties and the SKU code joined by ";".
            this.Distribution = product.SkuProperties + ";" + product.SkuCode;
            this.Weight = product.DeclareWeight ?? 0;
            this.UnitPrice = product.DeclareValue ?? 0;
            this.HaikwanCode = product.HsCode;
            this.ProductUrl = product.ImageUri;
            this.Unit = new SJPostType("美元", "USD");
        }

        public string PkgCnName { get; set; }

        public string PkgEnName { get; set; }

        public string Distribution { get; set; }

        public double? UnitPrice { get; set; }

        public int Num { get; set; }

        public string HaikwanCode { get; set; }

        public SJPostType Unit { get; set; }

        public double? Weight { get; set; }

        public string ProductUrl { get; set; }

        public string ItemCode { get; set; }
    }

    /// <summary>
    /// A display name with the code sent to the carrier.
    /// </summary>
    public class SJPostType
    {
        public SJPostType(string name, string value)
        {
            this.Name = name;
            this.Value = value;
        }

        public string Name { get; private set; }

        public string Value { get; private set; }
    }
}
