/*
 * Wraps the Lazada seller API for reading category attributes, brands, the category tree and
 * online products, and for uploading images and videos, resolving cascade properties and
 * publishing, editing or globally creating products. Most public methods get a client from
 * APIHelper.GetLazadaApi(shop), log the raw response with APIHelper.LoggerInfo, repeat the call
 * while APIHelper.HandAuth returns true for the response code and message, and hand a failed
 * response to APIHelper.HandError. Reading goes through ProductInfo, which turns the item JSON
 * into a LazadaProduct. Writing goes the other way through ProductDatas, which uploads every
 * referenced image, writes the uploaded URLs back into the LazadaProduct and builds the AddProduct
 * request. Category attributes are cached per shop and category as a JSON file for one day, and
 * apart from that cache the class keeps no state between calls.
 */
using HtmlAgilityPack;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Exceptions;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.Utilities;
using Microsoft.WindowsAPICodePack.Shell;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using Ms.Lazada.API.Product;
using Ms.Lazada.Model;
using Ms.Lazada.Model.ProductModel;
using Ms.Lazada.Model.Response;
using Ms.Lazada.Sdk.Model;
using Ms.Lazada.Sdk.Model.Response;

namespace JSON.GTA.Lazada.API
{
    /// <summary>
    /// 产品API调用
    /// </summary>
    public class ProductAPI
    {
        /// <summary>
        /// Shared instance; ProductAPI has only static and constant fields, so every caller of
        /// Current uses the same object without sharing any per-call data.
        /// </summary>
        public static ProductAPI Current { get { return _current; } }
        private static readonly ProductAPI _current = new ProductAPI();
        /// <summary>
        /// 详情图上传失败的类名
        /// </summary>
        private const string DetailUploadFailClassName = "ImageUploadFail";

        #region 类目属性
        /// <summary>
        /// Builds the cache path as shop DB folder, then LazadaCategoryAttrInfo, then the category
        /// id, then CategoryAttrInfo.json, creating the category folder on the way so later
        /// FileStream calls on the returned path never fail for a missing directory.
        /// </summary>
        string GetDataPath(OnlineShop shop, string categoryId)
        {
            var shopDbPath = shop.GetShopDBPath();
            var dir = Path.Combine(shopDbPath, "LazadaCategoryAttrInfo",
                categoryId);
            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);
            return Path.Combine(dir, $"CategoryAttrInfo.json");
        }
        /// <summary>
        /// 获取类目属性
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="categoryId"></param>
        /// <param name="isRefresh">true:强制更新</param>
        /// <returns></returns>
        public ProductAttr[] GetCategoryAttributes(OnlineShop shop, long categoryId, bool isRefresh = false)
        {
            // pattrs is rebuilt on each pass of the loop so a pass repeated after HandAuth does
            // not keep entries from an earlier pass.
            List<ProductAttr> pattrs;
            GetCategoryAttributesResponse response = null;
            // The loop returns as soon as the response has data; it only goes round again when no
            // data came back and HandAuth returns true for the response code and message.
            do
            {
                pattrs = new List<ProductAttr>();
                // The path is recomputed on each pass; only the file's timestamp and contents
                // decide whether the API or the cache is used.
                var dataPath = GetDataPath(shop, categoryId.ToString());
                var fi = new FileInfo(dataPath);
                // Refresh when forced or when the cache is more than a day old; because FileInfo
                // reports a 1601 timestamp for a file that does not exist, a first call for a
                // category always takes this branch.
                if ((DateTime.Now - fi.LastWriteTime).TotalDays > 1 || isRefresh)
                {
                    // 更新缓存
                    response = APIHelper.GetLazadaApi(shop).GetCategoryAttributes(categoryId);
                    // The raw response is logged before it is checked, so failed calls appear in
                    // the log as well.
                    APIHelper.LoggerInfo("GetCategoryAttributes",
                        $"shop:{shop},categoryId:{categoryId}",
                        JsonConvert.SerializeObject(response));

                    // 接口异常，则不替代缓存数据
                    if (response != null && string.IsNullOrWhiteSpace(response.message))
                    {
                        // OpenOrCreate keeps an existing file's bytes, so SetLength trims the file
                        // to the new JSON length; without it a shorter response would leave the
                        // tail of the older JSON behind and the next read would not parse.
                        using (var fs = new FileStream(dataPath, FileMode.OpenOrCreate, FileAccess.ReadWrite,
                            FileShare.ReadWrite))
                        {
                            byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(response));
                            fs.SetLength(byteArray.Length);
                            fs.Write(byteArray, 0, byteArray.Length);
                            fs.Flush();
                        }
                    }
                }
                else
                {
                    try
                    {
                        // Cache path: the stored file holds the whole serialized
                        // GetCategoryAttributesResponse, so it is read back as the same type.
                        using (var fs = new FileStream(dataPath, FileMode.OpenOrCreate, FileAccess.ReadWrite,
                            FileShare.ReadWrite))
                        {
                            // An empty file gives a zero-length array, the text deserializes to
                            // null, and the throw below sends control to the catch, which forces a
                            // refresh.
                            byte[] byteArray = new byte[(int)fs.Length];
                            fs.Read(byteArray, 0, byteArray.Length);
                            // A cached response with a non-blank message is treated like a missing
                            // one, so the catch below reloads from the API with isRefresh set to
                            // true.
                            response =
                                JsonConvert.DeserializeObject<GetCategoryAttributesResponse>(
                                    System.Text.Encoding.UTF8.GetString(byteArray));
                            // 读取出来null，则重置
                            if (response == null || !string.IsNullOrWhiteSpace(response.message))
                                throw new Exception("缓存的类目属性为空null");
                        }
                    }
                    catch
                    {
                        // 强制更新
                        return GetCategoryAttributes(shop, categoryId, true);
                    }
                }
                // Only a response with at least one attribute entry is converted; anything else
                // falls through to the HandAuth check at the bottom of the loop.
                if (response?.data != null && response.data.Any())
                {
                    // Names in this list never become ProductAttr entries: name,
                    // short_description, description, brand, model and video are filled from
                    // dedicated LazadaProduct fields by ProductDatas, and price, quantity,
                    // SellerSku, special prices and package values are sent per SKU.
                    string[] ignoreFileds = new[]
                    {
                        "name",
                        "short_description",
                        "services",
                        "description",
                        "brand",
                        "model",
                        "SellerSku",
                        "quantity",
                        "name_ms",
                        "price",
                        "special_price",
                        "special_from_date",
                        "special_to_date",
                        "package_content",
                        "package_weight",
                        "package_length",
                        "package_width",
                        "package_height",
                        "delivery_option_standard",
                        "delivery_option_economy",
                        "delivery_option_express",
                        "__images__",
                        "color_thumbnail"
                        ,"description_ms"
                        ,"description_en"
                        ,"short_description_en","video","compatible_devices"
                        , "Air_Conditioner_Rated_Capacity_(BTUs)", "Thread_Count"
                        , "Type_Of_Bike_Bells/Horns"
                    };
                    // Computed once for the whole category and copied into every variation
                    // attribute below as IsThumbnail, so it says whether the category offers a
                    // color_thumbnail field at all.
                    bool isThumbnail = response.data.Contains(t => t.name == "color_thumbnail");
                    foreach (var info in response.data)
                    {
                        // Entries labelled car_cascade get input_type carcascade before parsing,
                        // which routes them to the carcascade case and to
                        // ProductAttrNameForCarcasCade.
                        if (info.label == "car_cascade")
                        {
                            info.input_type = "carcascade";
                        }
                        // ToEmun is given InputTypeEnum.@enum as its fallback, and the parse
                        // happens before the ignore test below.
                        InputTypeEnum inputType = info.input_type.ToEmun(InputTypeEnum.@enum);
                        // Ignored names and entries with a blank input_type are skipped before any
                        // ProductAttr is built.
                        if (ignoreFileds.Contains(info.name) || string.IsNullOrWhiteSpace(info.input_type)) continue;
                        // Each input type maps to one ProductAttr subclass; input types with no
                        // case here produce no entry at all.
                        switch (inputType)
                        {
                            case InputTypeEnum.@enum:
                                // For enum, date, multibox, number and input, Children is null
                                // unless IsEmptyAndGreaterThanZero holds for the options, in which
                                // case each option name becomes an unselected ProductAttrValue.
                                pattrs.Add(new ProductAttrNameForText(info.name, info.label, info.is_mandatory == "1")
                                {
                                    AttributeType = info.attribute_type.ToEmun(AttributeTypeEnum.sku),
                                    Children = !info.options.IsEmptyAndGreaterThanZero() ? null :
                                        new ReadOnlyCollection<ProductAttrValue>(info.options.Select(t =>
                                            new ProductAttrValue(t.name, false)).ToList()),
                                    IsSaleProp = info.is_sale_prop == "1"
                                });
                                break;
                            case InputTypeEnum.date:
                                // Same pattern as the enum case, built as a date attribute.
                                pattrs.Add(new ProductAttrNameForDate(info.name, info.label, info.is_mandatory == "1")
                                {
                                    AttributeType = info.attribute_type.ToEmun(AttributeTypeEnum.sku),
                                    Children = !info.options.IsEmptyAndGreaterThanZero() ? null :
                                        new ReadOnlyCollection<ProductAttrValue>(info.options.Select(t =>
                                            new ProductAttrValue(t.name, false)).ToList()),
                                    IsSaleProp = info.is_sale_prop == "1"
                                });
                                break;
                            case InputTypeEnum.multiimage:
                                // A multiimage attribute gets the option list as Children only
                                // when IsEmptyAndGreaterThanZero holds for the options; otherwise
                                // Children is left unset.
                                if (info.options.IsEmptyAndGreaterThanZero())
                                {
                                    pattrs.Add(new ProductAttrNameForImg(info.name, info.label, info.is_mandatory == "1")
                                    {
                                        AttributeType = info.attribute_type.ToEmun(AttributeTypeEnum.sku),
                                        Children = new ReadOnlyCollection<ProductAttrValue>(info.options.Select(t =>
                                            new ProductAttrValue(t.name, false)).ToList()),
                                        IsSaleProp = info.is_sale_prop == "1"
                                    });
                                }
                                else
                                {
                                    pattrs.Add(new ProductAttrNameForImg(info.name, info.label, info.is_mandatory == "1")
                                    {
                                        AttributeType = info.attribute_type.ToEmun(AttributeTypeEnum.sku),
                                        IsSaleProp = info.is_sale_prop == "1"
                                    });
                                }

                                break;
                            case InputTypeEnum.color:
                            case InputTypeEnum.image:
                                // Color and image attributes split on attribute_type: the
                                // variation ones become SKU-level select-or-input attributes, the
                                // rest multi-enum inputs.
                                if (info.attribute_type == AttributeTypeEnum.variation.ToString())
                                {
                                    if (info.options.IsEmptyAndGreaterThanZero())
                                    {
                                        // Variation attributes default AttributeType to variation
                                        // rather than sku, and carry the category-wide isThumbnail
                                        // flag.
                                        pattrs.Add(new ProductAttrNameForSkuSelectOrInput(
                                            info.name, info.label,
                                            info.is_mandatory == "1")
                                        {
                                            AttributeType = info.attribute_type.ToEmun(AttributeTypeEnum.variation),
                                            Children = new ReadOnlyCollection<ProductAttrValue>(info.options.Select(t =>
                                                new ProductAttrValue(t.name, false)).ToList()),
                                            IsSaleProp = info.is_sale_prop == "1",
                                            IsThumbnail = isThumbnail
                                        });
                                    }
                                    else
                                    {
                                        // Without usable options the variation attribute still
                                        // gets an empty read-only Children collection, so this
                                        // branch never yields null Children.
                                        pattrs.Add(new ProductAttrNameForSkuSelectOrInput(
                                            info.name, info.label,
                                            info.is_mandatory == "1")
                                        {
                                            AttributeType = info.attribute_type.ToEmun(AttributeTypeEnum.variation),
                                            Children = new ReadOnlyCollection<ProductAttrValue>(new List<ProductAttrValue>()),
                                            IsSaleProp = info.is_sale_prop == "1",
                                            IsThumbnail = isThumbnail
                                        });
                                    }
                                }
                                else
                                {
                                    if (info.options.IsEmptyAndGreaterThanZero())
                                    {
                                        // Non-variation color or image attributes default
                                        // AttributeType to sku and get Children from the options
                                        // when IsEmptyAndGreaterThanZero holds.
                                        pattrs.Add(new ProductAttrNameForMultiEnumInput(info.name, info.label,
                                            info.is_mandatory == "1")
                                        {
                                            AttributeType = info.attribute_type.ToEmun(AttributeTypeEnum.sku),
                                            Children = new ReadOnlyCollection<ProductAttrValue>(info.options.Select(t =>
                                                new ProductAttrValue(t.name, false)).ToList()),
                                            IsSaleProp = info.is_sale_prop == "1"
                                        });
                                    }
                                    else
                                    {
                                        pattrs.Add(new ProductAttrNameForMultiEnumInput(info.name, info.label,
                                            info.is_mandatory == "1")
                                        {
                                            AttributeType = info.attribute_type.ToEmun(AttributeTypeEnum.sku),
                                            IsSaleProp = info.is_sale_prop == "1"
                                        });
                                    }
                                }
                                break;
                            case InputTypeEnum.multibox:
                                // Multibox becomes a multi-select attribute with the same optional
                                // Children as the enum case.
                                pattrs.Add(new ProductAttrNameForMultiSelect(info.name, info.label,
                                    info.is_mandatory == "1")
                                {
                                    AttributeType = info.attribute_type.ToEmun(AttributeTypeEnum.sku),
                                    Children = !info.options.IsEmptyAndGreaterThanZero() ? null :
                                        new ReadOnlyCollection<ProductAttrValue>(info.options.Select(t =>
                                            new ProductAttrValue(t.name, false)).ToList()),
                                    IsSaleProp = info.is_sale_prop == "1"
                                });
                                break;
                            case InputTypeEnum.number:
                                // Number becomes a numeric attribute with the same optional
                                // Children as the enum case.
                                pattrs.Add(new ProductAttrNameForNumeric(info.name, info.label,
                                    info.is_mandatory == "1")
                                {
                                    AttributeType = info.attribute_type.ToEmun(AttributeTypeEnum.sku),
                                    Children = !info.options.IsEmptyAndGreaterThanZero() ? null :
                                        new ReadOnlyCollection<ProductAttrValue>(info.options.Select(t =>
                                            new ProductAttrValue(t.name, false)).ToList()),
                                    IsSaleProp = info.is_sale_prop == "1"
                                });
                                break;
                            case InputTypeEnum.input:
                                // Free input maps to a rich-text attribute, with the same optional
                                // Children as the enum case.
                                pattrs.Add(new ProductAttrNameForRichText(info.name, info.label,
                                    info.is_mandatory == "1")
                                {
                                    AttributeType = info.attribute_type.ToEmun(AttributeTypeEnum.sku),
                                    Children = !info.options.IsEmptyAndGreaterThanZero() ? null :
                                        new ReadOnlyCollection<ProductAttrValue>(info.options.Select(t =>
                                            new ProductAttrValue(t.name, false)).ToList()),
                                    IsSaleProp = info.is_sale_prop == "1"
                                });
                                break;
                            case InputTypeEnum.select:
                                // A select of variation type becomes an SKU select that carries
                                // isThumbnail; other selects become single selects.
                                if (info.attribute_type == AttributeTypeEnum.variation.ToString())
                                {
                                    pattrs.Add(new ProductAttrNameForSkuSelect(info.name,
                                        info.label,
                                        info.is_mandatory == "1")
                                    {
                                        AttributeType = info.attribute_type.ToEmun(AttributeTypeEnum.variation),
                                        Children = !info.options.IsEmptyAndGreaterThanZero() ? null :
                                            new ReadOnlyCollection<ProductAttrValue>(info.options.Select(t =>
                                                new ProductAttrValue(t.name, false)).ToList()),
                                        IsSaleProp = info.is_sale_prop == "1",
                                        IsThumbnail = isThumbnail
                                    });
                                }
                                else
                                {
                                    // Single selects get Children only when
                                    // IsEmptyAndGreaterThanZero holds for the options; otherwise
                                    // Children is left unset.
                                    if (info.options.IsEmptyAndGreaterThanZero())
                                    {
                                        pattrs.Add(new ProductAttrNameForSingleSelect(info.name,
                                            info.label,
                                            info.is_mandatory == "1")
                                        {
                                            AttributeType = info.attribute_type.ToEmun(AttributeTypeEnum.sku),
                                            Children = new ReadOnlyCollection<ProductAttrValue>(
                                                info.options.Select(t =>
                                                    new ProductAttrValue(t.name, false)).ToList()),
                                            IsSaleProp = info.is_sale_prop == "1"
                                        });
                                    }
                                    else
                                    {
                                        pattrs.Add(new ProductAttrNameForSingleSelect(info.name,
                                            info.label,
                                            info.is_mandatory == "1")
                                        {
                                            AttributeType = info.attribute_type.ToEmun(AttributeTypeEnum.sku),
                                            IsSaleProp = info.is_sale_prop == "1"
                                        });
                                    }
                                }
                                break;
                            case InputTypeEnum.carcascade:
                                // Cascade attributes carry only name, label, the mandatory flag
                                // and the Lazada id, which GetNextCascadeProp later takes as
                                // cascadeId; AttributeType, Children and IsSaleProp are left
                                // unset.
                                pattrs.Add(new ProductAttrNameForCarcasCade(info.name, info.label,
                                    info.is_mandatory == "1")
                                {
                                    Id = info.id
                                });
                                break;

                        }
                    }
                    // Leaving here means the cached or fresh response had data, even when every
                    // entry was ignored and the array is empty.
                    return pattrs.ToArray();
                }
            } while (APIHelper.HandAuth(shop, response.code, response.message));
            // 校验错误
            APIHelper.HandError(shop, nameof(GetCategoryAttributes), response);
            // Reached only when HandAuth ends the loop for a response without data; if HandError
            // returns, the caller gets the empty array built on the last pass.
            return pattrs?.ToArray();
        }
        #endregion

        #region 基础品牌接口
        /// <summary>
        /// 品牌列表
        /// </summary>
        /// <param name="shop"></param>
        /// <returns></returns>
        public List<string> GetBrandByPages(OnlineShop shop)
        {
            // Only the names of the brands are kept.
            List<string> result = new List<string>();
            // The null check is outside the try, so a null shop is the one error this method lets
            // escape.
            if (shop == null)
                throw new Exception("店铺信息不能为空!");
            try
            {
                // The loop only repeats when HandAuth returns true; every other path returns or
                // breaks on the first pass.
                while (true)
                {
                    // Always requests offset 0 with 200 entries in en_US, so at most the first
                    // page of brands is returned.
                    var response = APIHelper.GetLazadaApi(shop).GetBrandByPages(0, 200, "en_US");
                    APIHelper.LoggerInfo("GetBrandByPages", $"shop:{shop}",
                        JsonConvert.SerializeObject(response));
                    // A non-empty page is returned as is; no further pages are requested.
                    if (response?.data?.module != null && response.data.module.Any())
                    {
                        foreach (var m in response.data.module)
                        {
                            result.Add(m.name);
                        }
                        return result;
                    }

                    // A response without brands and without a message ends the loop with an empty
                    // list and no call to HandError.
                    if (!string.IsNullOrWhiteSpace(response.message))
                    {
                        // 处理授权问题
                        if (APIHelper.HandAuth(shop, response.code, response.message))
                            continue;
                        else
                            APIHelper.HandError(shop, nameof(GetBrandByPages), response);
                    }
                    // Also reached after HandError returns, leaving result empty.
                    break;
                }
            }
            catch (Exception)
            {
            }
            // Exceptions thrown inside the try, including any from HandError, are swallowed, so
            // callers see an empty list instead of an error.
            return result;
        }
        #endregion

        #region 基础类目接口
        /// <summary>
        /// 获取类目
        /// 多站点 每个站点下分类不同
        /// </summary>
        /// <param name="shop"></param>
        /// <returns></returns>
        public List<LazadaProductCategory> GetCategoryTree(OnlineShop shop)
        {
            // Any exception, including the null-shop check, is rethrown as a plain Exception that
            // carries only the message.
            try
            {
                List<LazadaProductCategory> result = new List<LazadaProductCategory>();
                if (shop == null)
                    throw new Exception("店铺信息不能为空!");
                // Returns the whole tree in one response; each root's children arrive as raw JSON
                // that ChildrenCategoryInfos walks recursively.
                var response = APIHelper.GetLazadaApi(shop).GetCategoryTree();
                var brandResponse = APIHelper.GetLazadaApi(shop).GetBrands(0, 200);
                var pagedBrandResponse = APIHelper.GetLazadaApi(shop).GetBrandByPages(0, 200, "en_US");
                APIHelper.LoggerInfo("GetCategoryTree", $"shop:{shop}",
                    JsonConvert.SerializeObject(response));
                // The translation dictionary is loaded only when the tree has data, and the same
                // instance is passed down through the recursion.
                if (response?.data != null && response.data.Any())
                {
                    Dictionary<string, string> Categorylist = CategoryTranslate(shop);
                    foreach (var d in response.data)
                    {
                        string cnName = null;
                        // Translations are looked up by the exact English category name; a name
                        // with no entry leaves CategoryCnName null.
                        if (Categorylist.ContainsKey(d.name))
                        {
                            cnName= Categorylist[d.name];
                        }
                        // Root categories get ParentId 0; deeper levels get their parent's
                        // category_id from ChildrenCategoryInfos.
                        result.Add(new LazadaProductCategory
                        {
                            CategoryId = d.category_id,
                            CategoryName = d.name,
                            CategoryCnName = cnName,
                            Leaf = d.leaf,
                            Var = d.@var,
                            ParentId = 0,
                            Children = ChildrenCategoryInfos(d.children, d.category_id, shop.ShopSite, Categorylist)
                        });
                    }
                    return result;
                }
                // An empty tree with a message either retries recursively after HandAuth or goes
                // to HandError; an empty tree without a message returns the empty list.
                if (!string.IsNullOrWhiteSpace(response.message))
                {
                    if (APIHelper.HandAuth(shop, response.code, response.message))
                        return this.GetCategoryTree(shop);
                    else
                        APIHelper.HandError(shop, nameof(GetCategoryTree), response);
                }
                return result;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        /// <summary>
        /// 获取英文类目翻译模板
        /// </summary>
        /// <param name="shop"></param>
        /// <returns></returns>
        private Dictionary<string, string> CategoryTranslate(OnlineShop shop)
        {
            // The translation file lives under the platform folder as CategoryTranslate/Lazada
            // plus the shop site plus .txt, one file per site.
            string goodsCategoryPath = Path.Combine(shop.PlatformPath, "CategoryTranslate");
            string categoryJsonName = $"Lazada{shop.ShopSite}.txt";
            if (!Directory.Exists(goodsCategoryPath))
            {
                Directory.CreateDirectory(goodsCategoryPath);
            }
            string StorageFullPath = Path.Combine(goodsCategoryPath, categoryJsonName);
            FileInfo fi = new FileInfo(StorageFullPath);
            // FileInfo reports a 1601 timestamp for a missing file, so the age test always holds
            // when the file is absent; the download therefore happens only when no cached file
            // exists, and an existing file is reused regardless of age.
            if (!File.Exists(StorageFullPath) && ((DateTime.Now - fi.LastWriteTime).TotalDays > 1))
            {
                using (WebClient MyWebClient = new WebClient())
                {
                    // The downloaded text is written to disk before it is parsed, so the next call
                    // reads it from the local file.
                    var data = MyWebClient.DownloadData(JSON.GTA.Utilities.WebUtility.GetOpenUri() + Path.Combine("Data", "CategoryTranslate", categoryJsonName));
                    string text = System.Text.Encoding.UTF8.GetString(data);
                    File.WriteAllText(StorageFullPath,text);
                    return JsonConvert.DeserializeObject<Dictionary<string, string>>(text);
                }
            }
            else
            {
                // Once present, the local file is parsed on each call to GetCategoryTree.
                return JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(StorageFullPath));
            }
            
        }
        /// <summary>
        /// 递归生成目录结构
        /// </summary>
        /// <param name="children"></param>
        /// <param name="parentCategoryId"></param>
        /// <returns></returns>
        private List<LazadaProductCategory> ChildrenCategoryInfos(object children, long parentCategoryId, ShopSite site, Dictionary<string, string> Categorylist)
        {
            // A null or blank children value ends the recursion with null, so leaf categories have
            // null Children rather than an empty list.
            if (children == null || string.IsNullOrWhiteSpace(children.ToString()))
            {
                return null;
            }
            List<LazadaProductCategory> categoryInfos =
                new List<LazadaProductCategory>();
            // The children value is turned back into text and reparsed as a JSON array; each
            // element must carry name, category_id, leaf and var.
            var items = JArray.Parse(children.ToString());
            foreach (var c in items)
            {
                string cateName = c.Value<string>("name");

                string cnName=null;
                // Child names use the same translation lookup as the roots, leaving CategoryCnName
                // null when no entry exists.
                if (Categorylist.ContainsKey(cateName))
                {
                    cnName = Categorylist[cateName];
                }
                // ParentId links each child to the category that contained it, and the recursion
                // descends through the child's own children array.
                LazadaProductCategory info = new LazadaProductCategory
                {
                    CategoryId = c.Value<long>("category_id"),
                    CategoryName = cateName,
                    CategoryCnName = cnName,
                    Leaf = c.Value<bool>("leaf"),
                    Var = c.Value<bool>("var"),
                    ParentId = parentCategoryId,
                    Children = ChildrenCategoryInfos(c.Value<object>("children"), c.Value<long>("category_id"), site,Categorylist)
                };
                categoryInfos.Add(info);
            }
            return categoryInfos;
        }
        #endregion

        #region 基础产品接口
        /// <summary>
        /// 获取产品信息
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="offset"></param>
        /// <param name="limit"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        public List<LazadaProduct> GetProductInfos(OnlineShop shop, int offset, int limit,
            DateTime? startTime = null, DateTime? endTime = null,
            string filter = "all")
        {
            // Counts failed attempts; a HandAuth retry uses continue without raising an exception,
            // so it does not count against this limit.
            int reRequest = 0;
            while (true)
            {
                try
                {
                    List<LazadaProduct> infos = new List<LazadaProduct>();
                    // Paging and the status filter are passed straight to the API; the defaults
                    // ask for all products.
                    var info = new Ms.Lazada.Model.ProductModel.ProductInfo
                    {
                        offset = offset,
                        limit = limit,
                        filter = filter
                    };
                    // The bounds are formatted with the invariant culture as date, T, time and the
                    // UTC offset in the form +08:00.
                    if (startTime.HasValue)
                        info.update_after =
                            startTime?.ToString("yyyy-MM-ddTHH:mm:sszzzz", System.Globalization.DateTimeFormatInfo
                                .InvariantInfo);
                    if (endTime.HasValue)
                        info.update_before =
                            endTime?.ToString("yyyy-MM-ddTHH:mm:sszzzz", System.Globalization.DateTimeFormatInfo
                                .InvariantInfo);
                    var response = APIHelper.GetLazadaApi(shop).GetProductInfos(info);
                    APIHelper.LoggerInfo("GetProductInfos",
                        $"shop:{shop},offset:{offset},limit:{limit}",
                        JsonConvert.SerializeObject(response));
                    // Each listed product triggers a GetProductItem call, so a page of limit
                    // products costs limit extra requests, each converted through ProductInfo.
                    if (response?.data?.products != null && response.data.products.Any())
                    {
                        foreach (var product in response.data.products)
                        {
                            infos.Add(GetProductItem(shop, product.item_id));
                        }
                    }
                    else
                    {
                        // An empty page is treated like an error: HandAuth may retry, otherwise
                        // HandError is called and, if it returns, the empty list is returned.
                        if (APIHelper.HandAuth(shop, response.code, response.message))
                            continue;
                        APIHelper.HandError(shop, nameof(GetProductInfos), response);
                    }

                    return infos;
                }
                catch (Exception e)
                {
                    // The not-logged-in message is rethrown at once because retrying cannot
                    // succeed without a new login.
                    if (e.Message.Contains("网店末登录，请登录网店后重新操作"))
                    {
                        throw new Exception(e.Message);
                    }
                    // Other failures allow three attempts in total: the first and second failures
                    // raise the counter to 1 and 2 and retry, and the third raises it to 3 and
                    // throws.
                    reRequest++;
                    if (reRequest < 3) continue;
                    throw new Exception(e.Message);
                }
            }
        }
        /// <summary>
        /// 获取产品信息
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="itemId"></param>
        /// <returns></returns>
        public LazadaProduct GetProductItem(OnlineShop shop, long itemId, string sellerSku = "")
        {
            try
            {
                GetProductItemResponse response;
                // sellerSku is passed to the API together with itemId; the first response that has
                // data is converted by ProductInfo.
                do
                {
                    response =
                        APIHelper.GetLazadaApi(shop).GetProductItem(itemId, sellerSku);
                    APIHelper.LoggerInfo("GetProductItem",
                        $"shop:{shop},itemId:{itemId},sellerSku:{string.Empty}",
                        JsonConvert.SerializeObject(response));
                    if (response?.data != null)
                    {
                        return ProductInfo(response.data);
                    }
                }
                while (APIHelper.HandAuth(shop, response.code, response.message));
                // Reached only when no data came back and HandAuth ended the loop; if HandError
                // returns, the result is null.
                APIHelper.HandError(shop, nameof(GetProductItem), response);
                return null;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        /// <summary>
        /// Converts one GetProductItemResponse.Data into a LazadaProduct; the attributes, skus and
        /// images members are read as JSON text and parsed here.
        /// </summary>
        LazadaProduct ProductInfo(dynamic info)
        {
            var attributes = string.Empty;
            var skus = string.Empty;
            var images = string.Empty;
            var variationItems = new List<ProductVariationItem>();
            DateTime? modifiedTime = null;
            long categoryId = 0;
            long pid = 0;
            ProductOnlineStatus? status;
            // The dynamic argument is cast with as, so this method expects a
            // GetProductItemResponse.Data.
            var onlinePro = info as GetProductItemResponse.Data;
            attributes = onlinePro.attributes.ToString();
            skus = onlinePro.skus.ToString();
            categoryId = onlinePro.primary_category;
            pid = onlinePro.item_id;
            images =
                onlinePro.images?.ToString();
            // updated_time is converted with ConvertExt.ToInt64 with 0 as fallback, then to a
            // DateTime by ConvertExt.ToDateTime.
            modifiedTime =
                ConvertExt.ToDateTime(ConvertExt.ToInt64(onlinePro.updated_time, 0));
            // Status is parsed with ConvertExt.ToEmun, using default(ProductOnlineStatus) as the
            // fallback.
            status = ConvertExt.ToEmun<ProductOnlineStatus>(onlinePro.status, default(ProductOnlineStatus));
            //商品可选变参信息
            if (onlinePro.variation?.Variation1 != null)
            {
                // Up to four variation definitions are collected in slot order; missing slots are
                // skipped, so the list holds only the ones present.
                variationItems.Add(onlinePro.variation.Variation1);
            }
            if (onlinePro.variation?.Variation2 != null)
            {
                variationItems.Add(onlinePro.variation.Variation2);

            }
            if (onlinePro.variation?.Variation3 != null)
            {
                variationItems.Add(onlinePro.variation.Variation3);
            }
            if (onlinePro.variation?.Variation4 != null)
            {
                variationItems.Add(onlinePro.variation.Variation4);
            }
            // The product attributes arrive as one JSON object; each top-level key becomes a
            // dictionary entry whose value is turned into text below.
            var productDict = JsonConvert.DeserializeObject<Dictionary<string, Object>>(attributes);
            // Keys absent from the attributes give an empty string rather than null for these
            // fields.
            var subject = productDict.Keys.Contains("name") ? productDict["name"].ToString() : string.Empty;
            var shortDescription = productDict.Keys.Contains("short_description") ? productDict["short_description"].ToString() : string.Empty;
            var description = productDict.Keys.Contains("description") ? productDict["description"].ToString() : string.Empty;
            var brand = productDict.Keys.Contains("brand") ? productDict["brand"].ToString() : string.Empty;
            var model = productDict.Keys.Contains("model") ? productDict["model"].ToString() : string.Empty;
            var videoUrl= productDict.Keys.Contains("video") ? productDict["video"].ToString() : string.Empty;
            var planLongImage = productDict.Keys.Contains("promotion_long_image") ? productDict["promotion_long_image"].ToString() : string.Empty;
            var planSquareImage = productDict.Keys.Contains("promotion_square_image") ? productDict["promotion_square_image"].ToString() : string.Empty;
            // propCascade is kept as JSON text and parsed into cascade chains further down.
            var propCascade =productDict.Keys.Contains("propCascade")? productDict["propCascade"]?.ToString():string.Empty;
            // Promotion images are read above and then dropped here so they do not also appear as
            // plain attributes.
            if (productDict.Keys.Contains("promotion_long_image")) //去除的营销图片
            {
                productDict.Remove("promotion_long_image");
            }
            if (productDict.Keys.Contains("promotion_square_image")) //去除的营销图片
            {
                productDict.Remove("promotion_square_image");
            }
            // The keys that became dedicated fields are removed, together with name_ms, the
            // delivery options and warranty_type, which are not kept anywhere; video and
            // propCascade stay in the dictionary, and ProductDatas skips those two names when it
            // sends attributes back.
            productDict.Remove("name");
            productDict.Remove("short_description");
            productDict.Remove("description");
            productDict.Remove("brand");
            productDict.Remove("model");
            productDict.Remove("name_ms");
            productDict.Remove("delivery_option_standard");
            productDict.Remove("delivery_option_economy");
            productDict.Remove("delivery_option_express");
            //保修
            productDict.Remove("warranty_type");
            // Each element is the deepest node of one cascade path, linked to its ancestors
            // through ParentCascadeProp.
            var cascDatas = new List<LazadaCascadeProp>();
            #region 级联属性解析
            if (!string.IsNullOrWhiteSpace(propCascade))
            {
                // The expected shape is an object whose cascade array holds entries with a value
                // array, and each element of that array is itself an array of prop nodes.
                JObject cascadeProps = JObject.Parse(propCascade);
                var cascades = cascadeProps.Value<JArray>("cascade");
                foreach (var cascade in cascades)
                {
                    //val的数量有可能是多个
                    var vals = cascade.Value<JArray>("value");
                    // Each inner array of value becomes one chain of LazadaCascadeProp, in the
                    // order the API lists the nodes.
                    foreach (var val in vals)
                    {
                        var cascadeItems = new List<LazadaCascadeProp>();
                        foreach (var value in val.Value<JToken>())
                        {
                            // A node without propValueName is named ALL.
                            cascadeItems.Add(new LazadaCascadeProp
                            {
                                PropId = value.Value<long>("propId"),
                                PropName = value.Value<string>("propName"),
                                PropValueId = value.Value<long>("propValueId"),
                                PropValueName = value.Value<string>("propValueName") ?? "ALL"
                            });
                        }
                        // Links every node to the one before it: for nodes A, B, C, B's parent
                        // becomes A and C's parent becomes B, and only C is stored, which
                        // ProductDatas later turns into a path with GetPath.
                        LazadaCascadeProp lastCascadeProp = null;
                        for (int i = 0; i < cascadeItems.Count; i++)
                        {
                            if (lastCascadeProp == null)
                            {
                                lastCascadeProp = cascadeItems[i];
                            }
                            else
                            {
                                cascadeItems[i].ParentCascadeProp = lastCascadeProp;
                                lastCascadeProp = cascadeItems[i];
                            }
                        }
                        cascDatas.Add(lastCascadeProp);

                    }
                }
            }
            ///产品属性
            #endregion

            var attrs = new List<LazadaAttribute>();
            // The remaining attributes are flattened into name and value pairs; a comma-separated
            // value becomes several entries with the same name, for example size_cn with value S,M
            // gives two LazadaAttribute entries, which ProductDatas groups and joins with commas
            // again.
            foreach (var attribute in productDict)
            {
                var attrValues = attribute.Value?.ToString().Split(',');
                if (attrValues != null && attrValues.Any())
                {
                    foreach (var v in attrValues)
                    {
                        attrs.Add(new LazadaAttribute()
                        {
                            AttrName = attribute.Key,
                            AttrValue = v
                        });
                    }
                }
            }
            ///商品sku
            var skuPrices = new List<LazadaSkuPrice>();
            // The skus text must be a JSON array.
            JArray skuJar = JArray.Parse(skus);
            double packageLength = 0, packageWith = 0, packageHeight = 0, packgeWeight = 0;
            string packageContent = string.Empty;
            // Package content and dimensions are taken from the first SKU only and stored at
            // product level; ProductDatas later sends these product-level values for every SKU.
            if (skuJar != null && skuJar.Any())
            {
                packageLength = skuJar[0].Value<double>("package_length");
                packageWith = skuJar[0].Value<double>("package_width");
                packageHeight = skuJar[0].Value<double>("package_height");
                packgeWeight = skuJar[0].Value<double>("package_weight");
                packageContent = skuJar[0].Value<string>("package_content");
            }

            // Variations are ordered by hasImage descending, so a variation with images comes
            // first; the same ordering is used for each SKU's attributes below so both lists line
            // up by position.
            var skuVariationInfo = new List<LazadaVariationInfo>();
            if (variationItems.IsEmptyAndGreaterThanZero())
            {
                foreach (var v in variationItems.OrderByDescending(v => v.hasImage))
                {
                    skuVariationInfo.Add(new LazadaVariationInfo
                    {
                        Customize = v.customize,
                        HasImage = v.hasImage,
                        Label = v.label,
                        Name = v.name,
                        Options = v.options
                    });
                }

            }
            foreach (var skuItem in skuJar)
            {
                // Blank image entries are dropped, and a SKU without an Images array ends up with
                // an empty ImageUrls array.
                var Images = skuItem.Value<JArray>("Images")?.Where(t => !string.IsNullOrWhiteSpace(t.ToString()));
                List<LazadaProImage> newImageUrls = new List<LazadaProImage>();
                if (Images != null && Images.Any())
                {
                    foreach (var img in Images)
                        newImageUrls.Add(new LazadaProImage(img.ToString()));
                }
                var skuDict = JsonConvert.DeserializeObject<System.Collections.Generic.Dictionary<string, Object>>(skuItem.ToString());
                List<LazadaAttribute> skuAttrs = new List<LazadaAttribute>();
                // Each SKU attribute takes its value from the saleProp object using the
                // variation's name as the key, for example saleProp color_family gives the value
                // for the color_family variation.
                if (variationItems.IsEmptyAndGreaterThanZero())
                {
                    foreach (var v in variationItems.OrderByDescending(v => v.hasImage))
                    {
                        skuAttrs.Add(new LazadaAttribute { Label=v.label, AttrName = v.name, AttrValue = skuItem.Value<JObject>("saleProp").Value<string>(v.name) });
                    }
                }
                // SpecialPrice is read as 0 when absent and then reset to null below; SkuAttr
                // joins the variation values with new lines, for example Red and XL give two
                // lines.
                LazadaSkuPrice skuPrice = new LazadaSkuPrice
                {
                    Available = skuItem.Value<int>("Available"),
                    Price = skuItem.Value<double>("price"),
                    ProductUrl = skuItem.Value<string>("Url"),
                    Quantity = skuItem.Value<long>("quantity"),
                    SellerSku = skuItem.Value<string>("SellerSku"),
                    ShopSku = skuItem.Value<string>("ShopSku"),
                    SpecialFromTime = skuItem.Value<DateTime?>("special_from_time"),
                    SpecialToTime = skuItem.Value<DateTime?>("special_to_time"),
                    SpecialPrice = skuItem.Value<double>("special_price"),
                    SpecialToDate = skuItem.Value<DateTime?>("special_to_date"),
                    Status = skuItem.Value<string>("Status") == "active",
                    Taxes = skuItem.Value<string>("tax_class"),
                    ImageUrls = newImageUrls.ToArray(),
                    ProductContent = skuItem.Value<string>("package_content"),
                    ProductHeight = skuItem.Value<double>("package_height"),
                    ProductLength = skuItem.Value<double>("package_length"),
                    ProductWeight = skuItem.Value<double>("package_weight"),
                    ProductWidth = skuItem.Value<double>("package_width"),
                    SkuAttributes = new ReadOnlyCollection<LazadaAttribute>(skuAttrs),
                    IsOnlinePro = true,
                    ColorThumbnail = string.IsNullOrWhiteSpace(skuItem.Value<string>("color_thumbnail")) ? 
                    null : new LazadaProImage(skuItem.Value<string>("color_thumbnail")),
                    OnlineSkuId = skuItem.Value<long>("SkuId"),
                    ProductName = subject,
                    SkuAttr = string.Join(Environment.NewLine, skuAttrs?.Select(v => v.AttrValue))
                };
                // A zero special price is stored as null, which keeps SKUs without a promotion out
                // of the special price range computed below.
                if (skuPrice.SpecialPrice == 0)
                {
                    skuPrice.SpecialPrice = null;
                }
                skuPrices.Add(skuPrice);
            }
            var newImageUris = new List<LazadaProImage>();
            // The product-level images are parsed from their own JSON array; an empty or missing
            // images value gives an empty array.
            if (!string.IsNullOrWhiteSpace(images))
            {
                foreach (var image in JArray.Parse(images))
                {
                    newImageUris.Add(new LazadaProImage(image.ToString()));
                }
            }

            // Package values come from the first SKU, as read above.
            var productInfo = new LazadaProduct
            {
                CategoryId = categoryId,
                ProductId = pid,
                ProductStatus = status,
                Images = newImageUris.ToArray(),
                Subject = subject,
                Description = description,
                ShortDescription = shortDescription,
                Brand = brand,
                Model = model,
                CascadeDatas = cascDatas.ToReadOnlyCollection(),
                PackageContent = packageContent,
                PackageHeight = packageHeight,
                PackageWidth = packageWith,
                PackageLength = packageLength,
                PackageWeight = packgeWeight
            };
            // SKUs are ordered by their online SKU id so the order does not depend on the API's
            // listing order.
            productInfo.SkuPrices = new ReadOnlyCollection<LazadaSkuPrice>(skuPrices.OrderBy(s => s.OnlineSkuId).ToArray());

            productInfo.LazadaAttributes = attrs.ToArray();
            productInfo.OnlineUpdateTime = modifiedTime;
            // The product link is taken from the first SKU after sorting, and is null when there
            // are no SKUs.
            productInfo.ProductUrl = skuPrices.FirstOrDefault()?.ProductUrl;
            productInfo.VideoUrl = videoUrl;
            // Promotion images are stored as JSON arrays of URLs and only the first URL is kept;
            // the null-conditional covers a deserialization that yields null, such as when the key
            // was absent and the text is empty.
            productInfo.PromotionLongImage = JsonConvert.DeserializeObject<string[]>(planLongImage)?.FirstOrDefault();
            productInfo.PromotionSquareImage = JsonConvert.DeserializeObject<string[]>(planSquareImage)?.FirstOrDefault();
            productInfo.SkuVariationInfo = new ReadOnlyCollection<LazadaVariationInfo>(skuVariationInfo);
            //计算价格
            //兼容代码，之前单一sku时是没有SkuId导致报错
            try
            {
                // If summing the quantities throws, the first SKU's quantity is used instead.
                productInfo.TotalStock = productInfo.SkuPrices.Sum(s => s.Quantity);
            }
            catch
            {
                productInfo.TotalStock = productInfo.SkuPrices.FirstOrDefault().Quantity;
            }
            // With several SKUs the price becomes a range of the lowest and highest price with two
            // decimals, for example 9.5 and 12 give 9.50-12.00.
            if (productInfo.SkuPrices.Count > 1)
            {
                productInfo.Price = productInfo.SkuPrices.Min(s => s.Price).ToString("0.00") + "-" +
                                    productInfo.SkuPrices.Max(s => s.Price).ToString("0.00");
                ;
                // Min and Max over the nullable special prices ignore nulls, so special prices of
                // null, 8 and 10 give 8.00-10.00; when every SKU has null the maximum is null, the
                // test fails and SpecialPrice stays unset.
                var spmin = productInfo.SkuPrices.Min(s => s.SpecialPrice);
                var spmax = productInfo.SkuPrices.Max(s => s.SpecialPrice);
                if (spmax > 0)
                {
                    productInfo.SpecialPrice = spmin?.ToString("0.00") + "-" + spmax?.ToString("0.00");
                }
            }
            else if (productInfo.SkuPrices.IsEmptyAndGreaterThanZero())
            {
                // With exactly one SKU the price is that SKU's price, and the special price is set
                // only when it is greater than zero.
                productInfo.Price = productInfo.SkuPrices[0]?.Price.ToString("0.00");
                if (productInfo.SkuPrices[0].SpecialPrice > 0)
                {
                    productInfo.SpecialPrice = productInfo.SkuPrices[0]?.SpecialPrice?.ToString("0.00");
                }
            }
            return productInfo;
        }

        #endregion

        #region 基础上传图片接口
        /// <summary>
        /// 上传商品图片
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="imageUrls"></param>
        /// <returns></returns>
        public List<UploadImageInfo> UploadImage(OnlineShop shop, params string[] imageUrls)
        {
            // A null or empty argument returns null rather than an empty list.
            if (imageUrls == null || !imageUrls.Any())
            {
                return null;
            }
            var uploadedUrls = new List<UploadImageInfo>();
            for (var index = 0; index < imageUrls.Length; index++)
            {
                try
                {
                    // 临时处理，图片已经是上传成功的图片了
                    if (string.IsNullOrWhiteSpace(imageUrls[index])) continue;
                    // A URL whose host matches this pattern is treated as already uploaded and
                    // returned unchanged as a success, with no download or API call.
                    string regex = @"^(http|https)://[a-zA-Z]{2}-(.+)?(-[0-9]{2})?.slatic.net";
                    // Blank entries skipped above get no result entry, so results keep the
                    // original index but the list can be shorter than the input.
                    if (Regex.IsMatch(imageUrls[index], regex))
                    {
                        uploadedUrls.Add(new UploadImageInfo(index, imageUrls[index])
                        { LazadaUrl = imageUrls[index], IsSuccess = true });
                        continue;
                    }


                    // Counts retries after a response with a message; three are allowed, so one
                    // image gets at most four upload attempts, plus any repeats that HandAuth asks
                    // for.
                    var uploadCount = 0;
                    UploadImageResponse response;
                    do
                    {
                        // The image is downloaded again on each attempt and sent as raw bytes to
                        // UploadImageByte.
                        var imageByte = ImageUtility.DownloadImage(imageUrls[index]);
                        response = APIHelper.GetLazadaApi(shop).UploadImageByte(imageByte);
                        APIHelper.LoggerInfo("UploadImage",
                            $"shop:{shop},imageUrls:{imageUrls[index]}",
                            JsonConvert.SerializeObject(response));
                        // A success entry records the source and the Lazada URL under the same
                        // index, so callers can report the image number as Index plus 1.
                        if (response?.data?.image != null)
                        {
                            uploadedUrls.Add(new UploadImageInfo(index, imageUrls[index])
                            { LazadaUrl = response.data.image.url, IsSuccess = true });
                        }
                        // A message triggers a three-second pause and another attempt until the
                        // retry count reaches 3.
                        if (!string.IsNullOrWhiteSpace(response.message) && uploadCount < 3)
                        {
                            uploadCount++;
                            Thread.Sleep(3000);
                            continue;
                        }
                        if (APIHelper.HandAuth(shop, response.code, response.message))
                            continue;
                        break;
                    }
                    while (true);
                    // HandError is given the last response; an exception it throws is caught below
                    // and recorded as a failed entry.
                    APIHelper.HandError(shop, nameof(UploadImage), response);
                }
                catch (Exception e)
                {
                    // Any failure, including a failed download, becomes an entry with IsSuccess
                    // false and the exception message, so one bad image never stops the others
                    // from uploading.
                    uploadedUrls.Add(new UploadImageInfo(index, imageUrls[index])
                    { IsSuccess = false, ErrorMessage = e.Message });
                }
            }

            return uploadedUrls;
        }

        #endregion

        #region 级联属性接口
        /// <summary>
        /// 获取级联的下一级属性列表
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="categoryId"></param>
        /// <param name="cascadeId"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public LazadaCascadeProp[] GetNextCascadeProp(OnlineShop shop,
          long categoryId, long cascadeId, string path)
        {
            try
            {
                GetNextCascadePropResponse response;
                // Repeats the call while HandAuth returns true, then lets HandError inspect the
                // last response before any data is read.
                do
                {
                    response = APIHelper.GetLazadaApi(shop).GetNextCascadeProp(categoryId, cascadeId, path);
                    APIHelper.LoggerInfo("GetNextCascadeProp",
                        $"shop:{shop},categoryId:{categoryId},cascadeId:{cascadeId},path:{path}",
                        JsonConvert.SerializeObject(response));
                } while (APIHelper.HandAuth(shop, response.code, response.message));
                APIHelper.HandError(shop, nameof(GetNextCascadeProp), response);

                List<LazadaCascadeProp> data = new List<LazadaCascadeProp>();
                // Every option shares the prop id and name of response.data.prop and gets its own
                // value id, name and leaf flag; with no options an empty array is returned.
                if (response.data?.propValue != null && response.data.propValue.IsEmptyAndGreaterThanZero())
                {
                    foreach (var val in response.data.propValue)
                    {
                        data.Add(new LazadaCascadeProp
                        {
                            Leaf = val.leaf,
                            PropValueId = val.id,
                            PropValueName = val.name,
                            PropId = response.data.prop.id,
                            PropName = response.data.prop.name
                        });
                    }
                }
                return data.ToArray();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        #endregion

        #region 添加产品接口
        /// <summary>
        /// 构建商品数据
        /// </summary>
        /// <returns></returns>
        private AddProduct ProductDatas(OnlineShop shop, LazadaProduct info, bool IsMuiltSite = false)
        {
            // Collects every upload failure so all of them can be reported together in one
            // exception near the end.
            List<string> ErrorList = new List<string>();
            info.ErrorMessage = string.Empty;

            // Attribute values that ProductInfo split on commas are grouped by name and joined
            // with commas again, for example two color_family entries Red and Blue become one
            // value Red,Blue.
            var productDatas = new Dictionary<string, string>();
            //产品属性，不包括sku属性
            if (info.LazadaAttributes != null && info.LazadaAttributes.Any())
            {
                foreach (var item in info.LazadaAttributes.GroupBy(g => g.AttrName))
                {
                    List<string> attrs = new List<string>();
                    var attrName = item.FirstOrDefault(t => !string.IsNullOrWhiteSpace(t.AttrName))?.AttrName;
                    // video and propCascade are sent through their own fields rather than as plain
                    // attributes.
                    if (string.IsNullOrWhiteSpace(attrName) || attrName == "video" ||
                        attrName == "propCascade") continue;
                    foreach (var v in item)
                    {
                        attrs.Add(v.AttrValue);
                    }
                    // Dictionary.Add throws on a duplicate key, so LazadaAttributes must not hold
                    // name, short_description, description, brand, model or a promotion image key,
                    // which are added separately below; ProductInfo removes those keys when it
                    // builds the list.
                    productDatas.Add(attrName, string.Join(",", attrs));
                }
            }
            productDatas.Add("name", info.Subject);
            // DownloadImg uploads each image in the HTML, writes the new URLs into the markup and
            // adds failures to ErrorList; the rewritten HTML is also stored back on info.
            var shortDescription = DownloadImg(shop, info.ShortDescription, "简要描述", ErrorList);//产品简要描述
            info.ShortDescription = shortDescription;
            productDatas.Add("short_description", shortDescription);
            var productDetailDesc = DownloadImg(shop, info.Description, "详情描述", ErrorList);//产品描述
            info.Description = productDetailDesc;
            productDatas.Add("description", productDetailDesc);
            productDatas.Add("brand", info.Brand);
            productDatas.Add("model", info.Model);
            // video is sent only when VideoUrl is not empty, so an existing video is never cleared
            // by this request.
            if (!info.VideoUrl.IsEmpty())
                productDatas.Add("video", info.VideoUrl);
            if (!info.PromotionLongImage.IsEmpty())
            {
                // UploadImage returns one entry here because exactly one non-empty URL is given,
                // so FirstOrDefault yields that entry.
                var longImageUrls = UploadImage(shop, info.PromotionLongImage);
                var imageInfo = longImageUrls.FirstOrDefault();
                // On success the uploaded URL replaces the source on info, so the stored product
                // keeps the Lazada URL; on failure the key is left out and the error is collected.
                if (imageInfo.IsSuccess)
                {
                    info.PromotionLongImage = imageInfo.LazadaUrl;
                    productDatas.Add("promotion_long_image", info.PromotionLongImage);
                }
                else
                {
                    ErrorList.Add($"营销图上传失败；链接：{imageInfo.SourceUrl}；原因：{imageInfo.ErrorMessage}");
                }
            }
            if (!info.PromotionSquareImage.IsEmpty())
            {
                var longImageUrls = UploadImage(shop, info.PromotionSquareImage);
                var imageInfo = longImageUrls.FirstOrDefault();
                if (imageInfo.IsSuccess)
                {
                    info.PromotionSquareImage = imageInfo.LazadaUrl;
                    productDatas.Add("promotion_square_image", info.PromotionSquareImage);
                }
                else
                {
                    ErrorList.Add($"营销图上传失败；链接：{imageInfo.SourceUrl}；原因：{imageInfo.ErrorMessage}");
                }
            }
            var skuInfos = new List<SkuInfo>();
            if (info.SkuPrices != null && info.SkuPrices.Any())
            {
                // When the first variation's Customize flag is set, every SKU's color thumbnail is
                // cleared below and nothing is uploaded for it.
                bool isThumbnail = false;
                if (info.SkuVariationInfo.IsEmptyAndGreaterThanZero())
                {
                    isThumbnail = info.SkuVariationInfo[0].Customize;
                }
                foreach (var skuInfo in info.SkuPrices)
                {
                    // The SKU label used in error messages joins name:value pairs with semicolons,
                    // for example color_family:Red;size:M.
                    string skuName = string.Empty;
                    if (skuInfo.SkuAttributes != null && skuInfo.SkuAttributes.Any())
                    {
                        skuName = string.Join(";", skuInfo.SkuAttributes.Select(t => t.AttrName + ":" + t.AttrValue));
                    }
                    // Sale properties are sent as a name to value map; two SKU attributes with the
                    // same name would make Add throw.
                    var skuDic = new Dictionary<string, string>();
                    if (skuInfo.SkuAttributes != null && skuInfo.SkuAttributes.Any())
                    {
                        foreach (var skuAttr in skuInfo.SkuAttributes)
                        {
                            skuDic.Add(skuAttr.AttrName, skuAttr.AttrValue);
                        }
                    }
                    var newImageUrls = new List<UploadImageInfo>();
                    if (skuInfo.ImageUrls != null && skuInfo.ImageUrls.Any())
                    {

                        //批量上传图片
                        newImageUrls = UploadImage(shop, skuInfo.ImageUrls.Select(t => t.ImageUri).ToArray());

                        // Failed images stay in the list with their source URL and IsUploadFailed
                        // set, so the caller can show which ones failed, while the error list
                        // makes the method throw before anything is sent.
                        if (newImageUrls != null && newImageUrls.Any())
                        {
                            var skuImgs = new List<LazadaProImage>();
                            foreach (var imgInfo in newImageUrls)
                            {
                                if (imgInfo.IsSuccess)
                                    skuImgs.Add(new LazadaProImage(imgInfo.LazadaUrl));
                                else
                                {
                                    skuImgs.Add(new LazadaProImage(imgInfo.SourceUrl) { IsUploadFailed = true, Message = imgInfo.ErrorMessage });
                                    ErrorList.Add($"商品规格（{skuName}）第{imgInfo.Index + 1}张图上传失败；链接：{imgInfo.SourceUrl}；原因：{imgInfo.ErrorMessage}");
                                }
                            }
                            // info is updated in place, so after a failed call the successfully
                            // uploaded images already hold Lazada URLs; if those URLs match the
                            // pattern UploadImage treats as already uploaded, a later call does
                            // not upload them again.
                            skuInfo.ImageUrls = skuImgs?.ToArray();
                        }
                    }
                    // Base prices come from the SKU and may be replaced by the MY venture price
                    // below.
                    var price = skuInfo.Price;
                    var specialPrice = skuInfo.SpecialPrice;
                    var datas = new List<OtherVentures>();
                    // Per-country prices are used only when the SKU itself is marked IsMuiltSite
                    // and has venture prices.
                    if (skuInfo.IsMuiltSite && skuInfo.VenturesSkuPrice != null && skuInfo.VenturesSkuPrice.Any())
                    {
                        foreach (var item in skuInfo.VenturesSkuPrice)
                        {
                            // When the method is called with IsMuiltSite set, the MY entry's
                            // prices replace the SKU's own price and special price, for example a
                            // base price of 10 and an MY price of 12 send 12 as price.
                            if (IsMuiltSite && item.CountryCode == "MY")
                            {
                                if (item.Price.HasValue)
                                    price = item.Price.GetValueOrDefault();
                                if (item.SpecialPrice.HasValue)
                                    specialPrice = item.SpecialPrice.GetValueOrDefault();
                            }

                            // Every venture entry, MY included, is also sent in OtherVentures with
                            // its retail and sales price.
                            datas.Add(new OtherVentures()
                            {
                                CountryCode = item.CountryCode,
                                retail_price = item.Price,
                                sales_price = item.SpecialPrice
                            });
                        }
                    }

                    if (isThumbnail)
                    {
                        skuInfo.ColorThumbnail = null;
                    }
                    // A thumbnail is uploaded only when a non-blank URL is present; the result
                    // then replaces ColorThumbnail on info.
                    var colorThumbnail = string.IsNullOrWhiteSpace(skuInfo.ColorThumbnail?.ImageUri) ? null :
                        UploadImage(shop, skuInfo.ColorThumbnail.ImageUri);

                    // A failed thumbnail keeps its source URL with IsUploadFailed set and adds an
                    // error, which makes the method throw after all uploads have run.
                    if (colorThumbnail.IsEmptyAndGreaterThanZero())
                    {
                        if (colorThumbnail[0].IsSuccess)
                        {
                            skuInfo.ColorThumbnail = new LazadaProImage(colorThumbnail[0].LazadaUrl);
                        }
                        else
                        {
                            skuInfo.ColorThumbnail = new LazadaProImage(colorThumbnail[0].SourceUrl)
                            {
                                IsUploadFailed = true,
                            };
                            ErrorList.Add($"商品规格（{skuName}）缩略图上传失败；链接：{colorThumbnail[0].SourceUrl}；原因：{colorThumbnail[0].ErrorMessage}");
                        }
                    }

                    // Package content and dimensions come from the product level, so every SKU is
                    // sent with the same package values; a blank tax class is sent as default.
                    skuInfos.Add(new SkuInfo
                    {
                        Status = "active",
                        package_content = info.PackageContent,
                        package_length = info.PackageLength,
                        package_height = info.PackageHeight,
                        package_weight = info.PackageWeight,
                        package_width = info.PackageWidth,
                        price = price,
                        quantity = skuInfo.Quantity,
                        SellerSku = skuInfo.SellerSku,
                        ImageUrls = skuInfo.ImageUrls?.Select(i => i.ImageUri).ToList(),
                        special_price = specialPrice,
                        special_from_date = skuInfo.SpecialFromTime,
                        special_to_date = skuInfo.SpecialToTime,
                        SkuDics = skuDic,
                        tax_class = string.IsNullOrWhiteSpace(skuInfo.Taxes) ? "default" : skuInfo.Taxes,
                        OtherVentures = datas,
                        active=skuInfo.Status,
                        color_thumbnail = skuInfo.ColorThumbnail?.ImageUri
                    }
                    );
                }
            }
            var propCascadeDatas = new Dictionary<string, string>();
            var pathList = new List<string>();

            // Each stored cascade node is the deepest one of its chain; GetPath on it gives that
            // chain's path.
            if (info.CascadeDatas.IsEmptyAndGreaterThanZero())
            {
                foreach (var cas in info.CascadeDatas)
                {
                    pathList.Add(cas.GetPath());
                }
            }
            if (pathList.Any() && pathList != null)
            {
                // All cascade paths are joined with semicolons and sent under the key 26.
                propCascadeDatas.Add("26", string.Join(";", pathList));
            }
            // When Ventures is set, each venture's text is listed and MY is appended, for example
            // two ventures whose text is SG and TH give SG,TH,MY; a null Ventures sends no venture
            // list.
            var venturesList = new List<string>();
            if (info.Ventures != null)
            {
                foreach (var venture in info.Ventures)
                {
                    venturesList.Add(venture.ToString());
                }
                venturesList.Add("MY");
            }

            var productImageUrls = new List<string>();
            if (info.Images.IsEmptyAndGreaterThanZero())
            {
                var images = new List<LazadaProImage>();
                // Main images are uploaded in one call; failed ones keep their source URL, but
                // their errors make the method throw before the request is built.
                var uploadImages = UploadImage(shop, info.Images.Select(t => t.ImageUri).ToArray());
                if (uploadImages != null && uploadImages.Any())
                {
                    foreach (var img in uploadImages)
                    {
                        if (img.IsSuccess)
                        {
                            images.Add(new LazadaProImage(img.LazadaUrl));
                            productImageUrls.Add(img.LazadaUrl);
                        }

                        else
                        {
                            images.Add(new LazadaProImage(img.SourceUrl) { IsUploadFailed = true, Message = img.ErrorMessage });
                            productImageUrls.Add(img.SourceUrl);
                            ErrorList.Add($"第{img.Index + 1}张主图上传失败，链接：{img.SourceUrl}，原因：{img.ErrorMessage}");
                        }

                    }
                }
                // The main images on info are replaced with the upload results, success or not.
                info.Images = images.ToArray();
            }
            // Throwing here stops AddProduct, EditProduct and CreateGlobalProduct before any API
            // request, with one line per failed image.
            if (ErrorList.IsEmptyAndGreaterThanZero())
            {
                throw new Exception(string.Join(Environment.NewLine, ErrorList));
            }
            // AutoAllocateStock is sent as the text of the value.
            var product = new AddProduct
            {
                Attributes = productDatas,
                ImageUrls = productImageUrls.ToArray(),
                PropCascade = propCascadeDatas,
                SkuInfos = skuInfos,
                PrimaryCategory = info.CategoryId,
                AutoAllocateStock = info.AutoAllocateStock.ToString(),
                Ventures = (info.Ventures == null) ? null : string.Join(",", venturesList)
            };
            //变体信息：只有第一个变体可以带图
            if (info.SkuVariationInfo.IsEmptyAndGreaterThanZero())
            {
                // Only the first variation may carry images: it is marked HasImage when any SKU
                // has a non-empty image URL, and every other variation is forced to false.
                product.Variation = new Ms.Lazada.Sdk.Model.ProductVariationInfo();
                info.SkuVariationInfo[0].HasImage = false;
                foreach (var sku in info.SkuPrices)
                {
                    if (sku.ImageUrls != null &&
                        sku.ImageUrls.Where(s => !s.ImageUri.IsEmpty()).IsEmptyAndGreaterThanZero())
                    {
                        info.SkuVariationInfo[0].HasImage = true;
                        break;
                    }
                }
                // Up to four variations are mapped to Variation1 through Variation4; a fifth or
                // later one has no case in the switch and is not sent.
                for (int i = 0; i < info.SkuVariationInfo.Count; i++)
                {
                    if (i != 0)
                        info.SkuVariationInfo[i].HasImage = false;
                    switch (i)
                    {
                        case 0:
                            product.Variation.Variation1 = setVarination(info.SkuVariationInfo[i]);
                            break;
                        case 1:
                            product.Variation.Variation2 = setVarination(info.SkuVariationInfo[i]);
                            break;
                        case 2:
                            product.Variation.Variation3 = setVarination(info.SkuVariationInfo[i]);
                            break;
                        case 3:
                            product.Variation.Variation4 = setVarination(info.SkuVariationInfo[i]);
                            break;
                    }
                }
            }
            return product;
        }

        /// <summary>
        /// Copies one LazadaVariationInfo field by field into the SDK's variation item.
        /// </summary>
        private Ms.Lazada.Sdk.Model.ProductVariationItem setVarination(LazadaVariationInfo info)
        {
            return new Ms.Lazada.Sdk.Model.ProductVariationItem
            {
                customize = info.Customize,
                hasImage = info.HasImage,
                label = info.Label,
                name = info.Name,
                options = info.Options

            };
        }
        /// <summary>
        /// 获取详情描述
        /// </summary>
        /// <param name="description"></param>
        /// <param name="content"></param>
        /// <param name="errorList"></param>
        /// <returns></returns>
        private string DownloadImg(OnlineShop shop, string description, string content,
            List<string> errorList)
        {
            // A null description returns null, which ProductDatas then sends as a null value.
            if (description == null) return null;
            var htmlDoc = new HtmlDocument();
            htmlDoc.LoadHtml(description);
            // SelectNodes returns null when the HTML has no img element, in which case the markup
            // is returned as parsed.
            var imgs = htmlDoc.DocumentNode.SelectNodes("//img");
            if (imgs != null)
            {
                foreach (var item in imgs)
                {
                    // The src is HTML-decoded before upload, so an encoded ampersand in a query
                    // string is sent as a plain ampersand.
                    var imgurl = HttpUtility.HtmlDecode(item.GetAttributeValue("src", string.Empty));
                    if (!string.IsNullOrWhiteSpace(imgurl))
                    {
                        // Each image is uploaded separately; a blank src is left alone.
                        var lazadaUrls = UploadImage(shop, imgurl);
                        if (lazadaUrls.IsEmptyAndGreaterThanZero())
                        {
                            if (lazadaUrls[0].IsSuccess)
                            {
                                // The uploaded URL is HTML-encoded back into src, and a failure
                                // marker left from an earlier attempt is removed together with its
                                // title.
                                item.SetAttributeValue("src", HttpUtility.HtmlEncode(lazadaUrls[0].LazadaUrl));
                                if (item.GetAttributeValue("class", string.Empty) == ProductAPI.DetailUploadFailClassName)
                                {
                                    item.Attributes.Remove("class");
                                    item.Attributes.Remove("title");
                                }
                            }
                            else
                            {
                                var clssname = item.GetAttributeValue("class", string.Empty);
                                if (!string.IsNullOrWhiteSpace(clssname) && clssname == ProductAPI.DetailUploadFailClassName)
                                {
                                    item.SetAttributeValue("title", string.Empty);
                                }
                                // A failed image is marked with the ImageUploadFail class and the
                                // encoded error as its title, and keeps its original src, so a
                                // later call can retry it and clear the marker on success.
                                item.SetAttributeValue("class", ProductAPI.DetailUploadFailClassName);
                                item.SetAttributeValue("title", HttpUtility.HtmlEncode(lazadaUrls[0].ErrorMessage));
                                //还原
                                item.SetAttributeValue("src", imgurl);
                                // The error text starts with the content label that ProductDatas
                                // passes, so the user can tell the short description from the
                                // detail description.
                                errorList.Add(content + "图片上传失败，链接：" + imgurl + "；原因：" + lazadaUrls[0].ErrorMessage);
                            }
                        }
                    }
                }
            }

            // InnerHtml returns the whole document as rewritten markup.
            return htmlDoc.DocumentNode.InnerHtml;
        }

        /// <summary>
        /// 添加产品
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="info"></param>
        /// <param name="IsMuiltSite"></param>
        /// <returns></returns>
        public long AddProduct(OnlineShop shop, LazadaProduct info, bool IsMuiltSite = false)
        {
            // Every exception, including HandError's and the upload errors from ProductDatas, is
            // rethrown as a plain Exception that carries only the message.
            try
            {
                if (info == null)
                    throw new Exception("产品信息不能为空!");
                // Publishing is blocked for the shop when APIHelper.keys marks it disabled, or for
                // this category when its id is in DisabledCategoryId, and the stored reason
                // becomes the exception message.
                if (APIHelper.keys.TryGetValue(shop.ShopId, out var value))
                {
                    if (value.DisabledPublish)
                        throw new Exception(value.DisabledReason);
                    if (value.DisabledCategoryId != null && value.DisabledCategoryId.TryGetValue(info.CategoryId,
                            out var reason))
                        throw new Exception(reason);
                }

                AddProductResponse response;
                do
                {
                    // The request is rebuilt on each pass, so a HandAuth retry runs ProductDatas
                    // again on info, which was already updated with the uploaded URLs.
                    var product = ProductDatas(shop, info, IsMuiltSite);
                    response = APIHelper.GetLazadaApi(shop).AddProduct(product);
                    APIHelper.LoggerInfo("AddProduct",
                        $"shop:{shop},request:{JsonConvert.SerializeObject(product)}",
                        JsonConvert.SerializeObject(response));

                    // Success needs code 0 and a data object, and the new item id is returned.
                    if (response?.code == "0" && response.data != null)
                    {
                        return response.data.item_id;
                    }
                } while (APIHelper.HandAuth(shop, response.code, response.message));
                // HandError is also given the category id; if it returns, 0 is returned as the
                // item id.
                APIHelper.HandError(shop, nameof(AddProduct), response, info.CategoryId);
                return 0;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        #endregion

        #region 编辑产品信息
        /// <summary>
        /// 编辑产品信息
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        public bool EditProduct(OnlineShop shop, LazadaProduct info)
        {
            try
            {
                if (info == null)
                    throw new Exception("产品信息不能为空!");
                // The same shop and category blocks as AddProduct apply before anything is
                // uploaded.
                if (APIHelper.keys.TryGetValue(shop.ShopId, out var value))
                {
                    if (value.DisabledPublish)
                        throw new Exception(value.DisabledReason);
                    if (value.DisabledCategoryId != null && value.DisabledCategoryId.TryGetValue(info.CategoryId,
                            out var reason))
                        throw new Exception(reason);
                }

                EditProductResponse response;
                do
                {
                    // Unlike AddProduct, the multi-site flag comes from info.IsMultiSite rather
                    // than a parameter.
                    var product = ProductDatas(shop, info, info.IsMultiSite);
                    response = APIHelper.GetLazadaApi(shop).EditProduct(product);

                    APIHelper.LoggerInfo("EditProduct",
                        $"shop:{shop},request:{JsonConvert.SerializeObject(product)}",
                        JsonConvert.SerializeObject(response));
                    // Any response with code 0 counts as success; data is not checked.
                    if (response?.code == "0")
                    {
                        return true;
                    }
                } while (APIHelper.HandAuth(shop, response.code, response.message));
                APIHelper.HandError(shop, nameof(EditProduct), response, info.CategoryId);
                // False is returned only when HandError returns without throwing.
                return false;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        #endregion

        #region 创建全球商品接口
        /// <summary>
        /// 创建全球商品接口
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        public bool CreateGlobalProduct(OnlineShop shop, LazadaProduct info)
        {
            try
            {
                if (info == null)
                    throw new Exception("产品数据不能为空!");
                if (APIHelper.keys.TryGetValue(shop.ShopId, out LazadaPublishIntercept value))
                {
                    if (value.DisabledPublish)
                        throw new Exception(value.DisabledReason);
                    if (value.DisabledCategoryId != null && value.DisabledCategoryId.TryGetValue(info.CategoryId,
                            out var reason))
                        throw new Exception(reason);
                }

                CreateGlobalProductResponse response;
                do
                {
                    // ProductDatas is called with IsMuiltSite false, so MY venture prices never
                    // replace the base SKU prices here.
                    var product = ProductDatas(shop, info);
                    response = APIHelper.GetLazadaApi(shop).CreateGlobalProduct(product);
                    APIHelper.LoggerInfo("CreateGlobalProduct",
                        $"shop:{shop},request:{JsonConvert.SerializeObject(product)}",
                        JsonConvert.SerializeObject(response));

                    // Success needs code 0 and a data object.
                    if (response?.code == "0" && response.data != null)
                    {
                        return true;
                    }

                    // When detail entries are present, each one is turned into zero or more errors
                    // and the method then either returns or throws, so the HandAuth loop only
                    // repeats for responses without detail.
                    if (response.detail != null && response.detail.Any())
                    {
                        List<AliApiException> errors = new List<AliApiException>();

                        foreach (string errMsg in response.detail)
                        {
                            // The exact text NullPointerException: is reported with the response
                            // code and message, and the error uses the top-level message because
                            // the detail text has nothing more.
                            if (errMsg == "NullPointerException: ")
                            {
                                try
                                {
                                    // Error reporting failures are ignored so they never hide the
                                    // API error itself.
                                    ApiClient.GetGTAErrorHelpClient().SaveLazadaError(new LazadaErrorInfo
                                    {
                                        ErrorCode = response.code ?? "none",
                                        ErrorMessage = response.message ?? "none",
                                        MethodName = "CreateGlobalProduct",
                                        Version = AppContext.Version
                                    });
                                }
                                catch
                                {
                                    // ignored
                                }

                                errors.Add(new AliApiException(ShopType.Lazada, "CreateGlobalProduct", response.code, response.message));
                                continue;
                            }

                            // A detail entry is parsed as JSON only when the response has a
                            // message and IsEmptyAndGreaterThanZero holds for the entry.
                            if (!string.IsNullOrWhiteSpace(response.message) && errMsg.IsEmptyAndGreaterThanZero())
                            {
                                JObject jObject = null;
                                try
                                {
                                    jObject = JObject.Parse(errMsg);
                                }
                                catch (JsonReaderException)
                                {
                                    // not a JSON object, handled as text below
                                }
                                // A JSON entry without a true success flag counts as a failure,
                                // and its error object becomes the error text.
                                if (jObject != null && !jObject.Value<bool>("success"))
                                {
                                    var error = jObject.Value<JObject>("error");
                                    try
                                    {
                                        ApiClient.GetGTAErrorHelpClient().SaveLazadaError(new LazadaErrorInfo
                                        {
                                            ErrorCode = response.code ?? "none",
                                            ErrorMessage = response.message ?? "none",
                                            MethodName = "CreateGlobalProduct",
                                            Version = AppContext.Version
                                        });
                                    }
                                    catch
                                    {
                                        // ignored
                                    }

                                    errors.Add(new AliApiException(ShopType.Lazada, "CreateGlobalProduct", response.code, error.ToString()));
                                    continue;
                                }
                            }

                            try
                            {
                                // Every detail entry that gets this far is reported with its own
                                // text before it is scanned for field names.
                                ApiClient.GetGTAErrorHelpClient().SaveLazadaError(new LazadaErrorInfo
                                {
                                    ErrorCode = response.code ?? "none",
                                    ErrorMessage = errMsg,
                                    MethodName = "CreateGlobalProduct",
                                    Version = AppContext.Version
                                });
                            }
                            catch
                            {
                                // ignored
                            }

                            // [["title"],["title"],...
                            var matche = Regex.Matches(errMsg, "\\[\"[^\"]+\"\\]");
                            // Each bracketed quoted name becomes one error, for example
                            // [["title"],["price"]] gives the errors title and price.
                            if (matche != null && matche.Count > 0)
                            {
                                foreach (var item in matche)
                                {
                                    // Brackets and quotes are stripped to leave the bare name.
                                    var t = item.ToString().Replace("[", "").Replace("]", "").Replace("\"", "");
                                    if (!string.IsNullOrWhiteSpace(t))
                                    {
                                        errors.Add(new AliApiException(ShopType.Lazada, "CreateGlobalProduct", response.code, t));
                                    }

                                }
                            }
                            else if (!string.IsNullOrWhiteSpace(errMsg) && !errMsg.TrimStart().StartsWith("{"))
                            {
                                // Text without bracketed names becomes one error unless it starts
                                // with a brace; JSON text reaching this point, such as an object
                                // with success true, adds nothing.
                                errors.Add(new AliApiException(ShopType.Lazada, "CreateGlobalProduct", response.code, errMsg));
                            }
                        }

                        // When no detail entry produced an error the call is treated as a success
                        // even though code was not 0.
                        if (errors != null && errors.Count == 0)
                            return true;
                        // All collected errors are joined into one message, one error per line.
                        throw new Exception(string.Join("\r\n", errors.Select(s => s.Message)));
                    }
                } while (APIHelper.HandAuth(shop, response.code, response.message));
                // Reached when there was no detail and HandAuth ended the loop; the outer catch
                // rewraps this exception as a plain Exception with the same message.
                throw new AliApiException(ShopType.Lazada, "CreateGlobalProduct", response.code, response.message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region video
        /// <summary>
        /// Uploads a local video in parts, makes a cover image from its shell thumbnail and returns
        /// the video id, or an empty string when the API reports no success.
        /// </summary>
        public string UploadVideo(OnlineShop shopInfo, VideoInfo model)
        {

            try
            {
                var lAPI = APIHelper.GetLazadaApi(shopInfo);
                FileInfo f = new FileInfo(model.VideoUrl);

                if (f != null && f.Exists)
                {
                    // Files of 100 MB or more are rejected: 104,857,600 bytes give exactly 100 and
                    // fail the test.
                    if ((f.Length / Math.Pow(1024, 2)) < 100)
                    {

                        // The upload session is opened with the path and byte size; a session that
                        // does not report success makes the method return an empty string.
                        var init = lAPI.InitCreateVideo(model.VideoUrl, Convert.ToInt32(f.Length));
                        if (init.success)
                        {
                            var upload_id = init.upload_id;

                            // The whole file is read into memory and then sent in slices, so the
                            // size limit above also bounds the memory used.
                            int byteCount = Convert.ToInt32(f.Length); //字节数
                            var byteArr = System.IO.File.ReadAllBytes(model.VideoUrl);
                            int start = 0;
                            int PartNumber = 0;
                            List<parts> items = new List<parts>();
                            while (byteCount - start > 0)//上传视频文件
                            {
                                // Slices are at most 1024 times 4096 bytes; a 10,000,000 byte file
                                // gives slices of 4,194,304, 4,194,304 and 1,611,392 bytes.
                                var blockByte = new byte[byteCount - start > 1024 * 4096 ? 1024 * 4096 : byteCount - start];
                                Buffer.BlockCopy(byteArr, start, blockByte, 0, blockByte.Length);
                                start += blockByte.Length;
                                // The part argument is the zero-based PartNumber before it is
                                // incremented, and the count argument is the byte count divided by
                                // the slice size with integer division, 2 for the 10,000,000 byte
                                // example.
                                var creat = lAPI.UploadVideoBlock(upload_id, 
                                    PartNumber.ToString() ?? "", (byteCount / (1024 * 4096)).ToString() ?? "", blockByte, model.VideoUrl);
                                // The recorded partNumber is taken after the increment, so the
                                // list sent on completion numbers parts from 1 together with each
                                // part's eTag.
                                PartNumber++;
                                parts item = new parts();
                                item.partNumber = PartNumber;
                                item.eTag = creat.e_tag;
                                items.Add(item);
                            }

                            //获取我们准备好的png格式本地视频封面图

                            var p = model.VideoUrl.LastIndexOf('\\') + 1;
                            // The file name without extension is cut between the last backslash
                            // and the last dot, so a path ending in \clips\demo.mp4 gives demo and
                            // a cover file named demo.jpg in the temp images folder.
                            var p1 = model.VideoUrl.LastIndexOf(".");
                            var name = model.VideoUrl.Substring(p, p1 - p);
                            var pngPath = AppUtility.Temp_Images + "\\" + name + ".jpg";
                            // The cover is the Windows shell's extra-large thumbnail of the video
                            // file, saved to the temp path so UploadImage can read it from disk.
                            var bitmap = ShellFile.FromFilePath(model.VideoUrl).Thumbnail.ExtraLargeBitmap;
                            bitmap.Save(pngPath);                           

                            // The local path is not blank, so UploadImage returns one entry at
                            // index 0, and its Lazada URL is used as the cover.
                            var images = UploadImage(shopInfo, pngPath);

                            // The temporary cover file is deleted once it has been uploaded.
                            System.IO.File.Delete(pngPath);

                            // Completing the upload sends the parts list as JSON, a fixed title
                            // and the cover URL.
                            var CreatBlock = lAPI.CompleteCreateVideo(upload_id, Newtonsoft.Json.JsonConvert.SerializeObject(items), "视频上传", images[0].LazadaUrl);
                            // A successful completion without a video id falls through to the
                            // empty-string result.
                            if (CreatBlock.success)
                            {
                                if (!string.IsNullOrWhiteSpace(CreatBlock.video_id))
                                {
                                    return CreatBlock.video_id;
                                }
                            }
                        }

                    }
                    else
                    {
                        throw new Exception("视频最大只能100MB");
                    }

                }
                else
                {
                    throw new Exception("指定的文件路径不正确");
                }

            }
            catch (Exception)
            {
                // The rethrow keeps the original exception and stack trace.
                throw;
            }

            return string.Empty;
        }

        /// <summary>
        /// Decodes an image from the bytes through a MemoryStream.
        /// </summary>
        private System.Drawing.Image ByteArrayToImage(byte[] bytes)
        {
            using (MemoryStream Stream = new MemoryStream(bytes))
            {
                return System.Drawing.Image.FromStream(Stream);
            }
        }
        #endregion

        #region
        /// <summary>
        /// 获取上传视频信息
        /// </summary>
        /// <param name="shopInfo"></param>
        /// <param name="videoId"></param>
        /// <returns></returns>
        public VideoInfo GetVideo(OnlineShop shopInfo, string videoId)
        {
            // Polls the video until it has a playable URL or reaches a final failure state.
            var lAPI = APIHelper.GetLazadaApi(shopInfo);

            do
            {
                var videoModel = new VideoInfo();
                var response = lAPI.GetVideo(videoId);
                // A null or unsuccessful response ends the polling with an empty VideoInfo.
                if (response == null || response.success == false)
                {
                    break;
                }
                // Once a video URL exists, the cover and video URLs are returned.
                if (!string.IsNullOrWhiteSpace(response.video_url))
                {
                    videoModel.ThumbnailUrl = response.cover_url;
                    videoModel.VideoUrl = response.video_url;
                    return videoModel;
                }
                // Deleted, failed transcoding and failed audit are final states and return an
                // empty VideoInfo.
                if (response.state == "DELETED" || response.state == "TRANSCODE_FAILED" || response.state == "AUDIT_FAILED")
                {
                    return new VideoInfo();
                }
                // Any other state waits 15 seconds and asks again, with no upper bound on the
                // number of attempts.
                Thread.Sleep(15000);
            } while (true);
            return new VideoInfo();
        }

        /// <summary>
        /// One uploaded part as recorded for CompleteCreateVideo, serialized with Newtonsoft.Json
        /// under the property names shown.
        /// </summary>
        class parts
        {
            /// <summary>
            /// One-based part number, matching the order in which the slices were sent.
            /// </summary>
            public int partNumber { get; set; }

            /// <summary>
            /// The e_tag returned by UploadVideoBlock for this part.
            /// </summary>
            public string eTag { get; set; }
        }
        #endregion
    }
}
