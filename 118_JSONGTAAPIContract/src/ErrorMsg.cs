namespace JSON.GTA.API.Contract
{
    /// <summary>
    /// The fault detail a vendor service call fails with: the message shown to the user.
    /// </summary>
    public class ErrorMsg
    {
        public string Message { get; set; }
    }
}
