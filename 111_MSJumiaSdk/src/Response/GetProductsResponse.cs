/*
 * Deserialization target for a product listing, shaped Products → Product array, plus a
 * Productdata class of per-product attributes. This Productdata is a separate type from the nested
 * ProductCreateRequest.Productdata and has more fields.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace MS.Jumia.Sdk.Response
{

    public class GetProductsResponse
    {
        public Products Products { get; set; }
    }

    public class Products
    {
        public Product[] Product { get; set; }
    }

    /// <summary>
    /// Descriptive fields are strings; only JumiaLocal and the measurement fields from DisplaySize
    /// onward are ints.
    /// </summary>
    public class Productdata
    {
        public string Model { get; set; }

        public string Color { get; set; }

        public string ProductLine { get; set; }

        public string ColorFamily { get; set; }

        public string MaterialFamily { get; set; }

        public string MainMaterial { get; set; }

        public string ShortDescription { get; set; }

        public string PackageContent { get; set; }

        public string Note { get; set; }

        public string ProductMeasures { get; set; }

        public string ProductWeight { get; set; }

        public string ProductWarranty { get; set; }

        public string WarrantyType { get; set; }

        public string WarrantyAddress { get; set; }

        public string Certifications { get; set; }

        public string ProductionCountry { get; set; }

        public string Warranty { get; set; }

        public string RamMemory { get; set; }

        public string RomStockage { get; set; }

        public string ScreenSize { get; set; }

        public string OperatingSystem { get; set; }

        public int JumiaLocal { get; set; }

        public string Author { get; set; }

        public string NafdacNo { get; set; }

        public string YoutubeId { get; set; }

        public string ManufacturerTxt { get; set; }

        public string CareLabel { get; set; }

        public string DisplayFeatures { get; set; }

        /// <summary>
        /// These int fields become 0 when absent, and text that is not an integer, such as 16GB,
        /// makes deserialization throw.
        /// </summary>
        public int DisplaySize { get; set; }

        public int RefreshRate { get; set; }

        public int HddSize { get; set; }

        public int SystemMemory { get; set; }

        public int StorageCapacity { get; set; }

        public int CpuSpeed { get; set; }

        public int OpticalZoom { get; set; }

        public int Megapixels { get; set; }

        public int GraphicsMemory { get; set; }

        public string ElectronicsFeatures { get; set; }
    }
}
