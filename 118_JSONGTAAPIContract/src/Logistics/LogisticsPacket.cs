namespace JSON.GTA.Logistics
{
    /// <summary>
    /// The package whose single PDF label a plug-in fetches (ILogistics5); it carries the same
    /// numbers as a LogisticsPackage.
    /// </summary>
    public class LogisticsPacket : LogisticsPackage
    {
    }
}
