// Stand-in for the vendor's paid-module purchase window (a billing service, not rebuilt): it sells
// nothing, the module stays unpaid.
namespace JSON.GTA.ControlLibrary
{
    /// <summary>A paid module of the account: its id and title.</summary>
    public class ModuleInfo
    {
        public long Id { get; set; }

        public string Title { get; set; }
    }

    /// <summary>
    /// Stand-in for the vendor's module purchase: nothing is sold here, the module stays unpaid.
    /// </summary>
    public class ModuleByPay
    {
        public ModuleByPay(long moduleId, bool isRenew)
        {
        }

        public bool? ShowDialog()
        {
            MessageBoxHelper.ShowMessage("该功能需购买后使用，当前无法购买。");
            return false;
        }
    }
}
