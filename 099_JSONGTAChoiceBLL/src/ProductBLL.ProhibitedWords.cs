/*
 * Saves products, checks them for prohibited words and strips the words it finds, fills SKU
 * display text and the brand, and queues an Excel export. GetWhiteWords loads the shop's white
 * list and the server word list into WhiteWords and BannedWords. FindAeProductProhibitedWords
 * gathers the subject, the property texts chosen by the shop's tort-field flags, and the
 * description. It runs the local check, the remote check, or both, as the shop setting says, and
 * reports hits by throwing ProhibitedException. The single-product and batch callers catch that
 * exception and may pass it to ClearWord, which edits the product for each hit.
 * Localprohibitedwords only reads WhiteWords and BannedWords, so GetWhiteWords has to run first,
 * or the local check finds nothing.
 */
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using JSON.GTA.Ali.Entity;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.BasicLibrary;
using JSON.GTA.CaptureData;
using JSON.GTA.Choice.API;
using JSON.GTA.Choice.DAL.Impl;
using JSON.GTA.Choice.Entity;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.BLL;
using JSON.GTA.Excel;
using JSON.GTA.Tasks;
using JSON.GTA.API.Contract;

namespace JSON.GTA.Choice.BLL
{
    public partial class ProductBLL : NotifyPropertyBase
    {
        /// <summary>
        /// 保存产品到数据库
        /// </summary>
        /// <param name="product"></param>
        /// <returns></returns>
        public bool SaveProduct(ChoiceProductInfo product, OnlineShop onlineShop)
        {
            // A blank identity is replaced before anything is saved, so the images and the
            // database row get the same key.
            if (string.IsNullOrWhiteSpace(product.ProductIdentity))
            {
                // A Guid with its dashes removed, which gives 32 hex characters.
                product.ProductIdentity = Guid.NewGuid().ToString().Replace("-", "").Trim();
            }
            // Images are saved before the database write, so the row can refer to them.
            SaveAllImage(product, false, new DownLoadWatermark[1], false, false, onlineShop);
            bool success = new ProductDAL(onlineShop).SaveProduct(product);
            if (success)
            {
                // The mapping file is written only after the database save reports success.
                SaveMappingFile(onlineShop, product);
            }
            return success;
        }


        /// <summary>
        /// Builds the property text list for the prohibited-word check, and each tort flag adds one
        /// source. With both flags set, the plain and custom property texts come first and the SKU
        /// texts follow.
        /// </summary>
        private string[] GetProhibitedForProperty(ReadOnlyCollection<AliProductProperty> propertyList, ReadOnlyCollection<AliProductCustomProperty> customPropertyList,
            ReadOnlyCollection<AliProductSkuProperty> skuProperty)
        {
            List<string> productProperties = new List<string>();

            // TortFields is a flag set, so each flag is tested on its own with a bitwise AND.
            if ((ShopSetting.TortFields & ChoiceTortField.OtherField) > 0)
            {
                getPropertyList(propertyList, customPropertyList, productProperties);
            }
            if ((ShopSetting.TortFields & ChoiceTortField.SkuField) > 0)
            {
                getSkuPropertyList(skuProperty, productProperties);
            }

            return productProperties.ToArray();
        }

        /// <summary>
        /// Adds every non-blank CustomAttrValue. Unlike getPropertyList, it adds them without
        /// checking for duplicates.
        /// </summary>
        private void getSkuPropertyList(ReadOnlyCollection<AliProductSkuProperty> skuProperty, List<string> productProperties)
        {
            if (skuProperty != null)
            {
                foreach (AliProductSkuProperty item in skuProperty)
                {
                    if (!string.IsNullOrWhiteSpace(item.CustomAttrValue))
                    {
                        productProperties.Add(item.CustomAttrValue);
                    }
                }
            }
        }

        /// <summary>
        /// Adds each non-blank AttrValue, then each custom property's Name and Value. A text
        /// already in the list is skipped, and the Contains test is case-sensitive.
        /// </summary>
        private void getPropertyList(ReadOnlyCollection<AliProductProperty> propertyList, ReadOnlyCollection<AliProductCustomProperty> customPropertyList, List<string> productProperties)
        {
            if (propertyList != null)
            {
                foreach (AliProductProperty item in propertyList)
                {
                    if (!string.IsNullOrWhiteSpace(item.AttrValue) && !productProperties.Contains(item.AttrValue))
                    {
                        productProperties.Add(item.AttrValue);
                    }
                }
            }
            if (customPropertyList != null)
            {
                foreach (AliProductCustomProperty item in customPropertyList)
                {
                    if (!string.IsNullOrWhiteSpace(item.Name) && !productProperties.Contains(item.Name))
                    {
                        productProperties.Add(item.Name);
                    }
                    if (!string.IsNullOrWhiteSpace(item.Value) && !productProperties.Contains(item.Value))
                    {
                        productProperties.Add(item.Value);
                    }
                }
            }
        }

        /// <summary>
        /// 开始查询违禁词
        /// </summary>
        /// <param name="product"></param>
        public void FindAeProductProhibitedWordss(ChoiceProductInfo product)
        {
            // GetWhiteWords runs first, so the local check uses the current white list and server
            // list.
            try
            {
                GetWhiteWords();
                FindAeProductProhibitedWords(product);
                // This line runs only when the check throws nothing, either because there are no
                // hits or because the shop skips the check.
                UserInterfaceFactory.Message.ShowMessage("查询侵权关键词：该产品不包含任何违禁词");
            }
            catch (ProhibitedException ex)
            {
                // Each hit becomes one indented line that gives the field kind, the word and its
                // types, with the types joined by "、".
                string errorMessages = string.Join(Environment.NewLine,
                    ex.Details.Select(i => string.Format("    “<B>{0}</B>”中包含违禁词“<B>{1}</B>”,违禁词的类型：<B>{2}</B>", DisplayHelper.GetDisplayName(i.Kind), i.PrimaryWord,
                    string.Join("、", i.Types.Select(t => "“" + DisplayHelper.GetDisplayName(t) + "”")))));

                string resultMessage = string.Format("产品(ID:{0})中包含如下违禁词：\r\n{1}", product.ProLocalId, errorMessages);
                // The dialog returns the text of the button that was clicked, and only "清除" leads
                // to clearing.
                string result = UserInterfaceFactory.Message.ShowDialogWindow("警告", resultMessage, new[] { LangForButton.Cancel, "清除" }, string.Empty, LangForButton.Cancel);
                if (result == "清除")
                {
                    ClearWord(product, ex);
                    // An exception thrown inside a catch block is not caught by the sibling catch
                    // below. This one therefore leaves the method, and the caller sees it.
                    throw new Exception("清除成功");
                }
            }
            catch (Exception ex)
            {
                // Any other failure, including a failure to load the white list, is only shown as
                // a message.
                UserInterfaceFactory.Message.ShowMessage(string.Format("查询侵权关键词时出错：{0}", ex.Message));
            }
        }
        /// <summary>
        /// 批量模式
        /// </summary>
        /// <param name="products"></param>
        public void CheckProhibitedProcess(params ChoiceProductInfo[] products)
        {
            // The shop setting is read once for the whole batch.
            ChoiceShopSetting cs = CurrentShop.Setting as ChoiceShopSetting;
            foreach (ChoiceProductInfo product in products)
            {
                try
                {
                    // The message is reset first, so a product that now passes no longer shows an
                    // old error.
                    product.ErrorMessage = string.Empty;
                    FindAeProductProhibitedWords(product);
                }
                catch (ProhibitedException ex)
                {
                    string errorMessages = string.Join(Environment.NewLine,
                        ex.Details.Select(i => string.Format("    “<B>{0}</B>”中包含违禁词“<B>{1}</B>”,违禁词的类型：<B>{2}</B>", DisplayHelper.GetDisplayName(i.Kind), i.PrimaryWord,
                        string.Join("、", i.Types.Select(t => "“" + DisplayHelper.GetDisplayName(t) + "”")))));
                    // In filtration mode the words are removed without asking, and the product
                    // keeps an empty error message. ClearWord's result is not checked again.
                    if (cs.SelectTortActionType == TortActionType.Filtration)
                    {
                        ClearWord(product, ex);
                        product.ErrorMessage = string.Empty;
                        // Moves on to the next product.
                        continue;
                    }
                    else
                    {
                        // Otherwise the hit lines are stored on the product so the batch view can
                        // show them.
                        product.ErrorMessage = errorMessages;
                    }
                }
                catch (Exception ex)
                {
                    // An unexpected error is shown and the loop goes on with the next product.
                    UserInterfaceFactory.Message.ShowMessage(string.Format("查询侵权关键词时出错：{0}", ex.Message));
                }
            }
        }

        /// <summary>
        /// 清理不合格的词
        /// </summary>
        /// <param name="product"></param>
        /// <param name="ex"></param>
        public void ClearWord(ChoiceProductInfo product, ProhibitedException ex)
        {
            // Each hit is handled on its own. A word that shows up in several kinds has one entry
            // for each kind, so every kind is cleaned.
            foreach (var item in ex.Details)
            {
                switch (item.Kind)
                {
                    case ProhibitedKind.Subject:
                        #region 标题
                        if (product.SubjectList.IsEmptyAndGreaterThanZero())
                        {
                            foreach (var s in product.SubjectList)
                            {
                                if (!string.IsNullOrWhiteSpace(s.Subject))
                                {
                                    string trimmedSubject = s.Subject.Trim();
                                    // Padding the subject with spaces and searching for " word "
                                    // means a word at the start or end is handled like one in the
                                    // middle, with a space on each side. The result is trimmed
                                    // again afterwards.
                                    s.Subject = StringUtility.Replace(" " + trimmedSubject + " ", " " + item.PrimaryWord + " ", " ", true, true)?.Trim();
                                }
                                if (!string.IsNullOrWhiteSpace(s.Subject))
                                {
                                    string trimmedSubject = s.Subject.Trim();
                                    s.Subject = StringUtility.Replace(" " + trimmedSubject + " ", " " + item.PrimaryWord + " ", " ", true, true)?.Trim();
                                }
                            }
                        }
                        // Subject is re-read from the zh entry of SubjectList. If no zh entry
                        // exists, Subject is kept as it is.
                        product.Subject = product.SubjectList?.FirstOrDefault(f => f.Locale == Locale.zh)?.Subject ?? product.Subject;

                        #endregion
                        break;
                    case ProhibitedKind.ExtendedField:
                        #region 属性名、属性值
                        if (product.PropertyList != null)
                        {
                            // The product is edited through a copy, because the original
                            // collection is read-only. A matched entry is removed and a new one is
                            // added, so matched entries move to the end of the list.
                            List<AliProductProperty> props = product.PropertyList.ToList();

                            foreach (AliProductProperty prop in product.PropertyList)
                            {
                                // 只处理attrvalue，其他属性不处理
                                if (!string.IsNullOrWhiteSpace(prop.AttrValue) && Regex.IsMatch(prop.AttrValue, Regex.Escape(item.PrimaryWord), RegexOptions.IgnoreCase))
                                {
                                    // Matching is by substring, not by whole word. For example,
                                    // removing "pink" from "Pinkish" leaves "ish".
                                    props.Remove(prop);
                                    // PrimaryWord is escaped, so it is matched as literal text.
                                    string cleanedValue = Regex.Replace(prop.AttrValue, Regex.Escape(item.PrimaryWord), "", RegexOptions.IgnoreCase);
                                    if (!string.IsNullOrWhiteSpace(cleanedValue))
                                    {
                                        cleanedValue = StringUtility.Replace(cleanedValue, item.PrimaryWord, "", true);
                                    }
                                    // A new property is built with the same AttrId and the cleaned
                                    // value. Only the id and the value are carried over.
                                    props.Add(new AliProductProperty(prop.AttrId, cleanedValue));
                                }
                            }
                            product.PropertyList = new ReadOnlyCollection<AliProductProperty>(props);
                        }
                        if (product.CustomPropertyList != null)
                        {
                            // Custom properties are changed in place, and each of them is added
                            // back in its original order.
                            List<AliProductCustomProperty> customPropertys = new List<AliProductCustomProperty>();
                            foreach (AliProductCustomProperty prop in product.CustomPropertyList)
                            {
                                if (!string.IsNullOrWhiteSpace(prop.Name) && Regex.IsMatch(prop.Name, Regex.Escape(item.PrimaryWord), RegexOptions.IgnoreCase))
                                {
                                    prop.Name = Regex.Replace(prop.Name, Regex.Escape(item.PrimaryWord), "", RegexOptions.IgnoreCase);
                                }
                                if (!string.IsNullOrWhiteSpace(prop.Value) && Regex.IsMatch(prop.Value, Regex.Escape(item.PrimaryWord), RegexOptions.IgnoreCase))
                                {
                                    prop.Value = Regex.Replace(prop.Value, Regex.Escape(item.PrimaryWord), "", RegexOptions.IgnoreCase);
                                }

                                customPropertys.Add(prop);
                            }
                            product.CustomPropertyList = new ReadOnlyCollection<AliProductCustomProperty>(customPropertys);
                        }
                        // A matching SKU property is the same object, removed and added back after
                        // its text is edited, so it moves to the end of the list.
                        if (product.SkuPropertyList != null)
                        {
                            List<AliProductSkuProperty> skuPropertys = product.SkuPropertyList.ToList();
                            foreach (AliProductSkuProperty prop in product.SkuPropertyList)
                            {
                                if (!string.IsNullOrWhiteSpace(prop.CustomAttrValue) && Regex.IsMatch(prop.CustomAttrValue, Regex.Escape(item.PrimaryWord), RegexOptions.IgnoreCase))
                                {
                                    skuPropertys.Remove(prop);
                                    prop.CustomAttrValue = Regex.Replace(prop.CustomAttrValue, Regex.Escape(item.PrimaryWord), "", RegexOptions.IgnoreCase);
                                    skuPropertys.Add(prop);
                                }
                            }
                            product.SkuPropertyList = new ReadOnlyCollection<AliProductSkuProperty>(skuPropertys);
                        }
                        #endregion
                        break;
                    case ProhibitedKind.DescriptionKeyword:
                        #region 描述
                        // Every locale's description is cleaned. After that, DisplayDatas is
                        // rebuilt from the entry whose LocaleType matches the product's.
                        product.DetailSourceList.Replace(Regex.Escape(item.PrimaryWord), "", RegexOptions.IgnoreCase);
                        product.DisplayDatas = DeTailLocale.DisplayDatasConvert(product.DetailSourceList?.FirstOrDefault(o => o.LocaleType == product.LocaleType)?.WebDetail);
                        #endregion
                        break;
                    default:
                        // Any other hit kind leaves the product unchanged.
                        continue;
                }
            }
        }

        /// <summary>
        /// The white-listed words for the current shop. They are null until GetWhiteWords runs.
        /// </summary>
        private string[] WhiteWords { get; set; }
        /// <summary>
        /// 获取白名单和服务器修改过的违禁词
        /// </summary>
        public void GetWhiteWords()
        {
            // 获取白名单
            List<ShopWords> shopWords = ApiClient.GetProhibitedClient().GetWhiteWordsByShop(CurrentShop.ShopId);
            // Only the Word text of each entry is kept. Matching against it later ignores case.
            this.WhiteWords = shopWords.Select(s => s.Word).ToArray();

            //获取服务器违禁词
            string[] words = JSON.GTA.BLL.SettingBLL.CreateInstance().QueryServerWordcquiredata();
            // A null result from the server leaves BannedWords null, and Localprohibitedwords
            // treats that as an empty list.
            BannedWords = words?.ToList();
        }

        /// <summary>
        /// 服务器获取的修改过的或删除过的违禁词
        /// </summary>
        private List<string> BannedWords { get; set; }
        public void FindAeProductProhibitedWords(ChoiceProductInfo product)
        {
            // Flattens the product into the four inputs the check needs. The description is
            // reduced to the text returned by CharacterData.
            FindAeProductProhibitedWords(product.CategoryId, product.Subject, GetProhibitedForProperty(product.PropertyList, product.CustomPropertyList, product.SkuPropertyList), product.DetailSourceList.CharacterData());
        }

        /// <summary>
        /// Throws ProhibitedException when either check finds a hit, and returns quietly otherwise.
        /// </summary>
        private void FindAeProductProhibitedWords(long categoryId, string subject, string[] productProperties, string detail)
        {
            ChoiceShopSetting cs = CurrentShop.Setting as ChoiceShopSetting;
            // With NoCheck, nothing is searched and nothing is thrown.
            if (cs.SelectTortActionType == TortActionType.NoCheck) //跳过，不做违禁词检测
            {
                return;
            }
            List<ProhibitedInfo> prohibitedInfos = new List<ProhibitedInfo>();
            if (cs.DetectionTypes?.Contains(DetectionType.Server) == true)
            {
                // The local hits come first in the combined list.
                prohibitedInfos = Localprohibitedwords(subject, productProperties, detail);
            }
            ProhibitedInfo[] result = new ProhibitedInfo[] { };
            if (cs.DetectionTypes?.Contains(DetectionType.Line) == true)
            {
                // The remote check adds its hits after the local ones. A word found by both checks
                // therefore shows up twice.
                result = _productQmAPI.FindAeProductProhibitedWords(categoryId, subject, productProperties, detail);
            }
            prohibitedInfos.AddRange(result);
            // The exception carries every hit from both checks, so callers can report on and clear
            // all of them at once.
            if (prohibitedInfos.ToArray() != null && prohibitedInfos.ToArray().Length != 0)
            {
                throw new ProhibitedException(prohibitedInfos.ToArray());
            }
        }

        /// <summary>
        /// Finds findText in source starting at postion, either ignoring case or not. When fullWord
        /// is set, it skips a hit that runs on into a letter or digit.
        /// </summary>
        public static int IndexOf(string source, string findText, int postion, bool ignoreCase, bool fullWord)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            int start = postion;
            int index;
            while (true)
            {
                index = -1;
                if (ignoreCase)
                {
                    index = source.IndexOf(findText, start, StringComparison.OrdinalIgnoreCase);
                }
                else
                {
                    index = source.IndexOf(findText, start);
                }
                // A hit is rejected if findText starts with a letter or digit and the character
                // before it is one too, or if it ends with one and the character after it is one
                // too. Searching for "pink" in "pinkish" finds index 0, but "i" follows the "k",
                // so the search goes on from 1 and returns -1. In "a pink cat" it returns 2.
                if (index != -1 && fullWord && ((VerifyCharacter(findText[0]) && index > 0 && VerifyCharacter(source[index - 1]) || (VerifyCharacter(findText[findText.Length - 1]) && index + findText.Length < source.Length && VerifyCharacter(source[index + findText.Length])))))
                {
                    // The search goes on one character past the rejected hit, so hits that overlap
                    // it are still found.
                    start = index + 1;
                    continue;
                }
                break;
            }
            return index;
        }


        /// <summary>
        /// The characters of a word: a hit that runs on into one of them is not a whole word.
        /// </summary>
        private static readonly string Characters = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";

        /// <summary>
        /// 本地排查: each of the server's words (BannedWords), white-listed ones aside, that stands as a whole
        /// word (any case) in the subject, a property value or the description, as a word of my list.
        /// </summary>
        private List<ProhibitedInfo> Localprohibitedwords(string subject, string[] productProperties, string detail)
        {
            var result = new List<ProhibitedInfo>();
            var whiteWords = WhiteWords ?? new string[0];
            // White-list entries are compared case-insensitively against the untrimmed words. The
            // words that remain are trimmed and made distinct, so each one is reported at most
            // once for each field kind.
            foreach (var word in (BannedWords ?? new List<string>()).Where(w => !string.IsNullOrWhiteSpace(w) && !whiteWords.Contains(w, StringComparer.OrdinalIgnoreCase)).Select(w => w.Trim()).Distinct())
            {
                // Chinese and other non-ASCII characters are not in Characters, so such a word
                // counts as whole even in the middle of other text.
                Func<string, bool> contains = text => !string.IsNullOrEmpty(text) && IndexOf(text, word, 0, true, true) != -1;
                var types = new[] { ProhibitedType.Sever_WORDS };
                if (contains(subject))
                    result.Add(new ProhibitedInfo(ProhibitedKind.Subject, word, types));
                // The property kind is reported once, however many of the property texts contain
                // the word.
                if (productProperties != null && productProperties.Any(contains))
                    result.Add(new ProhibitedInfo(ProhibitedKind.ExtendedField, word, types));
                if (contains(detail))
                    result.Add(new ProhibitedInfo(ProhibitedKind.DescriptionKeyword, word, types));
            }
            return result;
        }

        /// <summary>
        /// True only for ASCII letters and digits.
        /// </summary>
        private static bool VerifyCharacter(char c)
        {
            return Characters.IndexOf(c) != -1;
        }

        /// <summary>
        /// 这个字段标识所有的可用的导出画面
        /// </summary>
        public ObservableCollection<ExcelTemplateInfo> ExportSheet
        {
            get
            {
                return _exportSheet;
            }
            set
            {
                // A change event is raised only when a different collection is assigned.
                if (_exportSheet != value)
                {
                    _exportSheet = value;
                    this.OnPropertyChanged("ExportSheet");
                }
            }
        }

        public void Excel_fresh(ExportSheet sheet, ChoiceProductSimply[] orders)
        {
            string excProgresserFileName;
            // Nothing is queued if the save dialog is cancelled.
            if (MessageBoxHelper.ShowSaveFileDialog("导出数据", "Excel 2007 文件(*.xlsx)|*.xlsx|Excel 2003 文件(*.xls)|*.xls", out excProgresserFileName))
            {
                // The arguments are passed to Export_fresh in the order of the Action's type
                // parameters: sheet, file name, rows, then the task itself.
                GTATask excTask = new GTATask("执行导出产品信息...", new Action<ExportSheet, string, ChoiceProductSimply[], GTATask>(Export_fresh), true, true, sheet, excProgresserFileName, orders);
                TaskEngine.AddTask(excTask);
            }
        }

        /// <summary>
        /// Builds the text for one SKU row, with one "attribute:value" line for each SKU property.
        /// Names are used when rust is true and ids otherwise. As a side effect, it sets each
        /// property's Attr and AttrValue from the category's attributes.
        /// </summary>
        private string PricePropertyTransform(ChoiceProductInfo productSelect, int index,bool rust)
        {
            string attrAndValue = string.Empty;
            AliProductAttribute2ForSku[] aliProductAttrs = null;
            try
            {
                 // If the category attributes fail to load, the error is dropped and the method
                 // returns an empty string.
                 aliProductAttrs = this.ProductCategoryBLL.GetProductAttributes(productSelect.CategoryId, false, false).OfType<AliProductAttribute2ForSku>().ToArray();
            }
            catch
            { }

            if (aliProductAttrs != null && aliProductAttrs.Length > 0)
            {
                foreach (AliProductSkuProperty skuProperty in productSelect.SkuPriceList[index].SkuPropertyList)
                {
                    skuProperty.Attr = aliProductAttrs.FirstOrDefault(i => i.Id == skuProperty.AttrId);
                    if (skuProperty.Attr != null)
                    {
                        skuProperty.AttrValue = skuProperty.Attr.Values.FirstOrDefault((i) => i.Id == skuProperty.AttrValueId);
                    }
                    if (rust)
                    {
                        if (skuProperty.CustomAttrValue != null)
                        {
                            // A property with a custom value shows DisplayAttrValue instead of the
                            // looked-up value.
                            attrAndValue = skuProperty.Attr?.ToString() + ":" + skuProperty.DisplayAttrValue + "\r\n" + attrAndValue;
                        }
                        else
                        {
                            attrAndValue = skuProperty.Attr?.ToString() + ":" + skuProperty.AttrValue?.ToString() + "\r\n" + attrAndValue;
                        }
                    }
                    else
                    {
                        // Each line is put in front of the text built so far, so lines end up in
                        // reverse order. With properties (14:771) and then (5:100), the result is
                        // "5:100\r\n14:771\r\n".
                        attrAndValue = skuProperty.AttrId.ToString() + ":" + skuProperty.AttrValueId.ToString() + "\r\n" + attrAndValue;
                    }
                }
            }
            return attrAndValue;
        }

        public void SkuSpecification(ChoiceProductInfo productSelect)
        {
            // The method does work only when IsEmptyAndGreaterThanZero holds for the SKU rows, or
            // for the properties with AttrId 2 that have an AttrValueId but no AttrValue text.
            if (productSelect.SkuPriceList.IsEmptyAndGreaterThanZero()|| productSelect.PropertyList.Where(i => i.AttrId == 2 && string.IsNullOrWhiteSpace(i.AttrValue) && i.AttrValueId>0) .IsEmptyAndGreaterThanZero())
            {
                // The category attributes are loaded here for the brand lookup.
                // PricePropertyTransform loads them again for each call.
                var aliProductAttributes = this.ProductCategoryBLL.GetProductAttributes(productSelect.CategoryId,false,false);
                if (productSelect.SkuPriceList.IsEmptyAndGreaterThanZero())
                {
                    for (int i = 0; i < productSelect.SkuPriceList.Count; i++)
                    {
                        // Each SKU row gets two texts from the same properties: one with names for
                        // display, and one with ids.
                        productSelect.SkuPriceList[i].PricePropertsy =  PricePropertyTransform(productSelect, i, true);
                        productSelect.SkuPriceList[i].PricePropertsyID = PricePropertyTransform(productSelect, i, false);
                        foreach (AliProductSkuProperty productSkuProperty in productSelect.SkuPriceList[i].SkuPropertyList)
                        {
                            if (productSkuProperty.CustomImage != null)
                            {
                                // Custom image URIs are appended to ProductImage with no
                                // separator. Running the method again appends them a second time.
                                productSelect.SkuPriceList[i].ProductImage += productSkuProperty.CustomImage.ImageUri;
                            }
                        }
                    }
                }
                //获取品牌
                if (productSelect.PropertyList.Where(i => i.AttrId == 2 && (i.AttrValueId>0)).IsEmptyAndGreaterThanZero())
                {
                    // This brand check does not require the AttrValue text to be blank. If the
                    // method was entered because of the SKU rows, the brand is therefore also set
                    // when that text is filled in.
                    AliProductAttribute2 brandAttribute = aliProductAttributes.FirstOrDefault(o => o.Id == 2);
                    if (brandAttribute != null)
                    {
                        //品牌的属性值
                        AliProductAttribute2WithChildren brandAttribute2 = brandAttribute as AliProductAttribute2WithChildren;
                        // The brand is taken from the Chinese name of the value whose id matches
                        // the first brand property. The cast throws if the attribute has no
                        // children; if no value matches, Brand becomes null.
                        productSelect.Brand = brandAttribute2.Values.FirstOrDefault(o => o.Id == productSelect.PropertyList.FirstOrDefault(i => i.AttrId == 2).AttrValueId)?.Names.NameCn;
                    }
                }
            }
        }

       
    }
}
