using System;

namespace JSON.GTA.Logistics.WangJiOverseas
{
    /// <summary>
    /// A partition template as listed by the carrier.
    /// </summary>
    public class PartitionTemplate
    {
        public PartitionTemplate(string id, string code, string cnName, string enName, int sort, string status)
        {
            this.Id = id;
            this.PtCode = code;
            this.CnName = cnName;
            this.EnName = enName;
            this.Sort = sort;
            // The status text must match a PartitionType member name; any other value makes
            // Enum.Parse throw.
            this.PartitionType = (PartitionType)Enum.Parse(this.PartitionType.GetType(), status);
        }

        public string Id { get; private set; }

        public string PtCode { get; private set; }

        public string CnName { get; private set; }

        public string EnName { get; private set; }

        public int Sort { get; private set; }

        public PartitionType PartitionType { get; private set; }
    }
}

namespace JSON.GTA.Logistics.WangJiOverseas
{
    /// <summary>
    /// A partition template's status; its members are the carrier's status texts, which no file gives (the
    /// template list's request is in no file either).
    /// </summary>
    public enum PartitionType
    {
    }
}
