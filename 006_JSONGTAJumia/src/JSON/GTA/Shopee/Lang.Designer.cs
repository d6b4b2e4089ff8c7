namespace JSON.GTA.Shopee {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Lang {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Lang() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("JSON.GTA.Shopee.Lang", typeof(Lang).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 未完成水印添加的图片将无法进行拷贝操作，需要返回至　&quot;水印&quot;　菜单,添加水印后再导入!
        /// </summary>
        internal static string ImageNotAddWatermarkMessage {
            get {
                return ResourceManager.GetString("ImageNotAddWatermarkMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 下载产品数据失败：{0}。.
        /// </summary>
        internal static string ProductDownloadFailFormat {
            get {
                return ResourceManager.GetString("ProductDownloadFailFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 下载成功!.
        /// </summary>
        internal static string ProductDownloadSuccessMessage {
            get {
                return ResourceManager.GetString("ProductDownloadSuccessMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 复位产品数据失败：{0}。.
        /// </summary>
        internal static string ProductResetFailFormat {
            get {
                return ResourceManager.GetString("ProductResetFailFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 复制成功!.
        /// </summary>
        internal static string ProductResetSuccessMessage {
            get {
                return ResourceManager.GetString("ProductResetSuccessMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 下载产品.
        /// </summary>
        internal static string ProductResetTitle {
            get {
                return ResourceManager.GetString("ProductResetTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 保存并发布产品数据失败：{0}。.
        /// </summary>
        internal static string ProductSaveAndPublishFailFormat {
            get {
                return ResourceManager.GetString("ProductSaveAndPublishFailFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 保存并发布产品数据失败，请查看原因！.
        /// </summary>
        internal static string ProductSaveAndPublishFailMessage {
            get {
                return ResourceManager.GetString("ProductSaveAndPublishFailMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 保存并发布成功!.
        /// </summary>
        internal static string ProductSaveAndPublishSuccessMessage {
            get {
                return ResourceManager.GetString("ProductSaveAndPublishSuccessMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 保存并发布产品.
        /// </summary>
        internal static string ProductSaveAndPublishTitle {
            get {
                return ResourceManager.GetString("ProductSaveAndPublishTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 另存为产品数据失败：{0}。.
        /// </summary>
        internal static string ProductSaveAsFailFormat {
            get {
                return ResourceManager.GetString("ProductSaveAsFailFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 另存为成功!.
        /// </summary>
        internal static string ProductSaveAsSuccessMessage {
            get {
                return ResourceManager.GetString("ProductSaveAsSuccessMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 另存为产品.
        /// </summary>
        internal static string ProductSaveAsTitle {
            get {
                return ResourceManager.GetString("ProductSaveAsTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 保存产品数据失败：{0}。.
        /// </summary>
        internal static string ProductSaveFailFormat {
            get {
                return ResourceManager.GetString("ProductSaveFailFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 保存成功!.
        /// </summary>
        internal static string ProductSaveSuccessMessage {
            get {
                return ResourceManager.GetString("ProductSaveSuccessMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 保存产品.
        /// </summary>
        internal static string ProductSaveTitle {
            get {
                return ResourceManager.GetString("ProductSaveTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 是否发布选中的{0}个产品？.
        /// </summary>
        internal static string ProductShelvesQuestionMessage {
            get {
                return ResourceManager.GetString("ProductShelvesQuestionMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}发布{1}个产品.
        /// </summary>
        internal static string ProductShelvesTaskLabel {
            get {
                return ResourceManager.GetString("ProductShelvesTaskLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 是否删除选中的产品？.
        /// </summary>
        internal static string ProductDelectionQuestionMessage {
            get {
                return ResourceManager.GetString("ProductDelectionQuestionMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 正在删除产品....
        /// </summary>
        internal static string ProductDelectionTaskLabel {
            get {
                return ResourceManager.GetString("ProductDelectionTaskLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 导出完成！.
        /// </summary>
        internal static string ProductPmsTaskOver {
            get {
                return ResourceManager.GetString("ProductPmsTaskOver", resourceCulture);
            }
        }
    }
}
