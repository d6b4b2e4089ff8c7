namespace JSON.GTA.API.Contract
{
    /// <summary>
    /// A carrier account as a plug-in lists it: its name and whether it is the chosen one.
    /// </summary>
    public class Accounts
    {
        public string Name { get; set; }

        public bool IsSelected { get; set; }
    }
}
