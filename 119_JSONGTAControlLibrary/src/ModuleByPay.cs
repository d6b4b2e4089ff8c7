// Stand-in for the vendor's paid-module purchase window (a billing service, not rebuilt): it sells
// nothing, the module stays unpaid.
namespace JSON.GTA.ControlLibrary
{
    /// <summary>
    /// Stand-in for the vendor's module purchase: nothing is sold here, the module stays unpaid.
    /// </summary>
    public class ModuleByPay
    {
        public ModuleByPay(long moduleId, bool isRenew = false)
        {
        }

        public bool? ShowDialog()
        {
            MessageBoxHelper.ShowMessage("该功能需购买后使用，当前无法购买。");
            return false;
        }
    }
}
