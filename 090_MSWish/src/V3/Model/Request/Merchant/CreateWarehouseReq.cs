/*
 * Body for creating a warehouse: its address, a name and the list of destination country strings,
 * under the snake_case keys below.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MS.Wish.V3.Model.Request.Merchant
{
    public class CreateWarehouseReq
    {
        [JsonProperty("address")]
        public WarehouseAddress Address { get; set; }

        [JsonProperty("destination_countries")]
        public List<string> DestinationCountries { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
