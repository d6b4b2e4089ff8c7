namespace JSON.GTA.ComponentModel
{
    /// <summary>
    /// Marks an entity whose [TranslateAble] string properties may be handed to translation.
    /// </summary>
    public interface ITranslate
    {
    }
}
