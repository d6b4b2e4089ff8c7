/*
 * Decides, for each image address, whether the picture can be used as it is or must go through the
 * shop's ProductImageAPI. Addresses the store already knows, addresses cached in a caller's map
 * and addresses already on the store's image host are returned unchanged; everything else is
 * uploaded. The photo-bank lookups first drop local file paths and unparsable strings, then pass
 * the rest to the API.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.Choice.API;
using JSON.GTA.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace JSON.GTA.Choice.BLL
{
    public class ChoiceImagesBLL
    {
        ProductImageAPI productImageAPI;

        public ChoiceImagesBLL(OnlineShop shop)
        {
            productImageAPI = ProductImageAPI.EnsureInstance(shop);
        }

        /// <summary>
        /// An address already in aeImageUris is reused unless IsUploading forces a new upload; a
        /// null aeImageUris always leads to an upload, with 0 as the API's second argument.
        /// </summary>
        public string ChoiceImage(string imageUri, string[] aeImageUris, bool IsUploading = false)
        {
            if (aeImageUris != null && aeImageUris.Contains(imageUri) && !IsUploading)
            {
                return imageUri;
            }
            else
            {
                return productImageAPI.UploadImageForSdk(imageUri, 0);
            }
        }


        public string UploadTempImageForSdk(string imageUri, bool IsUploading = false, Dictionary<string, string> ImageUris = null)
        {
            if (string.IsNullOrWhiteSpace(imageUri))
            {
                return imageUri;
            }
            // A hit in the caller's map of original to uploaded addresses skips the upload and
            // returns the stored address.
            if (ImageUris.IsEmptyAndGreaterThanZero() && ImageUris.ContainsKey(imageUri))
            {
                return ImageUris[imageUri];
            }
            else
            {
                if (IsUploading)
                {
                    return productImageAPI.UploadTempImageForSdk(imageUri);
                }
                else
                {

                    if (Regex.IsMatch(imageUri, @"https?://.*?alicdn.com/kf/.*?(jpg|jpeg|gif)"))
                    {
                        return imageUri;
                    }
                    else
                    {

                        return productImageAPI.UploadTempImageForSdk(imageUri);
                    }
                }
            }
        }

        public string[] QueryPhotoBankImageByPaths(params string[] aeImageUris)
        {
            List<string> li = new List<string>();
            foreach (var item in aeImageUris)
            {
                try
                {
                    // new Uri throws for relative or malformed strings such as a.jpg, and the
                    // empty catch drops them; C:\img\a.jpg parses as a file URI and is skipped as
                    // well, so only web addresses remain.
                    var s = new Uri(item);
                    if (!s.IsFile)
                    {
                        li.Add(item);
                    }
                }
                catch (Exception)
                {

                }
            }
            // When IsEmptyAndGreaterThanZero reports false for the filtered list, that list is
            // returned directly and the API is not called.
            if (!li.IsEmptyAndGreaterThanZero())
            {
                return li.ToArray();
            }
            return productImageAPI.QueryPhotoBankImageByPaths(li.ToArray());
        }

        public string[] QueryPhotoBankImageByPaths(IEnumerable<AliProductImage> ImageUris)
        {
            // Entries with a blank ImageUri are left out before the same short-circuit and API
            // call as in the params overload.
            var tempArrayImageUris = ImageUris?.Where(o => !string.IsNullOrWhiteSpace(o.ImageUri))?.Select(o => o.ImageUri)?.ToArray();
            if (!tempArrayImageUris.IsEmptyAndGreaterThanZero())
            {
                return tempArrayImageUris;
            }
            return productImageAPI.QueryPhotoBankImageByPaths(tempArrayImageUris);
        }
    }
}
