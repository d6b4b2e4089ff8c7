/*
 * Edits the certification attachments of a TikTok product as rows of file slots. When the
 * category's certification definitions (ProductCertifications) or the saved values
 * (Certifications) change, Convert rebuilds each definition's Files list from the saved PDFs and
 * images and pads it to three slots. Every slot's AttributeChanged event flows back through
 * ReadPropertiesProperty and ReadDatas, which turn the slots into a new Certifications array.
 * _isPropertiesSelfChanged keeps that write-back from re-entering Convert. The hyperlink handlers
 * upload, translate, edit, whiten or beautify one slot's image and then store the new Path,
 * clearing Id so the slot counts as not yet uploaded.
 */
using JSON.GTA.BasicLibrary;
using JSON.GTA.ControlLibrary;
using JSON.GTA.ControlLibrary.MelroDex;
using JSON.GTA.Entity;
using JSON.GTA.TikTok.API;
using JSON.GTA.TikTok.Entity;
using JSON.GTA.TikTok.Entity.Enum;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.IO;
using JSON.GTA.TikTok.BLL;
using GTA.AliTranslate.SdkModel;

namespace JSON.GTA.TikTok.Controls
{
    /// <summary>
    /// 证鉴
    /// </summary>
    public partial class ProductCertificationControl
    {
        #region Dependency Properties

        /// <summary>
        /// The <see cref="DependencyProperty" /> for <see cref="Certifications" />.
        /// </summary>
        public static readonly DependencyProperty CertificationsProperty =
            DependencyProperty.Register("Certifications", typeof(IEnumerable<TikTokCertifications>), typeof(ProductCertificationControl)
                , new PropertyMetadata(OnCertificationsChanged));

        /// <summary>
        /// The <see cref="DependencyProperty" /> for <see cref="ProductCertifications" />.
        /// </summary>
        public static readonly DependencyProperty ProductCertificationsProperty =
            DependencyProperty.Register("ProductCertifications", typeof(IEnumerable<TikTokProductCertifications>), typeof(ProductCertificationControl)
                , new PropertyMetadata(OnCategoryRuleChanged));

        /// <summary>
        /// The <see cref="DependencyProperty" /> for <see cref="CurrentShop" />.
        /// </summary>
        public static readonly DependencyProperty CurrentShopProperty =
            DependencyProperty.Register("CurrentShop", typeof(OnlineShop), typeof(ProductCertificationControl)
                , new PropertyMetadata(null));
        #endregion

        /// <summary>
        /// Set only while ReadPropertiesProperty pushes its own result into Certifications, so that
        /// OnCertificationsChanged does not rebuild the slot lists the user is editing.
        /// </summary>
        private bool _isPropertiesSelfChanged;
        private bool _isBinding;
        /// <summary>
	    /// 构造函数
	    /// </summary>
        public ProductCertificationControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 证鉴属性的链接属性
        /// </summary>
        public IEnumerable<TikTokCertifications> Certifications
        {
            // The stored value is passed to Convert as an IEnumerable, but OnCertificationsChanged
            // passes its new value on only when it is an array.
            get { return (IEnumerable<TikTokCertifications>)GetValue(CertificationsProperty); }
            set { SetValue(CertificationsProperty, value); }
        }


        /// <summary>
        /// 动态加载证鉴属性（编辑的时候）
        /// </summary>
        private static void OnCertificationsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ProductCertificationControl).Convert((d as ProductCertificationControl).ProductCertifications, e.NewValue as TikTokCertifications[], true);
        }

        /// <summary>
        /// 产品证鉴属性
        /// </summary>
        public IEnumerable<TikTokProductCertifications> ProductCertifications
        {
            get { return (IEnumerable<TikTokProductCertifications>)GetValue(ProductCertificationsProperty); }
            set { SetValue(ProductCertificationsProperty, value); }
        }



        /// <summary>
        /// 获取分类属性动态赋值（刷新，切换分类时调用）
        /// </summary>
        private static void OnCategoryRuleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ProductCertificationControl).Convert(e.NewValue as TikTokProductCertifications[]
             , (d as ProductCertificationControl).Certifications, false);


        }
        /// <summary>
        /// 转换证鉴数据源，为每个证鉴属性生成文件占位
        /// </summary>
        /// <param name="productCertificationsProperty"></param>
        /// <param name="certifications"></param>
        /// <param name="isCutPrdocut"></param>
        public void Convert(IEnumerable<TikTokProductCertifications> productCertificationsProperty, IEnumerable<TikTokCertifications> certifications, bool isCutPrdocut = false)
        {
            // Skipped entirely while the control is writing its own Certifications, so the slots
            // raising the change are not replaced mid-edit.
            if (!_isPropertiesSelfChanged)
            {
                if (productCertificationsProperty.IsEmptyAndGreaterThanZero())//动态生成证鉴属性
                {
                    foreach (var item in productCertificationsProperty)
                    {
                        List<CertificationFiles> files = new List<CertificationFiles>();
                        // A definition gets saved content only when a saved certification has the
                        // same Id; otherwise it receives three empty slots.
                        if (certifications.IsEmptyAndGreaterThanZero() && certifications.FirstOrDefault(o => o.Id == item.Id) != null)//设置值
                        {
                            var pro = certifications.FirstOrDefault(o => o.Id == item.Id);

                            if (pro.Files.IsEmptyAndGreaterThanZero())
                            {
                                foreach (var fileinfo in pro.Files)
                                {
                                    if (fileinfo.Urls.IsEmptyAndGreaterThanZero())
                                    {
                                        foreach (var file in fileinfo.Urls)
                                        {
                                            if (!file.IsNullOrWhiteSpace())
                                            {
                                                files.Add(CreateCertificationFiles(file, fileinfo.Id, CertificationFilesType.PDF));
                                                // Only the first non-blank URL of each saved file
                                                // entry becomes a slot, so a file entry with several
                                                // URLs yields one PDF slot.
                                                break;
                                            }
                                        }
                                    }

                                }
                            }

                            // Every non-blank image URL becomes its own IMAGE slot, after the PDF
                            // slots, so the list can exceed three entries.
                            if (pro.Images.IsEmptyAndGreaterThanZero())
                            {
                                foreach (var image in pro.Images)
                                {
                                    if (!image.ImgUrl.IsNullOrWhiteSpace())
                                        files.Add(CreateCertificationFiles(image.ImgUrl, image.Id, CertificationFilesType.IMAGE));
                                }
                            }
                        }

                        //这里是证鉴的3张图片占位符
                        for (var j = files.Count; j < 3; j++)
                        {
                            // Padding up to three slots: for example, one PDF and one image give a
                            // count of 2 and one empty slot is added, while three or more saved
                            // entries add none.
                            files.Add(CreateCertificationFiles());
                        }

                        // Replaces the definition's Files, so slots built earlier are dropped
                        // together with their event subscriptions' effect on the UI.
                        item.Files = files.ToList();//赋值

                    }
                }
                else
                {
                    // With no definitions, saved values are cleared, but not when the call came
                    // from a Certifications change, which would otherwise set the value again from
                    // inside its own change callback.
                    if (!isCutPrdocut)
                    {
                        // SetCurrentValue changes the effective value while keeping any binding on
                        // the property, unlike SetValue.
                        base.SetCurrentValue(CertificationsProperty, null);

                    }
                }

            }
        }

        /// <summary>
        /// 创建证鉴文件实体
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public CertificationFiles CreateCertificationFiles(string path = null, string id = null, CertificationFilesType? type = null)
        {
            CertificationFiles pro = new CertificationFiles();
            pro.Path = path;
            pro.Type = type;
            pro.Id = id;
            // Each slot reports edits through this handler, which is how changes to Path or Id
            // reach Certifications.
            pro.AttributeChanged += ProductAttribute_AttributeChanged;//赋值
            return pro;
        }



        private void ProductAttribute_AttributeChanged(object sender, EventArgs e)
        {
            // Rebuilds the entire Certifications value from all definitions, not just the slot
            // that changed.
            ReadPropertiesProperty(ProductCertifications);
        }

        /// <summary>
        /// 从属性属性中读数据
        /// </summary>
        /// <param name="basicAttributes">属性属性</param>
        private void ReadPropertiesProperty(IEnumerable<TikTokProductCertifications> basicAttributes)
        {
            if (!_isBinding)
            {
                // The flag is raised around the write because setting Certifications calls
                // OnCertificationsChanged, which would otherwise run Convert and replace every
                // slot.
                _isPropertiesSelfChanged = true;
                base.SetCurrentValue(CertificationsProperty, ReadDatas(basicAttributes));
                _isPropertiesSelfChanged = false;
            }
        }
        /// <summary>
        /// 最终读取并转换证鉴数据
        /// </summary>
        /// <param name="basicAttributes"></param>
        /// <returns></returns>
        private TikTokCertifications[] ReadDatas(IEnumerable<TikTokProductCertifications> basicAttributes)
        {

            // Only definitions with at least one filled slot end up in the result; an empty array
            // is returned when nothing is filled.
            List<TikTokCertifications> certifi = new List<TikTokCertifications>();

            //提取正确的证鉴属性数据
            if (basicAttributes.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in basicAttributes)
                {

                    TikTokCertifications certif = new TikTokCertifications();
                    certif.Id = item.Id;
                    certif.Title = item.Name;

                    var files = new List<TikTokFilesInfo>();
                    var imgs = new List<TikTokImageInfo>();
                    foreach (var file in item.Files)//一个证鉴属性只有3个图片占位符
                    {

                        if (!string.IsNullOrWhiteSpace(file.Path))
                        {
                            // A slot counts as PDF if its path ends in .pdf in any letter case or
                            // it was loaded as PDF; everything else is sent as an image.
                            if (System.IO.Path.GetExtension(file.Path).ToLower() == ".pdf" || file.Type == CertificationFilesType.PDF)
                            {
                                //判断类型
                                files.Add(new TikTokFilesInfo { Urls = new[] { file.Path }, Id = file.Id });
                            }
                            else
                                imgs.Add(new TikTokImageInfo { ImgUrl = file.Path, Id = file.Id });
                        }




                    }

                    //对证鉴属性有效性数据进行验证（证鉴如果为空选项字段待验证）
                    if (files.IsEmptyAndGreaterThanZero() || imgs.IsEmptyAndGreaterThanZero())
                    {
                        // Both arrays are always set, one of them possibly empty, for example a
                        // PDF-only certification gets an empty Images array.
                        certif.Files = files.ToArray();
                        certif.Images = imgs.ToArray();
                        certifi.Add(certif);
                    }
                }

            }

            return certifi.ToArray();
        }

        /// <summary>
        /// 证明图片上传
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddImage_Click(object sender, RoutedEventArgs e)
        {
            // The hyperlink's Tag is expected as a pair: the target slot first and a string array
            // whose first element is the chosen path.
            object[] p = ((sender as Hyperlink).Tag as object[]);

            (p[0] as CertificationFiles).Path = (p[1] as string[])[0].ToString();
            (p[0] as CertificationFiles).Id = null;

        }


        /// <summary>
        /// 门店
        /// </summary>
        public OnlineShop CurrentShop
        {
            get { return (OnlineShop)GetValue(CurrentShopProperty); }
            set { SetValue(CurrentShopProperty, value); }
        }




        private void TranslationImage_Click(object sender, RoutedEventArgs e)
        {
            // The slot is taken from the hyperlink's DataContext, so each button acts on the slot
            // it is rendered in.
            var certificationFile = (sender as Hyperlink).DataContext as CertificationFiles;

            // ProductImageItemsConvert is handed to ThreadProxy.Execute with the slot and shop,
            // and the callback receives its result or error.
            ThreadProxy.Execute((Func<CertificationFiles, OnlineShop, CertificationFiles>)ProductImageItemsConvert, certificationFile, CurrentShop, result =>
            {

                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                }
                else
                {
                    var convertedFile = result.Result as CertificationFiles;
                    // The uploaded or translated Path and Id are copied onto the bound slot,
                    // because the conversion worked on a copy.
                    certificationFile.Path = convertedFile.Path;
                    certificationFile.Id = convertedFile.Id;

                }
            });
        }

        public static CertificationFiles ProductImageItemsConvert1(CertificationFiles CertificationFile, OnlineShop CurrentShop)
        {
            // Works on a copy, so the bound slot is untouched until a caller writes the result
            // back.
            CertificationFiles certification = new CertificationFiles() { Id = CertificationFile.Id, Path = CertificationFile.Path, Type = CertificationFile.Type };
            var bll = ProductBLL.CreateInstance(CurrentShop);

            var colors = new Dictionary<string, string>();
            var sizes = new List<string>();
            // Uploads only when there is a path and no Id yet; a slot that already has an Id is
            // returned unchanged, which avoids uploading the same file twice.
            if (!string.IsNullOrWhiteSpace(certification.Path) && string.IsNullOrWhiteSpace(certification.Id))
            {
                // The color dictionary and size list are passed empty, and the upload uses the
                // Certifications image type; the returned ResultUrl and Id replace the local path.
                var img = bll.UpLoadImg(colors, TikTokImageType.Certifications, certification.Path, false, sizes);
                certification.Path = img.ResultUrl;
                certification.Id = img.Id;
            }
            return certification;
        }

        private static CertificationFiles ProductImageItemsConvert(CertificationFiles CertificationFile, OnlineShop CurrentShop)
        {
            // The image is uploaded first, so the translation dialog receives the uploaded URL
            // rather than a local path.
            CertificationFiles certification = ProductImageItemsConvert1(CertificationFile, CurrentShop);
            Dictionary<LanguagesEnum, string[]> translateImages = new Dictionary<LanguagesEnum, string[]>();
            // A single English entry holding the one image path.
            translateImages.Add(LanguagesEnum.en, new[] { certification.Path });

            // Dispatcher.Invoke shows the dialog on the UI thread and waits for it, so
            // certification holds the final path when the method returns.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                var trans = new SelectTranslateImages(translateImages, global::JSON.GTA.API.Contract.ShopType.MelroDex);
                var dialog = trans.ShowDialog();
                if (dialog == true)
                {
                    MessageBoxHelper.ShowMessage("翻译完成");
                    AppContext.ReadData();
                    // Only the checked items of the first data set are read; each matching item
                    // overwrites Path, so the last one wins.
                    foreach (var data in trans.datas[0].SelectChecked)
                    {
                        if (data.Type == ImagesDataType.ProdVideo)
                        {
                            // Id is cleared only when the translated URL differs, so an unchanged
                            // image keeps its uploaded Id.
                            if (certification.Path != data.TranslatedImagesUrl)
                            {
                                certification.Id = null;
                            }
                            certification.Path = data.TranslatedImagesUrl;
                        }
                    }
                }
            }));
            return certification;
        }

        private void BatchEditImages_Click(object sender, RoutedEventArgs e)
        {
            var certificationFile = (sender as Hyperlink).DataContext as CertificationFiles;
            List<EditImageInfoModel> modle = new List<EditImageInfoModel>();
            // A slot without a path opens the editor with an empty list.
            if (!string.IsNullOrWhiteSpace(certificationFile.Path))
            {
                modle.Add(new EditImageInfoModel(certificationFile.Path, false));
            }
            var batch = new BatchEditImage(modle, false);
            var dialog = batch.ShowDialog();
            if (dialog == true)
            {
                foreach (var img in batch.ImgResult)
                {

                    if (!string.IsNullOrWhiteSpace(img.Value))
                    {
                        // Each non-blank result overwrites Path, so with several results the last
                        // one wins. Id is cleared when the path changes.
                        if (certificationFile.Path != img.Value)
                        {
                            certificationFile.Id = null;
                        }
                        certificationFile.Path = img.Value;
                    }
                }
            }

        }

        //白底图
        private void PicturesOfWhiteImage_Click(object sender, RoutedEventArgs e)
        {

            var certificationFile = (sender as Hyperlink).DataContext as CertificationFiles;

            // Only the upload step runs here; the white-background choice happens in the callback.
            ThreadProxy.Execute((Func<CertificationFiles, OnlineShop, CertificationFiles>)ProductImageItemsConvert1, certificationFile, CurrentShop, result =>
            {

                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                }
                else
                {
                    var convertedFile = result.Result as CertificationFiles;

                    // The uploaded copy is used only to feed the dialog; the bound slot changes
                    // only through the selection callback below.
                    string[] Datas = new string[] { convertedFile.Path };
                    var win = new SelectPicturesOfWhite(Datas, imagesList =>
                    {
                        for (int i = 0; i < imagesList.Count; i++)
                        {
                            // Only original-type entries with both an image URL and an opaque URL
                            // are applied; each one overwrites Path, so the last match wins.
                            if (!string.IsNullOrWhiteSpace(imagesList[i].ImageUrl) && imagesList[i] != null && !string.IsNullOrWhiteSpace(imagesList[i].OpaqueUrl) && imagesList[i].Type == ImageTpye.OriginalImage)
                            {
                                certificationFile.Path = imagesList[i].OpaqueUrl;
                                // Id is always cleared here, so the opaque image is uploaded again
                                // later.
                                certificationFile.Id = null;
                            }
                        }
                    });
                    win.ShowDialog();
                }
            });

        }

        //美图
        private void PrettyPicturesImage_Click(object sender, RoutedEventArgs e)
        {


            var certificationFile = (sender as Hyperlink).DataContext as CertificationFiles;

            ThreadProxy.Execute((Func<CertificationFiles, OnlineShop, CertificationFiles>)ProductImageItemsConvert1, certificationFile, CurrentShop, result =>
            {

                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                }
                else
                {
                    var convertedFile = result.Result as CertificationFiles;

                    // The editor receives the uploaded URL of this single slot.
                    PrettyPictures pretty = new PrettyPictures(new[] { convertedFile.Path });
                    var image = pretty.ShowDialog();
                    // Slots change only when the dialog is confirmed; cancelling leaves Path and
                    // Id as they were before the upload.
                    if (image == true)
                    {
                        foreach (var data in pretty.Data)
                        {
                            if (data.Type == ImagesDataType.ProdVideo)
                            {
                                // Path is replaced and Id is cleared when the path changes, so
                                // the edited image is uploaded again.
                                if (certificationFile.Path != data.TranslatedImagesUrl)
                                {
                                    certificationFile.Id = null;
                                }
                                certificationFile.Path = data.TranslatedImagesUrl;
                            }
                        }
                    }
                }
            });
        }

    }
}
