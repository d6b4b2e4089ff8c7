/*
 * Processes every locale's PC description blocks. Image and text-with-image blocks go through
 * DetailImageUploadHelper.Upload, while HTML blocks are parsed with HtmlAgilityPack and each img
 * src is uploaded and rewritten. A failed img is marked in the markup itself with a marker class
 * and an error title, and its own class and title are kept in g-class and g-title so that a later
 * successful run can restore them. The block's Contents are then replaced with the rewritten HTML.
 */
namespace JSON.GTA.Choice.BLL.ImageUpLoadHandle
{
    using HtmlAgilityPack;
    using JSON.GTA.Ali.Entity;
    using JSON.GTA.Choice.Entity;
    using JSON.GTA.Tasks;
    using JSON.GTA.Utilities;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web;

    public class WebDetailImageHandle : IProductImageUploadHandle
    {
        /// <summary>
        /// Marker class for img tags whose upload failed. It tells a first failure from a repeated
        /// one and decides when the saved attributes are restored.
        /// </summary>
        private const string DetailUploadFailClassName = "ImageUploadFail";

        public string ImageHandleType
        {
            get
            {
                return "PC描述";
            }
        }

        public void UploadImage(ChoiceProductInfo product, GTATask task, Func<string, string, bool, bool, ImgUpLoadResult> upload, Func<IEnumerable<string>, IEnumerable<string>> getExistImage)
        {
            if (product.DetailSourceList.IsEmptyAndGreaterThanZero<DeTailLocale>())
            {
                foreach (var locale in product.DetailSourceList)
                {
                    if (locale.WebDetail.IsEmptyAndGreaterThanZero<ProductDetailNew>())
                    {
                        foreach (var detail in locale.WebDetail)
                        {
                            // Block kinds are tested in the order image, text-image, HTML, and
                            // each continue keeps a handled block away from the later tests.
                            if (detail is ProductDetailNewForImge)
                            {
                                var imgDetail = detail as ProductDetailNewForImge;
                                if (!(detail is ProductDetailNewForImge))
                                {
                                    continue;
                                }
                                imgDetail.Images.Upload(upload, getExistImage, ImageHandleType, !product.ProductId.HasValue, false);
                                continue;
                            }
                            if (detail is ProductDetailNewFroTextImage)
                            {
                                var textImgDetail = detail as ProductDetailNewFroTextImage;
                                if (!(detail is ProductDetailNewFroTextImage))
                                {
                                    continue;
                                }
                                textImgDetail.Images.Upload(upload, getExistImage, ImageHandleType, !product.ProductId.HasValue, false);
                                continue;
                            }
                            var html = detail as ProductDetailNewForHtml;
                            if (html != null && !string.IsNullOrWhiteSpace(html.Contents))
                            {
                                var htmlDetail = detail as ProductDetailNewForHtml;
                                if (htmlDetail != null)
                                {
                                    var doc = new HtmlDocument();
                                    doc.LoadHtml(htmlDetail.Contents);
                                    // SelectNodes returns null rather than an empty collection
                                    // when nothing matches, so a block without img tags keeps its
                                    // Contents untouched.
                                    var imgs = doc.DocumentNode.SelectNodes("//img");
                                    if (imgs != null)
                                    {
                                        // The decoded, non-blank src values go to the lookup
                                        // first, so images already in the photo bank come back
                                        // unchanged from upload.
                                        var imageUris = (from c in imgs
                                                     select HttpUtility.HtmlDecode(c.GetAttributeValue("src", string.Empty))).ToArray<string>().Where<string>(i => !string.IsNullOrWhiteSpace(i)).ToArray<string>();
                                        getExistImage(imageUris);
                                        foreach (HtmlNode img in imgs)
                                        {
                                            // src is HTML-decoded so the upload sees the plain
                                            // URL, and the result is encoded again when written
                                            // back.
                                            string imgUri = HttpUtility.HtmlDecode(img.GetAttributeValue("src", string.Empty));
                                            if (!string.IsNullOrWhiteSpace(imgUri))
                                            {
                                                var upResult = upload(imgUri, ImageHandleType, !product.ProductId.HasValue, false);
                                                if (upResult.IsSucccess)
                                                {
                                                    img.SetAttributeValue("src", HttpUtility.HtmlEncode(upResult.OnlineUrl));
                                                    // Restores a tag marked on an earlier run. A missing
                                                    // g-class or g-title restores as an empty attribute,
                                                    // and both saved attributes stay on the tag.
                                                    if (img.GetAttributeValue("class", string.Empty) == DetailUploadFailClassName)
                                                    {
                                                        img.SetAttributeValue("class", img.GetAttributeValue("g-class", string.Empty));
                                                        img.SetAttributeValue("title", img.GetAttributeValue("g-title", string.Empty));
                                                    }
                                                    continue;
                                                }
                                                // On failure, class="pic" title="a" becomes
                                                // g-class="pic", g-title="a", class=ImageUploadFail,
                                                // title=error text. On a second failure the class is
                                                // already the marker, so the title is cleared first.
                                                // That leaves g-class and g-title holding pic and a,
                                                // and a later success restores them.
                                                var originalClass = img.GetAttributeValue("class", string.Empty);
                                                if (!string.IsNullOrWhiteSpace(originalClass))
                                                {
                                                    if (originalClass == DetailUploadFailClassName)
                                                    {
                                                        // The current title is the previous error text, and
                                                        // clearing it keeps it out of g-title below.
                                                        img.SetAttributeValue("title", string.Empty);
                                                    }
                                                    else
                                                    {
                                                        img.SetAttributeValue("g-class", originalClass);
                                                    }
                                                }
                                                img.SetAttributeValue("class", DetailUploadFailClassName);
                                                string originalTitle = img.GetAttributeValue("title", string.Empty);
                                                if (!string.IsNullOrWhiteSpace(originalTitle))
                                                {
                                                    img.SetAttributeValue("g-title", originalTitle);
                                                }
                                                img.SetAttributeValue("title", HttpUtility.HtmlEncode(upResult.ErrorMessage));
                                            }
                                        }
                                        // Written once all img tags are handled, even when none of
                                        // them changed.
                                        htmlDetail.Contents = doc.DocumentNode.InnerHtml;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
