using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JSON.GTA.Entity.FourPXBig;
using Newtonsoft.Json;

namespace JSON.GTA.DAL
{
    /// <summary>
    /// The 4PX / Cainiao handover receipts (交接单) submitted, with their packages, kept in
    /// Logistics\FourPXReceipts.json under the program's data folder, newest first.
    /// </summary>
    public class FourPXBig
    {
        /// <summary>Folder of the receipts file; tests may point it elsewhere.</summary>
        public static string DataFolder { get; set; }

        private static string FileName
        {
            get
            {
                var folder = DataFolder ?? Path.Combine(AppUtility.DataPath ?? AppDomain.CurrentDomain.BaseDirectory, "Logistics");
                Directory.CreateDirectory(folder);
                return Path.Combine(folder, "FourPXReceipts.json");
            }
        }

        public IList<FourPXReceiptRecord> GetList()
        {
            if (!File.Exists(FileName))
                return new List<FourPXReceiptRecord>();
            return (JsonConvert.DeserializeObject<List<FourPXReceiptRecord>>(File.ReadAllText(FileName)) ?? new List<FourPXReceiptRecord>())
                .OrderByDescending(r => r.CreateTime).ToList();
        }

        /// <summary>Adds a receipt, numbered after the last one.</summary>
        public FourPXReceiptRecord Save(FourPXReceiptRecord record)
        {
            var records = GetList().ToList();
            record.Id = records.Count == 0 ? 1 : records.Max(r => r.Id) + 1;
            records.Add(record);
            File.WriteAllText(FileName, JsonConvert.SerializeObject(records, Formatting.Indented));
            return record;
        }
    }
}
