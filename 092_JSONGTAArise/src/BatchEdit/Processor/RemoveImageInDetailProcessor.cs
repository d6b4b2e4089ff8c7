/*
 * Removes chosen images from an HTML description. For each non-null image entry, a cheap
 * case-insensitive search first checks whether the image path occurs in the text. Only then is the
 * HTML parsed with HtmlAgilityPack, and every img whose src contains that path is removed together
 * with wrappers that hold nothing else. The document is then written back before the next image is
 * handled. RemoveImageInDetailProcessorProcessor is the bindable argument that carries the image
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Utilities;
using HtmlAgilityPack;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace JSON.GTA.Arise.BatchEdit.Processor
{
    internal class RemoveImageInDetailProcessor : ProcessorBase<string, RemoveImageInDetailProcessorProcessor>
    {
        public override string DataTemplateKey
        {
            get
            {
                return "RemoveImageInDetailProcessor";
            }
        }
        public override string Title
        {
            get { return "移除指定图片"; }
        }
        protected override RemoveImageInDetailProcessorProcessor GetArgumentDefault()
        {
            // The default list holds a single null entry, which Process filters out before
            // matching.
            return new RemoveImageInDetailProcessorProcessor()
            {
                imageUrls = new ObservableCollection<DetailImageInfo>() { null }
            };
        }
        protected override string Process(string value, RemoveImageInDetailProcessorProcessor argument)
        {
            // Where is lazy, so the filter runs again each time imageUrls is enumerated below.
            var imageUrls = argument.imageUrls.Where(o => o != null);
            if (imageUrls.IsEmptyAndGreaterThanZero())
            {
                foreach (var imageUrl in imageUrls)
                {
                    // Src must be an absolute URI; new Uri throws UriFormatException for a
                    // relative string.
                    var imgUrl = new Uri(imageUrl.Src);
                    // Only the path part is searched, such as /a/b.jpg, so the same path on
                    // another host also matches. Loopback addresses use LocalPath, others use
                    // AbsolutePath.
                    if (!string.IsNullOrEmpty(value) && value.IndexOf(imgUrl.IsLoopback ? imgUrl.LocalPath : imgUrl.AbsolutePath, StringComparison.OrdinalIgnoreCase) != -1)
                    {
                        HtmlDocument doc = new HtmlDocument();
                        doc.LoadHtml(value);

                        // GetElementByTagName returns a finished list, so removing nodes inside
                        // this loop does not disturb the iteration.
                        foreach (var node in GetElementByTagName(doc.DocumentNode, "img"))
                        {
                            var attr_src = node.Attributes["src"];
                            if (attr_src != null)
                            {
                                // Contains is an ordinal, case-sensitive test. A path that differs
                                // only in case passes the check above but removes nothing here.
                                if (attr_src.Value.Contains(imgUrl.IsLoopback ? imgUrl.LocalPath : imgUrl.AbsolutePath))
                                {
                                    RemoveNode(node);
                                }
                            }
                        }
                        // The next image in the outer loop works on this already-trimmed HTML.
                        value = doc.DocumentNode.OuterHtml;
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Climbs while the parent's trimmed inner HTML equals the current node's outer HTML,
        /// meaning the parent holds nothing else. For
        /// &lt;p&gt;&lt;a&gt;&lt;img&gt;&lt;/a&gt;&lt;/p&gt;, the whole p is removed. The climb
        /// stops at a parent with other content or at the root.
        /// </summary>
        private static void RemoveNode(HtmlNode node)
        {
            var workNode = node;

            while (true)
            {
                var parentNode = workNode.ParentNode;
                if (parentNode != null && parentNode.InnerHtml.Trim() == workNode.OuterHtml)
                {
                    workNode = parentNode;
                }
                else
                {
                    break;
                }
            }
            workNode.Remove();
            if (!string.IsNullOrWhiteSpace(workNode.InnerHtml))
            {
                //如果是img之外的其他内容，先清空其内部内容
                workNode.InnerHtml = "";
            }
        }

        /// <summary>
        /// Collects matches depth-first in document order, starting with the node itself. Names are
        /// compared in lower case.
        /// </summary>
        public IEnumerable<HtmlNode> GetElementByTagName(HtmlNode node, string tagName)
        {
            List<HtmlNode> list = new List<HtmlNode>();


            if (node.Name.ToLower() == tagName.ToLower())
            {
                list.Add(node);
            }
            if (node.HasChildNodes)
            {
                foreach (var n in node.ChildNodes)
                {
                    list.AddRange(GetElementByTagName(n, tagName));
                }
            }
            return list;
        }
    }
    internal class RemoveImageInDetailProcessorProcessor : INotifyPropertyChanged
    {
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _propertyChanged += value;
            }

            remove
            {
                _propertyChanged -= value;
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private ObservableCollection<DetailImageInfo> _imageUrls;
        /// <summary>
        /// Notifies only when a different collection is assigned. Adding or removing items inside
        /// the collection does not raise imageUrls.
        /// </summary>
        public ObservableCollection<DetailImageInfo> imageUrls
        {
            get
            {
                return _imageUrls;
            }
            set
            {
                if (_imageUrls != value)
                {
                    _imageUrls = value;

                    this.OnPropertyChanged("imageUrls");
                }
            }
        }
        public override string ToString()
        {
            // Fixed display text that does not depend on the chosen images.
            return "移除指定的图片";
        }
    }
}
