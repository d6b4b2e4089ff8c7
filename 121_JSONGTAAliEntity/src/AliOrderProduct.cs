/*
 * One product line of an order: its prices, quantity, package sizes, flags and customs
 * declarations. The constructor ties the line to its shop and owning order and copies the order
 * id, while the parameterless constructor leaves everything unset for deserialization.
 * Declarations travel to and from a text column as JSON through GetJsonDeclare and SetDeclare. SKU
 * text is parsed again on each read of AnalyzeSku. The shop and owning order are marked
 * JsonIgnore, so they stay out of the line's JSON.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Entity.Filter;
using JSON.GTA.Entity.Warehouse;
using Newtonsoft.Json;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A product line of an order.
    /// </summary>
    public class AliOrderProduct
    {
        public AliOrderProduct()
        {
        }

        /// <summary>
        /// The prices are stored as given and nothing is computed. For unitPrice 2.5, quantity 4
        /// and price 10, TotalAmount is 10 whatever unitPrice times quantity would be.
        /// </summary>
        public AliOrderProduct(OnlineShop currentShop, AliOrder order, double unitPrice, double price, long quantity, string imageUrl, bool isCustomOrderPro)
        {
            CurrentShop = currentShop;
            OwnOrder = order;
            // A null order leaves OrderID at 0 instead of throwing, while OwnOrder is still set to
            // null.
            OrderID = order == null ? 0 : order.OrderID;
            ProductUnitPrice = unitPrice;
            TotalAmount = price;
            Quantity = quantity;
            ProductImageUrl = imageUrl;
            IsCustomOrderPro = isCustomOrderPro;
        }

        /// <summary>
        /// The line's customs declarations as JSON (column DeclareJson).
        /// </summary>
        public string GetJsonDeclare()
        {
            // Without declarations this returns null rather than the text "null", so the column
            // stays empty; an empty array gives "[]".
            return DeclareProducts == null ? null : JsonConvert.SerializeObject(DeclareProducts);
        }

        public void SetDeclare(string json)
        {
            // Blank or whitespace text clears the declarations to null. Any other text must parse
            // as a JSON array of DeclareProduct, or Json.NET throws and DeclareProducts is left as
            // it was.
            DeclareProducts = string.IsNullOrWhiteSpace(json) ? null : JsonConvert.DeserializeObject<DeclareProduct[]>(json);
        }

        /// <summary>
        /// The SKU properties kept as JSON (column SKU); none for an empty text.
        /// </summary>
        public static SkuEntity[] SkuDeserialize(string json)
        {
            // Blank text gives an empty array, not null, so callers can loop over the result
            // without a check; for example, an empty string gives length 0.
            return string.IsNullOrWhiteSpace(json) ? new SkuEntity[0] : JsonConvert.DeserializeObject<SkuEntity[]>(json);
        }

        /// <summary>
        /// The SKU properties of SKU.
        /// </summary>
        [JsonIgnore]
        public SkuEntity[] AnalyzeSku
        {
            // Nothing is cached: each get parses SKU again and builds new objects, so a change to
            // SKU shows at the next read.
            get { return SkuDeserialize(SKU); }
        }

        public string AfflicateFeeRate { get; set; }

        public AlreadyTaxedType AlreadyTaxed { get; set; }

        public string CHDeclareName { get; set; }

        public long CategoryId { get; set; }

        public long? ChildId { get; set; }

        public bool ContainsSpecialGoods { get; set; }

        public double DeclaredValue { get; set; }

        public double? DeclaredWeight { get; set; }

        public string DeliveryTime { get; set; }

        public string ENDeclareName { get; set; }

        public double EscrowFeeRate { get; set; }

        public string IssueStatus { get; set; }

        public int? FreightCommitDay { get; set; }

        public long ID { get; set; }

        public bool IsBattery { get; set; }

        public bool IsBreakable { get; set; }

        public bool IsCustomOrderPro { get; set; }

        public bool IsLiquid { get; set; }

        public bool IsPureBattery { get; set; }

        public MemberAliLogisticsWay Logistics { get; set; }

        public int? LotNum { get; set; }

        public long OldProductId { get; set; }

        public long OrderID { get; set; }

        public int? OrderSortId { get; set; }

        public long PackageHeight { get; set; }

        public long PackageLength { get; set; }

        public long PackageWidth { get; set; }

        public long ProductID { get; set; }

        public string ProductImageUrl { get; set; }

        public string ProductName { get; set; }

        public string ProductRelativeImagePath { get; set; }

        public string ProductSnapUrl { get; set; }

        public string ProductUnit { get; set; }

        public double ProductUnitPrice { get; set; }

        public long Quantity { get; set; }

        public string Remark { get; set; }

        public string SKU { get; set; }

        public string SellerOperator { get; set; }

        public SendGoodsOperator SendGoodsOperator { get; set; }

        public string StoreCode { get; set; }

        public string[] Tags { get; set; }

        public double TotalAmount { get; set; }

        public double UnitCost { get; set; }

        public double? UnitWeight { get; set; }

        /// <summary>
        /// Kept out of the line's JSON and set only by the constructor or by callers.
        /// </summary>
        [JsonIgnore]
        public OnlineShop CurrentShop { get; set; }

        /// <summary>
        /// Kept out of the line's JSON; OrderID still carries the order's id when this is not set.
        /// </summary>
        [JsonIgnore]
        public AliOrder OwnOrder { get; set; }

        /// <summary>
        /// Not JsonIgnore, so it is serialized with the line; GetJsonDeclare and SetDeclare convert
        /// it for the DeclareJson column.
        /// </summary>
        public DeclareProduct[] DeclareProducts { get; set; }
    }
}
