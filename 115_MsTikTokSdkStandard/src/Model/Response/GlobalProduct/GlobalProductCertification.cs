/*
 * Models a certification attached to a global product: an optional numeric id plus arrays of file
 * and image references. Each reference is given by id, and files also carry a name and type.
 */
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Response.GlobalProduct
{
    public class GlobalFile
    {
        [JsonProperty("id")]
        public string Id
        {
            get;
            set;
        }
        [JsonProperty("name")]
        public string Name
        {
            get;
            set;
        }
        [JsonProperty("type")]
        public string Type
        {
            get;
            set;
        }
    }

    public class GlobalImage
    {
        [JsonProperty("id")]
        public string Id
        {
            get;
            set;
        }
    }

    public class GlobalProductCertification
    {
        /// <summary>
        /// Nullable, so a certification without an id deserializes to null rather than 0.
        /// </summary>
        [JsonProperty("id")]
        public long? Id
        {
            get;
            set;
        }

        [JsonProperty("files")]
        public GlobalFile[] Files { get; set; }

        [JsonProperty("images")]
        public GlobalImage[] Images { get; set; }
    }

}
