/*
 * XML label reply adding only the PDF link.
 */
namespace Garnevex.Logistics.Sdk.Logistics.WishMail.ExtensionModel
{
    public class GenerateLabelRes : ExtensionRes
    {
        public string PDF_URL { get; set; }
    }
}
