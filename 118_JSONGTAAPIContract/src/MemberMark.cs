namespace JSON.GTA.API.Contract
{
    public class MemberMark
    {
        /// <summary>
        /// The mark's number in the account's list; items store the numbers of their marks.
        /// </summary>
        public int SeqId { get; set; }
    }
}
