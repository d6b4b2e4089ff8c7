/*
 * Loads settlement forecast settings: every JSON file directly inside bin/LogisticsForecastConfigs
 * under the base directory is deserialized into a LogisticsForecastInfo and collected into a list.
 * Nothing is cached, so each call rereads the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Garnevex.Logistics.Sdk.Common.Model.LogisticsForecast;
using Newtonsoft.Json;

namespace Garnevex.Logistics.Sdk.Common.Common.LogisticsCompany
{
    /// <summary>
    /// 结算预估
    /// </summary>
    public static class LogisticsForecastConfig
    {
        /// <summary>
        /// 配置文件根目录
        /// </summary>
        private static readonly string ConfigFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bin", "LogisticsForecastConfigs");

        /// <summary>
        /// 获取物流公司预估对应的配置
        /// </summary>
        /// <returns></returns>
        public static List<LogisticsForecastInfo> GetLogisticsForecastConfigInfo()
        {
            var configList = new List<LogisticsForecastInfo>();
            // A missing folder, or one with no JSON files, gives an empty list.
            if (Directory.Exists(ConfigFile))
            {
                var dir = new DirectoryInfo(ConfigFile);
                var files = dir.GetFiles("*.json");
                if (files.Length > 0)
                {
                    //循环获取到的文件信息
                    foreach (var item in files)
                    {
                        //若路径存在
                        if (File.Exists(item.FullName))
                        {
                            //读取文件
                            var result = File.ReadAllText(item.FullName);
                            //Json转实体类
                            var info = JsonConvert.DeserializeObject<LogisticsForecastInfo>(result);
                            // There is no error handling, so one unreadable or malformed file
                            // makes the whole call throw.
                            configList.Add(info);
                        }
                    }
                }
            }
            return configList;
        }
    }
}
