namespace JSON.GTA.Logistics.HualeiSystem.Properties {
    /// <summary>
    ///   一个强类型的资源类，用于查找本地化的字符串等。
    /// </summary>
    // 此类是由 StronglyTypedResourceBuilder
    // 类通过类似于 ResGen 或 Visual Studio 的工具自动生成的。
    // 若要添加或移除成员，请编辑 .ResX 文件，然后重新运行 ResGen
    // (以 /str 作为命令选项)，或重新生成 VS 项目。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   返回此类使用的缓存的 ResourceManager 实例。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("JSON.GTA.Logistics.HualeiSystem.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   使用此强类型资源类，为所有资源查找
        ///   当前线程的 CurrentUICulture 属性。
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
        ///   查找类似 添加 的本地化字符串。
        /// </summary>
        internal static string AddTitle {
            get {
                return ResourceManager.GetString("AddTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 申报中文品名设置为此标题 的本地化字符串。
        /// </summary>
        internal static string DeclareCnNameSetAsTitle {
            get {
                return ResourceManager.GetString("DeclareCnNameSetAsTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 申报英文品名设置为此标题 的本地化字符串。
        /// </summary>
        internal static string DeclareEnNameSetAsTitle {
            get {
                return ResourceManager.GetString("DeclareEnNameSetAsTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 {0}件 的本地化字符串。
        /// </summary>
        internal static string DeclarePiecesTitleFormat {
            get {
                return ResourceManager.GetString("DeclarePiecesTitleFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 {0}美元 的本地化字符串。
        /// </summary>
        internal static string DeclarePriceTitleFormat {
            get {
                return ResourceManager.GetString("DeclarePriceTitleFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 除以 的本地化字符串。
        /// </summary>
        internal static string DivideTitle {
            get {
                return ResourceManager.GetString("DivideTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 渠道: {0} 的本地化字符串。
        /// </summary>
        internal static string InvoiceChannel {
            get {
                return ResourceManager.GetString("InvoiceChannel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 用户名或密码错误，请重新输入 的本地化字符串。
        /// </summary>
        internal static string LoginError {
            get {
                return ResourceManager.GetString("LoginError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 乘以 的本地化字符串。
        /// </summary>
        internal static string MultiplyTitle {
            get {
                return ResourceManager.GetString("MultiplyTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 替换为 的本地化字符串。
        /// </summary>
        internal static string ReplaceTitle {
            get {
                return ResourceManager.GetString("ReplaceTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 减去 的本地化字符串。
        /// </summary>
        internal static string SubtractTitle {
            get {
                return ResourceManager.GetString("SubtractTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 用户名不能为空 的本地化字符串。
        /// </summary>
        internal static string UserIdNotNull {
            get {
                return ResourceManager.GetString("UserIdNotNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 密码不能为空 的本地化字符串。
        /// </summary>
        internal static string UserPasswordNotNull {
            get {
                return ResourceManager.GetString("UserPasswordNotNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 重量设置为此标题 的本地化字符串。
        /// </summary>
        internal static string WeightSetAsTitle {
            get {
                return ResourceManager.GetString("WeightSetAsTitle", resourceCulture);
            }
        }
    }
}
