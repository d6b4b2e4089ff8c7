using JSON.GTA.Exceptions;

namespace JSON.GTA.Shopyy.API
{
    /// <summary>
    /// Data handed to a Shopyy call that is wrong or missing (no shop, no domain or token).
    /// </summary>
    public class DataException : ApiException
    {
        public DataException(string message) : base(message)
        {
        }
    }
}
