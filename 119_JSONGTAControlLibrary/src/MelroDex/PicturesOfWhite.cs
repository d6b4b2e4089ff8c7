using System;
using System.Collections.Generic;
using System.Linq;
using GTA.AliTranslate.SdkModel;
using JSON.GTA.BasicLibrary;

namespace JSON.GTA.ControlLibrary.MelroDex
{
    /// <summary>
    /// White-background tool: makes a white-background copy of each ticked image through the
    /// vendor's image service (MelroDexSDKApi.PicturesOfWhite); Datas holds what became of each.
    /// </summary>
    public class PicturesOfWhite : ImageToolWindow
    {
        public PicturesOfWhite(List<ImagesData> images) : this(images?.Select(i => i.InitialImagesUrl))
        {
        }

        protected PicturesOfWhite(IEnumerable<string> images) : base("白底图")
        {
            foreach (var url in (images ?? new string[0]).Distinct())
                AddImage(url, null);
        }

        public List<PicturesOfWhiteEntity> Datas { get; } = new List<PicturesOfWhiteEntity>();

        protected override void Process(string url, object tag)
        {
            var data = new PicturesOfWhiteEntity { ImageUrl = url, Type = ImageTpye.OriginalImage };
            lock (Datas)
                Datas.Add(data);
            try
            {
                data.OpaqueUrl = MelroDexSDKApi.CreateInstance().PicturesOfWhite(url);
                data.Type = string.IsNullOrWhiteSpace(data.OpaqueUrl) ? ImageTpye.OriginalImage : ImageTpye.主图;
            }
            catch (Exception ex)
            {
                data.Message = ex.Message;
                throw;
            }
        }
    }

    /// <summary>
    /// The white-background tool for a list of image addresses; the results go to the caller's
    /// callback when all are done.
    /// </summary>
    public class SelectPicturesOfWhite : PicturesOfWhite
    {
        private readonly Action<List<PicturesOfWhiteEntity>> _callback;

        public SelectPicturesOfWhite(string[] images, Action<List<PicturesOfWhiteEntity>> callback) : base(images)
        {
            _callback = callback;
        }

        protected override void Done()
        {
            _callback?.Invoke(Datas);
        }
    }

    /// <summary>
    /// One-click beautify: the ticked images get the white-background treatment of the vendor's
    /// image service, the one image improvement the core's client offers; Data holds each image
    /// and its beautified copy.
    /// </summary>
    public class PrettyPictures : ImageToolWindow
    {
        public PrettyPictures(string[] images) : base("一键美图")
        {
            foreach (var url in (images ?? new string[0]).Distinct())
                AddImage(url, null);
        }

        public List<ImagesData> Data { get; } = new List<ImagesData>();

        protected override void Process(string url, object tag)
        {
            var data = new ImagesData(url) { Type = ImagesDataType.Image };
            lock (Data)
                Data.Add(data);
            data.TranslatedImagesUrl = MelroDexSDKApi.CreateInstance().PicturesOfWhite(url);
        }
    }
}
