/*
 * Reads, writes and maps shop products through a SOAP catalog client from
 * MgtServerHelper.GetClient(CurrentShop.ShopIdentity), and every call passes
 * CurrentShop.AccessToken. The read methods turn the service's string-typed entities into
 * MgtProduct and related objects. GetFullInfo builds one product from many calls: details, tier
 * prices, images, stock, three link lists and options. Publish goes the other way: it creates or
 * updates the base product, then syncs images, custom options, stock, tier prices and links,
 * mostly by comparing what is given with what the server holds. CurrentShop must be set before any
 * call. Most methods turn a missing entry point into RequestWebException, a fault whose message
 * begins with "Session expired" into UnauthorizedException, and any other fault into ApiException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Globalization;
using System.ServiceModel;
using JSON.GTA.Exceptions;
using JSON.GTA.Magento.API.MagentoService;
using JSON.GTA.Magento.Exceptions;
using JSON.GTA.Magento.Entity;
using JSON.GTA.Utilities;
using JSON.GTA.Entity;
using JSON.GTA.Security;
using JSON.GTA.Security.AutoLogin;
using JSON.GTA.Magento.API.Validation;

namespace JSON.GTA.Magento.API
{
    [Authorize]
    public class MgtProductApi : ContextBoundObject
    {
        /// <summary>
        /// The parameterless constructor leaves CurrentShop null, so it must be assigned through
        /// the property before any API method runs, since every call dereferences it.
        /// </summary>
        public MgtProductApi()
        {
        }

        public MgtProductApi(OnlineShop currentShop)
        {
            this.CurrentShop = currentShop;
        }

        /// <summary>
        /// Lists every product, with both filter arguments null, and parses each product_id string,
        /// so ids "5" and "9" give [5, 9]. A null list gives an empty array. A non-numeric id makes
        /// int.Parse throw FormatException, which neither catch block handles.
        /// </summary>
        [AutoLogin("CurrentShop")]
        public int[] GetProductIds()
        {
            try
            {
                catalogProductEntity[] products;
                MgtServerHelper.GetClient(this.CurrentShop.ShopIdentity).catalogProductList(out products, this.CurrentShop.AccessToken, null, null);
                if (products != null)
                {
                    int[] productIds = new int[products.Length];
                    for (int i = 0; i < products.Length; i++)
                    {
                        productIds[i] = int.Parse(products[i].product_id);
                    }
                    return productIds;
                }
                return new int[0];
            }
            catch (EntryPointNotFoundException entryException)
            {
                // The caught exception is not passed on; callers only get a RequestWebException
                // built with null.
                throw new RequestWebException(null);
            }
            catch (FaultException exception)
            {
                // Session expiry is recognised only by this message prefix; a fault worded any
                // other way falls through to ApiException.
                if (exception.Message.StartsWith("Session expired"))
                {
                    throw new UnauthorizedException();
                }
                throw new ApiException(exception.Message, exception);
            }
        }

        /// <summary>
        /// Looks the product up by id, then makes follow-up calls for tier prices, images, stock,
        /// the three link types and, when has_options is "1", the custom options. Each is a
        /// separate round trip. If the returned product_id does not equal the requested id as text,
        /// ApiException with lang.DownloadProductErrorMessage is thrown instead of returning a
        /// partial product.
        /// </summary>
        [AutoLogin("CurrentShop")]
        public MgtProduct GetFullInfo(int productId)
        {
            try
            {
                catalogProductReturnEntity detail = MgtServerHelper.GetClient(this.CurrentShop.ShopIdentity).catalogProductInfo(this.CurrentShop.AccessToken, productId.ToString(), null, null, ProductIDIdentifierType);
                if (detail.product_id == productId.ToString())
                {
                    MgtProduct result = new MgtProduct();
                    // Every product built here is marked Published, since it was just read from
                    // the server.
                    result.LocalStatus = MgtProductLocalStatus.Published;
                    result.ProductId = productId;
                    result.Subject = detail.name;
                    // The type text is matched to an MgtProductType member name regardless of
                    // case; text that matches no member makes Enum.Parse throw ArgumentException.
                    result.ProductType = (MgtProductType)Enum.Parse(typeof(MgtProductType), detail.type, true);
                    result.Description = detail.description;
                    result.ShortDescription = detail.short_description;
                    result.Sku = detail.sku;
                    result.Weight = detail.weight.ToDouble();
                    // status and visibility are numeric strings cast directly to their enums.
                    // byte.Parse throws on null or non-numeric text, while a number with no
                    // matching member still casts without error.
                    result.Status = (MgtProductStatus)byte.Parse(detail.status);
                    result.UriKey = detail.url_key;
                    result.Visibility = (MgtProductVisibility)byte.Parse(detail.visibility);
                    result.Price = detail.price.ToDouble();
                    result.SpecialPrice = detail.special_price.ToDouble();
                    result.SpecialFromDate = detail.special_from_date.ToDateTime();
                    result.SpecialToDate = detail.special_to_date.ToDateTime();
                    result.TierPrice = GetTierPrices(productId);
                    // TaxClassId is assigned only when ToByte yields a value; otherwise it keeps
                    // its default.
                    byte? taxCategory = detail.tax_class_id.ToByte();
                    if (taxCategory.HasValue)
                    {
                        result.TaxClassId = (MgtProductTaxClass)taxCategory.Value;
                    }
                    result.MetaTitle = detail.meta_title;
                    result.MetaKeyword = detail.meta_keyword;
                    result.MetaDescription = detail.meta_description;
                    result.Images = GetProductImages(productId);
                    // Stock is requested for a one-element id array, so only the first returned
                    // item is used.
                    catalogInventoryStockItemEntity[] stocks = MgtServerHelper.GetClient(this.CurrentShop.ShopIdentity).catalogInventoryStockItemList(
                        this.CurrentShop.AccessToken,
                        new string[] { productId.ToString() });
                    if (detail != null && stocks.Length != 0)
                    {
                        // is_in_stock is parsed as a byte and cast to MgtProductStock. qty is
                        // parsed with the invariant culture and truncated toward zero, so
                        // "12.0000" gives 12 and "3.9" gives 3.
                        result.Stock = (MgtProductStock)byte.Parse(stocks[0].is_in_stock);
                        result.Quantity = (int)double.Parse(stocks[0].qty, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // With no stock entry, the product is reported out of stock with quantity
                        // 0.
                        result.Stock = MgtProductStock.OutOfStock;
                        result.Quantity = 0;
                    }
                    // These link type strings are the same ones Publish passes to PublishLinks
                    // when writing links back.
                    result.Relateds = GetProductLink(productId, "related");
                    result.UpSells = GetProductLink(productId, "up_sell");
                    result.CrossSells = GetProductLink(productId, "cross_sell");
                    // Options are fetched only when has_options is exactly "1"; otherwise Options
                    // keeps its default.
                    if (detail.has_options == "1")
                    {
                        result.Options = GetProductOptions(productId);
                    }
                    result.WebsiteIds = detail.websites.ToInt32();
                    result.CategoryIds = detail.categories.ToInt32();
                    return result;
                }

                throw new ApiException(lang.DownloadProductErrorMessage);
            }
            catch (EntryPointNotFoundException entryException)
            {
                throw new RequestWebException(null);
            }
            catch (FaultException exception)
            {
                if (exception.Message.StartsWith("Session expired"))
                {
                    throw new UnauthorizedException();
                }
                throw new ApiException(exception.Message, exception);
            }
        }

        /// <summary>
        /// Resolves a SKU by calling catalogProductInfo with the sku identifier type. It returns
        /// null only when the service returns no entity; otherwise it returns whatever
        /// ApiConverter.ToInt32 makes of product_id.
        /// </summary>
        [AutoLogin("CurrentShop")]
        public int? GetProductId(string sku)
        {
            try
            {
                catalogProductReturnEntity detail = null;
                detail = MgtServerHelper.GetClient(this.CurrentShop.ShopIdentity).catalogProductInfo(this.CurrentShop.AccessToken, sku, null, null, SkuIdentifierType);
                if (detail != null)
                {
                    return ApiConverter.ToInt32(detail.product_id);
                }
                else
                {
                    return null;
                }
            }
            catch (EntryPointNotFoundException entryException)
            {
                throw new RequestWebException(null);
            }
            catch (FaultException exception)
            {
                if (exception.Message.StartsWith("Session expired"))
                {
                    throw new UnauthorizedException();
                }
                throw new ApiException(exception.Message, exception);
            }
        }

        /// <summary>
        /// Lists a product's custom options and calls GetProductOptionFields once for each, so n
        /// options cost n + 1 service calls. A null list returns null, not an empty array.
        /// PublishOptions calls this after writing, so that created options carry their server ids.
        /// </summary>
        [AutoLogin("CurrentShop")]
        private MgtProductOption[] GetProductOptions(int productId)
        {
            try
            {
                catalogProductCustomOptionListEntity[] options = MgtServerHelper.GetClient(this.CurrentShop.ShopIdentity).catalogProductCustomOptionList(
                    this.CurrentShop.AccessToken,
                    productId.ToString(),
                    null);
                if (options != null)
                {
                    MgtProductOption[] result = new MgtProductOption[options.Length];
                    for (int i = 0; i < result.Length; i++)
                    {
                        result[i] = new MgtProductOption();
                        // is_require is compared with the integer 1 here, while most other flags
                        // in this class are compared as strings.
                        result[i].IsRequire = options[i].is_require == 1;
                        result[i].OptionId = int.Parse(options[i].option_id);
                        result[i].Title = options[i].title;
                        result[i].Type = ApiConverter.ToOptionType(options[i].type);
                        // GetProductOptionFields reads OptionId and IsSelect from this partly
                        // filled object, so OptionId has to be set before this line.
                        result[i].Fields = GetProductOptionFields(result[i]);
                    }
                    return result;
                }
                return null;
            }
            catch (EntryPointNotFoundException entryException)
            {
                throw new RequestWebException(null);
            }
            catch (FaultException exception)
            {
                if (exception.Message.StartsWith("Session expired"))
                {
                    throw new UnauthorizedException();
                }
                throw new ApiException(exception.Message, exception);
            }
        }

        /// <summary>
        /// Fetches one option's detail and maps each additional field. Every field is constructed
        /// with the owning option's IsSelect flag. Returns null when either the detail or its
        /// additional_fields array is null.
        /// </summary>
        [AutoLogin("CurrentShop")]
        private MgtProductOptionField[] GetProductOptionFields(MgtProductOption option)
        {
            try
            {
                catalogProductCustomOptionInfoEntity info = MgtServerHelper.GetClient(this.CurrentShop.ShopIdentity).catalogProductCustomOptionInfo(
                    this.CurrentShop.AccessToken,
                    option.OptionId.ToString(),
                    null);
                if (info != null && info.additional_fields != null)
                {
                    MgtProductOptionField[] result = new MgtProductOptionField[info.additional_fields.Length];
                    for (int i = 0; i < result.Length; i++)
                    {
                        result[i] = new MgtProductOptionField(option.IsSelect);
                        result[i].ValueId = ApiConverter.ToInt32(info.additional_fields[i].value_id);
                        result[i].FileExtension = info.additional_fields[i].file_extension;
                        result[i].ImageSizeX = ApiConverter.ToInt32(info.additional_fields[i].image_size_x);
                        result[i].ImageSizeY = ApiConverter.ToInt32(info.additional_fields[i].image_size_y);
                        result[i].MaxCharacters = ApiConverter.ToInt32(info.additional_fields[i].max_characters);
                        // Price is parsed with the invariant culture and throws when the text is
                        // missing or not a number.
                        result[i].Price = double.Parse(info.additional_fields[i].price, CultureInfo.InvariantCulture);
                        result[i].PriceType = ApiConverter.ToPriceType(info.additional_fields[i].price_type);
                        result[i].Sku = info.additional_fields[i].sku;
                        result[i].SortOrder = ApiConverter.ToInt32(info.additional_fields[i].sort_order);
                        result[i].Title = info.additional_fields[i].title;
                    }
                    return result;
                }
                return null;
            }
            catch (EntryPointNotFoundException entryException)
            {
                throw new RequestWebException(null);
            }
            catch (FaultException exception)
            {
                if (exception.Message.StartsWith("Session expired"))
                {
                    throw new UnauthorizedException();
                }
                throw new ApiException(exception.Message, exception);
            }
        }

        /// <summary>
        /// Syncs the product's custom options in two passes. First, every server option whose id is
        /// missing from options is removed, or all of them when options is null. Then each given
        /// option is created when isNew is set or its OptionId is absent or unknown to the server;
        /// otherwise it is updated. Sort positions are 1, 2, 3 in array order. Example: server ids
        /// {3, 7} and input [OptionId 7, OptionId null] remove 3, update 7 at position 1 and create
        /// the second option at position 2.
        /// </summary>
        private MgtProductOption[] PublishOptions(int productId, MgtProductOption[] options, bool isNew)
        {
            try
            {
                int[] sourceIds;
                catalogProductCustomOptionListEntity[] detailOptions = MgtServerHelper.GetClient(this.CurrentShop.ShopIdentity).catalogProductCustomOptionList(
                    this.CurrentShop.AccessToken,
                    productId.ToString(),
                    null);
                // A null server list means there are no existing ids, so every given option takes
                // the create branch.
                if (detailOptions != null)
                {
                    sourceIds = new int[detailOptions.Length];
                    for (int i = 0; i < detailOptions.Length; i++)
                    {
                        sourceIds[i] = int.Parse(detailOptions[i].option_id);
                        if (options == null || !options.Contains(tmp => tmp.OptionId == sourceIds[i]))
                        {
                            RemoveOption(sourceIds[i]);
                        }
                    }
                }
                else
                {
                    sourceIds = new int[0];
                }
                if (options != null)
                {
                    int index = 1;
                    foreach (MgtProductOption option in options)
                    {
                        // isNew forces creation even for options that carry an OptionId, as
                        // happens right after Publish creates a product.
                        if (isNew || !(option.OptionId.HasValue && sourceIds.Contains(option.OptionId.Value)))
                        {
                            CreateOption(productId, option, index);
                        }
                        else
                        {
                            UpdateOption(productId, option, index);
                        }
                        index++;
                    }
                    // The options are read back from the server and returned, so the caller gets
                    // ids for newly created options. A null input returns null and leaves the
                    // product with no options.
                    return GetProductOptions(productId);
                }
                else
                {
                    return null;
                }
                    
            }
            catch (EntryPointNotFoundException entryException)
            {
                throw new RequestWebException(null);
            }
            catch (FaultException exception)
            {
                if (exception.Message.StartsWith("Session expired"))
                {
                    throw new UnauthorizedException();
                }
                throw new ApiException(exception.Message, exception);
            }
        }

        /// <summary>
        /// Rewrites an existing option, so option.OptionId must have a value or .Value throws. For
        /// select options it first collects the value ids the server holds. A field's ValueId is
        /// sent only when it is among them, so other fields go without value_id. After the update,
        /// each collected id with no matching field is removed. Example: server values {11, 12} and
        /// fields with ValueId 12 and 99 update 12, send 99 without an id, then remove 11.
        /// </summary>
        [AutoLogin("CurrentShop")]
        private void UpdateOption(int productId, MgtProductOption option, int index)
        {
            try
            {
                catalogProductCustomOptionToUpdate update = new catalogProductCustomOptionToUpdate();
                update.is_require = option.IsRequire ? 1 : 0;
                update.sort_order = index.ToString();
                update.title = option.Title;
                update.type = ApiConverter.ToApiValue(option.Type);
                List<int> additionalIds = new List<int>();
                // Value ids are gathered only for select options; for other types additionalIds
                // stays empty, so nothing is removed after the update.
                if (option.IsSelect)
                {
                    catalogProductCustomOptionInfoEntity info = MgtServerHelper.GetClient(this.CurrentShop.ShopIdentity).catalogProductCustomOptionInfo(
                        this.CurrentShop.AccessToken,
                        option.OptionId.Value.ToString(),
                        null);
                    if (info != null && info.additional_fields != null)
                    {
                        for (int i = 0; i < info.additional_fields.Length; i++)
                        {
                            int id;
                            // A value_id that does not parse as an int is skipped instead of
                            // failing the update.
                            if (int.TryParse(info.additional_fields[i].value_id, out id))
                            {
                                additionalIds.Add(id);
                            }
                        }
                    }
                }
                if (option.Fields != null)
                {
                    // Each field's sort_order is its 1-based array position, so the order of
                    // Fields sets the order on the server. Numbers are turned into text with
                    // ToString in the current culture.
                    update.additional_fields = new catalogProductCustomOptionAdditionalFieldsEntity[option.Fields.Length];
                    for (int i = 0; i < option.Fields.Length; i++)
                    {
                        update.additional_fields[i] = new catalogProductCustomOptionAdditionalFieldsEntity()
                            {
                                file_extension = option.Fields[i].FileExtension,
                                image_size_x = option.Fields[i].ImageSizeX.ToString(),
                                image_size_y = option.Fields[i].ImageSizeY.ToString(),
                                max_characters = option.Fields[i].MaxCharacters.ToString(),
                                price = option.Fields[i].Price.ToString(),
                                price_type = ApiConverter.ToApiValue(option.Fields[i].PriceType),
                                sku = option.Fields[i].Sku,
                                sort_order = (i + 1).ToString(),
                                title = option.Fields[i].Title,
                            };
                        // A ValueId the server did not return is not sent. That field goes without
                        // value_id.
                        if (option.Fields[i].ValueId.HasValue)
                        {
                            if (additionalIds.Contains(option.Fields[i].ValueId.Value))
                            {
                                update.additional_fields[i].value_id = option.Fields[i].ValueId.ToString();
                            }
                        }
                    }
                }
                MgtServerHelper.GetClient(this.CurrentShop.ShopIdentity).catalogProductCustomOptionUpdate(
                    this.CurrentShop.AccessToken,
                    option.OptionId.Value.ToString(),
                    update,
                    null);
                // Values are removed only after the update call succeeds; if the update throws,
                // the old values stay in place.
                foreach (int id in additionalIds)
                {
                    if (option.Fields == null || !option.Fields.Contains(tmp => tmp.ValueId == id))
                    {
                        MgtServerHelper.GetClient(this.CurrentShop.ShopIdentity).catalogProductCustomOptionValueRemove(
                            this.CurrentShop.AccessToken,
                            id.ToString());
                    }
                }
            }
            catch (EntryPointNotFoundException entryException)
            {
                throw new RequestWebException(null);
            }
            catch (FaultException exception)
            {
                if (exception.Message.StartsWith("Session expired"))
                {
                    throw new UnauthorizedException();
                }
                throw new ApiException(exception.Message, exception);
            }
        }

        /// <summary>
        /// Adds a new option at the given sort position, using the same field mapping as
        /// UpdateOption but never sending value_id. It returns the service's boolean result, which
        /// PublishOptions ignores.
        /// </summary>
        [AutoLogin("CurrentShop")]
        private bool CreateOption(int productId, MgtProductOption option, int index)
        {
            try
            {
                catalogProductCustomOptionToAdd create = new catalogProductCustomOptionToAdd();
                create.is_require = option.IsRequire ? 1 : 0;
                create.sort_order = index.ToString();
                create.title = option.Title;
                create.type = ApiConverter.ToApiValue(option.Type);
                if (option.Fields != null)
                {
                    create.additional_fields = new catalogProductCustomOptionAdditionalFieldsEntity[option.Fields.Length];
                    for (int i = 0; i < option.Fields.Length; i++)
                    {
                        create.additional_fields[i] = new catalogProductCustomOptionAdditionalFieldsEntity()
                        {
                            file_extension = option.Fields[i].FileExtension,
                            image_size_x = option.Fields[i].ImageSizeX.ToString(),
                            image_size_y = option.Fields[i].ImageSizeY.ToString(),
                            max_characters = option.Fields[i].MaxCharacters.ToString(),
                            price = option.Fields[i].Price.ToString(),
                            price_type = ApiConverter.ToApiValue(option.Fields[i].PriceType),
                            sku = option.Fields[i].Sku,
                            sort_order = (i + 1).ToString(),
                            title = option.Fields[i].Title,
                        };
                    }
                }
                return MgtServerHelper.GetClient(this.CurrentShop.ShopIdentity).catalogProductCustomOptionAdd(
                    this.CurrentShop.AccessToken,
                    productId.ToString(),
                    create,null);
            }
            catch (EntryPointNotFoundException entryException)
            {
                throw new RequestWebException(null);
            }
            catch(FaultException exception)
             {
                if (exception.Message.StartsWith("Session expired"))
                {
                    throw new UnauthorizedException();
                }
                throw new ApiException(exception.Message, exception);
            }
        }

        /// <summary>
        /// Deletes one option by id and returns the service's boolean, which PublishOptions
        /// ignores.
        /// </summary>
        [AutoLogin("CurrentShop")]
        private bool RemoveOption(int optionId)
        {
            try
            {
                return MgtServerHelper.GetClient(this.CurrentShop.ShopIdentity).catalogProductCustomOptionRemove(
                    this.CurrentShop.AccessToken,
                    optionId.ToString()
                    );
            }
            catch (EntryPointNotFoundException entryException)
            {
                throw new RequestWebException(null);
            }
            catch (FaultException exception)
            {
                if (exception.Message.StartsWith("Session expired"))
                {
                    throw new UnauthorizedException();
                }
                throw new ApiException(exception.Message, exception);
            }
        }

        /// <summary>
        /// Syncs images by file name. First, each server image whose File is not in value.Images is
        /// removed, or every server image when Images is null. Then each given image is published
        /// at positions 1, 2, 3 in array order. value.ProductId must have a value. This method has
        /// no catch blocks; exceptions arrive already translated by the helpers.
        /// </summary>
        private void PublishImages(MgtProduct value, bool isNew)
        {
            MgtProductAttributeMedia[] medias =GetProductImages(value.ProductId.Value);
            if (medias != null)
            {
                foreach (MgtProductAttributeMedia item in medias)
                {
                    if (value.Images == null || !value.Images.Contains(tmp => tmp.File == item.File))
                    {
                        RemoveImage(value.ProductId.Value, item.File);
                    }
                }
            }
            if (value.Images != null && value.Images.Length > 0)
            {
                int index = 1;
                foreach (MgtProductAttributeMedia item in value.Images)
                {
                    PublishImage(value.ProductId.Value, index, item, isNew);
                    index++;
                }
            }
        }

        [AutoLogin("CurrentShop")]
        private void RemoveImage(int productId, string file)
        {
            try
            {
                MgtServerHelper.GetClient(this.CurrentShop.ShopIdentity).catalogProductAttributeMediaRemove(
                    this.CurrentShop.AccessToken,
                    productId.ToString(),
                    file,
                    ProductIDIdentifierType);
            }
            catch (EntryPointNotFoundException entryException)
            {
                throw new RequestWebException(null);
            }
            catch (FaultException exception)
            {
                if (exception.Message.StartsWith("Session expired"))
                {
                    throw new UnauthorizedException();
                }
                throw new ApiException(exception.Message, exception);
            }
        }

        /// <summary>
        /// Creates or updates one image. When isNew or img.IsNew is set, the bytes are downloaded
        /// from img.Uri, Base64-encoded and sent with mime "image/jpeg", and the file name the
        /// service returns is stored in img.File. Otherwise only the metadata of the existing
        /// img.File is updated, and no download happens.
        /// </summary>
        [AutoLogin("CurrentShop")]
        private void PublishImage(int productId, int index, MgtProductAttributeMedia img, bool isNew)
        {
            try
            {
                catalogProductAttributeMediaCreateEntity imageData = new catalogProductAttributeMediaCreateEntity();
                if (isNew || img.IsNew)
                {
                    imageData.@file = new catalogProductImageFileEntity();
                    imageData.@file.mime = "image/jpeg";
                    try
                    {
                        using (WebClient ws = new WebClient())
                        {
                            byte[] contentByteArray = ws.DownloadData(img.Uri);
                            // Downloads over 102400 bytes go through ImageUtility.AutoResize with
                            // 600 before encoding; smaller ones are sent as downloaded.
                            if (contentByteArray.Length > 102400)
                            {
                                contentByteArray = ImageUtility.AutoResize(contentByteArray, 600);
                            }
                            imageData.@file.content = Convert.ToBase64String(contentByteArray);
                        }
                    }
                    catch (Exception exception)
                    {
                        // Any failure while downloading or resizing is wrapped in
                        // InvalidProductImageException with the image's position, so the caller
                        // can tell which image failed.
                        throw new InvalidProductImageException(index, exception);
                    }
                }
                // Flags are sent as "1" or "0" strings, and position is the 1-based index
                // PublishImages passes in.
                imageData.exclude = img.IsExclude ? "1" : "0";
                imageData.label = img.Title;
                imageData.position = index.ToString();
                imageData.remove = img.IsRemove ? "1" : "0";
                imageData.types = img.Types;
                if (isNew || img.IsNew)
                {
                    img.File = MgtServerHelper.GetClient(this.CurrentShop.ShopIdentity).catalogProductAttributeMediaCreate(
                        this.CurrentShop.AccessToken,
                        productId.ToString(),
                        imageData,
                        null,
                        ProductIDIdentifierType);
                }
                else
                {
                    MgtServerHelper.GetClient(this.CurrentShop.ShopIdentity).catalogProductAttributeMediaUpdate(
                        this.CurrentShop.AccessToken,
                        productId.ToString(),
                        img.File,
                        imageData,
                        null,
                    ProductIDIdentifierType);
                }
            }
            catch (EntryPointNotFoundException entryException)
            {
                throw new RequestWebException(null);
            }
            catch (FaultException exception)
            {
                if (exception.Message.StartsWith("Session expired"))
                {
                    throw new UnauthorizedException();
                }
                // A fault whose code name is "104" is reported as InvalidProductImageException
                // with the image position instead of a generic ApiException.
                if (exception.Code.Name == "104")
                {
                    throw new InvalidProductImageException(index, exception);
                }
                throw new ApiException(exception.Message, exception);
            }
        }

        /// <summary>
        /// Sends tier prices only when at least one is given; a null or empty array leaves the
        /// server's tiers as they are. Every tier is sent for website "all". Price and Quantity
        /// must have values, because .Value throws InvalidOperationException on a null.
        /// </summary>
        [AutoLogin("CurrentShop")]
        private void PublishTierPrice(MgtProduct value)
        {
            try
            {
                if (value.TierPrice != null && value.TierPrice.Length > 0)
                {
                    catalogProductTierPriceEntity[] tierPrices = new catalogProductTierPriceEntity[value.TierPrice.Length];
                    for (int i = 0; i < value.TierPrice.Length; i++)
                    {
                        tierPrices[i] = new catalogProductTierPriceEntity()
                        {
                            customer_group_id = ApiConverter.ToApiValue(value.TierPrice[i].CustomerGroup),
                            price = value.TierPrice[i].Price.Value,
                            qty = value.TierPrice[i].Quantity.Value,
                            website = "all",
                            priceSpecified = true,
                            qtySpecified = true
                        };
                    }
                    MgtServerHelper.GetClient(this.CurrentShop.ShopIdentity).catalogProductAttributeTierPriceUpdate(
                        this.CurrentShop.AccessToken,
                        value.ProductId.ToString(),
                        tierPrices,
                        ProductIDIdentifierType);
                }
            }
            catch (EntryPointNotFoundException entryException)
            {
                throw new RequestWebException(null);
            }
            catch (FaultException exception)
            {
                if (exception.Message.StartsWith("Session expired"))
                {
                    throw new UnauthorizedException();
                }
                throw new ApiException(exception.Message, exception);
            }
        }

        /// <summary>
        /// Sends quantity and the in-stock flag together with a fixed set of stock settings. Every
        /// ...Specified flag is set to true so that the XML serializer includes the matching value.
        /// is_in_stock is 1 only when Stock equals MgtProductStock.InStock.
        /// </summary>
        [AutoLogin("CurrentShop")]
        private void PublishStock(MgtProduct value)
        {
            try
            {
                catalogInventoryStockItemUpdateEntity stockData = new catalogInventoryStockItemUpdateEntity()
                {
                    qty = value.Quantity.ToString(),
                    is_in_stock = value.Stock == MgtProductStock.InStock ? 1 : 0,
                    manage_stock = 1,
                    use_config_manage_stock = 1,
                    min_qty = 0,
                    min_sale_qty = 1,
                    use_config_min_qty = 0,
                    backorders = 1,
                    max_sale_qty = 1,
                    notify_stock_qty = 1,
                    is_qty_decimal = 0,
                    use_config_backorders = 1,
                    use_config_max_sale_qty = 1,
                    use_config_min_sale_qty = 1,
                    use_config_notify_stock_qty = 1,
                    min_qtySpecified = true,
                    use_config_min_qtySpecified = true,
                    backordersSpecified = true,
                    is_in_stockSpecified = true,
                    is_qty_decimalSpecified = true,
                    manage_stockSpecified = true,
                    max_sale_qtySpecified = true,
                    min_sale_qtySpecified = true,
                    notify_stock_qtySpecified = true,
                    use_config_backordersSpecified = true,
                    use_config_min_sale_qtySpecified = true,
                    use_config_notify_stock_qtySpecified = true,
                    use_config_max_sale_qtySpecified = true,
                    use_config_manage_stockSpecified = true
                };
                MgtServerHelper.GetClient(this.CurrentShop.ShopIdentity)
                    .catalogInventoryStockItemUpdate(this.CurrentShop.AccessToken, value.ProductId.ToString(), stockData);
            }
            catch (EntryPointNotFoundException entryException)
            {
                throw new RequestWebException(null);
            }
            catch (FaultException exception)
            {
                 if (exception.Message.StartsWith("Session expired"))
                {
                    throw new UnauthorizedException();
                }
                    throw new ApiException(exception.Message, exception);
            }
        }

        /// <summary>
        /// Writes a product to the shop. With a ProductId, it updates that product. Without one, it
        /// creates a product of value.ProductType in attribute set attrSetId with value.Sku, and
        /// stores the returned id on value. It then syncs images and options, followed by stock,
        /// tier prices and the three link lists, in that order. value is changed along the way:
        /// ProductId, Options and image File names are refreshed from the server.
        /// </summary>
        [AutoLogin("CurrentShop")]
        public void Publish(MgtProduct value, int attrSetId)
        {
            
            try
            {
                catalogProductCreateEntity product = new catalogProductCreateEntity();
                product.categories = value.CategoryIds.ConvertTo<int>();
                product.description = value.Description;
                // has_options is "1" only when at least one option is given, which matches the
                // check GetFullInfo makes before reading options.
                product.has_options = value.Options != null && value.Options.Length > 0 ? "1" : "0";
                product.meta_description = value.MetaDescription;
                product.meta_keyword = value.MetaKeyword;
                product.meta_title = value.MetaTitle;
                product.name = value.Subject;
                product.price = value.Price.ToString();
                product.short_description = value.ShortDescription;
                product.special_from_date = value.SpecialFromDate.ToString();
                product.special_price = value.SpecialPrice.ToString();
                product.special_to_date = value.SpecialToDate.ToString();
                product.status = ApiConverter.ToApiValue(value.Status);
                product.tax_class_id = ((byte)value.TaxClassId).ToString();
                // url_key and url_path are set only for a non-blank UriKey; for example, a key
                // "shoes" gives url_path "shoes.html".
                if (!string.IsNullOrWhiteSpace(value.UriKey))
                {
                    product.url_key = value.UriKey;
                    product.url_path = value.UriKey + ".html";
                }
                product.visibility = ApiConverter.ToApiValue(value.Visibility);
                product.websites = value.WebsiteIds.ConvertTo<int>();
                product.weight = value.Weight.ToString();
                // ProductId decides between update and create; after the create branch,
                // value.ProductId is set, which every later step reads through .Value.
                if (value.ProductId.HasValue)
                {
                    MgtServerHelper.GetClient(this.CurrentShop.ShopIdentity).catalogProductUpdate(
                        this.CurrentShop.AccessToken,
                        value.ProductId.ToString(),
                        product,
                        null,
                        ProductIDIdentifierType);
                    this.PublishImages(value, false);
                    value.Options = PublishOptions(value.ProductId.Value, value.Options, false);
                }
                else
                {
                    value.ProductId = MgtServerHelper.GetClient(this.CurrentShop.ShopIdentity).catalogProductCreate(
                        this.CurrentShop.AccessToken,
                        ApiConverter.ToApiValue(value.ProductType),
                        attrSetId.ToString(),
                        value.Sku,
                        product,
                        null);
                    // After a create, images and options are passed isNew true, so every item is
                    // uploaded or added rather than matched against the server.
                    this.PublishImages(value, true);
                    value.Options = PublishOptions(value.ProductId.Value, value.Options, true);
                }
                this.PublishStock(value);
                this.PublishTierPrice(value);
                this.PublishLinks(value.ProductId.Value, value.Relateds, "related");
                this.PublishLinks(value.ProductId.Value, value.UpSells, "up_sell");
                this.PublishLinks(value.ProductId.Value, value.CrossSells, "cross_sell");
            }
            catch (EntryPointNotFoundException entryException)
            {
                throw new RequestWebException(null);
            }
            catch (FaultException exception)
            {
                if (exception.Message.StartsWith("Session expired"))
                {
                    throw new UnauthorizedException();
                }
                // Fault code names are mapped case by case. "1" becomes ApiException with
                // lang.SkuMustBeUniqueMessage. "101" clears ProductId, marks the product New and
                // calls Publish again, which now takes the create branch. Any other code becomes
                // ApiException.
                switch (exception.Code.Name)
                {
                    case "1":
                        throw new ApiException(lang.SkuMustBeUniqueMessage, exception);
                    case "101":
                        value.ProductId = null;
                        value.LocalStatus = MgtProductLocalStatus.New;
                        Publish(value, attrSetId);
                        break;
                    default:
                        throw new ApiException(exception.Message, exception);
                }
            }
        }

        /// <summary>
        /// Replaces all links of one type: it removes every link GetProductLink returns, then adds
        /// each given id at positions 1, 2, 3. Example: existing [4, 8] and input [8, 15] remove 4
        /// and 8, then link 8 at position 1 and 15 at position 2. A null input just removes every
        /// link of that type.
        /// </summary>
        [AutoLogin("CurrentShop")]
        private void PublishLinks(int productId, int[] productIds, string type)
        {
            try
            {
                // GetProductLink returns null when there is no list, so the empty-array fallback
                // keeps the loop from throwing.
                foreach (int item in GetProductLink(productId, type) ?? new int[0])
                {
                    RemoveLink(productId, item, type);
                }
                if (productIds != null)
                {
                    int i = 1;
                    foreach (int itemId in productIds)
                    {
                        PublishLink(productId, itemId, type, i);
                        i++;
                    }
                }
            }
            catch (EntryPointNotFoundException entryException)
            {
                throw new RequestWebException(null);
            }
            catch (FaultException exception)
            {
                if (exception.Message.StartsWith("Session expired"))
                {
                    throw new UnauthorizedException();
                }
                throw new ApiException(exception.Message, exception);
            }
        }

        /// <summary>
        /// Attaches linkedProductId by calling catalogProductLinkUpdate with only a position set.
        /// It returns the service's boolean, which PublishLinks ignores.
        /// </summary>
        [AutoLogin("CurrentShop")]
        private bool PublishLink(int productId, int linkedProductId, string type, int index)
        {
            try
            {
                catalogProductLinkEntity link = new catalogProductLinkEntity();
                link.position = index.ToString();
                return MgtServerHelper.GetClient(this.CurrentShop.ShopIdentity).catalogProductLinkUpdate(
                    this.CurrentShop.AccessToken,
                    type,
                    productId.ToString(),
                    linkedProductId.ToString(),
                    link,
                    ProductIDIdentifierType);
            }
            catch (EntryPointNotFoundException entryException)
            {
                throw new RequestWebException(null);
            }
            catch (FaultException exception)
            {
                if (exception.Message.StartsWith("Session expired"))
                {
                    throw new UnauthorizedException();
                }
                throw new ApiException(exception.Message, exception);
            }
        }

        /// <summary>
        /// Detaches one linked product of the given type. PublishLinks ignores the boolean it
        /// returns.
        /// </summary>
        [AutoLogin("CurrentShop")]
        private bool RemoveLink(int productId, int linkedProductId, string type)
        {
            try
            {
                return MgtServerHelper.GetClient(this.CurrentShop.ShopIdentity).catalogProductLinkRemove(this.CurrentShop.AccessToken, type, productId.ToString(),
                    linkedProductId.ToString(), ProductIDIdentifierType);
            }
            catch (EntryPointNotFoundException entryException)
            {
                throw new RequestWebException(null);
            }
            catch (FaultException exception)
            {
                if (exception.Message.StartsWith("Session expired"))
                {
                    throw new UnauthorizedException();
                }
                throw new ApiException(exception.Message, exception);
            }
        }

        [AutoLogin("CurrentShop")]
        public bool Remove(MgtProduct value)
        {
            try
            {
                return false;
            }
            catch (EntryPointNotFoundException entryException)
            {
                throw new RequestWebException(null);
            }
            catch (FaultException exception)
            {
                if (exception.Message.StartsWith("Session expired"))
                {
                    throw new UnauthorizedException();
                }
                throw new ApiException(exception.Message, exception);
            }
        }

        /// <summary>
        /// Maps the server's image list to MgtProductAttributeMedia; IsExclude is true only for the
        /// string "1". Returns null when the list is null. The id parameter is a long, so the int
        /// ids passed in widen implicitly.
        /// </summary>
        [AutoLogin("CurrentShop")]
        private MgtProductAttributeMedia[] GetProductImages(long productId)
        {
            try
            {
                catalogProductImageEntity[] images = MgtServerHelper.GetClient(this.CurrentShop.ShopIdentity).catalogProductAttributeMediaList
                    (this.CurrentShop.AccessToken, productId.ToString(), null, ProductIDIdentifierType);
                if (images != null)
                {
                    MgtProductAttributeMedia[] result = new MgtProductAttributeMedia[images.Length];
                    for (int i = 0; i < result.Length; i++)
                    {
                        result[i] = new MgtProductAttributeMedia();
                        result[i].File = images[i].file;
                        result[i].IsExclude = images[i].exclude == "1";
                        result[i].Title = images[i].label;
                        result[i].Types = images[i].types;
                        result[i].Uri = images[i].url;
                    }
                    return result;
                }
                else
                {
                    return null;
                }
            }
            catch (EntryPointNotFoundException entryException)
            {
                throw new RequestWebException(null);
            }
            catch (FaultException exception)
            {
                if (exception.Message.StartsWith("Session expired"))
                {
                    throw new UnauthorizedException();
                }
                throw new ApiException(exception.Message, exception);
            }
        }



        /// <summary>
        /// Reads a product's tier prices. A customer_group_id of "all" maps to AllGroups; any other
        /// value is parsed as an int and cast, so "2" gives group 2 and non-numeric text throws
        /// FormatException. Returns null when the service returns no list.
        /// </summary>
        [AutoLogin("CurrentShop")]
        private MgtProductTierPrice[] GetTierPrices(long productId)
        {
            try
            {
                catalogProductTierPriceEntity[] priceTiers = MgtServerHelper.GetClient(this.CurrentShop.ShopIdentity).catalogProductAttributeTierPriceInfo
                    (this.CurrentShop.AccessToken, productId.ToString(), ProductIDIdentifierType);
                if (priceTiers != null)
                {
                    MgtProductTierPrice[] result = new MgtProductTierPrice[priceTiers.Length];
                    for (int i = 0; i < result.Length; i++)
                    {
                        result[i] = new MgtProductTierPrice();
                        if (priceTiers[i].customer_group_id == "all")
                        {
                            result[i].CustomerGroup = MgtProductCustomerGroup.AllGroups;
                        }
                        else
                        {
                            result[i].CustomerGroup = (MgtProductCustomerGroup)int.Parse(priceTiers[i].customer_group_id);
                        }
                        result[i].Price = priceTiers[i].price;
                        result[i].Quantity = priceTiers[i].qty;
                    }
                    return result;
                }
                else
                {
                    return null;
                }
            }
            catch (EntryPointNotFoundException entryException)
            {
                throw new RequestWebException(null);
            }
            catch (FaultException exception)
            {
                if (exception.Message.StartsWith("Session expired"))
                {
                    throw new UnauthorizedException();
                }
                throw new ApiException(exception.Message, exception);
            }
        }

        /// <summary>
        /// Returns the ids of products linked by one link type, parsed from each entry's
        /// product_id, or null when the service returns no list. A non-numeric product_id throws
        /// FormatException.
        /// </summary>
        [AutoLogin("CurrentShop")]
        private int[] GetProductLink(long productId, string type)
        {
            try
            {
                catalogProductLinkEntity[] priceTiers = MgtServerHelper.GetClient(this.CurrentShop.ShopIdentity).catalogProductLinkList
                    (this.CurrentShop.AccessToken, type, productId.ToString(), ProductIDIdentifierType);
                if (priceTiers != null)
                {
                    int[] result = new int[priceTiers.Length];
                    for (int i = 0; i < result.Length; i++)
                    {
                        result[i] = int.Parse(priceTiers[i].product_id);
                    }
                    return result;
                }
                else
                {
                    return null;
                }
            }
            catch (EntryPointNotFoundException entryException)
            {
                throw new RequestWebException(null);
            }
            catch (FaultException exception)
            {
                if (exception.Message.StartsWith("Session expired"))
                {
                    throw new UnauthorizedException();
                }
                throw new ApiException(exception.Message, exception);
            }
        }

        /// <summary>
        /// Identifier type strings passed with catalog calls to state whether the product key is an
        /// id or a SKU; GetProductId uses the sku form and the rest use the id form.
        /// </summary>
        private const string ProductIDIdentifierType = "product_id";
        private const string SkuIdentifierType = "sku";

        /// <summary>
        /// The shop whose ShopIdentity selects the client and whose AccessToken goes with every
        /// call; each AutoLogin attribute in this class names this property.
        /// </summary>
        public OnlineShop CurrentShop
        {
            get;
            set;
        }

        /// <summary>
        /// Returns one attribute set: the first entry whose set_idSpecified is true, or the first
        /// entry when none has it set. Returns null when the list is null or empty.
        /// </summary>
        [AutoLogin("CurrentShop")]
        public MgtProductAttributeSet GetAttributeSet()
        {
            try
            {
                catalogProductAttributeSetEntity[] attributeSetDetailList = MgtServerHelper.GetClient(CurrentShop.ShopIdentity).catalogProductAttributeSetList(
                    this.CurrentShop.AccessToken);
                if (attributeSetDetailList != null && attributeSetDetailList.Length > 0)
                {
                    catalogProductAttributeSetEntity attributeSet = attributeSetDetailList.FirstOrDefault(tmp => tmp.set_idSpecified);
                    if (attributeSet == null)
                    {
                        attributeSet = attributeSetDetailList.First();
                    }
                    MgtProductAttributeSet result = new MgtProductAttributeSet();
                    result = new MgtProductAttributeSet() { AttrSetId = attributeSet.set_id, Name = attributeSet.name };
                    return result;
                }
                return null;
            }
            catch (EntryPointNotFoundException entryException)
            {
                throw new RequestWebException(null);
            }
            catch (FaultException exception)
            {
                if (exception.Message.StartsWith("Session expired"))
                {
                    throw new UnauthorizedException();
                }
                throw new ApiException(exception.Message, exception);
            }
        }
    }
}
