namespace JSON.GTA.API.Contract
{
    public class MemberMark
    {
        public int SeqId { get; set; }
    }
}
