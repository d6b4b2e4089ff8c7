/*
 * Uploads a product's qualification images and, when an upload succeeds, replaces that
 * qualification's value with the returned online URL; qualifications of other types are left
 * alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Tasks;

namespace JSON.GTA.Choice.BLL.ImageUpLoadHandle
{
    public class QualificationStructImageHandle : IProductImageUploadHandle
    {
        public string ImageHandleType
        {
            get { return "资质"; }
        }

        public void UploadImage(ChoiceProductInfo product, GTATask task, Func<string, string, bool, bool, ImgUpLoadResult> upload, Func<IEnumerable<string>, IEnumerable<string>> getExistImage)
        {
            if (product.QualificationStruct.IsEmptyAndGreaterThanZero())
            {
                var list = product.QualificationStruct.Where(x => x.Type == CategoryQualificationsType.QualificationImg).Select(x => x.Value);
                getExistImage(list);

                // When no qualification has the image type, the loop is skipped and nothing is
                // uploaded.
                if (list.IsEmptyAndGreaterThanZero())
                {
                    foreach (var qualification in product.QualificationStruct)
                    {
                        if (qualification.Type == CategoryQualificationsType.QualificationImg)
                        {
                            // The label is ImageHandleType; the third argument is true only when
                            // the product has no ProductId yet, and the fourth is false.
                            ImgUpLoadResult result = upload(qualification.Value, ImageHandleType, !product.ProductId.HasValue, false);
                            if (result.IsSucccess)
                            {
                                // On a failed upload the value keeps its earlier URL and nothing
                                // is flagged.
                                qualification.Value = result.OnlineUrl;
                            }
                        }
                    }
                }
            }
        }
    }
}
