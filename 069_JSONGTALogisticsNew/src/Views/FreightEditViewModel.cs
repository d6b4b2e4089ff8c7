/*
 * Holds the freight item a FreightEdit dialog works on; a null argument yields a newly constructed
 * item, otherwise the caller's own object is kept, so edits land on it.
 */
using JSON.GTA.Entity.LogisticsRule;
using JSON.GTA.BLL;
using JSON.GTA.LogisticsNew.Model;
using JSON.GTA.Utilities;

namespace JSON.GTA.LogisticsNew.Views
{
    public class FreightEditViewModel
    {
        public FreightEditViewModel(LogisticsFreightItemModel item)
        {
            if (item != null)
            {
                this.FreightData = item;
            }
            else
            {
                this.FreightData = new LogisticsFreightItemModel();
            }
        }

        public LogisticsFreightItemModel FreightData
        {
            get;
            set;
        }
    }
}
