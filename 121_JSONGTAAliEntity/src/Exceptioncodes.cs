namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A handover parcel's exception.
    /// </summary>
    public enum Exceptioncodes
    {
        None = 0
    }
}
