/*
 * Keeps string mappings for each shop type and carrier pair as JSON files in a settings folder
 * under the executable path, and merges a list of PDFs fetched by address into one local file.
 * Mapping reads the saved map for a pair and passes it to a mapping dialog as its starting values.
 * It then writes the dialog's result back, so the next call starts from the last answer. JointPdfs
 * downloads each source through getBety and copies its pages in order into the output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using JSON.GTA.Entity;
using JSON.GTA.LogisticsNew.Model;
using JSON.GTA.LogisticsNew.Model.Print;
using JSON.GTA.LogisticsNew.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.API.Contract;
using JSON.GTA.Utilities;
using Garnevex.Logistics.Sdk.Enums;
using iTextSharp.text.pdf;
using iTextSharp.text;

namespace JSON.GTA.LogisticsNew.BLL
{
    public class LogisticsHelper
    {
        public static readonly string SettingPath;
        /// <summary>
        /// Runs once before the class is first used, so every mapping path built from SettingPath
        /// points into a folder that already exists when the serializer writes to it.
        /// </summary>
        static LogisticsHelper()
        {
            SettingPath = Path.Combine(AppUtility.ExecPath, "Logistics", "Setting");
            if (!Directory.Exists(SettingPath))
            {
                Directory.CreateDirectory(SettingPath);
            }
        }

        /// <summary>
        /// Only a non-null, non-empty map is written, so an empty result leaves the previous file
        /// as it was. Any exception while writing is caught and reported as false.
        /// </summary>
        private bool SaveMapping(JSON.GTA.API.Contract.ShopType shopType,LogisticsCompanyEnum company, Dictionary<string, string> maps)
        {
            try
            {
                if (maps != null && maps.Count > 0)
                {
                    SerializeHelper.Serialize(maps, GetMappingFile(shopType,company), SerializeType.Json);
                    return true;
                }
            }
            catch { }
            return false;
        }
        private string GetMappingFile(JSON.GTA.API.Contract.ShopType shopType,LogisticsCompanyEnum company)
        {
            // There is one file per pair, named from the enum member names: shop type A with
            // carrier B gives SettingPath\AToB.json.
            return Path.Combine(SettingPath,shopType.ToString()+"To"+ company.ToString() + ".json");
        }



        /// <summary>
        /// Any exception while reading or deserializing yields null, and the mapping dialog then
        /// receives null as its previous values.
        /// </summary>
        private Dictionary<string, string> ReadMapping(JSON.GTA.API.Contract.ShopType shopType,LogisticsCompanyEnum company)
        {
            try
            {
                return SerializeHelper.Deserialize<Dictionary<string, string>>(GetMappingFile(shopType,company), SerializeType.Json);
            }
            catch { }
            return null;
        }


        public Dictionary<string, string> Mapping(ShopType shopType, LogisticsCompanyEnum company, string[] keys, string[] values, bool canCancel)
        {
            // The saved map is handed to the dialog as the current selection. The title combines
            // the shop type's display name and the carrier's description.
            var maps = UserInterfaceFactory.Common.Mapping<string, string>(string.Format(Formats.LogisticsWayMappingTitle, DisplayHelper.GetDisplayName(shopType), DisplayHelper.GetDescription(company)), keys, values, canCancel, ReadMapping(shopType,company));
            // The dialog's result is returned whether or not saving succeeded, so callers still
            // get the user's choice if the file cannot be written.
            SaveMapping(shopType, company, maps);
            return maps;
        }

        //合并PDF
        public static void JointPdfs(List<string> List, string fileName)
        {
            // A null or empty list is rejected before the output stream is opened, so an existing
            // file at fileName is not truncated.
            if (List == null || List.Count == 0)
            {
                throw new Exception("pdf错误");
            }

            using (Document doc = new Document())
            {
                // FileMode.Create replaces any existing file of that name.
                using (FileStream fs = new FileStream(fileName, FileMode.Create))
                {
                    using (PdfCopy copy = new PdfCopy(doc, fs))
                    {
                        doc.Open();
                        foreach (var item in List)
                        {
                            PdfReader reader = new PdfReader(getBety(item));
                            // PDF pages are numbered from 1, and every page of each source is
                            // appended in list order. Sources of 2, 1 and 4 pages give a 7-page
                            // result.
                            for (int page = 1; page <= reader.NumberOfPages; page++) copy.AddPage(copy.GetImportedPage(reader, page));
                        }
                        doc.Close();
                    }
                }
            }
        }


        /// <summary>
        /// Reads the whole resource at the given address into memory. A failed download throws and
        /// aborts the merge in JointPdfs.
        /// </summary>
        public static byte[] getBety(string item)
        {
            using (WebClient wc = new WebClient())
            {
                return wc.DownloadData(item);
            }
        }

    }
}
