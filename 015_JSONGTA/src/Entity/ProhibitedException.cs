/*
 * Exception that carries one or more prohibited-word matches and builds its Message from them, one
 * line per match.
 */
using System;
using System.Linq;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// 违禁异常
    /// </summary>
    public class ProhibitedException : Exception
    {
        /// <summary>
		/// 初始创建ProhibitedException
		/// </summary>
		/// <param name="details">违禁引信匹配</param>
		public ProhibitedException(ProhibitedInfo[] details)
        {
            // An empty array is rejected just like null, so Details always holds at least one
            // entry for Message to format.
            if (details == null || details.Length == 0)
            {
                throw new ArgumentNullException("details");
            }
            this.Details = details;
        }

        /// <summary>
        /// Each line names the match's kind, the original word and its types, each type quoted and
        /// joined with 、; the lines are joined with newlines.
        /// </summary>
        public override string Message => string.Join(Environment.NewLine, this.Details.Select(i => string.Format("“{0}”中包含违禁词“{1}”,违禁词的类型：{2}", i.Kind.GetDisplayName(), i.PrimaryWord, string.Join("、", i.Types.Select(t => "“" + t.GetDisplayName() + "”")))));

        /// <summary>
        /// 违禁异常
        /// </summary>
        public ProhibitedInfo[] Details { get; private set; }
    }
}
