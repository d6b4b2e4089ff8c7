namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// Where the photo bank lists pictures from; sent to the platform by name.
    /// </summary>
    public enum ImageLocationType
    {
        allGroup,
        temp,
        subGroup,
        unGroup
    }
}
