/*
 * Provides a lazily loaded list of category-id-to-rate pairs, read from a local XML cache or from
 * an online XML file. The first read of CateGoryRate calls loadData. With a cache file, loadData
 * parses that file and then asks ThreadProxy.Execute to fetch the online copy, whose callback
 * swaps in the new list. Without a cache file, it fetches online synchronously, and that fetch
 * also writes the cache file. The shared static field is always replaced whole, never edited in
 * place.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
namespace JSON.GTA.Utilities
{
    /// <summary>
    /// 1688平台类别利润率。
    /// </summary>
    public static class AliCategoryRate
    {
        /// <summary>
        /// 缓存文件路径。
        /// </summary>
        private static readonly string filePath = Path.Combine(AppUtility.DataPath, "CategoryRate.xml");

        /// <summary>
        /// 数据。
        /// </summary>
        private static List<KeyValuePair<long, double>> _categoryRate = null;

        /// <summary>
        /// 在线数据。
        /// </summary>
        public static List<KeyValuePair<long, double>> CateGoryRate
        {
            // While the list is still null (nothing loaded yet, or every load failed), each read
            // retries loadData. It then returns a new empty list that is not stored.
            get
            {
                //如果是空的,则Load
                if (_categoryRate == null)
                {
                    loadData();
                }
                return _categoryRate ?? new List<KeyValuePair<long, double>>();
            }
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        private static void loadData()
        {
            //读取缓存文件
            if (File.Exists(filePath))
            {
                List<KeyValuePair<long, double>> list = new List<KeyValuePair<long, double>>();
                XmlDocument xmlDoc = new XmlDocument();
                // Clearing XmlResolver stops the loader from resolving external DTDs or entities
                // referenced by the file.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(filePath);
                // Each Items element gives one pair from its Id and Rate attributes. Only
                // per-element conversion errors are swallowed, so a partly bad file still yields
                // its good rows.
                var nodes = xmlDoc.GetElementsByTagName("Items");
                foreach (XmlNode node in nodes)
                {
                    try
                    {
                        long cid = Convert.ToInt64(node.GetAttributeValue("Id"));
                        double rate = Convert.ToDouble(node.GetAttributeValue("Rate"));
                        list.Add(new KeyValuePair<long, double>(cid, rate));
                    }
                    catch
                    {
                    }
                }
                _categoryRate = list;
            }
            else
            {
                //无缓存文件时同步获取在线数据
                try
                {
                    // A successful synchronous fetch returns here and skips the ThreadProxy call
                    // below. If it throws, the list stays null and the online fetch is attempted
                    // again through ThreadProxy.
                    _categoryRate = getOnlineCategoryRate();
                    return;
                }
                catch
                {
                }
            }
            // This is reached after a cache load or after a failed synchronous fetch. The callback
            // replaces the list only when no error is reported and the result is a list of pairs,
            // so a failed refresh keeps the cached data.
            ThreadProxy.Execute(
                () =>
                {
                    return getOnlineCategoryRate();
                },
                (result) =>
                {
                    if (!result.HasError && result.Result is List<KeyValuePair<long, double>>)
                    {
                        _categoryRate = result.Result as List<KeyValuePair<long, double>>;
                    }
                });
        }

        /// <summary>
        /// 获取在线数据。
        /// </summary>
        private static List<KeyValuePair<long, double>> getOnlineCategoryRate()
        {
            List<KeyValuePair<long, double>> list = new List<KeyValuePair<long, double>>();
            string apiPath = WebUtility.GetApiUri();
            // The XML is read from the Data folder under the location that WebUtility.GetApiUri
            // returns.
            string cacheFile = Path.Combine(apiPath, "Data", "CategoryRate.xml");
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(cacheFile);
            // The downloaded XML is written to the cache path before parsing, so the next load
            // uses the local file. A failed write throws out of this method before any rows are
            // parsed.
            string xml = xmlDoc.InnerXml;

            //序列化到本地
            File.WriteAllText(filePath, xml);

            var nodes = xmlDoc.GetElementsByTagName("Items");
            foreach (XmlNode node in nodes)
            {
                try
                {
                    long cid = Convert.ToInt64(node.GetAttributeValue("Id"));
                    double rate = Convert.ToDouble(node.GetAttributeValue("Rate"));
                    list.Add(new KeyValuePair<long, double>(cid, rate));
                }
                catch
                {
                }
            }
            return list;
        }
    }
}
