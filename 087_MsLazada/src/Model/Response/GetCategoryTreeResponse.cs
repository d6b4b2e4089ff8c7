namespace Ms.Lazada.Model.Response
{
    /// <summary>
    /// 类目树返回
    /// </summary>
    public class GetCategoryTreeResponse : ErrorBase
    {
        public Datum[] data { get; set; }
        public class Datum
        {
            public long category_id { get; set; }
            public string name { get; set; }
            public bool leaf { get; set; }
            public bool var { get; set; }
            /// <summary>
            /// The sub-tree as the JSON array it came in, with the same fields on each node.
            /// </summary>
            public object children { get; set; }
        }
    }
}
