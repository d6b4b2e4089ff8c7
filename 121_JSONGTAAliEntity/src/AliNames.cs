namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A category name in one language.
    /// </summary>
    public class AliNames
    {

    }
}
