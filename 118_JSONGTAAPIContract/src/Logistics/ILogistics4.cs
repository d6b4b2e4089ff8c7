using System.Windows;
using JSON.GTA.API.Contract;

namespace JSON.GTA.Logistics
{
    /// <summary>
    /// A carrier plug-in that submits one order without its own dialog and keeps its account.
    /// </summary>
    public interface ILogistics4
    {
        LogisticsResult2 SubmitSingle(LogisticsOrder2 order, ShopType shopType);

        void SetAccouct(Window owner);

        bool ValidationLogin();
    }
}
