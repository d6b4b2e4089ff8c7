/*
 * Maps the attributes of a category: each Datum gives an attribute's id, name, label, input and
 * attribute type, flags and its selectable options, and each option has an id, a name and an
 * English name.
 */
namespace Ms.Lazada.Model.Response
{
    /// <summary>
    /// 属性返回
    /// </summary>
    public class GetCategoryAttributesResponse : ErrorBase
    {
        
        public Datum[] data { get; set; }
        public class Datum
        {
            public long id { get; set; }
            /// <summary>
            /// advanced is typed object, so Json.NET stores whatever JSON arrives as a raw token or
            /// primitive.
            /// </summary>
            public object advanced { get; set; }
            /// <summary>
            /// is_sale_prop and is_mandatory are strings, not bools, so callers compare them as
            /// text.
            /// </summary>
            public string is_sale_prop { get; set; }

            public string name { get; set; }

            public string input_type { get; set; }
            public Option[] options { get; set; }
            public string is_mandatory { get; set; }
            public string attribute_type { get; set; }
            public string label { get; set; }
        }

        public class Option
        {
            public long id { set; get; }

            public string name { set; get; }

            public string en_name { set; get; }
        }
    }
}
