namespace JSON.GTA.Logistics.TorveNor
{
    /// <summary>
    /// A shipping channel offered in the filter dialog, known by its code.
    /// </summary>
    public class Channels
    {
        public string Code { get; set; }
    }
}
