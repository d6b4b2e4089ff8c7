/*
 * Answer models for fulfillment, location, variant and inventory-level calls. Each derives from
 * BeseResponse and shares its error field. The two types with a string constructor can stand for a
 * failed call as well as for a filled answer. Property names match the answer's snake_case keys as
 * written.
 */
using System;

namespace MS.Shopify.Sdk.Response.Fulfillment
{
    /// <summary>
    /// Adds only the error constructor to FulfillmentResponseModel's single fulfillment. Its base
    /// is declared below it, which C# allows.
    /// </summary>
    public class CreateFulfillmentsResponse : FulfillmentResponseModel
    {
        public CreateFulfillmentsResponse() { }

        /// <summary>
        /// A failure found before sending, carried as the answer's error.
        /// </summary>
        public CreateFulfillmentsResponse(string error) { this.error = error; }
    }

    public class FulfillmentResponseModel : BeseResponse
    {
        public FulfillmentInfo fulfillment { get; set; }
    }

    public class FulfillmentListResponseModel : BeseResponse
    {
        public FulfillmentListResponseModel() { }

        /// <summary>
        /// The same error-only constructor as the create answer, for list calls; fulfillments stays
        /// null in that case.
        /// </summary>
        public FulfillmentListResponseModel(string error) { this.error = error; }

        public FulfillmentInfo[] fulfillments { get; set; }
    }

    public class FulfillmentInfo
    {
        public long id { get; set; }
        public long order_id { get; set; }
        public string status { get; set; }
        public string shipment_status { get; set; }
        /// <summary>
        /// Nullable, so an answer without a location gives null rather than a false 0.
        /// </summary>
        public long? location_id { get; set; }
        public string tracking_company { get; set; }
        public string tracking_number { get; set; }
        public string tracking_url { get; set; }
        public DateTime created_at { get; set; }
        public DateTime updated_at { get; set; }
    }

    public class LocationResponseModel : BeseResponse
    {
        public Location[] locations { get; set; }

        /// <summary>
        /// Nested, so outside code names it LocationResponseModel.Location.
        /// </summary>
        public class Location
        {
            public long id { get; set; }
            public string name { get; set; }
            public bool active { get; set; }
            public string country_code { get; set; }
        }
    }

    public class VariantResponseModel : BeseResponse
    {
        /// <summary>
        /// Reuses CreatedProductVariant from the product models, so price here is text, not a
        /// number.
        /// </summary>
        public CreatedProductVariant variant { get; set; }
    }

    public class InventoryLevelResponseModel : BeseResponse
    {
        public InventoryLevel[] inventory_levels { get; set; }

        public class InventoryLevel
        {
            public long inventory_item_id { get; set; }
            public long location_id { get; set; }
            /// <summary>
            /// Nullable: null means no count was given, which differs from a count of 0.
            /// </summary>
            public int? available { get; set; }
            public DateTime updated_at { get; set; }
        }
    }
}
