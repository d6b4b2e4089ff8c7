using System.Collections.Generic;
using JSON.GTA.BasicLibrary;

namespace JSON.GTA.ControlLibrary.MelroDex
{
    /// <summary>
    /// What an image entry of the image tools holds. The platforms' versions name the processed
    /// (translated or beautified) image differently; all those names mean the same entry.
    /// </summary>
    public enum ImagesDataType
    {
        Image = 0,
        CurrentIm = Image,
        TranslatedImages = Image,
        ShowImagesType = Image,
        Lazada = Image,
        Translate = Image,
        Images = Image,
        Normal = Image,
        EMS = Image,
        ProdVideo = Image,
        主图 = Image,
        海报图 = Image
    }

    /// <summary>
    /// One image handed to the image tools (InitialImagesUrl) and the processed copy they made
    /// (TranslatedImagesUrl, empty when none was made).
    /// </summary>
    public class ImagesData
    {
        public ImagesData()
        {
        }

        public ImagesData(string initialImagesUrl)
        {
            InitialImagesUrl = initialImagesUrl;
        }

        public string InitialImagesUrl { get; set; }

        public string TranslatedImagesUrl { get; set; }

        public ImagesDataType Type { get; set; }

        public LanguagesEnum TargetLang { get; set; }

        /// <summary>Why no copy was made, when none was.</summary>
        public string Message { get; set; }
    }

    /// <summary>The images to translate into one language, and those the user ticked.</summary>
    public class TranslateImagesGroup
    {
        public LanguagesEnum TargetLang { get; set; }

        public string[] Images { get; set; }

        public List<ImagesData> SelectChecked { get; set; } = new List<ImagesData>();
    }
}
