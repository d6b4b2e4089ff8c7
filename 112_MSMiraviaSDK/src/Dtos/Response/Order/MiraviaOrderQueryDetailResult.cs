/*
 * Order detail response whose generic data payload is a MiraviaOrderDetail.
 */
namespace MS.Miravia.SDK.Dtos.Response.Order
{
    public class MiraviaOrderQueryDetailResult: MiraviaOrderResultBase<MS.Miravia.SDK.Model.Order.MiraviaOrderDetail>
    {
    }
}
