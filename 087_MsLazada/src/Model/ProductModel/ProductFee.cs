/*
 * Holds the four package figures of a product: width, weight, height and length.
 */
namespace Ms.Lazada.Model.ProductModel
{
    public class ProductFee
    {
        public double package_width { set; get; }
        public double package_weight { set; get; }
        public double package_height { set; get; }
        public double package_length { set; get; }
    }
}
