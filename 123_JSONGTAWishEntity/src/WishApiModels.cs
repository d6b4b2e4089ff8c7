using MS.Wish.V3.Model.Response.Product;

namespace JSON.GTA.Wish.Entity
{
    // The product's parts that are kept as the Wish API gives them.

    public class Video : MS.Wish.V3.Model.Response.Product.Video
    {
    }

    public class DefaultShippingPrices : MS.Wish.V3.Model.Response.Product.DefaultShippingPrices
    {
    }

    public class FirstMileShippingRes : MS.Wish.V3.Model.Response.Product.FirstMileShippingRes
    {
    }

    public class Inventories : MS.Wish.V3.Model.Response.Product.Inventories
    {
    }

    public class WishAttribute : Attribute
    {
    }
}
