using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Choice.Entity
{
    /// <summary>
    /// Values 10 and 50 are explicit codes, so the enum must not be renumbered.
    /// </summary>
    public enum ChoiceOrderType
    {
        /// <summary>
        /// 普通仓发
        /// </summary>
        [Display(Name = "普通仓发")]
        T10 = 10,
        /// <summary>
        /// JIT
        /// </summary>
        [Display(Name = "JIT")]
        T50 = 50,
        NotHasCollected = 51,
        AllInFive = 52,
        // The order page's names of the two types the download asks for.
        BackupOrder = AllInFive,
        GeneralInvoice = NotHasCollected
    }
}
