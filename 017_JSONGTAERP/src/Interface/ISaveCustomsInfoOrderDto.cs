/*
 * Contract for saving an order's customs info: a settable Id and a read-only online order number.
 */
namespace JSON.GTA.ERP.Interface
{
    public interface ISaveCustomsInfoOrderDto : ICustomsRuleGenerateDto
    {
        int Id { get; set; }

        string OnlineOrderNo { get; }
    }
}
