// Stand-in for the PDF printing library the print centre sends labels and invoices to a printer with:
// in place of printing, the PDF is written to a folder named after the chosen printer
// (OutputFolder\<printer>\<file name>), so a run leaves each printed document as a file.
using System;
using System.IO;

namespace PdfPrintingNet
{
    public class PdfPrint
    {
        /// <summary>The stand-in's answers: printed, or the document to print was not found.</summary>
        public enum Status
        {
            ok,
            FileNotFound
        }

        /// <summary>Where the stand-in writes the documents, one folder per printer.</summary>
        public static string OutputFolder { get; set; } = Path.Combine(Path.GetTempPath(), "PdfPrint");

        public PdfPrint(string owner, string key)
        {
        }

        public string PrinterName { get; set; }

        /// <summary>"Prints" the PDF file: copies it into the printer's folder.</summary>
        public Status Print(string fileName, string password)
        {
            if (string.IsNullOrWhiteSpace(fileName) || !File.Exists(fileName))
                return Status.FileNotFound;
            var folder = Path.Combine(OutputFolder, string.IsNullOrWhiteSpace(this.PrinterName) ? "default" : this.PrinterName);
            Directory.CreateDirectory(folder);
            File.Copy(fileName, Path.Combine(folder, Path.GetFileName(fileName)), true);
            return Status.ok;
        }
    }
}
