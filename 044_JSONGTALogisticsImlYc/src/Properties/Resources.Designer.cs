namespace JSON.GTA.Logistics.ImlYc.Properties
{

    /// <summary>
    ///   强类型资源类，用于查找本地化的字符串等。
    /// </summary>
    // 此类是由 StronglyTypedResourceBuilder
    // 类通过类似于 ResGen 或 Visual Studio 的工具自动生成的。
    // 若要添加或移除成员，请编辑 .ResX 文件，然后重新运行 ResGen
    // (以 /str 作为命令选项)，或重新生成 VS 项目。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        /// <summary>
        ///   返回此类使用的缓存的 ResourceManager 实例。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("JSON.GTA.Logistics.ImlYc.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   使用此强类型资源类，为所有资源查找
        ///   重写当前线程的 CurrentUICulture 属性。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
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
        ///   查找类似 确定删除当前系统已有的报关产品？ 的本地化字符串。
        /// </summary>
        internal static string ConfirmTheRemovalTheCurrentCustomsProducts {
            get {
                return ResourceManager.GetString("ConfirmTheRemovalTheCurrentCustomsProducts", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 按报关中文品名 的本地化字符串。
        /// </summary>
        internal static string DeclareCnNameSetAsTitle {
            get {
                return ResourceManager.GetString("DeclareCnNameSetAsTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 按报关英文品名 的本地化字符串。
        /// </summary>
        internal static string DeclareEnNameSetAsTitle {
            get {
                return ResourceManager.GetString("DeclareEnNameSetAsTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 报关件数{{{0}}}数字格式错误 的本地化字符串。
        /// </summary>
        internal static string DeclarePiecesTitleFormat {
            get {
                return ResourceManager.GetString("DeclarePiecesTitleFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 报关价格{{{0}}}数字格式错误 的本地化字符串。
        /// </summary>
        internal static string DeclarePriceTitleFormat {
            get {
                return ResourceManager.GetString("DeclarePriceTitleFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 报关重量{{{0}}}数字格式错误 的本地化字符串。
        /// </summary>
        internal static string DeclareWeightTitleFormat {
            get {
                return ResourceManager.GetString("DeclareWeightTitleFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 除值 的本地化字符串。
        /// </summary>
        internal static string DivideTitle {
            get {
                return ResourceManager.GetString("DivideTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 乘值 的本地化字符串。
        /// </summary>
        internal static string MultiplyTitle {
            get {
                return ResourceManager.GetString("MultiplyTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 寄件人地址或邮编不能为空(CommerceCode) 的本地化字符串。
        /// </summary>
        internal static string NotNull {
            get {
                return ResourceManager.GetString("NotNull", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 产品至少包含一个报关申报产品 的本地化字符串。
        /// </summary>
        internal static string ProductContainsAtLeastOneCustoms {
            get {
                return ResourceManager.GetString("ProductContainsAtLeastOneCustoms", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 替换值 的本地化字符串。
        /// </summary>
        internal static string ReplaceTitle {
            get {
                return ResourceManager.GetString("ReplaceTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 发货人地址或邮编不能为空且允许的字符数为20 的本地化字符串。
        /// </summary>
        internal static string SendPostCodeNotNull {
            get {
                return ResourceManager.GetString("SendPostCodeNotNull", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 减值 的本地化字符串。
        /// </summary>
        internal static string SubtractTitle {
            get {
                return ResourceManager.GetString("SubtractTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 usercode不能为空 的本地化字符串。
        /// </summary>
        internal static string UserKeyNotNull {
            get {
                return ResourceManager.GetString("UserKeyNotNull", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 麻烦填写授权信息 的本地化字符串。
        /// </summary>
        internal static string UserTokenNotNull {
            get {
                return ResourceManager.GetString("UserTokenNotNull", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 {{发件人信息}}已过期或配置错误，请点击首页菜单 管理/平台配置/发件人地址配置进行配置 的本地化字符串。
        /// </summary>
        internal static string WarehouseOrderSenderInvalidIsConfig {
            get {
                return ResourceManager.GetString("WarehouseOrderSenderInvalidIsConfig", resourceCulture);
            }
        }
    }
}
