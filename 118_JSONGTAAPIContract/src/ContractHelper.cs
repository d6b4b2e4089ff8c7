using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace JSON.GTA.API.Contract
{
    public static class ContractHelper
    {
        /// <summary>
        /// The stored form of an item's marks: their numbers joined by commas.
        /// </summary>
        public static string marksJion(this MemberMark[] marks)
        {
            return marks == null ? null : string.Join(",", marks.Select(m => m.SeqId));
        }

        /// <summary>
        /// The account's marks whose numbers are stored in text, joined by commas or as a JSON list of marks.
        /// </summary>
        public static IEnumerable<MemberMark> GetMarks(this string text, MemberMark[] marks)
        {
            if (string.IsNullOrWhiteSpace(text) || marks == null)
                return Enumerable.Empty<MemberMark>();
            var ids = text.TrimStart().StartsWith("[")
                ? JsonConvert.DeserializeObject<MemberMark[]>(text).Select(m => m.SeqId.ToString())
                : text.Split(',').Select(s => s.Trim());
            return marks.Where(m => ids.Contains(m.SeqId.ToString()));
        }
    }
}
