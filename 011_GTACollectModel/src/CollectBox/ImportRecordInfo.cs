/*
 * Records one import of a product for a user and a shop, with the product's identity string and
 * its creation time.
 */
using System;

namespace GTA.Collect.Model.CollectBox
{
    public class ImportRecordInfo
    {
        public int Id { get; set; }
        public int ProductId { get; set; }
        public int UserId { get; set; }
        public int ShopId { get; set; }
        public string ProductIdentity { get; set; }
        public DateTime CreateTime { get; set; }
    }
}
