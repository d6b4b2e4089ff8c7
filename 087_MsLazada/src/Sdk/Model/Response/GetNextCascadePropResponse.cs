/*
 * Reply for the next level of a cascading product property: data holds the property's name, id and
 * required flag plus its candidate values, each marked whether it is a leaf.
 */
using Ms.Lazada.Model.Response;

namespace Ms.Lazada.Sdk.Model.Response
{
    public class GetNextCascadePropResponse : ErrorBase
    {
        public Data data { get; set; }

        public class Data
        {
            public Prop prop { get; set; }

            public Propvalue[] propValue { get; set; }
        }

        public class Prop
        {
            public string name { get; set; }

            public long id { get; set; }

            public bool required { get; set; }
        }

        public class Propvalue
        {
            public string name { get; set; }

            public long id { get; set; }

            public bool leaf { get; set; }
        }

    }
}
