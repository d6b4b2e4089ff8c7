/*
 * Plain enum: Single is 0, SingleManyQtd 1, Mutiple 2.
 */
namespace JSON.GTA.ERP.Enum
{
    /// <summary>
    /// 产品类型：单品单件、单品多件、多品
    /// </summary>
    public enum ProductStatus
    {
        Single,
        SingleManyQtd,
        Mutiple
    }
}
