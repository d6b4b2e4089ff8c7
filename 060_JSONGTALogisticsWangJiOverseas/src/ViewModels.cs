using JSON.GTA.API.Contract;

namespace JSON.GTA.Logistics.WangJiOverseas
{
    /// <summary>
    /// Distinct exception types let callers tell an expired access token from a failed refresh.
    /// </summary>
    public class InvalidTokenException : System.Exception
    {
        public InvalidTokenException() { }
    }

    public class InvalidRefreshException : System.Exception
    {
        public InvalidRefreshException() { }
    }
}
