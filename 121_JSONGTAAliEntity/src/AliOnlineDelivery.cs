using JSON.GTA.Entity.Warehouse;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// An order package sent through the platform's online logistics (a warehouse order).
    /// </summary>
    public class AliOnlineDelivery
    {
        /// <summary>
        /// Leaves every field at its default: null strings and arrays, 0 ids and fees, false flags.
        /// </summary>
        public AliOnlineDelivery()
        {
        }

        /// <summary>
        /// Arguments are positional, with many adjacent strings, longs and bools of like meaning,
        /// so swapping two still compiles; check the order against the assignments below.
        /// </summary>
        public AliOnlineDelivery(long packerId, long warehouseOrderId, string intlTrackingNumber, string intlShippingWayId, string intlShippingWayName, string intlWarehouse,
            string inlandTrackingNumber, string inlandShippingWay, string seller, string sellerPhone, bool hasBattery, bool hasAneroidMarkup, string channelCode, string lpNumber,
            DeclareProduct[] declareProducts, double logisticsFee, long tradeOrderId, bool printPresorting, string presortingCode, string zoningCode,
            long sendAddressId, long pickAddressId, long refundAddressId, bool isPickUp, UndeliverableDecision isRefund, PickupType pickupType, string freightCurrency)
        {
            PackerId = packerId;
            WarehouseOrderId = warehouseOrderId;
            IntlTrackingNumber = intlTrackingNumber;
            IntlShippingWayId = intlShippingWayId;
            IntlShippingWayName = intlShippingWayName;
            IntlWarehouse = intlWarehouse;
            InlandTrackingNumber = inlandTrackingNumber;
            InlandShippingWay = inlandShippingWay;
            Seller = seller;
            SellerPhone = sellerPhone;
            HasBattery = hasBattery;
            HasAneroidMarkup = hasAneroidMarkup;
            ChannelCode = channelCode;
            LPNumber = lpNumber;
            // Keeps the caller's array, not a copy, so later changes to its items show here.
            DeclareProducts = declareProducts;
            LogisticsFee = logisticsFee;
            TradeOrderId = tradeOrderId;
            PrintPresorting = printPresorting;
            PresortingCode = presortingCode;
            ZoningCode = zoningCode;
            SendAddressId = sendAddressId;
            PickAddressId = pickAddressId;
            RefundAddressId = refundAddressId;
            IsPickUp = isPickUp;
            IsRefund = isRefund;
            PickupType = pickupType;
            FreightCurrency = freightCurrency;
        }

        public string ChannelCode { get; set; }

        public DeclareProduct[] DeclareProducts { get; set; }

        public bool HasAneroidMarkup { get; set; }

        public bool HasBattery { get; set; }

        public string InlandShippingWay { get; set; }

        public string InlandTrackingNumber { get; set; }

        public string IntlShippingWayId { get; set; }

        public string IntlShippingWayName { get; set; }

        public string IntlTrackingNumber { get; set; }

        public string IntlWarehouse { get; set; }

        public bool IsPickUp { get; set; }

        public UndeliverableDecision IsRefund { get; set; }

        public string LPNumber { get; set; }

        public double LogisticsFee { get; set; }

        /// <summary>
        /// The constructor never sets this, so it stays null unless assigned afterwards; only
        /// FreightCurrency is filled there.
        /// </summary>
        public string LogisticsFeeCurrency { get; set; }

        public long PackerId { get; set; }

        public long PickAddressId { get; set; }

        public PickupType PickupType { get; set; }

        public string PresortingCode { get; set; }

        public bool PrintPresorting { get; set; }

        public long RefundAddressId { get; set; }

        public string Seller { get; set; }

        public string SellerPhone { get; set; }

        public long SendAddressId { get; set; }

        public long TradeOrderId { get; set; }

        public long WarehouseOrderId { get; set; }

        public string ZoningCode { get; set; }

        public string FreightCurrency { get; set; }
    }
}
