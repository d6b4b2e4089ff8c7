using System.Collections.Generic;
using System.Linq;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;

namespace JSON.GTA.Ali.Views
{
    /// <summary>
    /// The AliExpress plug-in's picture bank, which other plug-ins open to pick pictures of the account's
    /// 1688 shop. No part builds that plug-in, so the pictures are picked by their addresses.
    /// </summary>
    public static class ImageManage
    {
        public static bool SelectOnlineImages(OnlineShop shop, out string[] paths, bool allowsMultiple)
        {
            IEnumerable<System.Uri> images;
            var picked = SelectImageHelper.SelectOnlineImages(out images, allowsMultiple);
            paths = picked ? images.Select(i => i.AbsoluteUri).ToArray() : null;
            return picked;
        }

        /// <summary>
        /// Picks online pictures, the product's own (getImages, read when the picker asks) offered first.
        /// </summary>
        public static bool NewSelectOnlineImages(System.Func<string[]> getImages, OnlineShop shop, out string[] paths)
        {
            IEnumerable<System.Uri> images;
            var picked = SelectImageHelper.NewSelectOnlineImages(getImages, shop, out images);
            paths = picked ? images.Select(i => i.OriginalString).ToArray() : null;
            return picked;
        }
    }
}
