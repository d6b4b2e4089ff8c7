namespace JSON.GTA.Logistics.YDQQ
{
    /// <summary>
    /// A carrier product (channel) or option: the name shown and the code sent.
    /// </summary>
    public class YwChannel
    {
        public string Name { get; set; }

        public string Id { get; set; }
    }
}
