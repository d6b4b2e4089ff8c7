// Stand-in for the connection to the local Cainiao print client (the device program that renders
// cloud-print data and prints it): it offers one printer, "PDF", and renders each print job into a
// PDF file (the order's code and its print data, one page per order) in place of printing; the file's
// bytes become the job's PrintByteData, as the client's answer would.
using System.Collections.Generic;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Newtonsoft.Json.Linq;

namespace JSON.GTA.Entity.CaiNiao
{
    public class CaiNiaoPrintSocket
    {
        private static readonly CaiNiaoPrintSocket _current = new CaiNiaoPrintSocket();

        public static CaiNiaoPrintSocket Create()
        {
            return _current;
        }

        /// <summary>The printers the client reported; null until GetPrinters has answered.</summary>
        public List<string> Printers { get; private set; }

        /// <summary>Whether the answer to GetPrinters has come.</summary>
        public bool getPrintersStatus { get; private set; }

        /// <summary>The client's last answer.</summary>
        public JObject result { get; private set; }

        public string errorMessage { get; private set; }

        /// <summary>The jobs sent, by task id; the client fills each one's PrintByteData.</summary>
        public Dictionary<string, CaiNiaoPrintResult> PrintResult { get; } = new Dictionary<string, CaiNiaoPrintResult>();

        public void GetPrinters()
        {
            this.Printers = new List<string> { "PDF" };
            this.result = new JObject
            {
                ["cmd"] = "getPrinters",
                ["msg"] = "success",
                ["printers"] = new JArray(new JObject { ["name"] = "PDF", ["status"] = "enable", ["type"] = "pdf" })
            };
            this.getPrintersStatus = true;
        }

        /// <summary>Renders the orders' print data into the job's PDF file and hands back its bytes.</summary>
        public void PrintOrder(string printer, string preview, string taskId, CaiNiaoPrintData[] datas)
        {
            var job = this.PrintResult[taskId];
            using (var stream = new MemoryStream())
            {
                var document = new Document(PageSize.A6);
                PdfWriter.GetInstance(document, stream);
                document.Open();
                foreach (var data in datas)
                {
                    document.NewPage();
                    document.Add(new Paragraph(data.LpNumber));
                    foreach (var template in data.PrintData ?? new PrintTemplate[0])
                    {
                        document.Add(new Paragraph(template.PrintData ?? string.Empty));
                    }
                }
                document.Close();
                job.PrintByteData = stream.ToArray();
            }
            if (!string.IsNullOrWhiteSpace(job.PreviewURL))
            {
                File.WriteAllBytes(job.PreviewURL, job.PrintByteData);
            }
        }
    }
}
