/*
 * Identifies one product within a task: Idx, shop platform, product id and task id.
 */
namespace JSON.GTA.BasicLibrary.MelroDex.Entity
{
    using JSON.GTA.API.Contract;

    public class ReportProductDetail
    {
        public int Idx { get; set; }

        public ShopType platform { get; set; }

        public long ProductId { get; set; }

        public long TaskId { get; set; }
    }
}
