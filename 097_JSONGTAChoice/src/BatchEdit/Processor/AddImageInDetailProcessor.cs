/*
 * Abstract base for batch steps that put an image into product detail content for one locale. The
 * locale-level Convert picks the locale's entry, runs the list-level Convert on the web and/or
 * mobile detail and stores each result, adding an entry if the locale has none. The list-level
 * Convert passes only the chosen image address to _process, which subclasses override. The
 * SelectImage command lets the user choose an online or local image and records its address in the
 * current argument.
 */
using HtmlAgilityPack;
using JSON.GTA.Ali.BatchEdit.Processor;
using JSON.GTA.Ali.Entity;
using JSON.GTA.ControlLibrary;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    abstract class AddImageInDetailProcessor : DetailMultilingual<JSON.GTA.Ali.BatchEdit.Processor.ImageInDetailProcessor>
    {
        public AddImageInDetailProcessor(JSON.GTA.Entity.OnlineShop currentShop)
        {
            // SelectImage runs SelectImageExected with the command parameter as the source type.
            this.SelectImage = new Commands.RelayCommand<string>(this.SelectImageExected);
            this.CurrentShop = currentShop;
        }

        public JSON.GTA.Entity.OnlineShop CurrentShop { get; private set; }

        //区分世界语言
        public override void Convert(List<DeTailLocale> values, Locale locale, JSON.GTA.Ali.BatchEdit.Processor.ImageInDetailProcessor argument)
        {
            // When the locale has no entry, the web pass adds one and the mobile pass then updates
            // that same entry rather than adding a second.
            if (argument.IsWebDetail)
            {
                var webdetail = Convert(values?.FirstOrDefault(o => o.LocaleType == locale)?.WebDetail, argument);
                if (values.FirstOrDefault(o => o.LocaleType == locale) != null)
                {
                    values.FirstOrDefault(o => o.LocaleType == locale).WebDetail = webdetail;
                }
                else
                {
                    values.Add(new DeTailLocale
                    {
                        LocaleType = locale,
                        WebDetail = webdetail,
                    });
                }
            }

            if (argument.IsMobileDetail)
            {
                var mobileDetail = Convert(values?.FirstOrDefault(o => o.LocaleType == locale)?.MobileDetail, argument);
                if (values.FirstOrDefault(o => o.LocaleType == locale) != null)
                {
                    values.FirstOrDefault(o => o.LocaleType == locale).MobileDetail = mobileDetail;
                }
                else
                {
                    values.Add(new DeTailLocale
                    {
                        LocaleType = locale,
                        MobileDetail = mobileDetail,
                    });
                }
            }
        }

        protected override List<ProductDetailNew> Convert(List<ProductDetailNew> value, JSON.GTA.Ali.BatchEdit.Processor.ImageInDetailProcessor argument)
        {
            return _process(value, argument.imageUrl);
        }
        /// <summary>
        /// 替换详情内图片
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        protected virtual List<ProductDetailNew> _process(List<ProductDetailNew> value, string argument)
        {
            // The base version ignores its input and returns null. Convert stores whatever this
            // returns as the locale's web or mobile detail.
            return null;
        }

        public override string DataTemplateKey
        {
            get { return "AddImageInDetailProcessor"; }
        }

        /// <summary>
        /// 选择图片命令
        /// </summary>
        public Commands.RelayCommand<string> SelectImage { get; private set; }

        private void SelectImageExected(string type)
        {
            bool result;
            Uri imagepath;
            // Only the exact string "Online" selects an online image; any other parameter,
            // including null, opens the local picker.
            if (type == "Online")
            {
                result = SelectImageHelper.SelectOnlineImage(out imagepath);
            }
            else
            {
                result = SelectImageHelper.SelectLocalImage(out imagepath);
            }
            // When the picker reports no selection, the argument keeps its previous image. When
            // there is no argument yet, one is created holding just the chosen address.
            if (result)
            {
                if (base.Argument != null)
                {
                    // The full address is stored for online picks, LocalPath for local picks.
                    base.Argument.imageUrl = type == "Online" ? imagepath.AbsoluteUri : imagepath.LocalPath;
                }
                else
                {
                    base.Argument = new JSON.GTA.Ali.BatchEdit.Processor.ImageInDetailProcessor { imageUrl = type == "Online" ? imagepath.AbsoluteUri : imagepath.LocalPath };
                }
            }
        }

        protected override JSON.GTA.Ali.BatchEdit.Processor.ImageInDetailProcessor GetArgumentDefault()
        {
            return new JSON.GTA.Ali.BatchEdit.Processor.ImageInDetailProcessor();
        }

        protected override KeyValuePair<ReadOnlyCollection<DeTailLocale>, Locale> Process(KeyValuePair<ReadOnlyCollection<DeTailLocale>, Locale> value, JSON.GTA.Ali.BatchEdit.Processor.ImageInDetailProcessor argument)
        {
            return Convert(value, argument);
        }
    }
}
