/*
 * Reads localised strings from an embedded resource. The class builds one ResourceManager on first
 * use, and every static property then asks that manager for one fixed key under the shared
 * Culture. Properties are recomputed on each read, so a change to Culture takes effect on the next
 * access to any of them. A key that the resources lack reads as null instead of throwing.
 */
using System.Globalization;
using System.Resources;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// The entity messages and labels of RSEntity.resx, read by name (also through
    /// ErrorMessageResourceType/ResourceType in the validation and display attributes).
    /// </summary>
    public class RSEntity
    {
        /// <summary>
        /// Left null until the ResourceManager property is first read, so nothing is loaded at type
        /// initialisation.
        /// </summary>
        private static ResourceManager resourceManager;

        public static ResourceManager ResourceManager
        {
            get
            {
                // The base name is the manifest name of the embedded .resources, looked up in the
                // assembly that holds this class; it must match that name exactly, or every lookup
                // fails.
                if (resourceManager == null)
                    resourceManager = new ResourceManager("JSON.GTA.BasicLibrary.Entity.RSEntity", typeof(RSEntity).Assembly);
                // After the first call the same manager is returned, so its resource cache is
                // shared by all the properties.
                return resourceManager;
            }
        }

        /// <summary>
        /// Null, the default, makes every lookup use the calling thread's current UI culture;
        /// setting it pins all the properties to one language.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        /// <summary>
        /// The key is the quoted literal, not the property name; renaming the property alone leaves
        /// the lookup working.
        /// </summary>
        public static string EmailParametersForDate
        {
            get { return ResourceManager.GetString("EmailParametersForDate", Culture); }
        }

        public static string EmailParametersForLastEventMessage
        {
            get { return ResourceManager.GetString("EmailParametersForLastEventMessage", Culture); }
        }

        public static string EmailParametersForLastEventTime
        {
            get { return ResourceManager.GetString("EmailParametersForLastEventTime", Culture); }
        }

        public static string EmailParametersForLogisticsCompany
        {
            get { return ResourceManager.GetString("EmailParametersForLogisticsCompany", Culture); }
        }

        public static string EmailParametersForName
        {
            get { return ResourceManager.GetString("EmailParametersForName", Culture); }
        }

        public static string EmailParametersForOrderIds
        {
            get { return ResourceManager.GetString("EmailParametersForOrderIds", Culture); }
        }

        public static string EmailParametersForSender
        {
            get { return ResourceManager.GetString("EmailParametersForSender", Culture); }
        }

        public static string EmailParametersForTrackingNumber
        {
            get { return ResourceManager.GetString("EmailParametersForTrackingNumber", Culture); }
        }

        /// <summary>
        /// Text for the rule that a mobile number and a phone number may stand in for each other.
        /// </summary>
        public static string MobileAndPhoneBothAlternatives
        {
            get { return ResourceManager.GetString("MobileAndPhoneBothAlternatives", Culture); }
        }

        /// <summary>
        /// The Range and Required texts are named from validation attributes by property name, so
        /// these property names must stay as the attributes spell them.
        /// </summary>
        public static string WarehouseDeclareProductCategoryCnDescRange
        {
            get { return ResourceManager.GetString("WarehouseDeclareProductCategoryCnDescRange", Culture); }
        }

        public static string WarehouseDeclareProductCategoryCnDescRequired
        {
            get { return ResourceManager.GetString("WarehouseDeclareProductCategoryCnDescRequired", Culture); }
        }

        public static string WarehouseDeclareProductCategoryEnDescRange
        {
            get { return ResourceManager.GetString("WarehouseDeclareProductCategoryEnDescRange", Culture); }
        }

        public static string WarehouseDeclareProductCategoryEnDescRequired
        {
            get { return ResourceManager.GetString("WarehouseDeclareProductCategoryEnDescRequired", Culture); }
        }

        public static string WarehouseDeclareProductDeclareAmountRange
        {
            get { return ResourceManager.GetString("WarehouseDeclareProductDeclareAmountRange", Culture); }
        }

        public static string WarehouseDeclareProductProductNumRange
        {
            get { return ResourceManager.GetString("WarehouseDeclareProductProductNumRange", Culture); }
        }

        /// <summary>
        /// The three address captions (pick, refund, send) are looked up separately, so each can
        /// differ per culture.
        /// </summary>
        public static string WarehousePickAddress
        {
            get { return ResourceManager.GetString("WarehousePickAddress", Culture); }
        }

        public static string WarehouseRefundAddress
        {
            get { return ResourceManager.GetString("WarehouseRefundAddress", Culture); }
        }

        public static string WarehouseSendAddress
        {
            get { return ResourceManager.GetString("WarehouseSendAddress", Culture); }
        }

        /// <summary>
        /// The doubled "Warehouse" is part of both the property name and the key; attributes that
        /// reference it must use the same spelling.
        /// </summary>
        public static string WarehouseWarehouseOrderDomesticLogisticsCompanyRequired
        {
            get { return ResourceManager.GetString("WarehouseWarehouseOrderDomesticLogisticsCompanyRequired", Culture); }
        }

        public static string WarehouseWarehouseOrderReceiverRequired
        {
            get { return ResourceManager.GetString("WarehouseWarehouseOrderReceiverRequired", Culture); }
        }

        public static string WarehouseWarehouseOrderWarehouseCarrierServiceRequired
        {
            get { return ResourceManager.GetString("WarehouseWarehouseOrderWarehouseCarrierServiceRequired", Culture); }
        }

        /// <summary>The choice of splitting a text block's title from its content (Choice mobile detail).</summary>
        public static string SpiltTitle
        {
            // The key uses the same spelling as the property, so the resource entry must keep that
            // spelling too.
            get { return ResourceManager.GetString("SpiltTitle", Culture); }
        }

        /// <summary>
        /// The opposite choice to SpiltTitle, read from the same resources under its own key.
        /// </summary>
        public static string NoSpiltTitle
        {
            get { return ResourceManager.GetString("NoSpiltTitle", Culture); }
        }
    }
}
