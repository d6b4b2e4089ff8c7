/*
 * Describes a shipping channel with its id, name and post-account details. ToString returns Name,
 * so lists and drop-downs show the channel name.
 */
namespace JSON.GTA.Logistics.HualeiSystem
{
    /// <summary>
    /// 运输方式
    /// </summary>
    public class HualeiSystemChannel
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string PostAccountId { get; set; }

        public string PostAccountName { get; set; }

        public string PostAccountAddress { get; set; }

        public string ReturnPostOffice { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
