using System;

namespace JSON.GTA.API.Contract
{
    public class MemberMark
    {
        /// <summary>
        /// The mark's number in the account's list; items store the numbers of their marks.
        /// </summary>
        public int SeqId { get; set; }

        /// <summary>
        /// The mark's id in the shop's own mark table.
        /// </summary>
        public int LocalSeqId { get; set; }

        /// <summary>
        /// What the mark is for.
        /// </summary>
        public MarkType MType { get; set; }

        /// <summary>
        /// Whether the mark has been cancelled on the order (the print centre then removes it).
        /// </summary>
        public bool IsCancel { get; set; }

        /// <summary>
        /// The mark's name, as the mark editor shows it.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// When the mark was put on an item.
        /// </summary>
        public DateTime? MarkDateTime { get; set; }

        /// <summary>
        /// A copy to put on items; withImage is for a mark's picture, which this mark does not carry.
        /// </summary>
        public MemberMark Clone(bool withImage)
        {
            return (MemberMark)MemberwiseClone();
        }
    }
}
