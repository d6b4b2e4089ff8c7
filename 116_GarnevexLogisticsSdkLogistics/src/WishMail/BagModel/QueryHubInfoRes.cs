/*
 * Hub lookup reply with two lists: every hub's code and name, and queried hubs, which add a
 * trande_id field.
 */
using System.Collections.Generic;

namespace Garnevex.Logistics.Sdk.Logistics.WishMail.BagModel
{
    public class QueryHubInfoRes : BagRes
    {
        public List<AllHubTable> all_hub_table { get; set; }
        public List<QueryHubTable> query_hub_table { get; set; }
    }
    public class AllHubTable
    {
        public string hub_warehouse_code { get; set; }
        public string hub_warehouse_name { get; set; }
    }
    public class QueryHubTable : AllHubTable
    {
        public string trande_id { get; set; }
    }
}
