/*
 * Single session_id, which DictionaryParams skips when it is null.
 */
namespace Ms.Lazada.Sdk.Model.IMRequest
{
    public class GetSessionDetailRequest
    {
        public string session_id { get; set; }
    }
}
