namespace JSON.GTA.API.Contract
{
    /// <summary>
    /// A saved batch-edit template on the account server: its name, the platform it edits and the
    /// edits themselves (JSON text). IsEdit is set while its name is being changed in the list.
    /// </summary>
    public class BatchEditTemplateInfo
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string Context { get; set; }

        public ShopType ShopType { get; set; }

        public bool IsEdit { get; set; }
    }
}
