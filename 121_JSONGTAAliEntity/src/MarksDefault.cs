namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// The marks every shop has; 连接 is the link mark, never saved with a product.
    /// </summary>
    public enum MarksDefault
    {
        连接 = 8
    }
}
