/*
 * Distributor error codes, numbered by position from NotDrpOrder = 0.
 */
namespace JSON.GTA.Distributor
{
    public enum DRPExceptionCode
    {
        //不是drp订单
        NotDrpOrder,
        //不是drp订单的产品
        NotDrpOrderPart,
        //未申请成为分销商
        DistributorNotApply,
        //采购派发订单数重复，禁止添加
        OrderNumExists,
    }
}
