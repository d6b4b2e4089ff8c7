namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// Filter of images by whether products use them.
    /// </summary>
    public enum HasReferenceImage
    {
        NotFiltered = 0,
        NotUse,
        Use
    }
}
