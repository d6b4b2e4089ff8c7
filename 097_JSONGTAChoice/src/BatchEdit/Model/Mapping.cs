using System;

namespace JSON.GTA.Choice.BatchEdit.Model
{
    /// <summary>
    /// How the batch-edit list groups its edits: by the field each edits.
    /// </summary>
    public static class Mapping
    {
        public static readonly Func<ActionItem, string> GroupFunc = item => item.Model?.Title;
    }
}
