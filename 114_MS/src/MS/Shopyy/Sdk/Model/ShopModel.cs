/*
 * Model holding a single shop account string, with no behaviour.
 */
namespace MS.Shopyy.Sdk.Model
{
   public class ShopModel
    {
        public string ShopAccount { get; set; }
    }
}
