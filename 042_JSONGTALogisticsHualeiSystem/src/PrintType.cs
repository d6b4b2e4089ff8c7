/*
 * One label format from the print-type list, shown and chosen in PrintLabels.
 */
namespace JSON.GTA.Logistics.HualeiSystem
{
    public class PrintType
    {
        public int FormatId { get; set; }
        public string FormatName { get; set; }
        public string FormatPath { get; set; }
        public string PrintTypes { get; set; }
       
    }
}
