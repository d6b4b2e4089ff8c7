namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A group of the shop's photo bank.
    /// </summary>
    public class AliImageGroup2
    {
        public AliImageGroup2(long? groupId, string groupName)
        {
            GroupId = groupId ?? 0;
            GroupName = groupName;
        }

        public long GroupId { get; set; }

        public string GroupName { get; set; }
    }
}
