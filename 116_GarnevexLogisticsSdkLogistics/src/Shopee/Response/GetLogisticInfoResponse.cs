/*
 * Logistics-info result. Callers read only info_needed: a non-null dropoff array is checked first,
 * then pickup. An order that lists only non_integrated gets the NonIntegrated failure. The nested
 * Dropoff and Pickup classes declare no fields.
 */
namespace Garnevex.Logistics.Sdk.Logistics.Shopee.Response
{
    internal class GetLogisticInfoResponse
    {
        public Dropoff dropoff { get; set; }
        public Pickup pickup { get; set; }
        public Info_Needed info_needed { get; set; }

        public class Dropoff
        {
            public Dropoff()
            {
            }
        }

        public class Pickup
        {
            public Pickup()
            {
            }
        }
        public class Info_Needed
        {
            public object[] dropoff { get; set; }
            public object[] pickup { get; set; }
            public object[] non_integrated { get; set; }
        }
    }
}
