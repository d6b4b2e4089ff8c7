/*
 * Declares three enums whose members carry Display attributes that give each option a label and,
 * for most members, a Description. The tariff and service enums set explicit numeric values, which
 * are what an integer cast of a member returns.
 */
namespace JSON.GTA.Logistics.QUATAVIA
{
    /// <summary>
    /// Members have no explicit values, so they take 0 to 3 in declaration order. Reordering or
    /// inserting a member changes the integer of every later one. Each member's Description holds a
    /// distinct fixed string rather than prose.
    /// </summary>
    public enum QUATAVIABusinessCompany
    {
        [System.ComponentModel.DataAnnotations.Display(Name = "CDEK浙江杭州加盟商", Description = "00000000-0000-0001")]
        GZSSZJHZ,

        [System.ComponentModel.DataAnnotations.Display(Name = "CDEK江西南昌加盟商", Description = "00000000-0000-0002")]
        GZSSJXNC,

        [System.ComponentModel.DataAnnotations.Display(Name = "浙江CDEK大客户通道", Description = "00000000-0000-0003")]
        GZSSZJCDEK,

        [System.ComponentModel.DataAnnotations.Display(Name = "深圳CDEK加盟商", Description = "00000000-0000-0004")]
        GZSSSZCDEK,
    }

    /// <summary>
    /// Values are set explicitly, so (int)TariffType.Door gives 137. Casting any number other than
    /// 136 or 137 back to this enum yields an unnamed value rather than an error.
    /// </summary>
    public enum TariffType
    {
        [System.ComponentModel.DataAnnotations.Display(Name = "Parcel warehouse-warehouse")]
        Warehouse = 136,

        [System.ComponentModel.DataAnnotations.Display(Name = "Parcel warehouse-door")]
        Door = 137
    }

    /// <summary>
    /// Members are declared out of numeric order, but each has an explicit value, so position does
    /// not matter; for example, (int)AdditionalServices.Weekend is 3 wherever it sits.
    /// </summary>
    public enum AdditionalServices
    {
        [System.ComponentModel.DataAnnotations.Display(Name = "Inspection attachments", Description = "Checking the contents of the order by the buyer until payment (opening of the parcel).")]
        InspectionAttachments = 37,

        [System.ComponentModel.DataAnnotations.Display(Name = "Partial delivery", Description = "During delivery the buyer may waive one or more positions, and redeem only part of the order")]
        PartialDelivery = 36,

        [System.ComponentModel.DataAnnotations.Display(Name = "Trying at home", Description = "Courier delivers the goods to the buyer several units (clothes, shoes) For fitting. Courier waiting time in this case is 30 minutes.")]
        TryingAtHome = 30,

        [System.ComponentModel.DataAnnotations.Display(Name = "Pick up in the sender's city", Description = "Additional shipping service fence in the sender, provided that the rate of delivery mode \"from the warehouse\"(not available for tariffs Parcel)")]
        SenderCity = 16,

        [System.ComponentModel.DataAnnotations.Display(Name = "Delivery in the recipient's city", Description = "Additional service of delivery in the recipient, provided that the rate of delivery of the regime \"to warehouse\"(only for tariffs \"Bulk\", \"Bulk super-express\")")]
        RecipientCity = 17,

        [System.ComponentModel.DataAnnotations.Display(Name = "Delivery in weekend", Description = "Implementation of the delivery of the order on weekends and holidays.")]
        Weekend = 3,

        [System.ComponentModel.DataAnnotations.Display(Name = "Insurance", Description = "Providing insurance protection package. The size of the additional collection of insurance is calculated on the size of the declared value of shipment.Important: This service is automatically charged for all orders MI, is not allowed for independent transmission in the tag AddService.")]
        Insurance = 2,
    }
}
