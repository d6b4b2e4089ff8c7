/*
 * Describes one car a product fits: country, make, model, year, trim and engine as text, with an
 * Afid text and a numeric CarType.
 */
namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// 商品适配的一款车型
    /// </summary>
    public class CarCascadeData
    {
        public string Country { get; set; }

        public string Make { get; set; }

        public string Model { get; set; }

        public string Year { get; set; }

        public string Trim { get; set; }

        public string Engine { get; set; }

        public string Afid { get; set; }

        public long CarType { get; set; }
    }
}
