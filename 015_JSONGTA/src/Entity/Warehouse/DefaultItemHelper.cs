/*
 * Loads and stores the warehouse order default settings as JSON in Config/DefaluteItem.config
 * under the executable's folder. Read first tries the JSON form. When that throws, it falls back
 * to a line-based layout. In both paths it fills DefaultItems with one insurance item per
 * AliInsureConfiguration.Datas entry when the stored data has none. Items already saved are
 * re-synced with AliInsureConfiguration on each read. Any failure that escapes both paths makes
 * Read return null, so callers must handle a missing result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JSON.GTA.Utilities;

namespace JSON.GTA.Entity.Warehouse
{
    /// <summary>
    /// 订单默认项配置
    /// </summary>
    public static class DefaultItemHelper
    {
        /// <summary>
        /// 文件名
        /// </summary>
        public const string configFileName = "DefaluteItem";
        /// <summary>
        /// 读取配置文件
        /// </summary>
        /// <returns></returns>
        public static WarehouseOrderDefaultItem Read()
        {
            // A MinRiskPrice equal to this value counts as non-custom when IsCustom is decided
            // below.
            int generalInsurancePrice = 45;
            try
            {
                try
                {
                    //读取
                    var config = SerializeHelper.Deserialize<WarehouseOrderDefaultItem>(GetConfigFile(configFileName), SerializeType.Json);
                    // Stored data without DefaultItems gets one generated item per
                    // AliInsureConfiguration entry, in the same order. Only the first item is
                    // enabled, and only it inherits the top-level risk, kickback, price and limit
                    // settings of the loaded object.
                    if (config.DefaultItems == null)
                    {
                        var insures = new List<OrderInsureConfigurationDefaultItem>();
                        var count = AliInsureConfiguration.Datas.Count();
                        for (int i = 0; i < count; i++)
                        {
                            var item = new OrderInsureConfigurationDefaultItem();
                            item.InsureName = AliInsureConfiguration.Datas[i].InsureName;
                            item.NoteText = AliInsureConfiguration.Datas[i].NoteText;
                            item.IsTheReverse = AliInsureConfiguration.Datas[i].Country.Where(o => o.IsTheReverse.IsEmptyAndGreaterThanZero()).IsEmptyAndGreaterThanZero();
                            item.IsCanInsure = AliInsureConfiguration.Datas[i].Country.Where(o => o.ValueGuarantee.IsEmptyAndGreaterThanZero()).IsEmptyAndGreaterThanZero();
                            if (i == 0)
                            {
                                item.IsEnabled = true;
                                item.IsHighKickback = config.IsHighKickback;
                                item.IsMiddleKickback = config.IsMiddleKickback;
                                item.IsLowRiskKickback = config.IsLowRiskKickback;
                                item.IsHighRisk = config.IsHighRisk;
                                item.IsLowRisk = config.IsLowRisk;
                                item.IsMiddleRisk = config.IsMiddleRisk;
                                item.MinRiskPrice = config.MinRiskPrice;
                                item.MaxRiskPrice = config.MaxRiskPrice;
                                item.Insurancelimit = config.Insurancelimit;
                                // IsCustom is true when MinRiskPrice is set and differs from 45;
                                // otherwise it is false when MaxRiskPrice is null, else true.
                                // Examples: Min 30 gives true; Min 45 with Max null gives false;
                                // Min null with Max 200 gives true.
                                if (config.MinRiskPrice.HasValue && config.MinRiskPrice != generalInsurancePrice)
                                {
                                    item.IsCustom = true;
                                }
                                else if (!config.MaxRiskPrice.HasValue)
                                {
                                    item.IsCustom = false;
                                }
                                else
                                {
                                    item.IsCustom = true;
                                }
                            }
                            insures.Add(item);
                        }
                        config.DefaultItems = insures;
                    }
                    else
                    {
                        // Existing items keep their saved choices but take NoteText, IsTheReverse
                        // and IsCanInsure from the AliInsureConfiguration entry with the same
                        // InsureName; when there is no such entry, NoteText becomes null.
                        foreach (var defaultItem in config.DefaultItems)
                        {
                            var insure = AliInsureConfiguration.Datas.FirstOrDefault(o => o.InsureName == defaultItem.InsureName);
                            defaultItem.NoteText = insure?.NoteText;
                            // An InsureName missing from AliInsureConfiguration keeps the saved
                            // IsTheReverse and IsCanInsure values.
                            if (insure == null) continue;
                            defaultItem.IsTheReverse = insure.Country.Where(o => o.IsTheReverse.IsEmptyAndGreaterThanZero()).IsEmptyAndGreaterThanZero();
                            defaultItem.IsCanInsure = insure.Country.Where(o => o.ValueGuarantee.IsEmptyAndGreaterThanZero()).IsEmptyAndGreaterThanZero();
                        }
                    }
                    return config;
                }
                catch (Exception)
                {
                    // Reached when JSON deserialization throws. The file is then read as plain
                    // lines, and fewer than three lines yields null. If the file does not exist,
                    // ReadAllLines throws into the outer catch, which also returns null.
                    var datas = File.ReadAllLines(GetConfigFile(configFileName));
                    if (datas == null || datas.Length < 3) return null;
                    WarehouseOrderDefaultItem result = new WarehouseOrderDefaultItem();
                    try
                    {
                        // The first line becomes ReturnValue, the second sets IsPick only when it
                        // parses to 1, and the third becomes LogisticsId. A third line of -1 sets
                        // LogisticsId to -1 and, when the file has exactly four lines, takes the
                        // fourth as OtherLogisticsName. Example: "x", "1", "-1", "Carrier" gives
                        // IsPick true, LogisticsId -1 and OtherLogisticsName "Carrier". A
                        // non-numeric line makes Int64.Parse throw, and the empty catch keeps
                        // whatever was assigned before it.
                        long value = -1;
                        result.ReturnValue = datas[0];
                        if (GetValue(datas[1], out value)) result.IsPick = value == 1;
                        if (GetValue(datas[2], out value)) result.LogisticsId = value;
                        else
                        {
                            result.LogisticsId = -1;
                            if (datas.Length == 4)
                                result.OtherLogisticsName = datas[datas.Length - 1];
                        }
                    }
                    catch { }

                    // Builds DefaultItems with the same rules as the JSON path, but the first
                    // item's settings are copied from the freshly created result rather than from
                    // the file.
                    if (result.DefaultItems == null)
                    {
                        var insures = new List<OrderInsureConfigurationDefaultItem>();
                        var count = AliInsureConfiguration.Datas.Count();
                        for (int i = 0; i < count; i++)
                        {
                            var item = new OrderInsureConfigurationDefaultItem();
                            item.InsureName = AliInsureConfiguration.Datas[i].InsureName;
                            item.NoteText = AliInsureConfiguration.Datas[i].NoteText;
                            item.IsTheReverse = AliInsureConfiguration.Datas[i].Country.Where(o => o.IsTheReverse.IsEmptyAndGreaterThanZero()).IsEmptyAndGreaterThanZero();
                            item.IsCanInsure = AliInsureConfiguration.Datas[i].Country.Where(o => o.ValueGuarantee.IsEmptyAndGreaterThanZero()).IsEmptyAndGreaterThanZero();
                            if (i == 0)
                            {
                                item.IsEnabled = true;
                                item.IsHighKickback = result.IsHighKickback;
                                item.IsMiddleKickback = result.IsMiddleKickback;
                                item.IsLowRiskKickback = result.IsLowRiskKickback;
                                item.IsHighRisk = result.IsHighRisk;
                                item.IsLowRisk = result.IsLowRisk;
                                item.IsMiddleRisk = result.IsMiddleRisk;
                                item.MinRiskPrice = result.MinRiskPrice;
                                item.MaxRiskPrice = result.MaxRiskPrice;
                                item.Insurancelimit = result.Insurancelimit;
                                if (result.MinRiskPrice.HasValue && result.MinRiskPrice != generalInsurancePrice)
                                {
                                    item.IsCustom = true;
                                }
                                else if (!result.MaxRiskPrice.HasValue)
                                {
                                    item.IsCustom = false;
                                }
                                else
                                {
                                    item.IsCustom = true;
                                }
                            }
                            insures.Add(item);
                        }
                        result.DefaultItems = insures;
                    }
                    return result;
                }
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Returns false for -1 so the caller treats the field as unset; non-numeric text throws
        /// FormatException from Int64.Parse instead of returning false.
        /// </summary>
        private static bool GetValue(string data, out long value)
        {
            value = Int64.Parse(data);
            return value != -1;
        }
        private static string GetConfigFile(string name)
        {
            return Path.Combine(GetConfigPath(), name + ".config");
        }
        /// <summary>
        /// 删除配置文件
        /// </summary>
        public static void Delete()
        {
            // Only the file is removed; the Config folder stays.
            string filename = GetConfigFile(configFileName);
            if (File.Exists(filename))
            {
                File.Delete(filename);
            }
        }
        /// <summary>
        /// 获取路径
        /// </summary>
        /// <returns></returns>
        public static string GetConfigPath()
        {
            // Creates the Config folder on demand, so it exists before any read, write or delete
            // of the config file.
            var path = Path.Combine(AppUtility.ExecPath, "Config");
            if (!Directory.Exists(path)) Directory.CreateDirectory(path);
            return path;
        }
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="datas"></param>
        public static void Save(WarehouseOrderDefaultItem datas)
        {
            // Writes the whole object as JSON, the format Read tries first; the line-based layout
            // is never written here.
            File.WriteAllText(GetConfigFile(configFileName), SerializeHelper.Serialize(datas, SerializeType.Json));//不存在则创建,存在则覆盖
        }
    }
}
