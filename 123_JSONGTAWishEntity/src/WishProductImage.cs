/*
 * Wraps an image address as an object, with factories for a single address or for a list of them.
 */
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.Wish.Entity
{
    /// <summary>
    /// A product image by its address.
    /// </summary>
    public class WishProductImage
    {
        public string ImageUri { get; set; }

        public static WishProductImage Create(string imageUri)
        {
            return new WishProductImage { ImageUri = imageUri };
        }

        public static WishProductImage[] Create(List<string> imageUris)
        {
            // Maps each address through the single-address overload in list order; a null list
            // throws from Select.
            return imageUris.Select(Create).ToArray();
        }
    }
}
