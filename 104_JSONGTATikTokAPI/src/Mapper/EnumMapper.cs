/*
 * Converts enum values in both directions between the TikTok SDK enums and this project's TikTok
 * model enums, as extension methods. ToModel turns an SDK value into a model value, and ToRequest
 * turns a model value back into an SDK value. Each method is a self-contained switch with no
 * shared state, so the order of calls does not matter. Values without a case become null, or a
 * fixed default for attribute type and auth status. Each pair is kept by hand, so a new enum
 * member needs a case in both directions.
 */
using JSON.GTA.TikTok.Entity;
using JSON.GTA.TikTok.Entity.Enum;
using Ms.TikTok.Sdk.Standard.Model.Enum;
using Ms.TikTok.Sdk.Standard.Model.Enum.Product;


namespace JSON.GTA.TikTok.API.Mapper;

public static class EnumMapper
{
    /// <summary>
    /// Any value not listed falls back to UNSPECIFIED instead of throwing. A new SDK attribute type
    /// therefore shows up as UNSPECIFIED until a case is added for it.
    /// </summary>
    public static TikTokAttributeTypeEnum ToModel(this AttributeTypeEnum attributeType)
    {
        // NONE is listed on its own, but it gives the same UNSPECIFIED as the fallback arm. The
        // result is therefore never null, and UNSPECIFIED cannot tell NONE apart from an unknown
        // value.
        return attributeType switch
        {
            AttributeTypeEnum.NONE => TikTokAttributeTypeEnum.UNSPECIFIED,
            AttributeTypeEnum.STRING => TikTokAttributeTypeEnum.STRING,
            AttributeTypeEnum.INTEGER => TikTokAttributeTypeEnum.INTEGER,
            AttributeTypeEnum.FLOAT => TikTokAttributeTypeEnum.FLOAT,
            AttributeTypeEnum.BOOLEAN => TikTokAttributeTypeEnum.BOOLEAN,
            _ => TikTokAttributeTypeEnum.UNSPECIFIED
        };
    }

    /// <summary>
    /// Only AUTHORIZED and UNAUTHORIZED are listed, and every other value also returns Authorized.
    /// The result is therefore never null, and an unknown status reads the same as an authorized
    /// one.
    /// </summary>
    public static TikTokBrandAuthStatus ToModel(this AuthStatusEnum authorizedStatus)
    {
        return authorizedStatus switch
        {
            AuthStatusEnum.AUTHORIZED => TikTokBrandAuthStatus.Authorized,
            AuthStatusEnum.UNAUTHORIZED => TikTokBrandAuthStatus.Unauthorized,
            _ => TikTokBrandAuthStatus.Authorized
        };
    }

    public static TikTokIdentifierCodeTypeEnum? ToModel(this IdentifierCodeTypeEnum? identifierCodeType)
    {
        // A null input skips the switch and returns null. A non-null value outside EAN, UPC, ISBN
        // and GTIN also returns null, so the caller sees the same result whether the code was
        // missing or not recognised.
        if (identifierCodeType != null)
        {
            return identifierCodeType switch
            {
                IdentifierCodeTypeEnum.EAN => TikTokIdentifierCodeTypeEnum.EAN,
                IdentifierCodeTypeEnum.UPC => TikTokIdentifierCodeTypeEnum.UPC,
                IdentifierCodeTypeEnum.ISBN => TikTokIdentifierCodeTypeEnum.ISBN,
                IdentifierCodeTypeEnum.GTIN => TikTokIdentifierCodeTypeEnum.GTIN,
                _ => null
            };
        }

        return null;
    }

    /// <summary>
    /// FREEZED on the SDK side becomes Freeze here. The names differ, so this case cannot be
    /// matched by name. Unlisted statuses give null rather than a default status.
    /// </summary>
    public static TikTokOnlineStatus? ToModel(this ProductStatusEnum status)
    {
        // Besides the FREEZED case, ACTIVATE is renamed to Live. Every other listed case keeps its
        // meaning under a differently cased name.
        return status switch
        {
            ProductStatusEnum.DRAFT => TikTokOnlineStatus.Draft,
            ProductStatusEnum.PENDING => TikTokOnlineStatus.Pending,
            ProductStatusEnum.FAILED => TikTokOnlineStatus.Failed,
            ProductStatusEnum.ACTIVATE => TikTokOnlineStatus.Live,
            ProductStatusEnum.SELLER_DEACTIVATED => TikTokOnlineStatus.SellerDeactivated,
            ProductStatusEnum.PLATFORM_DEACTIVATED => TikTokOnlineStatus.PlatformDeactivated,
            ProductStatusEnum.FREEZED => TikTokOnlineStatus.Freeze,
            ProductStatusEnum.DELETED => TikTokOnlineStatus.Deleted,
            _ => null
        };
    }

    /// <summary>
    /// Most cases only change naming style, but three also change the wording. ONE_MONTH becomes
    /// FourWeeks, ONE_YEAR becomes TwelveMonths, and LIFETIME becomes LifetimeWarranty.
    /// EIGHTEEN_MONTHS and ONE_AND_A_HALF_YEARS stay separate values rather than merging.
    /// </summary>
    public static TikTokWarrantyPeriodEnum? ToModel(this WarrantyPeriodEnum warrantyId)
    {
        return warrantyId switch
        {
            WarrantyPeriodEnum.NO_WARRANTY => TikTokWarrantyPeriodEnum.NO_WARRANTY,
            WarrantyPeriodEnum.LESS_THAN_3_MONTHS => TikTokWarrantyPeriodEnum.LESS_THAN_3_MONTHS,
            WarrantyPeriodEnum.ONE_MONTH => TikTokWarrantyPeriodEnum.FourWeeks,
            WarrantyPeriodEnum.TWO_MONTHS => TikTokWarrantyPeriodEnum.TwoMonths,
            WarrantyPeriodEnum.THREE_MONTHS => TikTokWarrantyPeriodEnum.ThreeMonths,
            WarrantyPeriodEnum.SIX_MONTHS => TikTokWarrantyPeriodEnum.SixMonths,
            WarrantyPeriodEnum.NINE_MONTHS => TikTokWarrantyPeriodEnum.NineMonths,
            WarrantyPeriodEnum.ONE_YEAR => TikTokWarrantyPeriodEnum.TwelveMonths,
            WarrantyPeriodEnum.FIFTEEN_MONTHS => TikTokWarrantyPeriodEnum.FIFTEEN_MONTHS,
            WarrantyPeriodEnum.EIGHTEEN_MONTHS => TikTokWarrantyPeriodEnum.EighteenMonths,
            WarrantyPeriodEnum.ONE_AND_A_HALF_YEARS => TikTokWarrantyPeriodEnum.ONE_AND_A_HALF_YEARS,
            WarrantyPeriodEnum.TWO_YEARS => TikTokWarrantyPeriodEnum.TwoYears,
            WarrantyPeriodEnum.THREE_YEARS => TikTokWarrantyPeriodEnum.ThreeYears,
            WarrantyPeriodEnum.FOUR_YEARS => TikTokWarrantyPeriodEnum.FourYears,
            WarrantyPeriodEnum.FIVE_YEARS => TikTokWarrantyPeriodEnum.FiveYears,
            WarrantyPeriodEnum.TEN_YEARS => TikTokWarrantyPeriodEnum.TenYears,
            WarrantyPeriodEnum.LIFETIME => TikTokWarrantyPeriodEnum.LifetimeWarranty,
            WarrantyPeriodEnum.LESS_THAN_6_MONTHS => TikTokWarrantyPeriodEnum.LESS_THAN_6_MONTHS,
            WarrantyPeriodEnum.OVER_TEN_YEARS => TikTokWarrantyPeriodEnum.OVER_TEN_YEARS,
            WarrantyPeriodEnum.LESS_THAN_TWO_YEARS => TikTokWarrantyPeriodEnum.LESS_THAN_TWO_YEARS,
            WarrantyPeriodEnum.SEVEN_YEARS => TikTokWarrantyPeriodEnum.SEVEN_YEARS,
            _ => null
        };
    }

    /// <summary>
    /// This is the inverse of the warranty ToModel and covers the same 21 values. For each of them,
    /// ToModel followed by ToRequest returns the starting SDK value; for example, ONE_YEAR goes to
    /// TwelveMonths and back to ONE_YEAR.
    /// </summary>
    public static WarrantyPeriodEnum? ToRequest(this TikTokWarrantyPeriodEnum? warrantyperiod)
    {
        // A null period returns null at the end without entering the switch. A non-null value
        // outside the 21 cases reaches default and also returns null, so the two results look the
        // same to the caller.
        if (warrantyperiod != null)
        {
            switch (warrantyperiod)
            {
                case TikTokWarrantyPeriodEnum.NO_WARRANTY:
                    return WarrantyPeriodEnum.NO_WARRANTY;
                case TikTokWarrantyPeriodEnum.LESS_THAN_3_MONTHS:
                    return WarrantyPeriodEnum.LESS_THAN_3_MONTHS;
                case TikTokWarrantyPeriodEnum.FourWeeks:
                    return WarrantyPeriodEnum.ONE_MONTH;
                case TikTokWarrantyPeriodEnum.TwoMonths:
                    return WarrantyPeriodEnum.TWO_MONTHS;
                case TikTokWarrantyPeriodEnum.ThreeMonths:
                    return WarrantyPeriodEnum.THREE_MONTHS;
                case TikTokWarrantyPeriodEnum.SixMonths:
                    return WarrantyPeriodEnum.SIX_MONTHS;
                case TikTokWarrantyPeriodEnum.NineMonths:
                    return WarrantyPeriodEnum.NINE_MONTHS;
                case TikTokWarrantyPeriodEnum.TwelveMonths:
                    return WarrantyPeriodEnum.ONE_YEAR;
                case TikTokWarrantyPeriodEnum.FIFTEEN_MONTHS:
                    return WarrantyPeriodEnum.FIFTEEN_MONTHS;
                case TikTokWarrantyPeriodEnum.EighteenMonths:
                    return WarrantyPeriodEnum.EIGHTEEN_MONTHS;
                case TikTokWarrantyPeriodEnum.ONE_AND_A_HALF_YEARS:
                    return WarrantyPeriodEnum.ONE_AND_A_HALF_YEARS;
                case TikTokWarrantyPeriodEnum.TwoYears:
                    return WarrantyPeriodEnum.TWO_YEARS;
                case TikTokWarrantyPeriodEnum.ThreeYears:
                    return WarrantyPeriodEnum.THREE_YEARS;
                case TikTokWarrantyPeriodEnum.FourYears:
                    return WarrantyPeriodEnum.FOUR_YEARS;
                case TikTokWarrantyPeriodEnum.FiveYears:
                    return WarrantyPeriodEnum.FIVE_YEARS;
                case TikTokWarrantyPeriodEnum.TenYears:
                    return WarrantyPeriodEnum.TEN_YEARS;
                case TikTokWarrantyPeriodEnum.LifetimeWarranty:
                    return WarrantyPeriodEnum.LIFETIME;
                case TikTokWarrantyPeriodEnum.LESS_THAN_6_MONTHS:
                    return WarrantyPeriodEnum.LESS_THAN_6_MONTHS;
                case TikTokWarrantyPeriodEnum.OVER_TEN_YEARS:
                    return WarrantyPeriodEnum.OVER_TEN_YEARS;
                case TikTokWarrantyPeriodEnum.LESS_THAN_TWO_YEARS:
                    return WarrantyPeriodEnum.LESS_THAN_TWO_YEARS;
                case TikTokWarrantyPeriodEnum.SEVEN_YEARS:
                    return WarrantyPeriodEnum.SEVEN_YEARS;
                default:
                    return null;
            }
        }

        return null;
    }

    /// <summary>
    /// This mirrors the identifier ToModel with the same four codes, so those codes survive a round
    /// trip unchanged. Null and unlisted values both return null.
    /// </summary>
    public static IdentifierCodeTypeEnum? ToRequest(this TikTokIdentifierCodeTypeEnum? identifierCodeType)
    {
        if (identifierCodeType != null)
        {
            return identifierCodeType switch
            {
                TikTokIdentifierCodeTypeEnum.EAN => IdentifierCodeTypeEnum.EAN,
                TikTokIdentifierCodeTypeEnum.UPC => IdentifierCodeTypeEnum.UPC,
                TikTokIdentifierCodeTypeEnum.ISBN => IdentifierCodeTypeEnum.ISBN,
                TikTokIdentifierCodeTypeEnum.GTIN => IdentifierCodeTypeEnum.GTIN,
                _ => null
            };
        }

        return null;
    }

    /// <summary>
    /// Freeze goes back to the SDK spelling FREEZED. Deleted has no case here, so a DELETED status
    /// becomes null on the way back, even though ToModel produces it.
    /// </summary>
    public static ProductStatusEnum? ToRequest(this TikTokOnlineStatus? status)
    {
        // A null status returns null at the end. A non-null status without a case falls to default
        // and also returns null.
        if (status != null)
        {
            switch (status)
            {
                case TikTokOnlineStatus.Draft:
                    return ProductStatusEnum.DRAFT;
                case TikTokOnlineStatus.Pending:
                    return ProductStatusEnum.PENDING;
                case TikTokOnlineStatus.Failed:
                    return ProductStatusEnum.FAILED;
                case TikTokOnlineStatus.Live:
                    // Live maps back to the SDK name ACTIVATE, which reverses the renaming done in
                    // ToModel.
                    return ProductStatusEnum.ACTIVATE;
                case TikTokOnlineStatus.SellerDeactivated:
                    return ProductStatusEnum.SELLER_DEACTIVATED;
                case TikTokOnlineStatus.PlatformDeactivated:
                    return ProductStatusEnum.PLATFORM_DEACTIVATED;
                case TikTokOnlineStatus.Freeze:
                    return ProductStatusEnum.FREEZED;
                default:
                    return null;
            }
        }

        return null;
    }
}
