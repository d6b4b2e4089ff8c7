using System;
using JSON.GTA.Ali.API;
using JSON.GTA.Entity;

namespace JSON.GTA.Ali.ViewModels
{
    /// <summary>
    /// Puts a picture in the shop's temporary AliExpress image space, where the image tools read it,
    /// and gives its address there.
    /// </summary>
    public class ALiImages
    {
        private readonly OnlineShop _shop;

        public ALiImages(OnlineShop shop)
        {
            _shop = shop;
        }

        public string Aliimage(string imageUri)
        {
            return ImageQmAPI.Current(_shop).UploadTempImage(imageUri, Guid.NewGuid().ToString());
        }
    }
}
