using System;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.BasicLibrary;

namespace JSON.GTA.ControlLibrary.MelroDex
{
    /// <summary>
    /// Image translation: the images to translate into each language, each with a tick; the ticked
    /// ones go through the vendor's image service (MelroDexSDKApi.Imagetranslate, source language
    /// detected). datas holds each language's translated images, and the callback gets them all.
    /// </summary>
    public class SelectTranslateImages : ImageToolWindow
    {
        private readonly Action<List<ImagesData>> _callback;

        public SelectTranslateImages(Dictionary<LanguagesEnum, string[]> images, ShopType shopType, Action<List<ImagesData>> callback = null) : base("图片翻译")
        {
            ShopType = shopType;
            _callback = callback;
            foreach (var pair in images ?? new Dictionary<LanguagesEnum, string[]>())
            {
                var group = new TranslateImagesGroup { TargetLang = pair.Key, Images = pair.Value };
                datas.Add(group);
                foreach (var url in (pair.Value ?? new string[0]).Distinct())
                    AddImage(url, group, pair.Key.GetDisplayName());
            }
        }

        /// <summary>The platform the translation is done for.</summary>
        public ShopType ShopType { get; private set; }

        public List<TranslateImagesGroup> datas = new List<TranslateImagesGroup>();

        protected override void Process(string url, object tag)
        {
            var group = (TranslateImagesGroup)tag;
            var data = new ImagesData(url) { Type = ImagesDataType.Image, TargetLang = group.TargetLang };
            lock (datas)
                group.SelectChecked.Add(data);
            data.TranslatedImagesUrl = MelroDexSDKApi.CreateInstance().Imagetranslate(url, 0, LanguagesEnum.auto, group.TargetLang);
        }

        protected override void Done()
        {
            _callback?.Invoke(datas.SelectMany(g => g.SelectChecked).ToList());
        }
    }
}
