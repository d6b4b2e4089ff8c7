using System;

namespace JSON.GTA.ComponentModel
{
    /// <summary>
    /// Marks a string property of an ITranslate entity as text that translation may replace.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class TranslateAbleAttribute : Attribute
    {
        /// <summary>
        /// The text is HTML: only its text nodes are translated.
        /// </summary>
        public bool IsHtml { get; set; }
    }
}
