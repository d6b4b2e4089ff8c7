using JSON.GTA.API.Contract;

namespace JSON.GTA.Logistics
{
    /// <summary>
    /// A carrier plug-in that hands back one package's label as PDF bytes.
    /// </summary>
    public interface ILogistics5
    {
        byte[] GetPdfLabel(LogisticsPacket package, ShopType type);
    }
}
