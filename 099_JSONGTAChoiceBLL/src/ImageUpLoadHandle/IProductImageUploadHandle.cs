/*
 * Contract for handlers that each upload one kind of product image through a supplied upload
 * delegate and write the results onto the product.
 */
using System;
using System.Collections.Generic;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Tasks;

namespace JSON.GTA.Choice.BLL.ImageUpLoadHandle
{
    public interface IProductImageUploadHandle
    {
        string ImageHandleType { get; }
        void UploadImage(ChoiceProductInfo product, GTATask task, Func<string, string, bool, bool, ImgUpLoadResult> upload, Func<IEnumerable<string>, IEnumerable<string>> getExistImage);
    }
}
