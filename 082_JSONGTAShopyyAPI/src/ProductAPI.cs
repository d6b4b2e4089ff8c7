/*
 * Wraps the Shopyy store API for products: it reads product pages, brands, categories and SKUs;
 * pushes product updates and new products; and checks shop credentials. Each call builds a client
 * for the given shop through ApiHelper.GetShopyyApi and sends its request. It then logs the
 * request and raw response through ApiHelper.LoggerInfo, and either maps the response into local
 * entities or throws with the serialized response. A single shared instance is exposed through
 * Current. All public methods except AuthorVerifi catch any exception and rethrow a plain
 * Exception that carries only the original message, so callers can match on message text but not
 * on exception type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.Entity;
using JSON.GTA.API.Contract;
using JSON.GTA.Shopyy.Entity;
using MS.Shopyy.Sdk;
using MS.Shopyy.Sdk.Request;
using MS.Shopyy.Sdk.Response;
using Newtonsoft.Json;
using JSON.GTA.Shopyy.API.Model;

namespace JSON.GTA.Shopyy.API
{
    /// <summary>
    /// 商品接口
    /// </summary>
    public class ProductAPI
    {
        /// <summary>
        /// The only instance, created when the type initializes; the class declares no other
        /// fields, so callers sharing it share no per-call state.
        /// </summary>
        private static readonly ProductAPI _current = new ProductAPI(); //ProductAPI

        /// <summary>
        /// Private so that Current is the only way to obtain an instance.
        /// </summary>
        private ProductAPI() { }

        /// <summary>
        /// ProductAPI
        /// </summary>
        public static ProductAPI Current
        {
            // Returns the same instance on every call.
            get { return _current; }
        }

        /// <summary>
        /// 根据传进来的数据查询数据
        /// </summary>
        /// <param name="shopInfo">店铺信息</param>
        /// <param name="info">查询条件</param>
        /// <param name="failureIdList">错误的Id(取关联商品详细时出错)</param>
        /// <returns></returns>
        public List<ShopyyProduct> GetShopyyProductInfo(OnlineShop shopInfo, ShopyyProductList info, out List<long> failureIdList)
        {
            try
            {
                // Only the query object is checked here; the method leaves by throwing, so the
                // compiler accepts that failureIdList is never assigned on this path.
                if (info == null)
                {
                    throw new DataException("店铺数据信息有误,请检查店铺授权状态!");
                }
                // Collects ids of related goods whose lookup failed. A product with such an id is
                // left out of the result entirely, and its failing id is recorded here instead.
                failureIdList = new List<long>();
                var listInfo = new List<ShopyyProduct>();
                // Copies the paging and filter fields one to one from the caller's query into the
                // SDK request.
                var shopyyProductListRequest = new ShopyyGoodsListRequest
                {
                    page_no= info.page_no,
                    page_size= info.page_size,
                    category_id = info.category_id,
                    codeno = info.codeno,
                    id = info.id,
                    start_time = info.start_time,
                    end_time = info.end_time,
                    status = info.status,
                    max_id = info.max_id
                };
                //查询API
                var entity = ApiHelper.GetShopyyApi(shopInfo).GoodsList(shopyyProductListRequest);
                // The request JSON, the shop id and the full response JSON are logged before the
                // code is checked, so failed calls are logged as well.
                ApiHelper.LoggerInfo("GetShopyyProductInfo", "info:" + JsonConvert.SerializeObject(shopyyProductListRequest) + ",shopId:" + shopInfo.ShopIdentity, JsonConvert.SerializeObject(entity));
                //成功返回
                if (entity.code == 0 && entity.data != null && entity.data.Any())
                {
                    // Success needs code 0 and at least one product, so an empty page is thrown
                    // like an error with the serialized response. Each product then passes through
                    // image groups, SKUs, SKU options and related goods before its own fields are
                    // mapped.
                    foreach (var t in entity.data)
                    {
                        // One group per spec value; within a group, spec.image comes first,
                        // followed by spec.images in order.
                        var shopyyMutiSpecImageses = new List<ShopyyMutiSpecImages>();
                        // When the album or its spec_image list is missing, the product ends up
                        // with an empty MutiSpecImages array.
                        if (t.images_album?.spec_image != null && t.images_album.spec_image.Any())
                        {
                            foreach (var spec in t.images_album.spec_image)
                            {
                                var shopyyProImages = new List<ShopyyProImage>();
                                var shopyyMutiSpecImage = new ShopyyMutiSpecImages
                                {
                                    MutiSpecValue = spec.muti_spec_value
                                };
                                shopyyProImages.Add(new ShopyyProImage(spec.image));
                                if (spec.images != null && spec.images.Any())
                                {
                                    foreach (var i in spec.images)
                                    {
                                        shopyyProImages.Add(new ShopyyProImage(i));
                                    }
                                }
                                shopyyMutiSpecImage.Images = shopyyProImages?.ToArray();
                                shopyyMutiSpecImageses.Add(shopyyMutiSpecImage);
                            }
                        }
                        // Gallery order is the main image first, then t.images; for example image
                        // "a" with images ["b","c"] gives [a, b, c]. UpdateGoods and AddGoods
                        // later treat the first entry as the main image.
                        var shopyyOtherImages = new List<ShopyyProImage>();
                        shopyyOtherImages.Add(new ShopyyProImage(t.image));
                        for (int i = 0; i < t.images.Length; i++)
                        {
                            shopyyOtherImages.Add(new ShopyyProImage(t.images[i]));
                        }
                        var shopyySkuProperty = new List<ShopyySkuProperty>();
                        // Every numeric SKU field arrives as a string and is parsed with the
                        // current culture; a null or malformed value throws, the outer catch
                        // rewraps it, and the whole page fails rather than one product.
                        if (t.sku != null && t.sku.Any())
                        {
                            foreach (var sku in t.sku)
                            {
                                // SkuValue turns "<br />" separators into CRLF. UpdateGoods and
                                // AddGoods rely on this when they split it again: "Color:Red<br
                                // />Size:M" becomes "Color:Red\r\nSize:M", which they send as
                                // "Red_M". is_instock and status count as set only when equal to
                                // "1".
                                shopyySkuProperty.Add(new ShopyySkuProperty
                                {
                                    SkuBarcode=sku.barcode,
                                    SkuCodeno=sku.codeno,
                                    SkuName=sku.base_name?.ToString(),
                                    SkuPrice= double.Parse(sku.price),
                                    SkuStock=int.Parse(sku.stock_nums),
                                    SkuValue = sku.sku_value.Replace("<br />", "\r\n"),
                                    SkuWeight= double.Parse(sku.weight),
                                    CostPrice= double.Parse(sku.cost_price),
                                    MarketPrice= double.Parse(sku.market_price),
                                    SkuId= long.Parse(sku.id),
                                    IsInstock= sku.is_instock=="1",
                                    SkuCode=sku.sku_code,
                                    SkuStatus= sku.status=="1"?ProductSkuStatus.Used:ProductSkuStatus.Unused,
                                    CreateTime= ApiHelper.GetDateTime(sku.create_time),
                                    UpdateTime= ApiHelper.GetDateTime(sku.update_time)
                                });
                            }
                        }
                        var shopyySkuOption=new List<ShopyySkuOption>();
                        if (t.sku_options!=null&& t.sku_options.Any())
                        {
                            // Each option carries parallel arrays son, son_id, son_price and
                            // son_weight; son's length drives the inner loop. The other three
                            // arrays therefore need at least as many entries, or indexing throws.
                            for (int i = 0; i < t.sku_options.Length; i++)
                            {
                                // An option with no son values still gets added, with an empty
                                // read-only values collection.
                                var child = new List<ShopyySkuOptionValue>();
                                if (t.sku_options[i].son!=null&&t.sku_options[i].son.Any())
                                {
                                    for (int j = 0; j < t.sku_options[i].son.Length; j++)
                                    {
                                        child.Add(new ShopyySkuOptionValue
                                        {
                                            SonId= long.Parse(t.sku_options[i].son_id[j]),
                                            SonPrice=double.Parse(t.sku_options[i].son_price[j]),
                                            SonWeight=double.Parse(t.sku_options[i].son_weight[j]),
                                            SonValue=t.sku_options[i].son[j]
                                        });
                                    }
                                }
                                shopyySkuOption.Add(new ShopyySkuOption
                                {
                                    SonName=t.sku_options[i].name,
                                    SonValues=new System.Collections.ObjectModel.ReadOnlyCollection<ShopyySkuOptionValue>(child)
                                });
                            }
                        }
                        // Each related id costs one extra GoodsList request by id, so a product
                        // with five related goods makes five more calls.
                        var shopyyContactProduct = new List<ShopyyContactProduct>();
                        if (t.rel_goods!=null && t.rel_goods.Any())
                        {
                            // Set when a related product cannot be fetched; after the inner loop
                            // it makes the outer loop skip this product.
                            bool isGoto = false;
                            foreach (var rel in t.rel_goods)
                            {
                                var goodsEntity = ApiHelper.GetShopyyApi(shopInfo).GoodsList(new ShopyyGoodsListRequest() { id = long.Parse(rel) });
                                ApiHelper.LoggerInfo("GetShopyyProductInfoSingle", "ProductId:" + rel + ",shopId:" + shopInfo.ShopIdentity, JsonConvert.SerializeObject(goodsEntity));
                                // The link is TwoWay when the related product's own rel_goods
                                // contains this product's id, otherwise OneWay. Example: product
                                // 10 lists "20", and product 20 lists "10" back, so the link is
                                // TwoWay.
                                if (goodsEntity.code == 0 && goodsEntity.data != null && goodsEntity.data.Any())
                                {
                                    shopyyContactProduct.Add(new ShopyyContactProduct
                                    {
                                        Image= goodsEntity.data[0].image,
                                        ProductId= long.Parse(rel),
                                        ProductName= goodsEntity.data[0].base_name,
                                        StoreSku= goodsEntity.data[0].codeno,
                                        ContactType= goodsEntity.data[0].rel_goods!=null&& goodsEntity.data[0].rel_goods.Contains(t.id)?ContactTypeEnum.TwoWay:ContactTypeEnum.OneWay
                                    });
                                }
                                else
                                {
                                    // The first failed lookup records its id and stops checking
                                    // the remaining related ids of this product; other products on
                                    // the page are still processed.
                                    failureIdList.Add(long.Parse(rel));
                                    isGoto = true;
                                    break;
                                }
                            }
                            if (isGoto)
                            {
                                continue;
                            }
                        }
                        t.detail = t.detail?.Replace("src=\"//", "src=\"http://");
                        // Every numeric string is parsed here, and a null or non-numeric value
                        // throws and fails the whole call. spec_mode is parsed as long and cast to
                        // byte before becoming the enum, so "1" maps to value 1. LocalUpdateTime
                        // records the local clock at fetch time, and a null tags array becomes an
                        // empty string.
                        var service = new ShopyyProduct
                        {
                            BrandId = long.Parse(t.brand_id),
                            BrandName = t.brand_name,
                            Category = t.category_name,
                            CategoryId = long.Parse(t.category_id),
                            CategoryPath = string.Join(",", t.category_path_name),
                            BuyCounts = int.Parse(t.buy_counts),
                            WishListCounts = int.Parse(t.wishlist_counts),
                            VisitCounts = int.Parse(t.visit_counts),
                            CommentCounts = int.Parse(t.comment_counts),
                            CommentValue = int.Parse(t.comment_value),
                            CostPrice = double.Parse(t.cost_price),
                            MarketPrice = double.Parse(t.market_price),
                            Price = double.Parse(t.price),
                            CreateTime = ApiHelper.GetDateTime(t.create_time),
                            ModifyTime = ApiHelper.GetDateTime(t.modify_time),
                            OfflineTime = ApiHelper.GetDateTime(t.down_time),
                            OnlineTime = ApiHelper.GetDateTime(t.up_time),
                            SaleStartTime = ApiHelper.GetDateTime(t.start_time),
                            SaleEndTime = ApiHelper.GetDateTime(t.end_time),
                            LocalUpdateTime = DateTime.Now,
                            SpecialOfferId = int.Parse(t.special_offer_id),
                            StoreCode = t.codeno,
                            Subject = t.base_name,
                            Discount = t.discount,
                            StoreId = int.Parse(t.store_id),
                            ListOrder = long.Parse(t.listorder),
                            TemplatePage = t.template_page,
                            Detail = t.detail,
                            MiniDetail = t.mini_detail,
                            KeywordsSeo = t.keywords,
                            DescriptSeo = t.descript,
                            TitleSeo = t.title,
                            Weight = double.Parse(t.weight),
                            StockNums = int.Parse(t.stock_nums),
                            SpecType = (ProductSpecStatus)(byte)long.Parse(t.spec_mode),
                            GoodsTags = t.tags == null ? string.Empty : string.Join(",", t.tags),
                            GoodsTypeId = int.Parse(t.goods_type_id),
                            GroupCode = t.group_codeno,
                            IsBookable = t.is_bookable == "1",
                            IsDiyRemark = t.is_diy_remark == "1",
                            IsFreeShipping = t.is_free_shipping == "1",
                            IsSaleMode = t.sale_mode == "1",
                            MainImage = t.image,
                            OtherImages = shopyyOtherImages?.ToArray(),
                            ProductId = long.Parse(t.id),
                            RackStatus = t.status=="1"?ProductOnlineStatus.Online:ProductOnlineStatus.Offline,
                            MutiSpecImageName= t.images_album?.spec_name,
                            MutiSpecImages= shopyyMutiSpecImageses?.ToArray(),
                            SkuPropertys = new System.Collections.ObjectModel.ReadOnlyCollection<ShopyySkuProperty>(shopyySkuProperty),
                            SkuOptions = new System.Collections.ObjectModel.ReadOnlyCollection<ShopyySkuOption>(shopyySkuOption),
                            ContactProducts= new System.Collections.ObjectModel.ReadOnlyCollection<ShopyyContactProduct>(shopyyContactProduct)
                        };
                        // For spec_mode "0", the first SKU fills the Single* fields, which
                        // UpdateGoods and AddGoods send when SpecType is Unused. SingleSkuValue
                        // keeps the raw sku_value, without the "<br />" replacement applied to
                        // SkuValue.
                        if (t.spec_mode== "0" && t.sku != null && t.sku.Any())
                        {
                            service.SingleSkuBarcode = t.sku[0].barcode;
                            service.SingleSkuCode = t.sku[0].codeno;
                            service.SingleSkuName = t.sku[0].base_name;
                            service.SingleSkuStock = int.Parse(t.sku[0].stock_nums);
                            service.SingleSkuValue = t.sku[0].sku_value;
                        }
                        listInfo.Add(service);
                    }
                    // The result can hold fewer products than the page returned, because products
                    // whose related goods failed are skipped.
                    return listInfo;
                }
                else//失败返回
                {
                    // The failure message is the whole serialized response, including its code.
                    throw new Exception(JsonConvert.SerializeObject(entity));
                }
            }
            catch (Exception ex)
            {
                // DataException and SDK errors alike reach the caller as a plain Exception with
                // the same message.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 获取品牌信息
        /// </summary>
        /// <param name="shopInfo">店铺信息</param>
        public List<ShopyyBrand> GetBrandList(OnlineShop shopInfo)
        {
            try
            {
                // Only a code 0 response with a non-empty brand list returns; code 0 with an empty
                // or missing list falls through to the throw below, just like an error code.
                var listInfo = new List<ShopyyBrand>();
                //查询API
                var entity = ApiHelper.GetShopyyApi(shopInfo).BrandList();
                ApiHelper.LoggerInfo("GetBrandList", "shopId:" + shopInfo.ShopIdentity, JsonConvert.SerializeObject(entity));
                //成功返回
                if (entity.code == 0)
                {
                    // A null data object is covered by the null-conditional, so it ends in the
                    // throw rather than a NullReferenceException.
                    if (entity.data?.list != null && entity.data.list.Any())
                    {
                        foreach (var t in entity.data.list)
                        {
                            listInfo.Add(new ShopyyBrand
                            {
                                Id = t.id,
                                BaseName = t.base_name,
                                Descript = t.descript,
                                Keywords = t.keywords,
                                Title = t.title
                            });
                        }
                        return listInfo;
                    }
                }
                //失败返回
                throw new Exception(JsonConvert.SerializeObject(entity));
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 获取所有目录
        /// </summary>
        /// <param name="shopInfo">店铺信息</param>
        public List<ProductCategory> GetCategoryList(OnlineShop shopInfo)
        {
            try
            {
                // Rejects a missing shop before any request is built.
                if (shopInfo == null)
                {
                    throw new DataException("店铺数据信息有误,请检查店铺授权状态!");
                }
                var listInfo = new List<ProductCategory>();
                //查询API
                var entity = ApiHelper.GetShopyyApi(shopInfo).CategoryList();
                ApiHelper.LoggerInfo("GetCategoryList", "shopId:" + shopInfo.ShopIdentity, JsonConvert.SerializeObject(entity));
                //成功返回
                if (entity.code == 0 && entity.data != null && entity.data.Any())
                {
                    // Each category triggers one more call to the product client to look up its
                    // Chinese name. The lookup uses the trimmed base_name and the ZN_CN language,
                    // so a page of n categories costs n + 1 remote calls.
                    foreach (var t in entity.data)
                    {
                        //中文名
                        var cn = ApiClient.GetPmsProductClient().SelectChineseCategory(new ChineseCategory
                        {
                            CategoryName = t.base_name.Trim(),
                            Language = ShopSite.ZN_CN
                        });
                        // Id and parent id are copied as given; only listorder arrives as a string
                        // and is parsed, so a non-numeric value throws and fails the call.
                        listInfo.Add(new ProductCategory
                        {
                            CategoryId = t.id,
                            CatetoryName = t.base_name,
                            CatetoryCnName = cn.CategoryCnName,
                            ListOrder = long.Parse(t.listorder),
                            ParentId = t.parent_id,
                            SeoTitle = t.title,
                            SeoKeywords = t.keywords,
                            SeoDescript = t.descript
                        });
                    }
                    return listInfo;
                }
                else//失败返回
                {
                    throw new Exception(JsonConvert.SerializeObject(entity));
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// SKU查询
        /// </summary>
        /// <param name="shopInfo">店铺信息</param>
        /// <param name="info">SKU查询的条件</param>
        public List<ShopyySkuProperty> GetSkuList(OnlineShop shopInfo, ShopyySkuList info)
        {
            try
            {
                if (shopInfo == null)
                {
                    throw new DataException("店铺数据信息有误,请检查店铺授权状态!");
                }
                var listInfo = new List<ShopyySkuProperty>();
                // Copies the caller's paging, filter and sort fields one to one into the SDK
                // request.
                var shopyySkuList = new ShopyySkuListRequest
                {
                    goods_codeno = info.goods_codeno,
                    is_instock = info.is_instock,
                    order_by = info.order_by,
                    page_no = info.page_no,
                    page_size = info.page_size,
                    sku_codeno = info.sku_codeno
                };
                //查询API
                var entity = ApiHelper.GetShopyyApi(shopInfo).SkuList(shopyySkuList);
                ApiHelper.LoggerInfo("GetSkuList", "info:" + JsonConvert.SerializeObject(shopyySkuList) + ",shopId:" + shopInfo.ShopIdentity, JsonConvert.SerializeObject(entity));
                //成功返回
                if (entity.code == 0 && entity.data != null && entity.data.Any())
                {
                    foreach (var t in entity.data)
                    {
                        // This response already carries typed prices, stock, weight and id, so
                        // nothing is parsed here; sku_value is copied without the "<br />"
                        // replacement that GetShopyyProductInfo applies.
                        listInfo.Add(new ShopyySkuProperty
                        {
                            CostPrice = t.cost_price,
                            MarketPrice = t.market_price,
                            IsInstock = t.is_instock == "1",
                            CreateTime = ApiHelper.GetDateTime(t.create_time),
                            UpdateTime = ApiHelper.GetDateTime(t.update_time),
                            SkuId = t.id,
                            SkuBarcode = t.barcode,
                            SkuCode = t.sku_code,
                            SkuCodeno = t.codeno,
                            SkuName = t.base_name,
                            SkuPrice = t.price,
                            SkuStatus = t.status == "1" ? ProductSkuStatus.Used : ProductSkuStatus.Unused,
                            SkuValue = t.sku_value,
                            SkuStock = t.stock_nums,
                            SkuWeight = t.weight
                        });
                    }
                }
                // Reached after a successful page and after a non-zero code alike, in neither case
                // throwing; an empty list therefore stands both for no matching SKUs and for a
                // rejected request, which only the log tells apart.
                return listInfo;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 修改商品
        /// </summary>
        /// <param name="shopInfo">店铺信息</param>
        /// <param name="info">需要修改商品的数据</param>
        public bool UpdateGoods(OnlineShop shopInfo, ShopyyProduct info)
        {
            try
            {
                if (shopInfo == null)
                {
                    throw new DataException("店铺数据信息有误,请检查店铺授权状态!");
                }
                // The request holds a list of goods, but this method always sends exactly one
                // product.
                var requestList = new ShopyyUpdateGoodsRequest();
                requestList.goods_res_ = new List<GoodsRes>();
                // Up to five option strings, each formatted as "Name:v1,v2"; for example option
                // Color with values Red and Blue becomes "Color:Red,Blue". Slots without an option
                // stay empty strings.
                string sku_option1 = string.Empty, sku_option2 = string.Empty, sku_option3 = string.Empty, sku_option4 = string.Empty, sku_option5 = string.Empty;
                if (info.SkuOptions!=null && info.SkuOptions.Any()&& info.SkuOptions != null && info.SkuOptions.Any())
                {
                    // Only the first five options are placed into slots; a sixth or later option
                    // is built but not sent.
                    for (int i = 0; i < info.SkuOptions.Count(); i++)
                    {
                        var item = info.SkuOptions[i].SonName + ":" + string.Join(",", info.SkuOptions[i].SonValues.Select(t => t.SonValue));
                        if (i == 0)
                        {
                            sku_option1 = item;
                        }
                        else if (i == 1)
                        {
                            sku_option2 = item;
                        }
                        else if (i == 2)
                        {
                            sku_option3 = item;
                        }
                        else if (i == 3)
                        {
                            sku_option4 = item;
                        }
                        else if (i == 4)
                        {
                            sku_option5 = item;
                        }
                    }
                }
                var muti_spec_res = new List<Muti_Spec_Res>();
                // A single-spec product yields exactly one entry, built from product-level Price
                // and Weight plus the Single* fields. That single entry is what lets single_res
                // below read index 0.
                if (info.SpecType == ProductSpecStatus.Unused)
                {
                    muti_spec_res.Add(new Muti_Spec_Res
                    {
                        barcode = info.SingleSkuBarcode,
                        codeno = info.SingleSkuCode,
                        price = info.Price,
                        weight = info.Weight,
                        stock = info.SingleSkuStock
                    });
                }
                else if (info.SkuPropertys!=null && info.SkuPropertys.Any())
                {
                    // For a multi-spec product each SKU becomes one entry; a product whose SKU
                    // list is null or empty sends an empty list.
                    foreach (var t in info.SkuPropertys)
                    {
                        // spec_value_name keeps the text after the colon of each CRLF-separated
                        // line and joins those values with "_". For example "Color:Red\r\nSize:M"
                        // gives "Red_M", while a line such as "Note:a:b" splits into three parts
                        // and is dropped.
                        var valus = t.SkuValue?.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                        var valueNames = new List<string>();
                        if (valus != null && valus.Any())
                        {
                            foreach (var item in valus)
                            {
                                var child = item.Split(':');
                                if (child.Length == 2)
                                {
                                    valueNames.Add(child[1]);
                                }
                            }
                        }
                        muti_spec_res.Add(new Muti_Spec_Res
                        {
                            barcode = t.SkuBarcode,
                            codeno = t.SkuCodeno,
                            price = t.SkuPrice,
                            weight = t.SkuWeight,
                            stock = t.SkuStock,
                            spec_value_name = string.Join("_", valueNames)
                        });
                    }
                }
                // main_image comes from OtherImages[0], not from MainImage. other_images keeps
                // every later URI that differs from it, so repeats of the main image are removed
                // too: [a, b, a, c] gives main "a" and others "b,c". goods_id falls back to 0 when
                // ProductId is null.
                var good = new GoodsRes
                {
                    base_name = info.Subject,
                    brand_name = info.BrandName,
                    buy_counts = info.BuyCounts,
                    category = info.Category,
                    codeno = info.StoreCode,
                    descript = info.DescriptSeo,
                    keywords = info.KeywordsSeo,
                    title = info.TitleSeo,
                    goods_id = info.ProductId ?? 0,
                    group_codeno = info.GroupCode,
                    is_bookable = info.IsBookable ? 1 : 0,
                    is_diy_remark = info.IsDiyRemark ? 1 : 0,
                    listorder = info.ListOrder,
                    main_image = info.OtherImages != null && info.OtherImages.Length != 0 ? info.OtherImages[0].ImageUri : string.Empty,
                    detail = info.Detail,
                    mini_detail = info.MiniDetail,
                    price = info.Price,
                    weight = info.Weight,
                    status = info.RackStatus == ProductOnlineStatus.Online ? 1 : 0,
                    tags = info.GoodsTags,
                    spec_mode = (int)info.SpecType,
                    other_images = info.OtherImages != null && info.OtherImages.Any() ? string.Join(",", info.OtherImages.Where(t => t.ImageUri != info.OtherImages[0].ImageUri).Select(m => m.ImageUri)) : string.Empty,
                    muti_spec_res = (info.SpecType == ProductSpecStatus.Unused) ? null : muti_spec_res,
                    single_res = (info.SpecType == ProductSpecStatus.Unused) ? muti_spec_res[0] : null,
                    sku_option1 = sku_option1,
                    sku_option2 = sku_option2,
                    sku_option3 = sku_option3,
                    sku_option4 = sku_option4,
                    sku_option5 = sku_option5
                };
                // The assembled product becomes the only item in the request.
                requestList.goods_res_.Add(good);
                //修改API
                var entity = ApiHelper.GetShopyyApi(shopInfo).UpdateGoods(requestList);
                // The full request JSON is logged together with the response, whatever the
                // outcome.
                ApiHelper.LoggerInfo("UpdateGoods", "info:" + JsonConvert.SerializeObject(requestList) + ",shopId:" + shopInfo.ShopIdentity, JsonConvert.SerializeObject(entity));
                //成功返回
                if (entity.code == 0 && entity.msg == null)
                {
                    // Success needs code 0 and no msg list at all; code 0 with any message still
                    // goes to the throw below.
                    return true;
                }
                //失败返回
                else
                {
                    // The error text is the first message's code and its translated text, joined
                    // by CRLF.
                    throw new Exception(string.Join("\r\n", new string[] { entity.msg?[0].codeno, ApiHelper.ErrorCn(entity.msg?[0].msg) }));
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 添加商品
        /// </summary>
        /// <param name="shopInfo">店铺信息</param>
        /// <param name="info">需要添加的商品数据</param>
        public long AddGoods(OnlineShop shopInfo, ShopyyProduct info)
        {
            try
            {
                if (shopInfo == null)
                {
                    throw new DataException("店铺数据信息有误,请检查店铺授权状态!");
                }
                // Builds the add request the same way UpdateGoods does, but with the add request's
                // nested types. It additionally sends brand, tags, visit and wishlist counts, spec
                // image groups and related-product codes, and sends no goods_id.
                var requestList = new ShopyyAddGoodsRequest();
                requestList.goods_res_ = new List<ShopyyAddGoodsRequest.GoodsRes>();
                string sku_option1 = string.Empty, sku_option2 = string.Empty, sku_option3 = string.Empty, sku_option4 = string.Empty, sku_option5 = string.Empty;
                // Same five-slot option encoding as UpdateGoods: "Name:v1,v2" per option, with
                // later options dropped and empty slots sent as empty strings.
                if (info.SkuOptions != null && info.SkuOptions.Any() && info.SkuOptions != null && info.SkuOptions.Any())
                {
                    for (int i = 0; i < info.SkuOptions.Count(); i++)
                    {
                        var item = info.SkuOptions[i].SonName + ":" + string.Join(",", info.SkuOptions[i].SonValues.Select(t => t.SonValue));
                        if (i == 0)
                        {
                            sku_option1 = item;
                        }
                        else if (i == 1)
                        {
                            sku_option2 = item;
                        }
                        else if (i == 2)
                        {
                            sku_option3 = item;
                        }
                        else if (i == 3)
                        {
                            sku_option4 = item;
                        }
                        else if (i == 4)
                        {
                            sku_option5 = item;
                        }
                    }
                }
                var muti_spec_res = new List<ShopyyAddGoodsRequest.Muti_Spec_Res>();
                // A single-spec product sends one entry from product-level Price and Weight and
                // the Single* fields, which guarantees the index 0 read for single_res.
                if (info.SpecType == ProductSpecStatus.Unused)
                {
                    muti_spec_res.Add(new ShopyyAddGoodsRequest.Muti_Spec_Res
                    {
                        barcode = info.SingleSkuBarcode,
                        codeno = info.SingleSkuCode,
                        price = info.Price,
                        weight = info.Weight,
                        stock = info.SingleSkuStock
                    });
                }
                else if (info.SkuPropertys != null && info.SkuPropertys.Any())
                {
                    foreach (var t in info.SkuPropertys)
                    {
                        // Same value-name rule as UpdateGoods: the text after the colon on each
                        // CRLF line, joined with "_", so "Color:Red\r\nSize:M" gives "Red_M".
                        var valus = t.SkuValue?.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                        var valueNames = new List<string>();
                        if (valus != null && valus.Any())
                        {
                            foreach (var item in valus)
                            {
                                var child = item.Split(':');
                                if (child.Length == 2)
                                {
                                    valueNames.Add(child[1]);
                                }
                            }
                        }
                        muti_spec_res.Add(new ShopyyAddGoodsRequest.Muti_Spec_Res
                        {
                            barcode = t.SkuBarcode,
                            codeno = t.SkuCodeno,
                            price = t.SkuPrice,
                            weight = t.SkuWeight,
                            stock = t.SkuStock,
                            spec_value_name = string.Join("_", valueNames)
                        });
                    }
                }
                // Each spec image group becomes one comma-joined string of its URIs, so a group
                // with images x and y becomes "x,y". The group's MutiSpecValue is not sent, and
                // every group needs a non-null Images array.
                var singleOrDouble = new List<string>();
                if (info.MutiSpecImages != null && info.MutiSpecImages.Any())
                {
                    foreach (var tem in info.MutiSpecImages)
                    {
                        singleOrDouble.Add(string.Join(",", tem.Images.Select(t => t.ImageUri)));
                    }
                }
                // Related products are sent by their StoreSku code and split by link type. Without
                // contact products, both lists keep whatever defaults the request type gives them.
                var contacts = new ShopyyAddGoodsRequest.Relation_Codenos();
                if (info.ContactProducts != null && info.ContactProducts.Any())
                {
                    contacts.one_way = info.ContactProducts?.Where(t => t.ContactType == ContactTypeEnum.OneWay).Select(t => t.StoreSku)?.ToList();
                    contacts.two_way = info.ContactProducts?.Where(t => t.ContactType == ContactTypeEnum.TwoWay).Select(t => t.StoreSku)?.ToList();
                }
                // main_image and other_images follow the same first-image rule as UpdateGoods, and
                // the spec_mode cast sends the enum's numeric value.
                var good = new ShopyyAddGoodsRequest.GoodsRes
                {
                    base_name = info.Subject,
                    brand = info.BrandName,
                    buy_counts = info.BuyCounts,
                    category = info.Category,
                    codeno = info.StoreCode,
                    descript = info.DescriptSeo,
                    keywords = info.KeywordsSeo,
                    title = info.TitleSeo,
                    group_codeno = info.GroupCode,
                    is_diy_remark = info.IsDiyRemark? 1:0,
                    is_bookable = info.IsBookable ? 1 : 0,
                    main_image = info.OtherImages != null && info.OtherImages.Length != 0 ? info.OtherImages[0].ImageUri : string.Empty,
                    detail = info.Detail,
                    mini_detail = info.MiniDetail,
                    price = info.Price,
                    weight = info.Weight,
                    status = info.RackStatus == ProductOnlineStatus.Online ? 1 : 0,
                    spec_mode = (int)info.SpecType,
                    other_images = info.OtherImages != null && info.OtherImages.Any() ? string.Join(",", info.OtherImages.Where(t => t.ImageUri != info.OtherImages[0].ImageUri).Select(m => m.ImageUri)) : string.Empty,
                    muti_spec_res = (info.SpecType == ProductSpecStatus.Unused) ? null : muti_spec_res,
                    single_res = (info.SpecType == ProductSpecStatus.Unused) ? muti_spec_res[0] : null,
                    sku_option1 = sku_option1,
                    sku_option2 = sku_option2,
                    sku_option3 = sku_option3,
                    sku_option4 = sku_option4,
                    sku_option5 = sku_option5,
                    goods_tags = info.GoodsTags,
                    visit_counts = info.VisitCounts,
                    wishlist_counts = info.WishListCounts,
                    muti_spec_image_name = info.MutiSpecImageName,
                    muti_spec_images = singleOrDouble?.ToArray(),
                    relation_codenos = contacts
                };
                // The new product is the request's only item, so only the first returned id is
                // read.
                requestList.goods_res_.Add(good);
                //添加API
                var entity = ApiHelper.GetShopyyApi(shopInfo).AddGoods(requestList);
                ApiHelper.LoggerInfo("AddGoods", "info:" + JsonConvert.SerializeObject(requestList) + ",shopId:" + shopInfo.ShopIdentity, JsonConvert.SerializeObject(entity));
                //成功返回
                if (entity.code == 0 && entity.goods_ids != null && entity.goods_ids.Any() && entity.goods_ids[0] != "0")
                {
                    // Success needs code 0 and a first returned id other than "0"; that id is
                    // parsed and returned as the new product id.
                    return long.Parse(entity.goods_ids[0]);
                }
                //失败返回
                else
                {
                    // The error text is the first message's code and translated text joined by
                    // CRLF, as in UpdateGoods.
                    throw new Exception(string.Join("\r\n", new string[] { entity.msg?[0].codeno, ApiHelper.ErrorCn(entity.msg?[0].msg) }));
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 验证店铺授权(通过请求货币列表)
        /// </summary>
        /// <param name="domainUrl">店铺域名</param>
        /// <param name="coreToken">核心令牌</param>
        /// <param name="commonToken">普通令牌</param>
        public bool AuthorVerifi(string domainUrl, string coreToken, string commonToken)
        {
            // Unlike the other methods there is no try/catch here, so these DataExceptions reach
            // the caller with their own type.
            if (string.IsNullOrWhiteSpace(domainUrl))
            {
                throw new DataException("Api域名不可以为空!");
            }
            if (string.IsNullOrWhiteSpace(coreToken) || string.IsNullOrWhiteSpace(commonToken))
            {
                throw new DataException("Token不可以为空!");
            }
            // Authorization is checked by requesting the shop's currency list with the domain and
            // both tokens. The call goes through a directly built ShopyyTools client rather than
            // an OnlineShop record, and its boolean result is logged and returned unchanged.
            var entity = new ShopyyTools(domainUrl, coreToken, commonToken).CurrencyBaseList();
            ApiHelper.LoggerInfo("AuthorVerifi", "info:" + domainUrl, entity);
            return entity;
        }
    }
}
