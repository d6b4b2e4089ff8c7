/*
 * Lets the user arrange up to two attribute slots for an AriseProduct, choose values in each, and
 * generates one AriseProductSkuInfo per combination of selected values. Platform attributes arrive
 * in SkuAttributes and existing SKUs in AriseProductSkuInfos. OnChangedCallback merges both into
 * the ProductSkuInfos slots, and SelecedItemsChage turns the slots' selections back into SKUs,
 * carrying prices, stock and packaging over from matching old SKUs. The IsSelecedItemsChage flag
 * stops these two from triggering each other, since each writes what the other listens to. When a
 * product with capture mapping data has no SKUs yet, setSkuMapping first builds them from the
 * captured source. The remaining handlers edit custom values and per-value images; translate,
 * white-background, watermark and edit work runs on ThreadProxy workers guarded by busy flags,
 * except single-value translation.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Threading;
using JSON.GTA.API.Contract;
using JSON.GTA.Arise.BLL;
using JSON.GTA.Arise.Entity;
using JSON.GTA.Arise.ViewModel;
using JSON.GTA.BasicLibrary;
using JSON.GTA.BLL;
using JSON.GTA.CaptureData;
using JSON.GTA.CaptureData.Controls;
using JSON.GTA.ControlLibrary;
using JSON.GTA.ControlLibrary.MelroDex;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using GTA.Collect.Model;
using GTA.Collect.Model.CollectBox;
using GTA.AliTranslate.SdkModel;

namespace JSON.GTA.Arise.Controls
{
    /// <summary>
    /// ProductSkuAttributeControl.xaml 的交互逻辑
    /// </summary>
    public partial class ProductSkuAttributeControl : UserControl
    {
        /// <summary>
        /// Re-entrancy guard shared by OnSkuAttributeChanged, OnChangedCallback and
        /// SelecedItemsChage. While it is true, OnAriseProductSkuInfosChangedCallback ignores
        /// changes and SelecedItemsChage returns at once. Writing AriseProductSkuInfos from inside
        /// a rebuild therefore does not start a second rebuild, and selection changes raised while
        /// the slots are being filled do not regenerate SKUs half-way through. The catch in
        /// OnSkuAttributeChanged also resets it, so an exception does not leave later changes
        /// ignored.
        /// </summary>
        private bool IsSelecedItemsChage = false;
        /// <summary>
        /// Shared by PicturesWhite_Click and PicturesWhitefist_Click, so a white-background job
        /// started for a slot or for a single value blocks the other until its completion callback
        /// clears the flag.
        /// </summary>
        private bool isPicturesWhite_Click = false;//判断是否正在白底
        /// <summary>
        /// Busy flag shared by editImage_Click and editImagefist_Click. It is set before the worker
        /// starts and cleared in the completion callback, whether or not the job failed.
        /// </summary>
        private bool iseditImage_Click = false;
        /// <summary>
        /// Number of attribute slots kept in ProductSkuInfos: OnChangedCallback creates this many
        /// placeholders and pads to it, and its trims use the literal 2, which matches this value.
        /// OnAttrValueId and Add_Click declare a local named index that hides this field.
        /// </summary>
        private int index = 2;
        #region 重载
        public ProductSkuAttributeControl()
        {
            InitializeComponent();
        }
        #endregion
        #region 属性
        /// <summary>
        /// Sku主商品
        /// </summary>
        public static readonly DependencyProperty SkuProductProperty = DependencyProperty.Register
         (
             "SkuProduct",
             typeof(AriseProduct),
             typeof(ProductSkuAttributeControl),
             new PropertyMetadata()
         );

        /// <summary>
        /// Sku主商品
        /// </summary>
        public AriseProduct SkuProduct
        {
            // Supplies the CaptureMappingInfo used by setSkuMapping and CaptureControl_ShowDialog,
            // the image list offered by the picker through get, and the product id and minimum
            // price used for watermarks.
            get
            {
                return (AriseProduct)GetValue(SkuProductProperty);
            }
            set
            {
                SetValue(SkuProductProperty, value);
            }
        }
        /// <summary>
        /// Sku属性集合
        /// </summary>
        public static readonly DependencyProperty SkuAttributesProperty = DependencyProperty.Register
      (
          "SkuAttributes",
          typeof(ReadOnlyCollection<ProductAttrNameForSku>),
          typeof(ProductSkuAttributeControl),
          new PropertyMetadata(OnSkuAttributesChangedCallback)
      );

        /// <summary>
        /// Sku属性集合
        /// </summary>
        public ReadOnlyCollection<ProductAttrNameForSku> SkuAttributes
        {
            // Setting this runs OnSkuAttributesChangedCallback, which rebuilds the slots.
            // OnChangedCallback and NameChage also write IsEnabled on its items, disabling each
            // attribute already placed in a slot.
            get
            {
                return (ReadOnlyCollection<ProductAttrNameForSku>)GetValue(SkuAttributesProperty);
            }
            set
            {
                SetValue(SkuAttributesProperty, value);
            }
        }

        public event EventHandler<ProgressMessageEventArgsBase> ProgressMessage;
        private void OnProgressMessage(string message)
        {
            // Copying the delegate to a local first means the null check and the call see the same
            // handler list, even if a subscriber detaches in between.
            var h = this.ProgressMessage;
            if (h != null)
                h(this, new ProgressMessageEventArgsBase(message));
        }
        public event EventHandler<IsShowProgressBarEventArgsBase> IsShowProgressBar;
        private void OnIsShowProgressBar(bool isShow)
        {
            var h = this.IsShowProgressBar;
            if (h != null)
                h(this, new IsShowProgressBarEventArgsBase(isShow));
        }
        /// <summary>
        /// 当Sku属性发生变化时
        /// </summary>
        private static void OnSkuAttributesChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Passes the current AriseProductSkuInfos along with the new attributes, so existing
            // SKUs are merged into the new slots rather than dropped.
            var Obj = e.NewValue as ReadOnlyCollection<ProductAttrNameForSku>;
            (d as ProductSkuAttributeControl).OnSkuAttributeChanged(Obj, ((ProductSkuAttributeControl)d).AriseProductSkuInfos);
        }

        /// <summary>
        /// Handles a new platform attribute list. The list must pass IsEmptyAndGreaterThanZero, the
        /// product must carry capture mapping data, and there must be no SKUs yet; in that case it
        /// first generates SKUs from the captured source product. It then hands attributes and SKUs
        /// to OnChangedCallback to rebuild the slots. Errors are shown in a message box instead of
        /// escaping the property-system callback.
        /// </summary>
        private void OnSkuAttributeChanged(ReadOnlyCollection<ProductAttrNameForSku> skuAttributes, ReadOnlyCollection<AriseProductSkuInfo> ariseProducts)
        {


            try
            {
                // Raised before SetCurrentValue below so that
                // OnAriseProductSkuInfosChangedCallback skips its own rebuild; OnChangedCallback
                // is then called once, explicitly, at the end.
                this.IsSelecedItemsChage = true;
                if (skuAttributes.IsEmptyAndGreaterThanZero())
                {
                    if (SkuProduct?.CaptureMappingInfo != null && !ariseProducts.IsEmptyAndGreaterThanZero())
                    {
                        // Fills SkuProduct.ProductSkuInfos from the captured data, mapping source
                        // attributes to skuAttributes by position.
                        setSkuMapping(SkuProduct, skuAttributes);
                        this.SetCurrentValue(AriseProductSkuInfosProperty, SkuProduct.ProductSkuInfos);
                        // Continue with the freshly generated SKUs instead of the empty collection
                        // passed in.
                        ariseProducts = SkuProduct.ProductSkuInfos;
                    }
                }
                // Cleared before OnChangedCallback, which sets and clears the flag itself.
                this.IsSelecedItemsChage = false;
                this.OnChangedCallback(skuAttributes, ariseProducts);
            }
            catch (Exception ex)
            {
                // Reset here too; otherwise a failure would leave AriseProductSkuInfos changes and
                // selection edits ignored from then on.
                this.IsSelecedItemsChage = false;
                MessageBoxHelper.ShowMessage(ex.Message);
            }

        }

        /// <summary>
        /// 是否自动生成Sku编码
        /// </summary>
        public static readonly DependencyProperty IsAutoSkuProperty = DependencyProperty.Register
      (
          "IsAutoSku",
          typeof(bool),
          typeof(ProductSkuAttributeControl),
          new PropertyMetadata(false)
      );

        /// <summary>
        /// 是否自动生成Sku编码
        /// </summary>
        public bool IsAutoSku
        {
            // Only consulted in SelecedItemsChage: when true, a new combination that matches no
            // old SKU copies the SkuCode of the first existing SKU.
            get
            {
                return (bool)GetValue(IsAutoSkuProperty);
            }
            set
            {
                SetValue(IsAutoSkuProperty, value);
            }
        }


        /// <summary>
        /// Sku的商品属性组合
        /// </summary>
        public static readonly DependencyProperty AriseProductSkuInfosProperty = DependencyProperty.Register
      (
          "AriseProductSkuInfos",
          typeof(ReadOnlyCollection<AriseProductSkuInfo>),
          typeof(ProductSkuAttributeControl),
          new PropertyMetadata(OnAriseProductSkuInfosChangedCallback)
      );

        /// <summary>
        /// Sku的商品属性组合
        /// </summary>
        public ReadOnlyCollection<AriseProductSkuInfo> AriseProductSkuInfos
        {
            // Holds one entry per generated combination of selected values. SelecedItemsChage and
            // OnSkuAttributeChanged write it with SetCurrentValue while the guard is raised, so
            // only outside writes reach OnChangedCallback through the change callback.
            get
            {
                return (ReadOnlyCollection<AriseProductSkuInfo>)GetValue(AriseProductSkuInfosProperty);
            }
            set
            {
                SetValue(AriseProductSkuInfosProperty, value);
            }
        }
        private static void OnAriseProductSkuInfosChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Skips the rebuild when the change comes from this control's own writes.
            if (!((ProductSkuAttributeControl)d).IsSelecedItemsChage)
            {
                var Obj = e.NewValue as ReadOnlyCollection<AriseProductSkuInfo>;
                (d as ProductSkuAttributeControl).OnChangedCallback(((ProductSkuAttributeControl)d).SkuAttributes, Obj);
            }
        }

        /// <summary>
        /// Rebuilds ProductSkuInfos, the attribute slots shown to the user, from the platform
        /// attributes and the existing SKUs. Old SKUs are first regrouped into one slot per
        /// attribute name. With platform attributes, old slots are merged into the attribute with
        /// the same Id, or else the first platform attributes are used, and the result is padded to
        /// index entries. Each slot then gets the callbacks and a null value, and platform
        /// attributes in use are disabled. Example: SKUs (Red,S), (Red,M) and (Blue,S) give slots
        /// Color [Red, Blue] and Size [S, M].
        /// </summary>
        public void OnChangedCallback(ReadOnlyCollection<ProductAttrNameForSku> skuAttributes, ReadOnlyCollection<AriseProductSkuInfo> ariseProducts)
        {
            this.IsSelecedItemsChage = true;
            // Publishes index blank slots first; if neither branch below replaces them, as with no
            // attributes and no SKUs, these blanks remain.
            List<ProductSkuInfo> productSkuInfos = new List<ProductSkuInfo>();
            //初始化占位
            for (int i = 0; i < index; i++)
            {
                productSkuInfos.Add(new ProductSkuInfo());
            }
            this.ProductSkuInfos = productSkuInfos.ToArray();
            //提取现有属性
            List<ProductSkuInfo> oldproductSkuInfos = new List<ProductSkuInfo>();
            // Regroups old SKUs. The first time an attribute name appears, it opens a new slot
            // named after it, with its AttrNameId as Id. Later values of that name are added only
            // when no value with the same AttrValueId and AttrValue is present, so a value shared
            // by several SKUs appears once.
            if (ariseProducts.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in ariseProducts)
                {
                    if (item.ProductPropertys.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var productProperty in item.ProductPropertys)
                        {
                            if (productProperty != null)
                            {
                                if (!oldproductSkuInfos.Contains(o => o.Name == productProperty.AttrName))
                                {
                                    ProductSkuInfo newproductInfo = new ProductSkuInfo() { Name = productProperty.AttrName, Id = productProperty.AttrNameId };
                                    // The value takes the images of the first SKU it is found in.
                                    // A copy with a trailing null is made when the list has
                                    // entries and no null; the null is added only below 8 entries.
                                    // An empty list, or one already holding a null, is used
                                    // directly.
                                    if (item.SkuImages.IsEmptyAndGreaterThanZero() && !item.SkuImages.Contains(o => o == null))
                                    {
                                        var images = new List<AriseProductImage>();
                                        images.AddRange(item.SkuImages);
                                        if (images.Count() < 8)
                                        {
                                            images.Add(null);
                                        }
                                        // The value added to the slot is the very object held by
                                        // the SKU, so this assignment changes the SKU's property
                                        // as well.
                                        productProperty.Images = images.ToArray();
                                    }
                                    else
                                    {
                                        productProperty.Images = item.SkuImages;
                                    }
                                    newproductInfo.Values.Add(productProperty);
                                    oldproductSkuInfos.Add(newproductInfo);

                                }
                                else
                                {
                                    ProductSkuInfo newproductInfo = oldproductSkuInfos.FirstOrDefault(o => o.Name == productProperty.AttrName);
                                    // A value met again in another SKU keeps the images set by its
                                    // first SKU, because this block is skipped for it.
                                    if (!newproductInfo.Values.Contains(i => i?.AttrValueId == productProperty.AttrValueId && i?.AttrValue == productProperty.AttrValue))
                                    {
                                        if (item.SkuImages.IsEmptyAndGreaterThanZero() && !item.SkuImages.Contains(o => o == null))
                                        {
                                            var images = new List<AriseProductImage>();
                                            images.AddRange(item.SkuImages);
                                            if (images.Count() < 8)
                                            {
                                                images.Add(null);
                                            }

                                            productProperty.Images = images.ToArray();
                                        }
                                        else
                                        {
                                            productProperty.Images = item.SkuImages;
                                        }
                                        newproductInfo.Values.Add(productProperty);
                                    }
                                }
                            }
                        }

                    }
                }
            }

            // With platform attributes present, each one becomes a candidate slot whose values are
            // its children; AttrNameId comes from the attribute and AttrValueId from the child.
            if (skuAttributes.IsEmptyAndGreaterThanZero())
            {
                var NewproductSkuInfos = new List<ProductSkuInfo>();

                List<ProductSkuInfo> newproductSkuInfos = new List<ProductSkuInfo>();
                foreach (var item in skuAttributes)
                {
                    // CustomizedPic is copied from the platform attribute; it decides below
                    // whether old value images survive, and in SelecedItemsChage whether value
                    // images go onto SKUs.
                    var productSku = new ProductSkuInfo() { Name = item.Name, Id = item.Id, CustomizedPic = item.CustomizedPic };
                    if (item.Children.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var children in item.Children)
                        {
                            productSku.Values.Add(new AriseProductProperty()
                            {
                                AttrNameId = item.Id,
                                AttrName = item.Name,
                                AttrValueId = children.Id,
                                AttrValue = children.Value
                            });
                        }
                    }
                    newproductSkuInfos.Add(productSku);
                }

                // Old slots are processed in their own order. One whose Id matches a platform
                // attribute is merged into it; the others are kept with all their values selected.
                if (oldproductSkuInfos.IsEmptyAndGreaterThanZero())
                {

                    foreach (var item in oldproductSkuInfos)
                    {
                        // Matching is by Id only, and the Id came from AttrNameId, so a custom
                        // attribute with a negative id finds no platform match.
                        if (newproductSkuInfos.Contains(i => i.Id == item.Id))
                        {
                            ProductSkuInfo oldSkuProduct = newproductSkuInfos.FirstOrDefault(i => i.Id == item.Id);

                            List<AriseProductProperty> oldOrNew = new List<AriseProductProperty>();
                            foreach (var value in item.Values)
                            {
                                // An old value counts as known when a platform value has the same
                                // positive AttrValueId; ids of zero or below never match here,
                                // which keeps custom values apart.
                                if (oldSkuProduct.Values.Contains(u => u?.AttrValueId == value?.AttrValueId && u?.AttrValueId > 0))
                                {
                                    var UpdatedValue = oldSkuProduct.Values.FirstOrDefault(u => u?.AttrValueId == value?.AttrValueId && u?.AttrValueId > 0);
                                    // Images are kept only when the attribute has CustomizedPic
                                    // set and the value already has images. Otherwise the value is
                                    // reset to a one-element array holding null.
                                    if (!((oldSkuProduct.CustomizedPic || value == null)
                                        && (value?.Images?.IsEmptyAndGreaterThanZero() == true || value == null)))
                                    {
                                        value.Images = new AriseProductImage[1];
                                    }
                                    // The old value object takes the platform names and replaces
                                    // the platform's entry at the same position. The slot thus
                                    // keeps the platform order, while holding the object the old
                                    // SKUs reference.
                                    value.AttrName = UpdatedValue.AttrName;
                                    value.AttrValue = UpdatedValue.AttrValue;
                                    oldSkuProduct.Values[oldSkuProduct.Values.IndexOf(u => u?.AttrValueId == value?.AttrValueId && u?.AttrValueId > 0)] = value;
                                    oldOrNew.Add(value);
                                }
                                else
                                {
                                    // A custom value unknown to the platform is appended after the
                                    // platform values, and gets the one-element null image array
                                    // when its images fail the check.
                                    if (value?.Images?.IsEmptyAndGreaterThanZero() != true && value != null)
                                    {
                                        value.Images = new AriseProductImage[1];
                                    }
                                    oldSkuProduct.Values.Add(value);
                                    oldOrNew.Add(value);
                                }
                            }
                            // Only values that came from the old SKUs start selected; platform
                            // values not used before stay unselected.
                            oldSkuProduct.SelecedItems = oldOrNew.Where(i => i != null).ToArray();
                            NewproductSkuInfos.Add(oldSkuProduct);
                        }
                        else
                        {
                            // An old attribute with no platform counterpart keeps its own values,
                            // all selected.
                            item.SelecedItems = item.Values.Where(i => i != null).ToArray();
                            NewproductSkuInfos.Add(item);
                        }

                    }

                }
                else
                {
                    // No old SKUs: take the first index platform attributes in order, with nothing
                    // selected.
                    for (int i = 0; i < index; i++)
                    {
                        if (newproductSkuInfos.Count() > i)
                        {
                            NewproductSkuInfos.Add(newproductSkuInfos[i]);
                        }
                    }

                }


                // Pads NewproductSkuInfos up to index entries. Each step adds the first platform
                // attribute whose Id differs from some slot already present, or a blank slot when
                // none qualifies. Example: with slots [Color] and platform attributes [Color,
                // Size], Size is added; with only [Color] available, a blank is added instead.
                do
                {
                    if (NewproductSkuInfos.Count() < index)
                    {
                        //判断是否含有原属性
                        if (newproductSkuInfos.IsEmptyAndGreaterThanZero() && newproductSkuInfos.Contains(u => NewproductSkuInfos.Contains(o => !(o.Id == u.Id))))
                        {
                            NewproductSkuInfos.Add(newproductSkuInfos.FirstOrDefault(u => NewproductSkuInfos.Contains(o => !(o.Id == u.Id))));
                        }
                        else
                        {
                            NewproductSkuInfos.Add(new ProductSkuInfo());
                        }
                    }
                    else
                    {
                        break;
                    }

                } while (NewproductSkuInfos.Count() != index);

                // More than index slots, which happens when several old attributes were kept, are
                // cut to the first two.
                if (NewproductSkuInfos.Count() > index)
                {
                    NewproductSkuInfos = NewproductSkuInfos.Take(2).ToList();
                    this.ProductSkuInfos = NewproductSkuInfos.ToArray();
                    SelecedItemsChage();
                }
                else
                {
                    this.ProductSkuInfos = NewproductSkuInfos.ToArray();
                }


            }
            else
            {
                // No platform attributes: old slots are used as they are, each with every non-null
                // value selected, and at most two are kept.
                if (oldproductSkuInfos.IsEmptyAndGreaterThanZero())
                {
                    foreach (var item in oldproductSkuInfos)
                    {
                        item.SelecedItems = item.Values.Where(i => i != null).ToArray();
                    }
                    if (oldproductSkuInfos.Count() > index)
                    {
                        oldproductSkuInfos = oldproductSkuInfos.Take(2).ToList();
                        this.ProductSkuInfos = oldproductSkuInfos.ToArray();
                    }
                    else
                    {
                        this.ProductSkuInfos = oldproductSkuInfos.ToArray();
                    }
                }

            }



            //增加占位
            foreach (var item in this.ProductSkuInfos)
            {
                // Both placeholders and merged slots get their SelecedItemsChage and NameChage
                // members pointed at this control's methods of the same names.
                if (item != null)
                {
                    item.SelecedItemsChage = SelecedItemsChage;
                    item.NameChage = NameChage;
                    // Each slot's Values ends up containing a null. One is appended when none
                    // exists; when the list starts with a null, all nulls are removed and a single
                    // one appended at the end. Add_Click and CaptureControl_ShowDialog insert new
                    // values at the position of this null.
                    if (!item.Values.Contains(u => u == null))
                    {
                        item.Values.Add(null);
                    }
                    else if (item.Values.FirstOrDefault() == null)
                    {
                        item.Values.RemoveAllForThread(u => u == null);
                        if (!item.Values.Contains(u => u == null))
                        {
                            item.Values.Add(null);
                        }
                    }
                }
            }

            try
            {
                // Disables each platform attribute already shown in a slot with the same Id and
                // Name, and enables the rest. Exceptions here are swallowed, so the rebuild still
                // finishes and the guard is cleared.
                if (this.SkuAttributes.IsEmptyAndGreaterThanZero())
                {
                    foreach (var item in this.SkuAttributes)
                    {
                        if (this.ProductSkuInfos.Contains(i => i.Id == item.Id && i.Name == item.Name))
                        {
                            item.IsEnabled = false;
                        }
                        else
                        {
                            item.IsEnabled = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            this.IsSelecedItemsChage = false;
        }


        /// <summary>
        /// Generates SKUs for a product from its captured source data. The source properties are
        /// reduced to at most two dimensions. The first is the one sharing a name with the
        /// image-bearing property, or whose name contains "颜色"; the second merges all the others
        /// through ProductPropertyConvert. Each dimension maps by position to a platform attribute,
        /// and ProductImport.GetSkus builds the SKUs. Without filter properties, a single SKU with
        /// the captured package, price and a stock of 999 is created instead. The product's
        /// currency is then updated for the current shop.
        /// </summary>
        private void setSkuMapping(AriseProduct product, ReadOnlyCollection<ProductAttrNameForSku> skuAttributes)
        {
            MappingModel CaptureMappingInfo = product.CaptureMappingInfo;
            List<CaptureAttrMapping> captureSkuMappings = new List<CaptureAttrMapping>();
            CaptureProduct captureProduct = CaptureMappingInfo.SourceProductInfo;
            // This is the image-bearing property of the first price SKU only, because Select
            // yields one result per SKU and FirstOrDefault takes the first of them. It is null
            // when that SKU has no property with an image.
            var first = CaptureMappingInfo.SourceProductInfo?.PriceSkuList?.Select(s => s.SkuPropertyList?.FirstOrDefault(p => !p.AttrValueImage.IsEmpty())).FirstOrDefault();
            List<string> imageSkus = new List<string>();
            List<List<string>> lists = new List<List<string>>();
            if (CaptureMappingInfo.SourceProductInfo.FilterSkuPropertys.IsEmptyAndGreaterThanZero())
            {
                // Prefers the property with the same name as that image-bearing one, or one whose
                // name contains "颜色", falling back to the first filter property. Its
                // comma-separated values become the first dimension: "Red,Blue" gives [Red, Blue].
                var filterSku = CaptureMappingInfo.SourceProductInfo.FilterSkuPropertys?.FirstOrDefault(o => o.PropertyName == first?.PropertyName || o.PropertyName.Contains("颜色"));
                if (filterSku == null)
                {
                    filterSku = CaptureMappingInfo.SourceProductInfo.FilterSkuPropertys?.FirstOrDefault();
                }
                imageSkus.Add(filterSku.PropertyName);
                var values = filterSku.PropertyValueName.Split(',').Select(y => y).ToList();
                lists.Add(values);
                List<ProductProperty> newFilterSkuPropertys = new List<ProductProperty>();
                foreach (var item in CaptureMappingInfo.SourceProductInfo.FilterSkuPropertys)
                {
                    if (item != filterSku)
                    {
                        newFilterSkuPropertys.Add(item);
                    }
                }
                // All other filter properties are combined into a single second dimension;
                // ProductPropertyConvert returns its name as Key and its values as Value.
                if (newFilterSkuPropertys.IsEmptyAndGreaterThanZero())
                {
                    var newSku = JSON.GTA.CaptureData.CaptureBLL.ProductPropertyConvert(newFilterSkuPropertys.ToArray());
                    imageSkus.Add(newSku.Key);
                    lists.Add(newSku.Value);
                }

                // Maps by position: source dimension i targets skuAttributes[i] when that many
                // attributes exist, and otherwise is left without a target. Example: two
                // dimensions and one platform attribute map dimension 0 to it and leave dimension
                // 1 unmapped.
                for (int i = 0; i < imageSkus.Count; i++)
                {
                    bool isSkuMapping = false;
                    if (skuAttributes.Count > i)
                    {
                        isSkuMapping = true;
                    }
                    CaptureAttrMapping attrMapping = new CaptureAttrMapping()
                    {
                        SourceAttrName = imageSkus[i],
                    };

                    if (isSkuMapping)
                    {
                        attrMapping.TargeAttrId = skuAttributes[i].Id;
                        attrMapping.TargeAttrName = skuAttributes[i].Name;
                    }
                    captureSkuMappings.Add(attrMapping);
                }
                // Stored on the mapping info, where CaptureControl_ShowDialog later re-resolves
                // the target ids by name.
                CaptureMappingInfo.CaptureSkuMappings = captureSkuMappings;
            }
            if (lists.IsEmptyAndGreaterThanZero())
            {

                // OnSkuAttributeChanged reads product.ProductSkuInfos right after this method
                // returns.
                ProductImport.GetSkus(product, captureSkuMappings, CaptureMappingInfo, captureProduct, imageSkus, lists);
            }
            else
            {
                // No dimensions: one SKU is built from the captured product as a whole, and an
                // ActivityPrice of zero becomes no discount price.
                product.ProductSkuInfos = new ReadOnlyCollection<AriseProductSkuInfo>(new[]
                {
                    new AriseProductSkuInfo()
                    {
                        PackageHeight = captureProduct.PackageHeigth,
                        PackageWidth = captureProduct.PackageWidth,
                        PackageLength = captureProduct.PackageLength,
                        PackagWeight = captureProduct.ProductWeight,
                        SkuPrice = captureProduct.ProductPrice,
                        SkuDiscountPrice = captureProduct.ActivityPrice == 0 ? (double?)null : captureProduct.ActivityPrice,
                        SkuStock = 999
                    }
                });
            }
            // PointsSku is set only for WorthBuy captures with no package height, width or length
            // and no weight.
            if (captureProduct.PackageHeigth == 0 && captureProduct.PackageWidth == 0 && captureProduct.PackageLength == 0
                && captureProduct.ProductWeight == 0 && captureProduct.CaptureUrlType == PlatFormType.WorthBuy)
            {
                product.PointsSku = true;
            }
            ProductBLL.CreateInstance(AppContext.CurrentShop).UpdateCurrency(product);
        }


        /// <summary>
        /// Reacts to a slot being renamed. If the new name matches a platform attribute, the slot
        /// adopts that attribute's Id, CustomizedPic and child values. It keeps its custom values
        /// (negative AttrValueId) whose text no platform value has. A slot linked to a platform
        /// attribute whose new name no platform attribute has becomes custom: its Id is negated and
        /// its values lose their ids. Either way, SKUs are regenerated and the enabled state of the
        /// platform attributes refreshed.
        /// </summary>
        public void NameChage(ProductSkuInfo productSku)
        {
            // First case: a custom slot (negative Id) renamed to a platform attribute's name, or a
            // platform slot whose Id and new name both occur among the platform attributes.
            if ((productSku.Id < 0 && SkuAttributes.Contains(u => u.Name == productSku.Name))
                || (productSku.Id > 0 && SkuAttributes.Contains(i => i.Id == productSku.Id) && SkuAttributes.Contains(u => u.Name == productSku.Name) && SkuAttributes.Contains(u => u.Name == productSku.Name && u.Id == u.Id)))
            {
                // Looks up by name first and only then by Id, so a name match wins when both
                // exist.
                ProductAttrNameForSku productSkuFor = SkuAttributes.FirstOrDefault(u => u.Name == productSku.Name);
                if (productSkuFor == null)
                {

                    productSkuFor = SkuAttributes.FirstOrDefault(u => u.Id == productSku.Id);
                }
                productSku.Id = productSkuFor.Id;
                productSku.CustomizedPic = productSkuFor.CustomizedPic;


                // Without children the slot keeps its old values and selection, having only taken
                // the Id and CustomizedPic.
                if (productSkuFor.Children.IsEmptyAndGreaterThanZero())
                {

                    List<AriseProductProperty> productPropertys = new List<AriseProductProperty>();
                    foreach (var item in productSkuFor.Children)
                    {
                        productPropertys.Add(new AriseProductProperty() { AttrName = productSkuFor.Name, AttrNameId = productSkuFor.Id, AttrValueId = item.Id, AttrValue = item.Value });

                    }
                    List<AriseProductProperty> newTheoPlasm = new List<AriseProductProperty>();
                    // A custom value whose text matches no platform value is appended after the
                    // platform values, and stays selected if it was. One whose text matches is
                    // dropped, and if it was selected, the matching platform value is selected
                    // instead. Example: a selected custom Red next to a platform child Red results
                    // in the platform Red being selected.
                    if (productSku.Values.Contains(o => o?.AttrValueId < 0))
                    {
                        foreach (var item in productSku.Values.Where(o => o?.AttrValueId < 0))
                        {
                            if (!productPropertys.Contains(o => o?.AttrValue == item.AttrValue))
                            {
                                productPropertys.Add(item);
                                if (productSku.SelecedItems.OfType<AriseProductProperty>().ToArray().IsEmptyAndGreaterThanZero() && productSku.SelecedItems.OfType<AriseProductProperty>().ToArray().Contains(item))
                                {
                                    newTheoPlasm.Add(item);
                                }

                            }
                            else if (productSku.SelecedItems.OfType<AriseProductProperty>().ToArray().IsEmptyAndGreaterThanZero() && productSku.SelecedItems.OfType<AriseProductProperty>().ToArray().Contains(item))
                            {
                                newTheoPlasm.Add(productPropertys.FirstOrDefault(o => o.AttrValue == item.AttrValue));
                            }
                        }
                    }

                    // Only selections that came from custom values survive; platform values
                    // selected before the rename are not reselected.
                    productSku.SelecedItems = newTheoPlasm.ToArray();
                    // The null entry is appended again, and Values is replaced with a new
                    // collection rather than edited in place.
                    productPropertys.Add(null);
                    productSku.Values = new ObservableCollection<AriseProductProperty>(productPropertys);
                }
            }
            else if (productSku.Id > 0 && SkuAttributes.Contains(i => i.Id == productSku.Id) && !SkuAttributes.Contains(u => u.Name == productSku.Name))
            {
                // Second case: the Id is negated (5 becomes -5), so the slot no longer matches its
                // platform attribute, and each non-null value gets -1 for both ids, marking it
                // custom.
                productSku.Id = -productSku.Id;
                productSku.CustomizedPic = false;
                //修改商品属性
                foreach (var item in productSku.Values)
                {
                    if (item != null)
                    {
                        item.AttrNameId = -1;
                        item.AttrValueId = -1;
                    }
                }
            }

            // Runs after either case so SKUs reflect the renamed slot; it does nothing while the
            // guard is raised.
            this.SelecedItemsChage();

            try
            {
                // Same enabling pass as at the end of OnChangedCallback, also with exceptions
                // swallowed.
                if (this.SkuAttributes.IsEmptyAndGreaterThanZero())
                {
                    foreach (var item in this.SkuAttributes)
                    {
                        if (this.ProductSkuInfos.Contains(i => i.Id == item.Id && i.Name == item.Name))
                        {
                            item.IsEnabled = false;
                        }
                        else
                        {
                            item.IsEnabled = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }


        /// <summary>
        /// Regenerates AriseProductSkuInfos from the values selected in the slots: one SKU per
        /// combination, with any color slot first. A new SKU takes price, stock, codes, packaging,
        /// images and status from the matching old SKU that TryGetOldValue finds. Without a match,
        /// it takes the highest price, discount and stock of the old SKUs and the other fields from
        /// the first one. With nothing selected, a single empty SKU is produced.
        /// </summary>
        public void SelecedItemsChage()
        {
            if (!IsSelecedItemsChage)
            {
                var spcProductProperty = new List<List<int>>();
                // Only slots with at least one selected value take part; their order decides the
                // order of properties inside each SKU.
                var NewproductSkuInfos = ProductSkuInfos.Where(o => o.SelecedItems.OfType<AriseProductProperty>().ToArray().Length > 0).ToArray();
                var productPropertys = new List<ProductSkuInfo>();
                List<AriseProductSkuInfo> productSkuInfos = new List<AriseProductSkuInfo>();
                if (NewproductSkuInfos.IsEmptyAndGreaterThanZero())
                {
                    // A slot whose name contains "color" in any letter case is placed first, then
                    // the others in slot order. Example: slots [Size, Color] give properties
                    // ordered (Color, Size).
                    if (NewproductSkuInfos.Contains(i => i.Name?.ToLower()?.Contains("color") == true))
                    {
                        productPropertys.Add(NewproductSkuInfos.FirstOrDefault(i => i.Name?.ToLower()?.Contains("color") == true));
                    }
                    foreach (var item in NewproductSkuInfos)
                    {
                        if (!productPropertys.Contains(item))
                        {
                            productPropertys.Add(item);
                        }
                    }
                    foreach (var item in productPropertys)
                    {
                        // Conversion receives the number of non-null selected values in the slot;
                        // the ints it yields serve below as indexes into that slot's selected
                        // values.
                        spcProductProperty.Add(
                         CaptureBLL.Conversion(item.SelecedItems.OfType<AriseProductProperty>().Where(o => o != null).ToArray().Length)
                        );
                    }
                    var spcProductPropertyCombination = CaptureBLL.AllCombinationsOf(spcProductProperty);

                    foreach (var item in spcProductPropertyCombination)
                    {
                        List<AriseProductProperty> newAriseProductProperty = new List<AriseProductProperty>();
                        List<AriseProductImage> newimgDetail = new List<AriseProductImage>();
                        // Each combination holds one index per slot, and item[i] picks the
                        // selected value of slot i, so SKU properties follow the order of
                        // productPropertys.
                        for (int i = 0; i < spcProductProperty.Count(); i++)
                        {
                            var key = item[i];

                            var productProperty = (productPropertys[i].SelecedItems.OfType<AriseProductProperty>().Where(o => o != null).ToArray())[key];
                            // Only slots with CustomizedPic contribute the value's images to the
                            // SKU; a null is appended after the images of all slots.
                            if (productPropertys[i].CustomizedPic)
                            {
                                if (productProperty.Images?.Where(o => o != null).IsEmptyAndGreaterThanZero() == true)
                                {
                                    newimgDetail.AddRange(productProperty.Images?.Where(o => o != null));
                                }
                            }
                            newAriseProductProperty.Add(productProperty);
                        }
                        newimgDetail.Add(null);
                        productSkuInfos.Add(new AriseProductSkuInfo() { ProductPropertys = new ReadOnlyCollection<AriseProductProperty>(newAriseProductProperty), SkuImages = newimgDetail.ToArray() });
                    }
                }
                else
                {
                    // No selection at all still yields one SKU, which can inherit fields from the
                    // old SKUs below.
                    productSkuInfos.Add(new AriseProductSkuInfo());
                }

                // Raised so the SetCurrentValue below does not lead back into OnChangedCallback
                // through the property callback.
                this.IsSelecedItemsChage = true;
                foreach (var item in productSkuInfos)
                {
                    AriseProductSkuInfo result;
                    // A matching old SKU hands over all its editable fields, including its images,
                    // which replace those just built.
                    if (this.TryGetOldValue(AriseProductSkuInfos, item.ProductPropertys, out result))
                    {
                        item.SkuPrice = result.SkuPrice;
                        item.EanCode = result.EanCode;
                        item.IsMarket = result.IsMarket;
                        item.PackageHeight = result.PackageHeight;
                        item.PackageLength = result.PackageLength;
                        item.PackageWidth = result.PackageWidth;
                        item.PackagWeight = result.PackagWeight;
                        item.SkuStock = result.SkuStock;
                        item.SkuDiscountPrice = result.SkuDiscountPrice;
                        item.SkuImages = result.SkuImages;
                        item.Status = result.Status;
                        item.SkuCode = result.SkuCode;
                    }
                    else if (AriseProductSkuInfos.IsEmptyAndGreaterThanZero())
                    {
                        // No match, but old SKUs exist: take the maximum price, discount price and
                        // stock over all of them, and packaging, EAN and market flag from the
                        // first. Example: old prices 10 and 12 give the new SKU a price of 12.
                        item.SkuPrice = AriseProductSkuInfos.Max(s => s.SkuPrice);
                        item.SkuDiscountPrice = AriseProductSkuInfos.Max(s => s.SkuDiscountPrice);
                        item.SkuStock = AriseProductSkuInfos.Max(s => s.SkuStock);
                        item.EanCode = AriseProductSkuInfos.FirstOrDefault().EanCode;
                        item.IsMarket = AriseProductSkuInfos.FirstOrDefault().IsMarket;
                        item.PackageHeight = AriseProductSkuInfos.FirstOrDefault().PackageHeight;
                        item.PackageLength = AriseProductSkuInfos.FirstOrDefault().PackageLength;
                        item.PackageWidth = AriseProductSkuInfos.FirstOrDefault().PackageWidth;
                        item.PackagWeight = AriseProductSkuInfos.FirstOrDefault().PackagWeight;
                        // SkuCode is copied only when automatic SKU codes are on.
                        if (this.IsAutoSku)
                        {
                            item.SkuCode = AriseProductSkuInfos.FirstOrDefault().SkuCode;
                        }
                    }

                }
                // SetCurrentValue changes the value without replacing a binding set on the
                // property.
                this.SetCurrentValue(AriseProductSkuInfosProperty, new ReadOnlyCollection<AriseProductSkuInfo>(productSkuInfos));
                this.IsSelecedItemsChage = false;
            }
        }

        /// <summary>
        /// Finds the first old SKU whose properties fit a new combination, comparing AttrName,
        /// AttrNameId, AttrValue and AttrValueId. It matches when every new property is in the old
        /// SKU, or when the old SKU has fewer properties, all of them in the new one. Examples: old
        /// (Red,S) matches new (Red,S); old (Red) matches new (Red,S); old (Blue,S) does not match
        /// (Red,S). Old SKUs without properties are skipped, and empty inputs give false with a
        /// null result.
        /// </summary>
        public bool TryGetOldValue(ReadOnlyCollection<AriseProductSkuInfo> oldSkuPriceList, ReadOnlyCollection<AriseProductProperty> newProperty, out AriseProductSkuInfo result)
        {
            if (oldSkuPriceList.IsEmptyAndGreaterThanZero() && newProperty.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in oldSkuPriceList)
                {
                    if (item.ProductPropertys.IsEmptyAndGreaterThanZero())
                    {
                        if (item.ProductPropertys.Count >= newProperty.Count ||
                            item.ProductPropertys.Contains(s => !newProperty.Contains(s2 => s.AttrName == s2.AttrName && s.AttrNameId == s2.AttrNameId && s.AttrValue == s2.AttrValue && s.AttrValueId == s2.AttrValueId)))
                        {
                            // Reached unless the old SKU is a smaller subset of the new one; it is
                            // skipped when any new property is missing from it.
                            if (newProperty.Contains(s => !item.ProductPropertys.Contains(s2 => s.AttrName == s2.AttrName && s.AttrNameId == s2.AttrNameId && s.AttrValue == s2.AttrValue && s.AttrValueId == s2.AttrValueId)))
                            {
                                continue;
                            }
                        }
                        result = item;
                        return true;
                    }
                }
            }
            result = null;
            return false;
        }

        public static readonly DependencyProperty ProductSkuInfosProperty =
          DependencyProperty.Register("ProductSkuInfos", typeof(ProductSkuInfo[]), typeof(ProductSkuAttributeControl),
          new PropertyMetadata());
        /// <summary>
        /// The attribute slots bound to the view. OnChangedCallback replaces the whole array, while
        /// NameChage and the click handlers edit the slot objects in place.
        /// </summary>
        public ProductSkuInfo[] ProductSkuInfos
        {
            get { return (ProductSkuInfo[])GetValue(ProductSkuInfosProperty); }
            set { SetValue(ProductSkuInfosProperty, value); }
        }
        //编辑
        private void ImageCompile_Click(object sender, RoutedEventArgs e)
        {

            // The ImageButton's DataContext is the value being edited, and its Tag is the TextBox
            // used for editing.
            var imageButton = sender as ImageButton;
            var productValue = imageButton.DataContext as AriseProductProperty;

            var textBox = imageButton.Tag as TextBox;
            // Queued at Render priority, so the text is filled, focused and selected only after
            // this handler has set IsInterfaceCustom.
            Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(() =>
            {
                textBox.Text = productValue.AttrValue;
                textBox.Focus();
                textBox.SelectAll();
            }));
            productValue.IsInterfaceCustom = true;
        }
        //关闭
        private void ImageConfirm_Click(object sender, RoutedEventArgs e)
        {
            var imageButton = sender as ImageButton;
            var productValue = imageButton.DataContext as AriseProductProperty;

            // The TextBox's Tag carries the slot the value belongs to, needed for the duplicate
            // check and for the new id.
            ProductSkuInfo ProductSkuInfo = (imageButton.Tag as TextBox).Tag as ProductSkuInfo;
            this.ImageConfirm_Click(imageButton.Tag as TextBox, productValue, ProductSkuInfo);
        }


        /// <summary>
        /// 关闭自定义属性
        /// </summary>
        /// <param name="imageButton"></param>
        /// <param name="productValue"></param>
        /// <param name="ProductSkuInfo"></param>
        private void ImageConfirm_Click(TextBox imageButton, AriseProductProperty productValue, ProductSkuInfo ProductSkuInfo)
        {
            // Validation failures return without leaving edit mode, so IsInterfaceCustom stays
            // true.
            if (imageButton.Text.IsEmpty())
            {
                MessageBoxHelper.ShowMessage("自定义名称不能为空");
                return;
            }
            if (ProductSkuInfo.Values.FirstOrDefault(y => y?.AttrName == imageButton.Text && y != productValue) != null)
            {
                MessageBoxHelper.ShowMessage("自定义名称重复");
                return;
            }
            productValue.IsInterfaceCustom = false;
            // Only changed text is stored, trimmed, and gets a new negative AttrValueId, which
            // makes the value custom, so it no longer matches a platform value by id in
            // OnChangedCallback.
            if (productValue.AttrValue != imageButton.Text.Trim())
            {
                productValue.AttrValue = imageButton.Text.Trim();
                OnAttrValueId(productValue, ProductSkuInfo);
            }
        }

        /// <summary>
        /// Chooses a negative id for a custom value: -1, or -2 when some value in the slot already
        /// has -1. Only -1 is tested, and only once, so the result is -1 or -2. Example: ids [12,
        /// -1] give -2.
        /// </summary>
        public void OnAttrValueId(AriseProductProperty productValue, ProductSkuInfo productSkuInfo)
        {
            int index = -1;
            if (productSkuInfo.Values.Contains(i => i != null ? i.AttrValueId == index : false))
            {
                --index;
            }
            productValue.AttrValueId = index;
        }



        //取消修改
        private void ImageCancel_Click(object sender, RoutedEventArgs e)
        {
            var imageButton = sender as ImageButton;
            var productValue = imageButton.DataContext as AriseProductProperty;
            // Leaves edit mode without touching AttrValue.
            productValue.IsInterfaceCustom = false;
        }

        /// <summary>
        /// Adds a custom value typed into the TextBox held in the button's Tag, whose own Tag is
        /// the slot. Blank input, and text equal to an existing AttrValue, are rejected with a
        /// message.
        /// </summary>
        private void Add_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            TextBox tetx = button.Tag as TextBox;
            var NewCustom = tetx.Text?.Trim();
            if (!string.IsNullOrWhiteSpace(NewCustom))
            {
                ProductSkuInfo productSkuInfo = tetx.Tag as ProductSkuInfo;
                if (productSkuInfo.Values.Contains(i => i?.AttrValue == NewCustom))
                {
                    MessageBoxHelper.ShowMessage("添加失败", "自定义重复", false);
                    return;
                }
                //判断是否含有NULL
                int index = -1;
                // The new value gets AttrValueId -1 and is inserted at the position of the slot's
                // null entry. It is not selected, and SelecedItemsChage is not called here.
                productSkuInfo.Values.InsertForThread(productSkuInfo.Values.IndexOf(i => i == null), new AriseProductProperty()
                {
                    AttrName = productSkuInfo.Name,
                    AttrNameId = productSkuInfo.Id,
                    AttrValueId = index,
                    AttrValue = NewCustom
                });
                tetx.Text = "";
            }
            else
            {
                MessageBoxHelper.ShowMessage("添加失败", "自定义不能为空", false);
            }
        }

        /// <summary>
        /// Selects the slot's non-null values, leaving the null entry out.
        /// </summary>
        private void CheckAll_Click(object sender, RoutedEventArgs e)
        {
            var p = (sender as Hyperlink).DataContext as ProductSkuInfo;
            p.SelecedItems = p.Values.Where(i => i != null).ToArray();
        }



        /// <summary>
        /// Selects exactly the non-null values that were not selected. Example: values [A, B, C]
        /// with A selected end up with B and C selected.
        /// </summary>
        private void InvertSelection_Click(object sender, RoutedEventArgs e)
        {
            var p = (sender as Hyperlink).DataContext as ProductSkuInfo;
            List<AriseProductProperty> newAriseProductPropertys = new List<AriseProductProperty>();
            foreach (var item in p.Values)
            {
                if (!p.SelecedItems.OfType<AriseProductProperty>().Contains(item) && item != null)
                {
                    newAriseProductPropertys.Add(item);
                }
            }
            p.SelecedItems = newAriseProductPropertys.ToArray();
        }


        /// <summary>
        /// 点击小图的事件中触发该事件
        /// </summary>
        private void _Images_Other_White_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The Image's Tag is the value whose images are extended. The picker is offered the
            // product's images through get and limited to 8 minus the non-null images already
            // present, so with 3 images the user can pick 5.
            var item = (sender as Image).Tag as AriseProductProperty;
            IEnumerable<Uri> filePath = null;

            if (SelectImageHelper.NewSelectOnlineImages(get, AppContext.CurrentShop, out filePath, true,
                8 - item.Images.Where(o => o != null).Count()
                      ))
            {
                // The list is rebuilt with new AriseProductImage objects for entries with a
                // non-blank uri, dropping nulls, before the picked images are appended.
                List<AriseProductImage> productImages = new List<AriseProductImage>();
                if (item.Images.IsEmptyAndGreaterThanZero())
                {
                    foreach (var image in item.Images)
                    {
                        if (!string.IsNullOrWhiteSpace(image?.ImageUri))
                        {
                            productImages.Add(AriseProductImage.Create(image.ImageUri));
                        }
                    }
                }
                foreach (var fileUri in filePath)
                {
                    // Picks beyond eight images are ignored, and a trailing null is added only
                    // when fewer than eight remain.
                    if (productImages.Count != 8)
                    {
                        productImages.Add(AriseProductImage.Create(fileUri.AbsoluteUri));
                    }
                }
                if (productImages.Count != 8)
                    productImages.Add(null);
                item.Images = productImages.ToArray();
                // Regenerates SKUs so slots with CustomizedPic carry the new images.
                this.SelecedItemsChage();
            }
        }

        /// <summary>
        /// Image source for the picker: the main product's images.
        /// </summary>
        private string[] get()
        {
            return SkuProduct.GetImages();
        }

        /// <summary>
        /// Empties the images of each selected value in the slot by leaving a one-element array
        /// holding null, the same empty form OnChangedCallback uses, then regenerates SKUs.
        /// </summary>
        private void removeImages_Click(object sender, RoutedEventArgs e)
        {
            var productSkuInfo = (sender as Hyperlink).DataContext as ProductSkuInfo;
            foreach (AriseProductProperty item in productSkuInfo.SelecedItems.OfType<AriseProductProperty>())
            {
                item.Images = new AriseProductImage[1];
            }
            this.SelecedItemsChage();
            MessageBoxHelper.ShowMessage("移除成功");
        }

        /// <summary>
        /// Sets the lead image of the selected values. The picker allows as many images as values
        /// are selected, and the i-th picked image goes to the i-th selected value. Example: with
        /// three values selected and two images picked, only the first two values change.
        /// </summary>
        private void addFist_Click(object sender, RoutedEventArgs e)
        {
            var productSkuInfo = (sender as Hyperlink).DataContext as ProductSkuInfo;
            if (productSkuInfo != null)
            {
                var newAriseProductPropertys = productSkuInfo.SelecedItems.OfType<AriseProductProperty>().ToArray();


                if (newAriseProductPropertys.IsEmptyAndGreaterThanZero())
                {
                    IEnumerable<Uri> imgUris = null;
                    if (SelectImageHelper.NewSelectOnlineImages(get, AppContext.CurrentShop, out imgUris, true, newAriseProductPropertys.Count()
                          ))
                    {
                        List<AriseProductImage> imageList = new List<AriseProductImage>();
                        for (int i = 0; i < imgUris.Count(); i++)
                        {
                            var newAriseProductProperty = newAriseProductPropertys[i];
                            List<AriseProductImage> images = newAriseProductProperty?.Images?.ToList();
                            // A one-entry list, such as the lone null of an empty value, gets the
                            // image inserted in front and keeps that entry; a longer list has
                            // entry 0 replaced.
                            if (images?.Count() == 1)
                            {
                                images.Insert(0, AriseProductImage.Create(imgUris.ToArray()[i].AbsoluteUri));
                            }
                            else
                            {
                                images[0] = AriseProductImage.Create(imgUris.ToArray()[i].AbsoluteUri);
                            }
                            newAriseProductPropertys[i].Images = images.ToArray();
                        }
                        this.SelecedItemsChage();
                    }
                }
                else
                {
                    MessageBoxHelper.ShowMessage("未选择属性值");
                }
            }


        }

        /// <summary>
        /// Translates the images of a slot's selected values, and runs on a ThreadProxy worker
        /// started by translateImage_Click. GetImages prepares the images on the worker, and the
        /// selection dialog is shown on the UI thread through the application dispatcher. An image
        /// is replaced by CreateNew when its uri equals a checked entry's InitialImagesUrl with a
        /// non-blank translated url. Images are submitted under LanguagesEnum.zh, and results are
        /// read back from the entry with that TargetLang.
        /// </summary>
        public void AlitranslateImages(ProductSkuInfo SkuPropertyList)
        {
            AriseImagesBLL imageblls = new AriseImagesBLL(AppContext.CurrentShop);
            Dictionary<LanguagesEnum, string[]> Dictionaryimages = new Dictionary<LanguagesEnum, string[]>();

            var images = GetImages(SkuPropertyList);
            Dictionaryimages.Add(LanguagesEnum.zh, images);
            if (images.IsEmptyAndGreaterThanZero())
            {
                // Dispatcher.Invoke blocks the worker until the dialog closes, so the busy flag
                // stays raised while the dialog is open.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    SelectTranslateImages selectTranslate = new SelectTranslateImages(Dictionaryimages, ShopType.Arise);

                    if (selectTranslate.ShowDialog() == true)
                    {
                        if (selectTranslate.datas.FirstOrDefault(o => o.TargetLang == LanguagesEnum.zh).SelectChecked.IsEmptyAndGreaterThanZero())
                        {
                            foreach (var item in SkuPropertyList.SelecedItems.OfType<AriseProductProperty>())
                            {
                                if (item.Images.Where(t => !string.IsNullOrWhiteSpace(t?.ImageUri)).IsEmptyAndGreaterThanZero())
                                {
                                    foreach (var image in item.Images)
                                    {
                                        if (!string.IsNullOrWhiteSpace(image?.ImageUri))
                                        {
                                            if (selectTranslate.datas.FirstOrDefault(o => o.TargetLang == LanguagesEnum.zh).SelectChecked.Contains(i => i.InitialImagesUrl == image.ImageUri && i.Type == ImagesDataType.Image && !string.IsNullOrWhiteSpace(i.TranslatedImagesUrl)))
                                            {
                                                image.CreateNew(selectTranslate.datas.FirstOrDefault(o => o.TargetLang == LanguagesEnum.zh).SelectChecked.FirstOrDefault(i => i.InitialImagesUrl == image.ImageUri && i.Type == ImagesDataType.Image && !string.IsNullOrWhiteSpace(i.TranslatedImagesUrl)).TranslatedImagesUrl);
                                            }
                                        }
                                    }
                                }
                            }

                        }
                    }
                }));
            }
            else
            {
                MessageBoxHelper.ShowMessage("所翻译的图片为空");
            }
        }
        /// <summary>
        /// Busy flag for slot translation, raised before the worker starts and cleared in the
        /// completion callback.
        /// </summary>
        public bool Isexecute { get; set; }
        private void translateImage_Click(object sender, RoutedEventArgs e)
        {
            if (!Isexecute)
            {
                Isexecute = true;
                var handle = sender as Hyperlink;
                // The slot is read from the Hyperlink's DataContext on the UI thread before being
                // handed to the worker; errors thrown on the worker come back as obj.Error.
                ThreadProxy.Execute(new Action<ProductSkuInfo>(AlitranslateImages), handle.DataContext as ProductSkuInfo, (obj) =>
                {
                    Isexecute = false;
                    if (obj.HasError)
                    {
                        MessageBoxHelper.ShowMessage(obj.Error.Message);
                    }
                });
            }
            else
            {
                MessageBoxHelper.ShowMessage("正在执行该任务请稍等....");
            }
        }

        /// <summary>
        /// Collects the images of a slot's selected values for the image tools. For each value it
        /// looks up the existing photo bank entries, converts each image through AriseImage,
        /// replaces it with CreateNew, and records the returned url. The selected values' images
        /// are therefore rewritten as a side effect before any translation, white background,
        /// watermark or edit step.
        /// </summary>
        public string[] GetImages(ProductSkuInfo SkuPropertyList)
        {
            AriseImagesBLL imageblls = new AriseImagesBLL(AppContext.CurrentShop);

            List<string> imags = new List<string>();
            foreach (var item in SkuPropertyList.SelecedItems.OfType<AriseProductProperty>())
            {
                if (item.Images.Where(t => !string.IsNullOrWhiteSpace(t?.ImageUri)).IsEmptyAndGreaterThanZero())
                {
                    var oldImages = imageblls.QueryPhotoBankImageByPaths(item.Images.Where(t => !string.IsNullOrWhiteSpace(t?.ImageUri)).Select(o => o.ImageUri).ToArray());
                    foreach (var image in item.Images)
                    {
                        if (!string.IsNullOrWhiteSpace(image?.ImageUri))
                        {

                            // The check runs against the converted urls already recorded.
                            if (!imags.Contains(image.ImageUri))
                            {
                                string newImage = imageblls.AriseImage(image.ImageUri, oldImages);
                                image.CreateNew(newImage);
                                imags.Add(newImage);
                            }
                        }
                    }
                }
            }
            // Distinct drops any repeats among the converted urls.
            return imags.Distinct().ToArray();
        }

        /// <summary>
        /// Runs GetImages for the slot on a worker, failing with a message when none result, then
        /// opens SelectPicturesOfWhite on completion. Its callback replaces each image that has a
        /// result with a non-blank OpaqueUrl of type WhiteScreenMatting.
        /// </summary>
        private void PicturesWhite_Click(object sender, RoutedEventArgs e)
        {
            if (!isPicturesWhite_Click)
            {
                isPicturesWhite_Click = true;
                var handle = sender as Hyperlink;
                var skuInfo = handle.DataContext as ProductSkuInfo;
                ThreadProxy.Execute(() =>
                {
                    var images = GetImages(skuInfo);

                    if (images.IsEmptyAndGreaterThanZero())
                    {
                        return images;
                    }
                    else
                        throw new Exception("可图片白底的图片为空");
                }, (obj1) =>
                {
                    // Cleared before anything else, so a failed job does not block later ones.
                    isPicturesWhite_Click = false;
                    if (obj1.HasError)
                    {
                        MessageBoxHelper.ShowMessage(obj1.Error.Message);
                    }
                    else
                    {
                        new SelectPicturesOfWhite(obj1.Result as string[],
                            (obj) =>
                            {
                                if (obj.IsEmptyAndGreaterThanZero())
                                {

                                    foreach (var item in skuInfo.SelecedItems.OfType<AriseProductProperty>())
                                    {
                                        if (item.Images.Where(t => !string.IsNullOrWhiteSpace(t?.ImageUri)).IsEmptyAndGreaterThanZero())
                                        {
                                            foreach (var image in item.Images)
                                            {
                                                if (!string.IsNullOrWhiteSpace(image?.ImageUri))
                                                {
                                                    var m = obj.FirstOrDefault(o => o.ImageUrl == image.ImageUri);
                                                    if (m != null && !string.IsNullOrWhiteSpace(m.OpaqueUrl) && m.Type == ImageTpye.WhiteScreenMatting)
                                                    {
                                                        image.CreateNew(m.OpaqueUrl);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }).ShowDialog();
                    }
                });
            }
            else
            {
                MessageBoxHelper.ShowMessage("正在执行该任务请稍等....");
            }
        }

        /// <summary>
        /// Busy flag shared by watermark_Click and watermarkfist_Click.
        /// </summary>
        public bool Isexecute1 { get; set; }
        private void watermark_Click(object sender, RoutedEventArgs e)
        {
            if (!Isexecute1)
            {
                var handle = sender as Hyperlink;
                var skuInfo = handle.DataContext as ProductSkuInfo;

                // SkuProduct is a dependency property and can only be read on the UI thread, so it
                // is captured before the worker runs.
                var skuProduct = this.SkuProduct;
                Isexecute1 = true;
                ThreadProxy.Execute(() =>
                {
                    var images = GetImages(skuInfo);
                    if (!images.IsEmptyAndGreaterThanZero())
                    {
                        throw new Exception("可加水印的图片为空");
                    }
                    return watermark(images, skuInfo, skuProduct);

                }, (obj) =>
                {
                    Isexecute1 = false;
                    if (obj.HasError)
                    {
                        MessageBoxHelper.ShowMessage(obj.Error.Message);
                    }
                    else
                    {
                        // The result maps each original uri to its watermarked path; matching
                        // images in the selected values are replaced.
                        var result = obj.Result as Dictionary<string, string>;
                        if (result.IsEmptyAndGreaterThanZero())
                        {
                            foreach (var item in skuInfo.SelecedItems.OfType<AriseProductProperty>())
                            {
                                if (item.Images.Where(t => !string.IsNullOrWhiteSpace(t?.ImageUri)).IsEmptyAndGreaterThanZero())
                                {
                                    foreach (var image in item.Images)
                                    {
                                        if (!string.IsNullOrWhiteSpace(image?.ImageUri) && result.ContainsKey(image.ImageUri))
                                        {
                                            image.CreateNew(result[image.ImageUri]);
                                        }
                                    }
                                }
                            }
                        }
                    }
                });
            }
            else
            {
                MessageBoxHelper.ShowMessage("正在执行该任务请稍等....");

            }
        }


        /// <summary>
        /// Watermarks the images of one value and returns a map from original uri to saved path.
        /// CheckIsSetting runs first; a missing default watermark setting raises an exception, as
        /// does an empty image list. Files go to the product's local image folder, and the
        /// product's minimum price is passed to SaveImage.
        /// </summary>
        public Dictionary<string, string> watermark(string[] imags, AriseProductProperty skuInfo, AriseProduct skuProduct)
        {
            if (imags.IsEmptyAndGreaterThanZero())
            {
                Dictionary<string, string> Dicimage = new Dictionary<string, string>();
                ControlLibrary.WatermarkSetting.CheckIsSetting(AppContext.CurrentShop);
                if (ImageWaterMark.EnsureInstance(AppContext.CurrentShop).Setting != null)
                {
                    var imageWaterMarkBLL = ImageWaterMark.EnsureInstance(AppContext.CurrentShop);
                    string localPath = imageWaterMarkBLL.GetProductImagePath(skuProduct.ProLocalId);
                    int imageIndex = 0;
                    if (skuInfo.Images.Where(t => !string.IsNullOrWhiteSpace(t?.ImageUri)).IsEmptyAndGreaterThanZero())
                    {
                        foreach (var image in skuInfo.Images)
                        {
                            if (!string.IsNullOrWhiteSpace(image?.ImageUri))
                            {
                                String strPath = imageWaterMarkBLL.SaveImage(image.ImageUri, imageWaterMarkBLL, localPath, string.Format("SkuImg{0}_", imageIndex + 1), skuProduct.GetMinPrice());
                                // Dictionary.Add throws when the same uri appears twice; the
                                // exception reaches the completion callback as an error.
                                Dicimage.Add(image.ImageUri, strPath);
                            }
                        }

                    }
                    return Dicimage;
                }
                else
                    throw new Exception("默认水印模版为空");
            }
            else
                throw new Exception("可加水印的图片为空");
        }

        /// <summary>
        /// Same as the overload above, over the selected values of a slot. The imags argument is
        /// only checked for emptiness; the images watermarked come from the values themselves.
        /// </summary>
        public Dictionary<string, string> watermark(string[] imags, ProductSkuInfo skuInfo, AriseProduct skuProduct)
        {
            if (imags.IsEmptyAndGreaterThanZero())
            {
                Dictionary<string, string> Dicimage = new Dictionary<string, string>();
                ControlLibrary.WatermarkSetting.CheckIsSetting(AppContext.CurrentShop);
                if (ImageWaterMark.EnsureInstance(AppContext.CurrentShop).Setting != null)
                {
                    var imageWaterMarkBLL = ImageWaterMark.EnsureInstance(AppContext.CurrentShop);
                    string localPath = imageWaterMarkBLL.GetProductImagePath(skuProduct.ProLocalId);
                    int imageIndex = 0;
                    foreach (var item in skuInfo.SelecedItems.OfType<AriseProductProperty>())
                    {
                        if (item.Images.Where(t => !string.IsNullOrWhiteSpace(t?.ImageUri)).IsEmptyAndGreaterThanZero())
                        {
                            foreach (var image in item.Images)
                            {
                                if (!string.IsNullOrWhiteSpace(image?.ImageUri))
                                {
                                    String strPath = imageWaterMarkBLL.SaveImage(image.ImageUri, imageWaterMarkBLL, localPath, string.Format("SkuImg{0}_", imageIndex + 1), skuProduct.GetMinPrice());
                                    Dicimage.Add(image.ImageUri, strPath);
                                }
                            }
                        }
                    }
                    return Dicimage;
                }
                else
                    throw new Exception("默认水印模版为空");
            }
            else
                throw new Exception("可加水印的图片为空");
        }

        /// <summary>
        /// Prepares the slot's images on a worker through GetImages and wraps each as a non-local
        /// EditImageInfoModel. On completion it opens BatchEditImage, and when that is confirmed,
        /// images found in ImgResult are replaced by their edited results.
        /// </summary>
        private void editImage_Click(object sender, RoutedEventArgs e)
        {
            if (!iseditImage_Click)
            {
                iseditImage_Click = true;
                var handle = sender as Hyperlink;
                var skuInfo = handle.DataContext as ProductSkuInfo;
                ThreadProxy.Execute(() =>
                {
                    var images = GetImages(skuInfo);
                    List<EditImageInfoModel> list = new List<EditImageInfoModel>();
                    if (images.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var item in images)
                        {
                            var isLocalPath = false;
                            EditImageInfoModel model = new EditImageInfoModel(item, isLocalPath);
                            list.Add(model);
                        }

                    }
                    else
                    {
                        throw new Exception("可编辑的图片为空");
                    }
                    return list;
                }, (obj) =>
                {
                    iseditImage_Click = false;
                    if (obj.HasError)
                    {
                        MessageBoxHelper.ShowMessage(obj.Error.Message);
                    }
                    else
                    {
                        BatchEditImage batchEditImage = new BatchEditImage(obj.Result as List<EditImageInfoModel>);
                        if (batchEditImage.ShowDialog() == true)
                        {
                            foreach (var item in skuInfo.SelecedItems.OfType<AriseProductProperty>())
                            {
                                if (item.Images.Where(t => !string.IsNullOrWhiteSpace(t?.ImageUri)).IsEmptyAndGreaterThanZero())
                                {
                                    foreach (var image in item.Images)
                                    {
                                        if (!string.IsNullOrWhiteSpace(image?.ImageUri) && batchEditImage.ImgResult.ContainsKey(image.ImageUri))
                                        {
                                            image.CreateNew(batchEditImage.ImgResult[image.ImageUri]);
                                        }
                                    }

                                }
                            }
                        }
                    }
                });
            }
            else
            {

                MessageBoxHelper.ShowMessage("正在编辑图片");
            }
        }
        /// <summary>
        /// Command handler that removes one image from a value. The command source is a Hyperlink
        /// or ImageButton whose DataContext is the image and whose Tag is the owning value. A null
        /// entry is added back when the removal left none, matching the form the picker leaves, and
        /// SKUs are then regenerated.
        /// </summary>
        private void Delete_Executeds(object sender, ExecutedRoutedEventArgs e)
        {
            AriseProductImage productImage = null;
            AriseProductProperty productPropety = null;
            if (e.OriginalSource is Hyperlink)
            {
                Hyperlink hyperlink = e.OriginalSource as Hyperlink;
                productImage = hyperlink.DataContext as AriseProductImage;
                productPropety = hyperlink.Tag as AriseProductProperty;
            }
            else if (e.OriginalSource is ImageButton)
            {
                FrameworkElement element = e.OriginalSource as ImageButton;
                productImage = element.DataContext as AriseProductImage;
                productPropety = element.Tag as AriseProductProperty;
            }
            var lists = productPropety.Images.ToList();
            lists.Remove(productImage);
            if (!lists.Contains(i => i == null))
            {
                lists.Add(null);
            }
            productPropety.Images = lists.ToArray();
            this.SelecedItemsChage();
        }
        private void Copy_Executeds(object sender, ExecutedRoutedEventArgs e)
        {
            // Copies the command parameter's text to the clipboard and reports success or failure.
            if (ClipboardUtility.SetText(e.Parameter.ToString()))
            {
                UserInterfaceFactory.Message.ShowMessage("复制成功");
            }
            else
            {
                UserInterfaceFactory.Message.ShowMessage("复制失败，请重试");
            }
        }
        private void Save_Executeds(object sender, ExecutedRoutedEventArgs e)
        {
            ImageUtility.SaveAs(e.Parameter.ToString());
        }


        /// <summary>
        /// Single-value counterpart of GetImages. With isUploading, it queries the photo bank, then
        /// converts and replaces each image as GetImages does. Without it, it only collects the
        /// current non-blank uris and leaves the images untouched.
        /// </summary>
        public string[] GetFistImages(AriseProductProperty SkuPropertyList, bool isUploading = false)
        {
            AriseImagesBLL imageblls = new AriseImagesBLL(AppContext.CurrentShop);

            List<string> imags = new List<string>();

            if (SkuPropertyList.Images?.Where(t => !string.IsNullOrWhiteSpace(t?.ImageUri)).IsEmptyAndGreaterThanZero() == true)
            {
                string[] oldImages = null;
                if (isUploading)
                {
                    oldImages = imageblls.QueryPhotoBankImageByPaths(SkuPropertyList.Images.Where(t => !string.IsNullOrWhiteSpace(t?.ImageUri)).Select(o => o.ImageUri).ToArray());
                }
                foreach (var image in SkuPropertyList.Images)
                {
                    if (!string.IsNullOrWhiteSpace(image?.ImageUri))
                    {

                        if (!imags.Contains(image.ImageUri))
                        {
                            if (isUploading)
                            {
                                string newImage = imageblls.AriseImage(image.ImageUri, oldImages);
                                image.CreateNew(newImage);
                                imags.Add(newImage);
                            }
                            else
                            {
                                imags.Add(image.ImageUri);
                            }
                        }
                    }
                }
            }
            return imags.Distinct().ToArray();
        }

        /// <summary>
        /// Unlike translateImage_Click, this runs entirely on the UI thread without a busy flag.
        /// Conversion in GetFistImages and the dialog both happen in the handler, and
        /// Dispatcher.Invoke called from the UI thread runs its action directly.
        /// </summary>
        private void translateImagefist_Click(object sender, RoutedEventArgs e)
        {
            var handle = sender as Hyperlink;
            var skuPropertyInfo = handle.DataContext as AriseProductProperty;

            AriseImagesBLL imageblls = new AriseImagesBLL(AppContext.CurrentShop);
            Dictionary<LanguagesEnum, string[]> Dictionaryimages = new Dictionary<LanguagesEnum, string[]>();

            var images = GetFistImages(skuPropertyInfo, true);
            Dictionaryimages.Add(LanguagesEnum.zh, images);
            if (images.IsEmptyAndGreaterThanZero())
            {
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    SelectTranslateImages selectTranslate = new SelectTranslateImages(Dictionaryimages, ShopType.Arise);

                    if (selectTranslate.ShowDialog() == true)
                    {
                        if (selectTranslate.datas.FirstOrDefault(o => o.TargetLang == LanguagesEnum.zh).SelectChecked.IsEmptyAndGreaterThanZero())
                        {
                            if (skuPropertyInfo.Images.Where(t => !string.IsNullOrWhiteSpace(t?.ImageUri)).IsEmptyAndGreaterThanZero())
                            {
                                foreach (var image in skuPropertyInfo.Images)
                                {
                                    if (!string.IsNullOrWhiteSpace(image?.ImageUri))
                                    {
                                        if (selectTranslate.datas.FirstOrDefault(o => o.TargetLang == LanguagesEnum.zh).SelectChecked.Contains(i => i.InitialImagesUrl == image.ImageUri && i.Type == ImagesDataType.Image && !string.IsNullOrWhiteSpace(i.TranslatedImagesUrl)))
                                        {
                                            image.CreateNew(selectTranslate.datas.FirstOrDefault(o => o.TargetLang == LanguagesEnum.zh).SelectChecked.FirstOrDefault(i => i.InitialImagesUrl == image.ImageUri && i.Type == ImagesDataType.Image && !string.IsNullOrWhiteSpace(i.TranslatedImagesUrl)).TranslatedImagesUrl);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }));
            }
            else
            {
                MessageBoxHelper.ShowMessage("所翻译的图片为空");
            }
        }

        /// <summary>
        /// Single-value version of PicturesWhite_Click, sharing its busy flag.
        /// </summary>
        private void PicturesWhitefist_Click(object sender, RoutedEventArgs e)
        {
            if (!isPicturesWhite_Click)
            {
                isPicturesWhite_Click = true;
                var handle = sender as Hyperlink;
                var skuInfo = handle.DataContext as AriseProductProperty;
                ThreadProxy.Execute(() =>
                {
                    var images = GetFistImages(skuInfo, true);

                    if (images.IsEmptyAndGreaterThanZero())
                    {
                        return images;
                    }
                    else
                        throw new Exception("可图片白底的图片为空");
                }, (obj1) =>
                {
                    isPicturesWhite_Click = false;
                    if (obj1.HasError)
                    {
                        MessageBoxHelper.ShowMessage(obj1.Error.Message);
                    }
                    else
                    {
                        new SelectPicturesOfWhite(obj1.Result as string[],
                            (obj) =>
                            {
                                if (obj.IsEmptyAndGreaterThanZero())
                                {
                                    if (skuInfo.Images?.Where(t => !string.IsNullOrWhiteSpace(t?.ImageUri)).IsEmptyAndGreaterThanZero() == true)
                                    {
                                        foreach (var image in skuInfo.Images)
                                        {
                                            if (!string.IsNullOrWhiteSpace(image?.ImageUri))
                                            {
                                                var m = obj.FirstOrDefault(o => o.ImageUrl == image.ImageUri);
                                                if (m != null && !string.IsNullOrWhiteSpace(m.OpaqueUrl) && m.Type == ImageTpye.WhiteScreenMatting)
                                                {
                                                    image.CreateNew(m.OpaqueUrl);
                                                }
                                            }
                                        }
                                    }
                                }
                            }).ShowDialog();
                    }
                });
            }
            else
            {
                MessageBoxHelper.ShowMessage("正在执行该任务请稍等....");
            }
        }
        /// <summary>
        /// Single-value version of watermark_Click; it shares Isexecute1 and calls the
        /// AriseProductProperty overload of watermark.
        /// </summary>
        private void watermarkfist_Click(object sender, RoutedEventArgs e)
        {
            if (!Isexecute1)
            {
                var handle = sender as Hyperlink;
                var skuInfo = handle.DataContext as AriseProductProperty;

                var skuProduct = this.SkuProduct;
                Isexecute1 = true;
                ThreadProxy.Execute(() =>
                {
                    var images = GetFistImages(skuInfo, true);
                    if (!images.IsEmptyAndGreaterThanZero())
                    {
                        throw new Exception("可加水印的图片为空");
                    }
                    return watermark(images, skuInfo, skuProduct);

                }, (obj) =>
                {
                    Isexecute1 = false;
                    if (obj.HasError)
                    {
                        MessageBoxHelper.ShowMessage(obj.Error.Message);
                    }
                    else
                    {
                        var result = obj.Result as Dictionary<string, string>;
                        if (result.IsEmptyAndGreaterThanZero())
                        {
                            if (skuInfo.Images.Where(t => !string.IsNullOrWhiteSpace(t?.ImageUri)).IsEmptyAndGreaterThanZero())
                            {
                                foreach (var image in skuInfo.Images)
                                {
                                    if (!string.IsNullOrWhiteSpace(image?.ImageUri) && result.ContainsKey(image.ImageUri))
                                    {
                                        image.CreateNew(result[image.ImageUri]);
                                    }
                                }
                            }
                        }
                    }
                });
            }
            else
            {
                MessageBoxHelper.ShowMessage("正在执行该任务请稍等....");

            }
        }

        /// <summary>
        /// Single-value version of editImage_Click. It calls GetFistImages without uploading, so
        /// the editor receives the images' current uris.
        /// </summary>
        private void editImagefist_Click(object sender, RoutedEventArgs e)
        {
            if (!iseditImage_Click)
            {
                iseditImage_Click = true;
                var handle = sender as Hyperlink;
                var skuInfo = handle.DataContext as AriseProductProperty;
                ThreadProxy.Execute(() =>
                {
                    var images = GetFistImages(skuInfo, false);
                    List<EditImageInfoModel> list = new List<EditImageInfoModel>();
                    if (images.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var item in images)
                        {
                            var isLocalPath = false;
                            EditImageInfoModel model = new EditImageInfoModel(item, isLocalPath);
                            list.Add(model);
                        }

                    }
                    else
                    {
                        throw new Exception("可编辑的图片为空");
                    }
                    return list;
                }, (obj) =>
                {
                    iseditImage_Click = false;
                    if (obj.HasError)
                    {
                        MessageBoxHelper.ShowMessage(obj.Error.Message);
                    }
                    else
                    {
                        BatchEditImage batchEditImage = new BatchEditImage(obj.Result as List<EditImageInfoModel>);
                        if (batchEditImage.ShowDialog() == true)
                        {
                            if (skuInfo.Images.Where(t => !string.IsNullOrWhiteSpace(t?.ImageUri)).IsEmptyAndGreaterThanZero())
                            {
                                foreach (var image in skuInfo.Images)
                                {
                                    if (!string.IsNullOrWhiteSpace(image?.ImageUri) && batchEditImage.ImgResult.ContainsKey(image.ImageUri))
                                    {
                                        image.CreateNew(batchEditImage.ImgResult[image.ImageUri]);
                                    }
                                }

                            }
                        }
                    }
                });
            }
            else
            {

                MessageBoxHelper.ShowMessage("正在编辑图片");
            }
        }

        /// <summary>
        /// Applies the source values chosen in a SkuCongruentRelationship control, whose Tag is the
        /// slot. All custom values with negative AttrValueId are removed first. Each source value
        /// then reuses the slot's value with the same AttrValue, or is inserted as a new custom
        /// value with id -1 at the null entry. The selection becomes exactly these values, in
        /// source order.
        /// </summary>
        private void CaptureControl_ShowDialog(object sender, EventArgs e)
        {
            SkuCongruentRelationship CaptureControl = sender as SkuCongruentRelationship;
            ProductSkuInfo productSkuInfo = CaptureControl.Tag as ProductSkuInfo;
            List<AriseProductProperty> resultNew = new List<AriseProductProperty>();
            productSkuInfo.Values.RemoveAllForThread(o => o?.AttrValueId < 0);
            List<CaptureAttrMapping> newSkuMapping = new List<CaptureAttrMapping>();
            // Mapping targets are re-resolved by name against the current platform attributes, so
            // their ids follow SkuAttributes.
            if (SkuProduct.CaptureMappingInfo.CaptureSkuMappings.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in SkuProduct.CaptureMappingInfo.CaptureSkuMappings)
                {
                    if (SkuAttributes.Contains(o => o.Name == item.TargeAttrName))
                    {
                        item.TargeAttrId = SkuAttributes.FirstOrDefault(o => o.Name == item.TargeAttrName).Id;
                    }
                }
            }
            if (CaptureControl.SourceValues.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in CaptureControl.SourceValues)
                {
                    if (!productSkuInfo.Values.Contains(o => o?.AttrValue == item))
                    {
                        int index = -1;
                        var productPropety = new AriseProductProperty
                        {
                            AttrName = productSkuInfo.Name,
                            AttrNameId = productSkuInfo.Id,
                            AttrValueId = index,
                            AttrValue = item
                        };
                        productSkuInfo.Values.InsertForThread(productSkuInfo.Values.IndexOf(i => i == null), productPropety);
                        resultNew.Add(productPropety);
                    }
                    else
                    {
                        resultNew.Add(productSkuInfo.Values.FirstOrDefault(o => o?.AttrValue == item));
                    }
                }
            }
            productSkuInfo.SelecedItems = resultNew.ToArray();
        }

        /// <summary>
        /// Leaving the edit box confirms the value just as the confirm button does, with the same
        /// validation.
        /// </summary>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            var productValue = textBox.DataContext as AriseProductProperty;
            ProductSkuInfo ProductSkuInfo = textBox.Tag as ProductSkuInfo;
            this.ImageConfirm_Click(textBox, productValue, ProductSkuInfo);
        }
    }
    #endregion
}
