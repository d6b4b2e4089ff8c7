/*
 * Row shape of the ProductCategory table: id, display name, leaf flag and parent id.
 */
namespace JSON.GTA.TikTok.DAL.Entity
{
    public class TikTokCategoryEntity
    {
        public string Id { get; set; }

        public bool Isleaf { get; set; }

        public string Displayname { get; set; }

        public string Parentid { get; set; }
    }
}
