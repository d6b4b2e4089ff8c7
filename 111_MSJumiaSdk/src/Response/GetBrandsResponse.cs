/*
 * Deserialization target shaped Brands → Brand array, each brand having an id, a name and a global
 * identifier as strings.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace MS.Jumia.Sdk.Response
{
    public class GetBrandsResponse
    {
        public Brands Brands { get; set; }
    }

    public class Brands
    {
        public Brand[] Brand { get; set; }
    }

    public class Brand
    {
        public string BrandId { get; set; }

        public string Name { get; set; }

        public string GlobalIdentifier { get; set; }
    }
}
