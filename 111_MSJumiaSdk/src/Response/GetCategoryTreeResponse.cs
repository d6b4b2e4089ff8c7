/*
 * Deserialization target for a category tree, shaped Categories → Category array, each category
 * with a name, an id and its children.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace MS.Jumia.Sdk.Response
{
    public class GetCategoryTreeResponse
    {

        public Categories Categories { get; set; }
    }

    public class Categories
    {

        public Category[] Category { get; set; }
    }

    public class Category
    {

        public string Name { get; set; }

        public long CategoryId { get; set; }

        public string GlobalIdentifier { get; set; }

        public Children Children { get; set; }
    }

    public class Children
    {

        /// <summary>
        /// Typed as object, so deeper levels stay raw JSON tokens instead of Category instances.
        /// </summary>
        public object Category { get; set; }
    }
}
