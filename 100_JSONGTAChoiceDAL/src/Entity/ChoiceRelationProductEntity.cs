/*
 * Holds one link between a warehouse item, a SKU and a product, with a nullable bind status and an
 * unbinding reason.
 */
using System;
using EntityE = JSON.GTA.Choice.Entity;

namespace JSON.GTA.Choice.DAL.Entity
{
    public class ChoiceRelationProductEntity
    {
        public long ScItemId { get; set; }
        public long Skuid { get; set; }
        public long Productid { get; set; }
        public EntityE.Enum.ChoiceBindStatus? Bindstatus { get; set; }
        public string ReasonForUnbinding { get; set; }
    }
}
