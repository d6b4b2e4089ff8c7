namespace JSON.GTA.Logistics.SFC.Service
{
    /// <summary>
    /// A country as the carrier's service lists it; a mapping points a source country at one.
    /// </summary>
    public class country
    {
    }
}
