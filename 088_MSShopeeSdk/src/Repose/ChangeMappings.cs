/*
 * Extension methods that turn the raw JSON text of product-changing replies into typed responses.
 * Each method creates its response and passes it, together with the text, to ReplyMapping.Read. It
 * maps further only when Read returns a non-null value; otherwise the response goes back with only
 * what Read set on it. ReplyMapping.Fill copies reply keys to properties according to a
 * comma-separated list of key:Property pairs. ToProduct and ToList build nested products and
 * variation lists.
 */
using Newtonsoft.Json.Linq;

namespace MS.Shopee.Sdk.Repose.Release
{
    public static class ReleaseProdocutMapping
    {
        /// <summary>
        /// Maps the /item/add reply: the new product id, the product as stored and the images the
        /// platform could not fetch.
        /// </summary>
        public static ReleaseProdocutResponse ReleaseMapping(this string data)
        {
            var response = new ReleaseProdocutResponse();
            // A null result ends the mapping here, and the response keeps only what Read recorded
            // in it.
            var json = ReplyMapping.Read(data, response);
            if (json != null)
            {
                // Each pair reads as reply key:property. For example, item_id fills ProductId and
                // fail_image fills FailImage.
                ReplyMapping.Fill(response, json, "item_id:ProductId,warning:Warning,fail_image:FailImage");
                // Runs after Fill and reads from the nested item object instead of the top level.
                response.ProductInfo = ReplyMapping.ToProduct<ReleaseProductInfo>(json["item"], "");
            }
            return response;
        }
    }
}

namespace MS.Shopee.Sdk.Repose.Edit
{
    public static class EditProdocutMapping
    {
        /// <summary>
        /// Maps the /item/update reply.
        /// </summary>
        public static EditProdocutResponse EditMapping(this string data)
        {
            var response = new EditProdocutResponse();
            var json = ReplyMapping.Read(data, response);
            if (json != null)
            {
                // Same as the release mapping minus fail_image, so no failed-image list is filled.
                ReplyMapping.Fill(response, json, "item_id:ProductId,warning:Warning");
                // Uses EditProductInfo where the release mapping uses ReleaseProductInfo; the
                // nested item is read the same way.
                response.ProductInfo = ReplyMapping.ToProduct<EditProductInfo>(json["item"], "");
            }
            return response;
        }
    }
}

namespace MS.Shopee.Sdk.Repose.Add
{
    public static class AddVariationsMapping
    {
        /// <summary>
        /// Maps the /item/add_variations reply: the product's variations after the addition.
        /// </summary>
        public static AddVariationsResponse VariationsMapping(this string data)
        {
            var response = new AddVariationsResponse();
            var json = ReplyMapping.Read(data, response);
            if (json != null)
            {
                ReplyMapping.Fill(response, json, "item_id:ProductId,modified_time:ModifiedTime");
                // Reads the variations array and shapes each element with ReplyMapping.Variation.
                response.Variations = ReplyMapping.ToList<VariationResponse>(json, "variations", ReplyMapping.Variation);
            }
            return response;
        }
    }

    public static class AddProductImageMapping
    {
        /// <summary>
        /// Maps the /item/img/add reply: the product's images and those that failed.
        /// </summary>
        public static AddProductImageResponse AddImageMapping(this string data)
        {
            var response = new AddProductImageResponse();
            var json = ReplyMapping.Read(data, response);
            // fail_image and images go to FailImageUrl and ImagesUrl, which differ from the
            // FailImage name used by the release mapping.
            return json == null ? response : ReplyMapping.Fill(response, json, "item_id:ProductId,fail_image:FailImageUrl,images:ImagesUrl");
        }
    }
}

namespace MS.Shopee.Sdk.Repose.Delete
{
    public static class DeleteProductMapping
    {
        /// <summary>
        /// Maps the /item/delete reply.
        /// </summary>
        public static DeleteProductResponse DeleteMapping(this string data)
        {
            var response = new DeleteProductResponse();
            var json = ReplyMapping.Read(data, response);
            // Only the product id is mapped.
            return json == null ? response : ReplyMapping.Fill(response, json, "item_id:ProductId");
        }
    }

    public static class DeleteVariationsMapping
    {
        /// <summary>
        /// Maps the /item/delete_variation reply.
        /// </summary>
        public static DeleteVariationsResponse DeleteVariationMapping(this string data)
        {
            var response = new DeleteVariationsResponse();
            var json = ReplyMapping.Read(data, response);
            // modified_time fills ModifiedTime, as in the add-variations mapping.
            return json == null ? response : ReplyMapping.Fill(response, json, "item_id:ProductId,variation_id:VariationId,modified_time:ModifiedTime");
        }
    }

    public static class DeleteProductImageItemMapping
    {
        /// <summary>
        /// Maps the /item/img/delete reply.
        /// </summary>
        public static DeleteProductImageResponse ImageItemMapping(this string data)
        {
            var response = new DeleteProductImageResponse();
            var json = ReplyMapping.Read(data, response);
            return json == null ? response : ReplyMapping.Fill(response, json, "item_id:ProductId");
        }
    }
}

namespace MS.Shopee.Sdk.Repose.Update
{
    public static class UpdateProductImageItemMapping
    {
        /// <summary>
        /// Maps the /item/img/update reply.
        /// </summary>
        public static UpdateProductImageResponse UpdateImageItemMapping(this string data)
        {
            var response = new UpdateProductImageResponse();
            var json = ReplyMapping.Read(data, response);
            // Here images goes to Images, not to ImagesUrl as in the add-image mapping.
            return json == null ? response : ReplyMapping.Fill(response, json, "item_id:ProductId,images:Images");
        }
    }

    public static class TierVariationMapping
    {
        /// <summary>
        /// Maps the replies of the tier-variation calls, which name the product changed.
        /// </summary>
        public static TierVariationResponse TierVariation(this string data)
        {
            var response = new TierVariationResponse();
            var json = ReplyMapping.Read(data, response);
            // Only item_id is mapped, into ProductId.
            return json == null ? response : ReplyMapping.Fill(response, json, "item_id:ProductId");
        }
    }

    public static class UnlistItemMapping
    {
        /// <summary>
        /// Maps the /items/unlist reply: the items listed or unlisted and those that failed.
        /// </summary>
        public static UnlistItemResponse UnlistMapping(this string data)
        {
            var response = new UnlistItemResponse();
            var json = ReplyMapping.Read(data, response);
            // Here each key maps to the property of the same name, so failed fills failed and
            // success fills success.
            return json == null ? response : ReplyMapping.Fill(response, json, "failed:failed,success:success");
        }
    }
}

namespace MS.Shopee.Sdk.Repose.UploadImgs
{
    public static class InsertItemImgMapping
    {
        /// <summary>
        /// Maps the /item/img/insert reply.
        /// </summary>
        public static InsertItemImgResponse InsertImg(this string data)
        {
            var response = new InsertItemImgResponse();
            var json = ReplyMapping.Read(data, response);
            // Maps three keys; no other key of the reply is read by this call.
            return json == null ? response : ReplyMapping.Fill(response, json, "item_id:ProductId,modified_time:ModifiedTime,images:Images");
        }
    }
}
