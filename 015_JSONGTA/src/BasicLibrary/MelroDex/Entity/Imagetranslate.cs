/*
 * Carries one image translation job: source and target languages, image URL, product id, shop
 * platform and the Idx value.
 */
namespace JSON.GTA.BasicLibrary.MelroDex.Entity
{
    using JSON.GTA.API.Contract;
    using JSON.GTA.BasicLibrary;

    public class Imagetranslate
    {
        public LanguagesEnum TargetLang { get; set; }

        public LanguagesEnum SourceLang { get; set; }

        public string ImageUrl { get; set; }

        public string ProductId { get; set; }
        public ShopType Platform { get; set; }
        public int Idx { get; set; }
    }
}
