using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;
using JSON.GTA.LogisticsNew.Model;

namespace JSON.GTA.LogisticsNew.BLL
{
    /// <summary>
    /// Writes the print centre's summary picking lists (汇总拣货单) as PDF.
    /// </summary>
    public class PdfHelper
    {
        /// <summary>
        /// The font of the texts that may be Chinese (group, specification, name): STSong-Light, the
        /// standard Chinese PDF font whose metrics iTextSharp carries; the PDF reader supplies its glyphs.
        /// </summary>
        private static readonly Font ChineseFont = new Font(BaseFont.CreateFont("STSong-Light", "UniGB-UCS2-H", BaseFont.NOT_EMBEDDED));

        /// <summary>
        /// One PDF listing a group of order lines (products.Item1 names the group) merged by SKU or by
        /// product and specification, with the total quantity of each; Choice orders show the product id.
        /// </summary>
        public byte[] CreateSumInvoice(Tuple<string, List<PrintOrderProductInfo>> products, SumMergeProductTypeEnum mergeType, bool isChoice)
        {
            var lines = products.Item2
                .GroupBy(p => mergeType == SumMergeProductTypeEnum.按规格 ? p.ProductIdAndSpecification : p.Sku)
                .Select(g => new { First = g.First(), Quantity = g.Sum(p => p.Quantity) })
                .OrderBy(l => l.First.Sku)
                .ToList();
            using (var stream = new MemoryStream())
            {
                var document = new Document(PageSize.A4);
                PdfWriter.GetInstance(document, stream);
                document.Open();
                document.Add(new Paragraph(products.Item1 + " " + DateTime.Now.ToString("yyyy-MM-dd HH:mm"), ChineseFont));
                var table = new PdfPTable(4) { WidthPercentage = 100 };
                table.AddCell(isChoice ? "ProductId" : "SKU");
                table.AddCell("Specification");
                table.AddCell("Name");
                table.AddCell("Quantity");
                foreach (var line in lines)
                {
                    table.AddCell((isChoice ? line.First.ProductId : line.First.Sku) ?? string.Empty);
                    table.AddCell(new Phrase(line.First.Specification ?? string.Empty, ChineseFont));
                    table.AddCell(new Phrase(line.First.ProductName ?? string.Empty, ChineseFont));
                    table.AddCell(line.Quantity.ToString());
                }
                document.Add(table);
                document.Add(new Paragraph("Total: " + lines.Sum(l => l.Quantity)));
                document.Close();
                return stream.ToArray();
            }
        }
    }
}
