/*
 * Applies one image edit to a product's extended description, which is a list of text and image
 * entries. Each processor is built for one DescribeImageEnum mode, and GetArgumentDefault gives
 * Process an Info in that same mode. Process copies the incoming list, then adds, removes or
 * rewrites image entries according to Info.DescribeImageEnum, and returns the result as a new
 * read-only collection. Info carries the user's input: the image to add or match sits in the first
 * row of ImagesUrls, and its replacement sits in the matching row of ReplaceImagesUrls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.Shopee.BatchEdit.Model;
using Newtonsoft.Json;
using System.Windows;
using JSON.GTA.Entity;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Controls;
using JSON.GTA.PMS;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.BasicLibrary;
using System.Collections.ObjectModel;
using JSON.GTA.CaptureData;
using JSON.GTA.Shopee.DAL;
using System.ComponentModel;

namespace JSON.GTA.Shopee.BatchEdit
{
    internal class DescribeImageProcessor : ProcessorBase<ReadOnlyCollection<ExtendedDescriptionMode>, DescribeImageProcessor.Info>
    {
        public class Info : INotifyPropertyChanged
        {
            #region INotifyPropertyChanged
            /// <summary>
            /// The handler field is marked NonSerialized, so serializers that honor the attribute
            /// skip the subscribed handlers.
            /// </summary>
            [NonSerialized]
            PropertyChangedEventHandler _propertyChanged;
            public event PropertyChangedEventHandler PropertyChanged
            {
                add { _propertyChanged += value; }
                remove { _propertyChanged -= value; }
            }

            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (_propertyChanged != null)
                    _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
            #endregion
            private DescribeImageEnum _describeImageEnum;

            public DescribeImageEnum DescribeImageEnum
            {
                get { return _describeImageEnum; }
                // Only the constructor sets this, so an Info keeps the mode it was made with.
                private set
                {
                    if (_describeImageEnum != value)
                    {
                        _describeImageEnum = value;
                        OnPropertyChanged("DescribeImageEnum");
                    }
                }
            }
            private ObservableCollection<DetailImageInfo> _imagesUrls = new ObservableCollection<DetailImageInfo>();
            private ObservableCollection<ExtendedDescriptionMode> _replaceImagesUrls = new ObservableCollection<ExtendedDescriptionMode>();
            private string _imageUrl;

            /// <summary>
            /// Starts with one null entry, so the image list always has a row to edit; ImageUrl
            /// fills that row and ReplaceImageUrl the matching row of ReplaceImagesUrls. The
            /// Process code skips null and blank entries.
            /// </summary>
            public Info(DescribeImageEnum describeImageEnum)
            {
                this.DescribeImageEnum = describeImageEnum;
                ImagesUrls.Add(null);
                ReplaceImagesUrls.Add(new ExtendedDescriptionMode() { FieldType = DescrFieldType.Image });
            }
            public string ImageUrl
            {
                get { return _imageUrl; }
                set
                {
                    if (_imageUrl != value)
                    {
                        _imageUrl = value;
                        // Row 0 mirrors the text. Blank text clears the row to null, and any other
                        // text is wrapped in a DetailImageInfo that Process matches by Src.
                        ImagesUrls[0] = string.IsNullOrWhiteSpace(value) ? null : new DetailImageInfo(value);
                        OnPropertyChanged("ImageUrl");
                    }
                }
            }
            /// <summary>The new address for the image in ImageUrl, in ReplaceSpecifiedImage mode.</summary>
            public string ReplaceImageUrl
            {
                // Reads and writes row 0 of ReplaceImagesUrls, so that collection must keep at
                // least one entry; the constructor's entry supplies it.
                get { return ReplaceImagesUrls[0].ImageUrl; }
                set { ReplaceImagesUrls[0].ImageUrl = value; }
            }
            /// <summary>
            /// Process pairs these rows with ReplaceImagesUrls by index, so ReplaceImagesUrls needs
            /// at least as many rows as this collection.
            /// </summary>
            public ObservableCollection<DetailImageInfo> ImagesUrls
            {
                get { return _imagesUrls; }
                set
                {
                    if (_imagesUrls != value)
                    {
                        _imagesUrls = value;
                        OnPropertyChanged("ImagesUrls");
                    }
                }
            }
            public ObservableCollection<ExtendedDescriptionMode> ReplaceImagesUrls
            {
                get { return _replaceImagesUrls; }
                set
                {
                    if (_replaceImagesUrls != value)
                    {
                        _replaceImagesUrls = value;
                        OnPropertyChanged("ReplaceImagesUrls");
                    }
                }
            }
            public override string ToString()
            {
                return this.DescribeImageEnum.GetDisplayName();
            }
        }

        /// <summary>
        /// The mode chosen here is fixed for the processor and passed to every default Info.
        /// </summary>
        public DescribeImageProcessor(DescribeImageEnum describeImageEnum) : base()
        {
            ImageEnum = describeImageEnum;
        }



        public DescribeImageEnum ImageEnum
        {
            get;
            private set;
        }
        public override string Title
        {
            get { return ImageEnum.GetDisplayName(); }
        }
        public override string DataTemplateKey
        {
            get { return "DescribeImageProcessor"; }
        }
        /// <summary>
        /// Gives each run a new Info in this processor's mode, with one starting row in each list.
        /// </summary>
        protected override Info GetArgumentDefault()
        {
            return new Info(ImageEnum);
        }
        protected override ReadOnlyCollection<ExtendedDescriptionMode> Process(ReadOnlyCollection<ExtendedDescriptionMode> value, Info argument)
        {
            // Works on a copy, so list operations never change the input collection. The entries
            // themselves are shared, though, and ReplaceSpecifiedImage rewrites their ImageUrl in
            // place.
            List<ExtendedDescriptionMode> mList = value.ToList();
            // When IsEmptyAndGreaterThanZero reports false for the copy, the edit starts from a
            // new empty list, so the adding modes still produce a one-image description.
            if (!mList.IsEmptyAndGreaterThanZero())
            {
                mList = new List<ExtendedDescriptionMode>();
            }
            Info info = argument;
            // The mode comes from the argument, not from ImageEnum; a mode not listed below
            // returns the copied list unchanged.
            DescribeImageEnum imageEnum = info.DescribeImageEnum;
            switch (imageEnum)
            {
                case DescribeImageEnum.AddFrontImage:
                    // Puts the image ahead of all other entries, so [text, imgA] becomes [new,
                    // text, imgA].
                    mList.Insert(0, new ExtendedDescriptionMode() { FieldType = DescrFieldType.Image, ImageUrl = info.ImageUrl });
                    break;
                case DescribeImageEnum.BackAddImage:
                    mList.Add(new ExtendedDescriptionMode() { FieldType = DescrFieldType.Image, ImageUrl = info.ImageUrl });
                    break;
                case DescribeImageEnum.RemoveSpecifiedImage:
                    // Runs only when both the rows to match and the description have entries.
                    if (info.ImagesUrls.IsEmptyAndGreaterThanZero() && mList.IsEmptyAndGreaterThanZero())
                    {
                        List<ExtendedDescriptionMode> removeList = new List<ExtendedDescriptionMode>();
                        foreach (var item in info.ImagesUrls)
                        {
                            // Each nonblank row is compared with every image entry by exact URL.
                            // Text entries and image entries without a URL are never removed here.
                            if (!string.IsNullOrWhiteSpace(item?.Src))
                            {
                                foreach (var itemImages in mList)
                                {
                                    if (itemImages?.ImageUrl != null && itemImages.FieldType == DescrFieldType.Image)
                                    {
                                        if (itemImages.ImageUrl == item.Src)
                                        {
                                            removeList.Add(itemImages);
                                        }
                                    }
                                }
                                // Matches are collected first and removed after the inner loop,
                                // because removing from mList while it is being enumerated would
                                // throw.
                                if (removeList.IsEmptyAndGreaterThanZero())
                                {
                                    foreach (var itemRemove in removeList)
                                    {
                                        mList.Remove(itemRemove);
                                    }
                                }
                            }

                        }
                    }
                    break;
                case DescribeImageEnum.ReplaceSpecifiedImage:
                    if (mList.IsEmptyAndGreaterThanZero() && info.ImagesUrls.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var imageItem in mList)
                        {
                            if (imageItem?.ImageUrl != null)
                            {
                                if (imageItem.FieldType == DescrFieldType.Image)
                                {
                                    // Finds the first row whose Src equals the entry's URL or
                                    // whose ImageMergeList contains it. That index then picks the
                                    // new URL from ReplaceImagesUrls, so the two collections are
                                    // paired row by row.
                                    var index = info.ImagesUrls.IndexOf(o => (o != null && o.ImageMergeList?.Contains(imageItem.ImageUrl) == true) || o?.Src == imageItem.ImageUrl);
                                    if (index >= 0)
                                    {
                                        // For example, [text, imgA, imgB] with row 0 Src A and
                                        // replacement C becomes [text, imgC, imgB].
                                        imageItem.ImageUrl = info.ReplaceImagesUrls[index].ImageUrl;
                                    }
                                }
                            }
                        }
                        // Image entries left with a blank URL are dropped, so an empty replacement
                        // deletes the matched image: with a blank replacement, [text, imgA, imgB]
                        // ends as [text, imgB].
                        mList.RemoveAll(i => (i.FieldType == DescrFieldType.Image && string.IsNullOrWhiteSpace(i.ImageUrl)));
                    }
                    break;
                case DescribeImageEnum.RemoveAllImage:
                    // Keeps every text entry and drops every image entry.
                    mList.RemoveAll(o => o.FieldType == DescrFieldType.Image);
                    break;
                case DescribeImageEnum.RemoveFirstOneImage:
                    // Removes only the first image entry. If there is none, FirstOrDefault gives
                    // null and Remove finds nothing to remove.
                    mList.Remove(mList.FirstOrDefault(o => o.FieldType == DescrFieldType.Image));
                    break;
                case DescribeImageEnum.RemoveLastOneImage:
                    mList.Remove(mList.LastOrDefault(o => o.FieldType == DescrFieldType.Image));
                    break;
            }


            // Wraps the edited list in a new read-only collection rather than returning the input.
            return new ReadOnlyCollection<ExtendedDescriptionMode>(mList);
        }
    }

}
