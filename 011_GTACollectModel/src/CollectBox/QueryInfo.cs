/*
 * Carries paging plus filters by search text and platform, with optional import state and start
 * and end times.
 */
using System;

namespace GTA.Collect.Model.CollectBox
{
    public class QueryInfo
    {
        public string SearchValue { get; set; }
        public int PageSize { get; set; }
        public int PageIndex { get; set; }
        public PlatFormType PlatFormType { get; set; }
        public Nullable<bool> IsImport { get; set; }
        public Nullable<DateTime> StartTime { get; set; }
        public Nullable<DateTime> EndTime { get; set; }
    }
}
