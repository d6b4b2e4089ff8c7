/*
 * Extension method that sends each image entry's ImgUrl through the supplied upload delegate and,
 * when the upload succeeds, replaces the URL in place with the online URL; entries whose upload
 * fails keep their source URL.
 */
namespace JSON.GTA.Choice.BLL.ImageUpLoadHandle
{
    using JSON.GTA.Ali.Entity;
    using JSON.GTA.Utilities;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public static class DetailImageUploadHelper
    {
        public static void Upload(this MobileDetailForImageItem[] detailForImageItems, Func<string, string, bool, bool, ImgUpLoadResult> upload, Func<IEnumerable<string>, IEnumerable<string>> getExistImage, string type, bool isCreate, bool isTemp)
        {
            if (detailForImageItems.IsEmptyAndGreaterThanZero<MobileDetailForImageItem>())
            {
                // The returned sequence is discarded, so only the delegate's side effect matters;
                // with ImageUploadManager it records photo-bank images, and the uploads below then
                // return those URLs unchanged.
                getExistImage(from x in detailForImageItems select x.ImgUrl);
                foreach (MobileDetailForImageItem item in detailForImageItems)
                {
                    ImgUpLoadResult result = upload(item.ImgUrl, type, isCreate, isTemp);
                    if (result.IsSucccess)
                    {
                        item.ImgUrl = result.OnlineUrl;
                    }
                }
            }
        }
    }
}
