using JSON.GTA.TikTok.Entity;
using JSON.GTA.TikTok.Entity.Enum;
using Ms.TikTok.Sdk.Standard.Model.Enum;
using Ms.TikTok.Sdk.Standard.Model.Enum.Product;


namespace JSON.GTA.TikTok.API.Mapper;

/// <summary>
/// Extension methods that convert enum values in both directions. ToModel turns shop SDK values
/// into internal entity values, and ToRequest turns entity values back into SDK values.
/// </summary>
public static class EnumMapper
{
    /// <summary>
    /// Any value not listed falls back to NONE instead of throwing. A new SDK attribute type
    /// therefore shows up as NONE until a case is added for it.
    /// </summary>
    public static TikTokAttributeTypeEnum ToModel(this AttributeTypeEnum attributeType)
    {
        return attributeType switch
        {
            AttributeTypeEnum.NONE => TikTokAttributeTypeEnum.NONE,
            AttributeTypeEnum.STRING => TikTokAttributeTypeEnum.STRING,
            AttributeTypeEnum.INTEGER => TikTokAttributeTypeEnum.INTEGER,
            AttributeTypeEnum.FLOAT => TikTokAttributeTypeEnum.FLOAT,
            AttributeTypeEnum.BOOLEAN => TikTokAttributeTypeEnum.BOOLEAN,
            _ => TikTokAttributeTypeEnum.NONE
        };
    }

    /// <summary>
    /// Any status other than the two listed maps to AUTHORIZED. Callers cannot tell an unlisted SDK
    /// value apart from a real authorization.
    /// </summary>
    public static TikTokBrandAuthStatus ToModel(this AuthStatusEnum authorizedStatus)
    {
        return authorizedStatus switch
        {
            AuthStatusEnum.AUTHORIZED => TikTokBrandAuthStatus.AUTHORIZED,
            AuthStatusEnum.UNAUTHORIZED => TikTokBrandAuthStatus.UNAUTHORIZED,
            _ => TikTokBrandAuthStatus.AUTHORIZED
        };
    }

    /// <summary>
    /// A null input returns null. So does any code type not listed, so the result is null both when
    /// no type was given and when the type is not recognised.
    /// </summary>
    public static TikTokIdentifierCodeTypeEnum? ToModel(this IdentifierCodeTypeEnum? identifierCodeType)
    {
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
    /// FREEZED on the SDK side becomes FROZEN here. The names differ, so this case cannot be
    /// matched by name. Unlisted statuses give null rather than a default status.
    /// </summary>
    public static TikTokOnlineStatus? ToModel(this ProductStatusEnum status)
    {
        return status switch
        {
            ProductStatusEnum.DRAFT => TikTokOnlineStatus.DRAFT,
            ProductStatusEnum.PENDING => TikTokOnlineStatus.PENDING,
            ProductStatusEnum.FAILED => TikTokOnlineStatus.FAILED,
            ProductStatusEnum.ACTIVATE => TikTokOnlineStatus.ACTIVATE,
            ProductStatusEnum.SELLER_DEACTIVATED => TikTokOnlineStatus.SELLER_DEACTIVATED,
            ProductStatusEnum.PLATFORM_DEACTIVATED => TikTokOnlineStatus.PLATFORM_DEACTIVATED,
            ProductStatusEnum.FREEZED => TikTokOnlineStatus.FROZEN,
            ProductStatusEnum.DELETED => TikTokOnlineStatus.DELETED,
            _ => null
        };
    }

    /// <summary>
    /// This mapping is one to one and name for name. Overlapping ranges such as EIGHTEEN_MONTHS and
    /// ONE_AND_A_HALF_YEARS stay separate values, and nothing merges them. Unlisted values give
    /// null.
    /// </summary>
    public static TikTokWarrantyPeriodEnum? ToModel(this WarrantyPeriodEnum warrantyId)
    {
        return warrantyId switch
        {
            WarrantyPeriodEnum.NO_WARRANTY => TikTokWarrantyPeriodEnum.NO_WARRANTY,
            WarrantyPeriodEnum.LESS_THAN_3_MONTHS => TikTokWarrantyPeriodEnum.LESS_THAN_3_MONTHS,
            WarrantyPeriodEnum.ONE_MONTH => TikTokWarrantyPeriodEnum.ONE_MONTH,
            WarrantyPeriodEnum.TWO_MONTHS => TikTokWarrantyPeriodEnum.TWO_MONTHS,
            WarrantyPeriodEnum.THREE_MONTHS => TikTokWarrantyPeriodEnum.THREE_MONTHS,
            WarrantyPeriodEnum.SIX_MONTHS => TikTokWarrantyPeriodEnum.SIX_MONTHS,
            WarrantyPeriodEnum.NINE_MONTHS => TikTokWarrantyPeriodEnum.NINE_MONTHS,
            WarrantyPeriodEnum.ONE_YEAR => TikTokWarrantyPeriodEnum.ONE_YEAR,
            WarrantyPeriodEnum.FIFTEEN_MONTHS => TikTokWarrantyPeriodEnum.FIFTEEN_MONTHS,
            WarrantyPeriodEnum.EIGHTEEN_MONTHS => TikTokWarrantyPeriodEnum.EIGHTEEN_MONTHS,
            WarrantyPeriodEnum.ONE_AND_A_HALF_YEARS => TikTokWarrantyPeriodEnum.ONE_AND_A_HALF_YEARS,
            WarrantyPeriodEnum.TWO_YEARS => TikTokWarrantyPeriodEnum.TWO_YEARS,
            WarrantyPeriodEnum.THREE_YEARS => TikTokWarrantyPeriodEnum.THREE_YEARS,
            WarrantyPeriodEnum.FOUR_YEARS => TikTokWarrantyPeriodEnum.FOUR_YEARS,
            WarrantyPeriodEnum.FIVE_YEARS => TikTokWarrantyPeriodEnum.FIVE_YEARS,
            WarrantyPeriodEnum.TEN_YEARS => TikTokWarrantyPeriodEnum.TEN_YEARS,
            WarrantyPeriodEnum.LIFETIME => TikTokWarrantyPeriodEnum.LIFETIME,
            WarrantyPeriodEnum.LESS_THAN_6_MONTHS => TikTokWarrantyPeriodEnum.LESS_THAN_6_MONTHS,
            WarrantyPeriodEnum.OVER_TEN_YEARS => TikTokWarrantyPeriodEnum.OVER_TEN_YEARS,
            WarrantyPeriodEnum.LESS_THAN_TWO_YEARS => TikTokWarrantyPeriodEnum.LESS_THAN_TWO_YEARS,
            WarrantyPeriodEnum.SEVEN_YEARS => TikTokWarrantyPeriodEnum.SEVEN_YEARS,
            _ => null
        };
    }

    /// <summary>
    /// This is the reverse of the warranty ToModel and has the same 21 cases. A value added to one
    /// direction also needs adding to the other, or the round trip returns null.
    /// </summary>
    public static WarrantyPeriodEnum? ToRequest(this TikTokWarrantyPeriodEnum? warrantyperiod)
    {
        // Null stays null, so an absent warranty period is passed on as absent.
        if (warrantyperiod != null)
        {
            switch (warrantyperiod)
            {
                case TikTokWarrantyPeriodEnum.NO_WARRANTY:
                    return WarrantyPeriodEnum.NO_WARRANTY;
                case TikTokWarrantyPeriodEnum.LESS_THAN_3_MONTHS:
                    return WarrantyPeriodEnum.LESS_THAN_3_MONTHS;
                case TikTokWarrantyPeriodEnum.ONE_MONTH:
                    return WarrantyPeriodEnum.ONE_MONTH;
                case TikTokWarrantyPeriodEnum.TWO_MONTHS:
                    return WarrantyPeriodEnum.TWO_MONTHS;
                case TikTokWarrantyPeriodEnum.THREE_MONTHS:
                    return WarrantyPeriodEnum.THREE_MONTHS;
                case TikTokWarrantyPeriodEnum.SIX_MONTHS:
                    return WarrantyPeriodEnum.SIX_MONTHS;
                case TikTokWarrantyPeriodEnum.NINE_MONTHS:
                    return WarrantyPeriodEnum.NINE_MONTHS;
                case TikTokWarrantyPeriodEnum.ONE_YEAR:
                    return WarrantyPeriodEnum.ONE_YEAR;
                case TikTokWarrantyPeriodEnum.FIFTEEN_MONTHS:
                    return WarrantyPeriodEnum.FIFTEEN_MONTHS;
                case TikTokWarrantyPeriodEnum.EIGHTEEN_MONTHS:
                    return WarrantyPeriodEnum.EIGHTEEN_MONTHS;
                case TikTokWarrantyPeriodEnum.ONE_AND_A_HALF_YEARS:
                    return WarrantyPeriodEnum.ONE_AND_A_HALF_YEARS;
                case TikTokWarrantyPeriodEnum.TWO_YEARS:
                    return WarrantyPeriodEnum.TWO_YEARS;
                case TikTokWarrantyPeriodEnum.THREE_YEARS:
                    return WarrantyPeriodEnum.THREE_YEARS;
                case TikTokWarrantyPeriodEnum.FOUR_YEARS:
                    return WarrantyPeriodEnum.FOUR_YEARS;
                case TikTokWarrantyPeriodEnum.FIVE_YEARS:
                    return WarrantyPeriodEnum.FIVE_YEARS;
                case TikTokWarrantyPeriodEnum.TEN_YEARS:
                    return WarrantyPeriodEnum.TEN_YEARS;
                case TikTokWarrantyPeriodEnum.LIFETIME:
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
    /// This is the reverse of the identifier ToModel. Null or an unlisted code type gives null.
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
    /// FROZEN goes back to the SDK spelling FREEZED. DELETED has no case here, so a DELETED status
    /// becomes null on the way back, even though ToModel produces it.
    /// </summary>
    public static ProductStatusEnum? ToRequest(this TikTokOnlineStatus? status)
    {
        if (status != null)
        {
            switch (status)
            {
                case TikTokOnlineStatus.DRAFT:
                    return ProductStatusEnum.DRAFT;
                case TikTokOnlineStatus.PENDING:
                    return ProductStatusEnum.PENDING;
                case TikTokOnlineStatus.FAILED:
                    return ProductStatusEnum.FAILED;
                case TikTokOnlineStatus.ACTIVATE:
                    return ProductStatusEnum.ACTIVATE;
                case TikTokOnlineStatus.SELLER_DEACTIVATED:
                    return ProductStatusEnum.SELLER_DEACTIVATED;
                case TikTokOnlineStatus.PLATFORM_DEACTIVATED:
                    return ProductStatusEnum.PLATFORM_DEACTIVATED;
                case TikTokOnlineStatus.FROZEN:
                    return ProductStatusEnum.FREEZED;
                // Every unlisted status, DELETED included, ends up here.
                default:
                    return null;
            }
        }

        return null;
    }
}
