namespace JSON.GTA.Logistics.VelmeTor.Properties {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("JSON.GTA.Logistics.VelmeTor.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   查找类似 + 的本地化字符串。
        /// </summary>
        internal static string AddTitle {
            get {
                return ResourceManager.GetString("AddTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 - 的本地化字符串。
        /// </summary>
        internal static string SubtractTitle {
            get {
                return ResourceManager.GetString("SubtractTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 / 的本地化字符串。
        /// </summary>
        internal static string DivideTitle {
            get {
                return ResourceManager.GetString("DivideTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 * 的本地化字符串。
        /// </summary>
        internal static string MultiplyTitle {
            get {
                return ResourceManager.GetString("MultiplyTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 &lt;...&gt; 的本地化字符串。
        /// </summary>
        internal static string ReplaceTitle {
            get {
                return ResourceManager.GetString("ReplaceTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   重写当前线程的 CurrentUICulture 属性，对
        ///   使用此强类型资源类的所有资源查找执行重写。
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
        ///   查找类似 国际物流商和物流配置中的出库方式的渠道名称不匹配 的本地化字符串。
        /// </summary>
        internal static string ChannelNotNull {
            get {
                return ResourceManager.GetString("ChannelNotNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 确认移除选中的当前自定义报关产品 的本地化字符串。
        /// </summary>
        internal static string ConfirmTheRemovalTheCurrentCustomsProducts {
            get {
                return ResourceManager.GetString("ConfirmTheRemovalTheCurrentCustomsProducts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请输入报关币种 的本地化字符串。
        /// </summary>
        internal static string InputDeclaredCurrency {
            get {
                return ResourceManager.GetString("InputDeclaredCurrency", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请输入报关价值 的本地化字符串。
        /// </summary>
        internal static string InputDeclaredValue {
            get {
                return ResourceManager.GetString("InputDeclaredValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请输入中文申报名称 的本地化字符串。
        /// </summary>
        internal static string InputDeclareNameCn {
            get {
                return ResourceManager.GetString("InputDeclareNameCn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请输入英文申报名称 的本地化字符串。
        /// </summary>
        internal static string InputDeclareNameEn {
            get {
                return ResourceManager.GetString("InputDeclareNameEn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请输入报关HScode 的本地化字符串。
        /// </summary>
        internal static string InputHsCode {
            get {
                return ResourceManager.GetString("InputHsCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请输入报关数量 的本地化字符串。
        /// </summary>
        internal static string InputQuantity {
            get {
                return ResourceManager.GetString("InputQuantity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请输入报关重量 的本地化字符串。
        /// </summary>
        internal static string InputWeight {
            get {
                return ResourceManager.GetString("InputWeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请先登录 的本地化字符串。
        /// </summary>
        internal static string NotLogin {
            get {
                return ResourceManager.GetString("NotLogin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 订单中必须有且只有一个报关产品 的本地化字符串。
        /// </summary>
        internal static string ProductContainsAtLeastOneCustoms {
            get {
                return ResourceManager.GetString("ProductContainsAtLeastOneCustoms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请输入用户名 的本地化字符串。
        /// </summary>
        internal static string UserIdNotNull {
            get {
                return ResourceManager.GetString("UserIdNotNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 登录帐号或密码错误 的本地化字符串。
        /// </summary>
        internal static string UserIdOrPasswordError {
            get {
                return ResourceManager.GetString("UserIdOrPasswordError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请输入密码 的本地化字符串。
        /// </summary>
        internal static string UserPasswordNotNull {
            get {
                return ResourceManager.GetString("UserPasswordNotNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 国际物流商和物流配置中的出库方式不匹配，请重试重新匹配 的本地化字符串。
        /// </summary>
        internal static string WarehouseOrderSenderInvalidIsConfig {
            get {
                return ResourceManager.GetString("WarehouseOrderSenderInvalidIsConfig", resourceCulture);
            }
        }
    }
}
