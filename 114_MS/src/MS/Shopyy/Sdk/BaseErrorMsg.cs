/*
 * Error entry model; add-goods and update-goods replies inherit it and list it.
 */
namespace MS.Shopyy.Sdk
{
    public class BaseErrorMsg
    {
        public string base_name { get; set; }
        public string codeno { get; set; }
        public string msg { get; set; }
    }

}
