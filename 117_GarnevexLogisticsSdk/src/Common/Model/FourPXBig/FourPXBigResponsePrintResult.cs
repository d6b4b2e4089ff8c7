/*
 * Print result: the common response fields plus a PDF URL.
 */
namespace Garnevex.Logistics.Sdk.Common.Model.FourPXBig
{
    public class FourPXBigResponsePrintResult : ResponseInfoBase
    {
        public string PdfUrl { get; set; }

    }
}
