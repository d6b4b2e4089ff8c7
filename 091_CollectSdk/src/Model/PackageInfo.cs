/*
 * Holds package length, width, height and product weight as doubles; units are left to callers.
 */
namespace CollectSdk.Model
{
    public class PackageInfo
    {
        //单件体积
        public double PackageLength { get; set; }
        public double PackageWidth { get; set; }
        public double PackageHeigth { get; set; }
        public double ProductWeight { get; set; }
    }
}
