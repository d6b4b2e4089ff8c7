/*
 * Holds one search criterion of a car part as plain settable properties, with its value kept both
 * raw and formatted. None of its properties has any logic.
 */
namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// One search criterion of a car part.
    /// </summary>
    public class CarmodelGetArticleArticleCriteria
    {
        public string CriteriaAbbrDescription { get; set; }

        public string CriteriaDescription { get; set; }

        public long CriteriaId { get; set; }

        public string CriteriaType { get; set; }

        public string CriteriaUnitDescription { get; set; }

        /// <summary>
        /// A long, so a successor id that is never set reads as 0.
        /// </summary>
        public long SuccessorCriteriaId { get; set; }

        public string FormattedValue { get; set; }

        public bool ImmediateDisplay { get; set; }

        public bool Interval { get; set; }

        public bool Mandatory { get; set; }

        public bool MatchesSearchQuery { get; set; }

        public string RawValue { get; set; }
    }
}
