namespace JSON.GTA.API.Contract
{
    /// <summary>
    /// The account's record on the translation service (its token is HwGuid).
    /// </summary>
    public class HWMemberInfo
    {
        public string HwGuid { get; set; }
    }
}
