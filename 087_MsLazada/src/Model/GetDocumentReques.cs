/*
 * Carries an order document request: the document type and the order item ids it covers.
 */
namespace Ms.Lazada.Model
{
    /// <summary>
    /// 订单发票请求模型
    /// </summary>
    public class GetDocumentReques: BaseModel
    {
        public DocType DocType { get; set; }
        
        public string[] OrderItemIds { get; set; }
    }
}
