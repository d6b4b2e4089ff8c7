/*
 * Read-only record of one prohibited-word match (its kind, the original word and its types),
 * validated when constructed.
 */
using System;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// 违禁信息
    /// </summary>
    public class ProhibitedInfo
    {
        /// <summary>
		/// 类型
		/// </summary>
		public ProhibitedKind Kind { get; private set; }

        /// <summary>
        /// 原始敏感词
        /// </summary>
        public string PrimaryWord { get; private set; }

        /// <summary>
        /// 翻译后敏感词类型
        /// </summary>
        public ProhibitedType[] Types { get; private set; }

        public ProhibitedInfo(ProhibitedKind kind, string primaryWord, ProhibitedType[] types)
        {
            // Blank or whitespace-only words are refused too, with ArgumentNullException rather
            // than ArgumentException.
            if (string.IsNullOrWhiteSpace(primaryWord))
            {
                throw new ArgumentNullException("primaryWord");
            }

            // At least one type is required; an empty array throws the same way as null.
            if (types == null || types.Length == 0)
            {
                throw new ArgumentNullException("types");
            }

            Kind = kind;
            PrimaryWord = primaryWord;
            Types = types;
        }
    }
}
