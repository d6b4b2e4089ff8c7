/*
 * Object model for a product-create payload, shaped Request → Product array, with each product
 * carrying its own attribute dictionary. Field types are mixed: Price and VolumetricWeight are
 * doubles, Quantity and SalePrice are strings, and the sale dates are nullable DateTime.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;

namespace MS.Jumia.Sdk.Request
{
    public class ProductCreateRequest
    {
        /// <summary>
        /// Outer wrapper; its Requests object holds the Product array under the property name
        /// Product.
        /// </summary>
        public Requests Request { get; set; }

        public class Requests
        {
            public Product[] Product { get; set; }
        }

        public class Product
        {
            public string SellerSku { get; set; }

            public string Name { get; set; }

            public string Variation { get; set; }

            public string ParentSku { get; set; }

            public string Quantity { get; set; }

            public string Available { get; set; }

            /// <summary>
            /// A double, unlike SalePrice, so it serializes as a number, and an unset price is 0
            /// rather than absent.
            /// </summary>
            public double Price { get; set; }

            public string SalePrice { get; set; }

            public DateTime? SaleStartDate { get; set; }

            public DateTime? SaleEndDate { get; set; }

            public string Status { get; set; }

            public string ProductId { get; set; }

            public string Description { get; set; }

            public string TaxClass { get; set; }

            public string Brand { get; set; }

            /// <summary>
            /// A long that cannot be null, so it is present as 0 when unset.
            /// </summary>
            public long PrimaryCategory { get; set; }

            public double VolumetricWeight { get; set; }

            public string Categories { get; set; }

            public string BrowseNodes { get; set; }

            public string ShipmentType { get; set; }

            public string Condition { get; set; }

            /// <summary>
            /// Attributes as free name-value pairs rather than the fixed Productdata fields, so any
            /// key can be set.
            /// </summary>
            public Dictionary<string, string> ProductData { get; set; }
        }

        /// <summary>
        /// Fixed-field attribute set; JumiaLocal is its only int, so it defaults to 0.
        /// </summary>
        public class Productdata
        {
            public string Model { get; set; }

            public string Color { get; set; }

            public string ProductLine { get; set; }

            public string ColorFamily { get; set; }

            public string MaterialFamily { get; set; }

            public string MainMaterial { get; set; }

            public string YoutubeId { get; set; }

            public string ShortDescription { get; set; }

            public string PackageContent { get; set; }

            public string Note { get; set; }

            public string ProductMeasures { get; set; }

            public string ProductWeight { get; set; }

            public string Certifications { get; set; }

            public string ProductionCountry { get; set; }

            public int JumiaLocal { get; set; }

            public string ManufacturerTxt { get; set; }

            public string CareLabel { get; set; }
        }
    }
}
