/*
 * Classifies tracking events using two JSON configuration files in the settings folder, one
 * holding status rules and one holding status names. GetStatusID loads both lists and gives each
 * event the status of the first matching rule. It then records milestone times on the track and
 * clears repeated statuses. GetConfig reads a file from disk and, when the file is missing, first
 * has DatasConvert download it from the tracking base address. Any failure along the way is
 * rethrown as one exception that names the file.
 */
using JSON.GTA.Entity.LogisticsTracking;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace JSON.GTA.Entity.LogisticsTracking
{
    /// <summary>
    /// 物流跟踪信业务处理
    /// </summary>
    public class LogisticsTrackingBll
    {
        #region 更新配置文件

        /// <summary>
        /// 下载并保存配置文件
        /// </summary>
        /// <param name="fileName"></param>
        public void DatasConvert(string fileName)
        {
            // The download and the write are handed to ThreadProxy.Execute; the text is saved
            // under the given file name in the settings folder, replacing any existing file.
            ThreadProxy.Execute(() =>
            {
                using (WebClient wc = new WebClient())
                {
                    string json = wc.DownloadString(Utilities.WebUtility.GetLogisticsTrack() + fileName);
                    File.WriteAllText(GetConfigPath(fileName), json);
                }
            });
        }

        public string GetConfigPath(string fileName)
        {
            return Path.Combine(AppUtility.SettingsPath, fileName);
        }

        #endregion 更新配置文件

        #region 私有方法

        public string GetStatusID(IAeLogisticsTrack track)
        {
            if (track == null)
                throw new ArgumentNullException("track");
            // The four milestone times are cleared first so that values from an earlier call
            // cannot survive when the events no longer contain that status.
            track.AcceptedCarrierTime = null;
            track.LeaveCountryTime = null;
            track.DestinationCountryTime = null;
            track.DeliveredTime = null;
            string statusIDsStr = string.Empty;
            if (track.Events?.Length > 0)
            {
                byte iTrackNumber = 0;
                // Both configuration lists are read from disk again on every call that has events.
                var ruleList = GetRuleList();
                var eventStatusList = GetStatusList();
                foreach (var eItem in track.Events)
                {
                    // Status 0 means that no rule matched this event's content.
                    eItem.EventStatus = GetStatusID(ruleList, eItem);
                    if (iTrackNumber == 0 && eItem.EventStatus > 0)
                    {
                        iTrackNumber = eItem.EventStatus;
                    }

                    // Overwritten by every event with a non-zero status, so the returned name belongs
                    // to the last matched event; unmatched events only fill it while it is still empty.
                    // It is null when that event's status has no entry in the status list.
                    if (eItem.EventStatus > 0 || string.IsNullOrEmpty(statusIDsStr))
                        statusIDsStr = GetStatusIDs(eventStatusList, eItem);

                    // Each milestone is overwritten by every later event with the same status, so
                    // the last such event in array order supplies the time; continue just moves on
                    // to the next event.
                    switch (eItem.EventStatus)
                    {
                        //已收件，接发货处理，到达派送城市，妥投
                        case 30:
                            track.AcceptedCarrierTime = eItem.EventTime;
                            continue;

                        case 40:
                            track.LeaveCountryTime = eItem.EventTime;
                            continue;

                        case 50:
                            track.DestinationCountryTime = eItem.EventTime;
                            continue;

                        case 70:
                            track.DeliveredTime = eItem.EventTime;
                            continue;
                    }
                }

                //最终状态ID只存储最后的ID不重复的语句
                List<byte> seenEventStatuses = new List<byte>();
                // Walks backwards so the last occurrence of each non-zero status survives and
                // earlier repeats are reset to 0, turning statuses 30, 40, 30 into 0, 40, 30; the
                // milestone times above were already taken from the unreduced list.
                for (int i = track.Events.Length - 1; i >= 0; i--)
                {
                    if (track.Events[i].EventStatus > 0 && seenEventStatuses.Contains(track.Events[i].EventStatus))
                    {
                        track.Events[i].EventStatus = 0;
                    }
                    else
                    {
                        seenEventStatuses.Add(track.Events[i].EventStatus);
                    }
                }

                return statusIDsStr;
            }

            // Returned for a null or empty event list, in which case the milestone times stay
            // null.
            return "未上网";
        }

        /// <summary>
        /// 匹配状态ID
        /// </summary>
        /// <param name="ruleList"></param>
        /// <param name="eItem"></param>
        private static byte GetStatusID(List<LogisticsEventStatusRule> ruleList, AeLogisticsTrackEvent eItem)
        {
            // Rules are tried in list order and the first match wins; RuleWeight plays no part
            // here, and null or empty event content matches nothing, which yields 0.
            foreach (LogisticsEventStatusRule statusRule in ruleList)
            {
                if (statusRule.IsMatch(eItem.EventContent))
                {
                    return statusRule.StatusID;
                }
            }
            return 0;
        }
        /// <summary>
        /// Looks up the display name for the event's status and returns null when no entry has that
        /// ID; an entry with ID 0, if present, also names unmatched events.
        /// </summary>
        private static string GetStatusIDs(List<LogisticsEventStatus> ruleList, AeLogisticsTrackEvent eItem)
        {
            foreach (LogisticsEventStatus statusRule in ruleList)
            {
                if (statusRule.StatusID == eItem.EventStatus)
                {
                    return statusRule.StatusName;
                }
            }
            return null;
        }

        /// <summary>
        /// 获取配置信息
        /// </summary>
        /// <returns></returns>
        public List<LogisticsEventStatusRule> GetRuleList()
        {
            return GetConfig<List<LogisticsEventStatusRule>>("LogisticsTrackStatusRule.json");
        }

        public List<LogisticsEventStatus> GetStatusList()
        {
            return GetConfig<List<LogisticsEventStatus>>("LogisticsTrackStatus.json");
        }

        private TData GetConfig<TData>(string jsonFile)
        {
            try
            {
                // The path is rebuilt from the settings folder for each existence check and read.
                if (File.Exists(GetConfigPath(jsonFile)))
                {
                    return JsonConvert.DeserializeObject<TData>(File.ReadAllText(GetConfigPath(jsonFile), Encoding.UTF8));
                }
                else
                {
                    DatasConvert(jsonFile);
                    return JsonConvert.DeserializeObject<TData>(File.ReadAllText(GetConfigPath(jsonFile), Encoding.UTF8));
                }
            }
            catch (Exception ex)
            {
                // Wraps any error, such as a file still absent after the download call or invalid
                // JSON, in one exception whose message gives the file name and the original
                // message.
                throw new Exception($"配置文件“{jsonFile}”异常，异常原因：{ex.Message}");
            }
        }
        #endregion 私有方法
    }
}
