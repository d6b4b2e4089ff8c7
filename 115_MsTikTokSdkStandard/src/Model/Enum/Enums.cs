/*
 * Enumerations of platform codes for orders, products, global products, images, attributes,
 * packages, documents, settlement, SKUs and warehouses. Product identifier and warranty codes sit
 * in a second namespace. Numbered enums give each value explicitly, so a member's number is its
 * code, and renumbering one changes what is read and sent. Most numbered enums start at 1, so
 * default(T), which is 0, names no member. Among them, only AttributeTypeEnum,
 * PackageFreezeStatusEnum, ScTagEnum and PrintTagEnum name 0.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

// Numbered enums are read and sent by their platform codes; the ones marked with
// StringEnumConverter travel by name.
namespace Ms.TikTok.Sdk.Standard.Model.Enum
{
    /// <summary>
    /// Codes are sparse (100, 111, 112, 114, ...). Casting an unlisted code such as 113 gives a
    /// value with no name, which Enum.IsDefined reports as false.
    /// </summary>
    public enum OrderStatusEnum
    {
        UNPAID = 100,
        AWAITING_SHIPMENT = 111,
        AWAITING_COLLECTION = 112,
        PARTIALLY_SHIPPING = 114,
        IN_TRANSIT = 121,
        DELIVERED = 122,
        COMPLETED = 130,
        CANCELLED = 140
    }

    /// <summary>
    /// DELETED is 8 here but 3 in GlobalProductStatus, so converting between the two must go by
    /// name, not by number.
    /// </summary>
    public enum ProductStatusEnum
    {
        DRAFT = 1,
        PENDING = 2,
        FAILED = 3,
        ACTIVATE = 4,
        SELLER_DEACTIVATED = 5,
        PLATFORM_DEACTIVATED = 6,
        FREEZED = 7,
        DELETED = 8
    }

    public enum GlobalProductStatus
    {
        DRAFT = 1,
        PUBLISHED = 2,
        DELETED = 3
    }

    public enum ImgSceneEnum
    {
        MAIN = 1,
        DETAIL = 2,
        SPU_IMAGE = 3,
        CERTIFICATION = 4,
        SIZE_CHART = 5
    }

    /// <summary>
    /// NONE is 0, so an attribute whose type is missing from the answer reads as NONE.
    /// </summary>
    public enum AttributeTypeEnum
    {
        NONE = 0,
        STRING = 1,
        INTEGER = 2,
        FLOAT = 3,
        BOOLEAN = 4
    }

    public enum AuthStatusEnum
    {
        UNAUTHORIZED = 1,
        AUTHORIZED = 2
    }

    /// <summary>
    /// 1 - 3PL provider, 2 - seller's own fleet, 3 - cross-border logistics partner.
    /// </summary>
    public enum DeliveryOptionEnum
    {
        LOGISTICS_PROVIDER = 1,
        SELLER_FLEET = 2,
        CROSS_BORDER = 3
    }

    /// <summary>
    /// Desc is 1 and Asc is 2; an unset field holds 0, which is neither.
    /// </summary>
    public enum SortDirectionEnum
    {
        Desc = 1,
        Asc = 2
    }

    public enum PickUpTypeEnum
    {
        PICK_UP = 1,
        DROP_OFF = 2
    }

    /// <summary>
    /// Package document: 1 shipping label, 2 pick list, 3 both.
    /// </summary>
    public enum DocumentTypeEnum
    {
        SHIPPING_LABEL = 1,
        PICK_LIST = 2,
        SL_PL = 3
    }

    /// <summary>
    /// Names the same three documents as DocumentTypeEnum but is numbered 0 to 2. A cast between
    /// them shifts by one: DocumentTypeEnum.PICK_LIST (2) cast to this enum gives SL_PL.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ShipDocumentTypeEnum
    {
        SHIPPING_LABEL,
        PICK_LIST,
        SL_PL
    }

    [JsonConverter(typeof(StringEnumConverter))]
    public enum DocumentSizeEnum
    {
        /// <summary>
        /// A6 is the implicit 0, so an unset size is sent as "A6".
        /// </summary>
        A6,
        A5
    }

    public enum SettlementStatusEnum
    {
        UNSETTLED = 1,
        SETTLED = 2,
        PART_SETTLED = 3
    }

    public enum PackageStatusEnum
    {
        TO_FULFILL = 1,
        PROCESSING = 2,
        FULFILLING = 3,
        COMPLETED = 4,
        CANCELLED = 5
    }

    public enum PackageFreezeStatusEnum
    {
        /// <summary>
        /// UNFREEZE is 0, so an answer without the field reads as UNFREEZE.
        /// </summary>
        UNFREEZE = 0,
        FREEZE = 1
    }

    public enum ScTagEnum
    {
        NOT_SC = 0,
        SC = 1
    }

    public enum PrintTagEnum
    {
        NOT_PRINTED = 0,
        PRINTED = 1
    }

    /// <summary>
    /// The gaps between codes (200, 601, 608) are not filled; codes in between cast to unnamed
    /// values.
    /// </summary>
    public enum SkuDisplayStatusEnum
    {
        INITIAL = 100,
        NORMAL = 200,
        CANCELED = 601,
        REPLACED_QUALITY = 608,
        REPLACED_CHANGE_OF_MIND = 609,
        REFUNDED = 633
    }

    public enum WarehouseEffectStatusEnum
    {
        EFFECTIVE = 1,
        NONEFFECTIVE = 2,
        RESTRICTED = 3
    }

    public enum WarehouseTypeEnum
    {
        SALES_WAREHOUSE = 1,
        RETURN_WAREHOUSE = 2,
        LOCAL_RETURN_WAREHOUSE = 3
    }

    public enum WarehouseSubTypeEnum
    {
        DOMESTIC_WAREHOUSE = 1,
        CB_OVERSEA_WAREHOUSE = 2,
        CB_DIRECT_SHIPPING_WAREHOUSE = 3
    }
}

namespace Ms.TikTok.Sdk.Standard.Model.Enum.Product
{
    public enum IdentifierCodeTypeEnum
    {
        GTIN = 1,
        EAN = 2,
        UPC = 3,
        ISBN = 4
    }

    /// <summary>
    /// Numbers do not follow length: TWO_YEARS is 13, EIGHTEEN_MONTHS is 17 and FIFTEEN_MONTHS is
    /// 25. Comparing or sorting by value therefore does not order by period.
    /// </summary>
    public enum WarrantyPeriodEnum
    {
        ONE_MONTH = 1,
        TWO_MONTHS = 2,
        THREE_MONTHS = 3,
        SIX_MONTHS = 6,
        NINE_MONTHS = 9,
        ONE_YEAR = 12,
        TWO_YEARS = 13,
        THREE_YEARS = 14,
        EIGHTEEN_MONTHS = 17,
        FOUR_YEARS = 18,
        FIVE_YEARS = 19,
        TEN_YEARS = 20,
        LIFETIME = 21,
        NO_WARRANTY = 22,
        LESS_THAN_3_MONTHS = 23,
        LESS_THAN_6_MONTHS = 24,
        FIFTEEN_MONTHS = 25,
        ONE_AND_A_HALF_YEARS = 26,
        LESS_THAN_TWO_YEARS = 27,
        SEVEN_YEARS = 28,
        OVER_TEN_YEARS = 29
    }
}
