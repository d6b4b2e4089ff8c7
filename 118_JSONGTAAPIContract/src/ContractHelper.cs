using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.API.Contract
{
    /// <summary>
    /// Marks are stored on a record as the comma-joined SeqIds of the account's marks.
    /// </summary>
    public static class ContractHelper
    {
        /// <summary>
        /// Joins the marks' SeqIds ("1,3,8"); no marks give an empty string.
        /// </summary>
        public static string marksJion(this MemberMark[] marks)
        {
            return marks == null ? string.Empty : string.Join(",", marks.Select(m => m.SeqId));
        }

        /// <summary>
        /// The account's marks whose SeqId the stored text names, in the stored order; ids no
        /// longer among the account's marks are dropped.
        /// </summary>
        public static IEnumerable<MemberMark> GetMarks(this string marksText, MemberMark[] marks)
        {
            if (string.IsNullOrWhiteSpace(marksText) || marks == null)
                return new MemberMark[0];
            return marksText.Split(',')
                .Select(s => int.TryParse(s.Trim(), out var id) ? marks.FirstOrDefault(m => m.SeqId == id) : null)
                .Where(m => m != null)
                .ToArray();
        }
    }
}
