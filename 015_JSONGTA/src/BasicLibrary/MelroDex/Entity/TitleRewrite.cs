/*
 * Carries the inputs for rewriting one product title: source and target languages, category name
 * and id, the title, product id, a name-value collection of properties, shop platform, Idx and an
 * image URL.
 */
namespace JSON.GTA.BasicLibrary.MelroDex.Entity
{
    using JSON.GTA.API.Contract;
    using JSON.GTA.BasicLibrary;
    using System.Collections.Specialized;

    public class TitleRewrite
    {
        public LanguagesEnum TargetLang { get; set; }

        public LanguagesEnum SourceLang { get; set; }

        public string CategoryName { get; set; }

        public long CategoryId { get; set; }

        public string Title { get; set; }

        public long ProductId { get; set; }

        public NameValueCollection Properties { get; set; }

        public ShopType Platform { get; set; }

        public int Idx { get; set; }

        public string ImageUrl { get; set; }
    }
}
