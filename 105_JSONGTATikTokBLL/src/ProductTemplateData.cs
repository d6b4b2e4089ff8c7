using JSON.GTA.Entity;

namespace JSON.GTA.TikTok.BLL
{
    /// <summary>
    /// A basic product template; kept on the account server as JSON text.
    /// </summary>
    public class ProductTemplateData : NotifyPropertyBase
    {
        /// <summary>
        /// The server record's id; 0 for a template not stored yet.
        /// </summary>
        public int Id { get; set; }

        public string TemplateName { get; set; }
    }
}
