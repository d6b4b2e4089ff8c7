using System.Collections.Generic;
using System.IO;
using System.Linq;
using JSON.GTA.Entity;

namespace JSON.GTA.BLL
{
    /// <summary>
    /// A shop's product videos, kept in Videos.json in the shop's folder by their upload id.
    /// </summary>
    public class VideoBLL
    {
        private static readonly object Lock = new object();
        private readonly OnlineShop _shop;

        public VideoBLL(OnlineShop shop)
        {
            _shop = shop;
        }

        private string FileName
        {
            get { return Path.Combine(_shop.GetShopDBPath(true), "Videos.json"); }
        }

        /// <summary>
        /// The shop's kept videos.
        /// </summary>
        public List<VideoInfo> GetVideos()
        {
            lock (Lock)
                return File.Exists(FileName) ? File.ReadAllText(FileName).ToJsonData<List<VideoInfo>>() ?? new List<VideoInfo>() : new List<VideoInfo>();
        }

        /// <summary>
        /// Adds the video, or replaces the one with its upload id.
        /// </summary>
        public void UpdateVideo(VideoInfo video)
        {
            SanycVideo(new List<VideoInfo> { video }, video.ShopId != 0 ? video.ShopId : _shop.ShopId);
        }

        /// <summary>
        /// Keeps the shop's videos as the platform gave them back, each replacing the one with its upload id.
        /// </summary>
        public void SanycVideo(List<VideoInfo> videos, long shopId)
        {
            lock (Lock)
            {
                var kept = File.Exists(FileName) ? File.ReadAllText(FileName).ToJsonData<List<VideoInfo>>() ?? new List<VideoInfo>() : new List<VideoInfo>();
                foreach (var video in videos)
                {
                    video.ShopId = shopId;
                    kept.RemoveAll(v => v.VideoUploadId == video.VideoUploadId);
                    kept.Add(video);
                }
                Directory.CreateDirectory(Path.GetDirectoryName(FileName));
                File.WriteAllText(FileName, kept.ToJsonData());
            }
        }
    }
}
