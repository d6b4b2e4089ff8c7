/*
 * Maps an order document response: code, request id, type and message at the top level, and
 * data.document holding the file content, its MIME type and the document type.
 */
namespace Ms.Lazada.Model.Response
{
    /// <summary>
    /// 订单发票返回模型
    /// </summary>
    public class GetDocumentResponse
    {
        public string code { get; set; }
        public Data data { get; set; }
        public string request_id { get; set; }
        public string type { get; set; }
        public string message { get; set; }
        /// <summary>
        /// IsSuccess is a plain settable flag and is not derived from code.
        /// </summary>
        public bool IsSuccess { get; set; }
        public class Data
        {
            public Document document { get; set; }
        }
        public class Document
        {
            public string file { get; set; }
            public string mime_type { get; set; }
            public string document_type { get; set; }
        }
    }
}
