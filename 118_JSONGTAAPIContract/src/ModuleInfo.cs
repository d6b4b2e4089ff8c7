namespace JSON.GTA.API.Contract
{
    /// <summary>
    /// A paid feature module as the account server lists it.
    /// </summary>
    public class ModuleInfo
    {
        public int Id { get; set; }

        public string Title { get; set; }
    }
}
