using System.Collections.Generic;
using System.IO;
using System.Linq;
using JSON.GTA.Entity;
using Newtonsoft.Json;

namespace JSON.GTA.BLL
{
    /// <summary>
    /// A shop's product videos, kept in Video.json in the shop's data folder.
    /// </summary>
    public class VideoBLL
    {
        private readonly OnlineShop _shop;

        public VideoBLL(OnlineShop shop)
        {
            _shop = shop;
        }

        private string FileName
        {
            get { return Path.Combine(_shop.GetShopDBPath(true), "Video.json"); }
        }

        /// <summary>
        /// The shop's videos, newest kept last.
        /// </summary>
        public List<VideoInfo> GetVideos()
        {
            return File.Exists(FileName) ? JsonConvert.DeserializeObject<List<VideoInfo>>(File.ReadAllText(FileName)) ?? new List<VideoInfo>() : new List<VideoInfo>();
        }

        /// <summary>
        /// Replaces the shop's video of the same id (the platform's answer to its upload), else adds it.
        /// </summary>
        public void UpdateVideo(VideoInfo video)
        {
            var list = GetVideos();
            list.RemoveAll(v => v.VideoID == video.VideoID);
            list.Add(video);
            Directory.CreateDirectory(Path.GetDirectoryName(FileName));
            File.WriteAllText(FileName, JsonConvert.SerializeObject(list));
        }

        /// <summary>
        /// Adds the videos the shop does not list yet (by video address).
        /// </summary>
        public void SanycVideo(IEnumerable<VideoInfo> videos, long shopId)
        {
            var list = GetVideos();
            foreach (var video in videos.Where(v => v != null && !string.IsNullOrWhiteSpace(v.VideoUrl)))
            {
                if (!list.Any(v => v.VideoUrl == video.VideoUrl))
                {
                    video.VideoID = list.Count == 0 ? 1 : list.Max(v => v.VideoID) + 1;
                    list.Add(video);
                }
            }
            Directory.CreateDirectory(Path.GetDirectoryName(FileName));
            File.WriteAllText(FileName, JsonConvert.SerializeObject(list));
        }
    }
}
