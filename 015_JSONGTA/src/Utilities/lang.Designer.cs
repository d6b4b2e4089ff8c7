namespace JSON.GTA.Utilities {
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
    internal class lang {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal lang() {
        }
        
        /// <summary>
        ///   返回此类使用的缓存的 ResourceManager 实例。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("JSON.GTA.Utilities.lang", typeof(lang).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   为所有资源查找重写当前线程的 CurrentUICulture 属性。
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
        internal static string AdjustWayAdd {
            get {
                return ResourceManager.GetString("AdjustWayAdd", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 除 的本地化字符串。
        /// </summary>
        internal static string AdjustWayDivide {
            get {
                return ResourceManager.GetString("AdjustWayDivide", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 乘 的本地化字符串。
        /// </summary>
        internal static string AdjustWayMultiply {
            get {
                return ResourceManager.GetString("AdjustWayMultiply", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 替换 的本地化字符串。
        /// </summary>
        internal static string AdjustWayReplace {
            get {
                return ResourceManager.GetString("AdjustWayReplace", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 减 的本地化字符串。
        /// </summary>
        internal static string AdjustWaySubtract {
            get {
                return ResourceManager.GetString("AdjustWaySubtract", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 未能建立与远程服务器的连接 的本地化字符串。
        /// </summary>
        internal static string CouldNotConnectToRemoteServer {
            get {
                return ResourceManager.GetString("CouldNotConnectToRemoteServer", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 找不到资源，或该资源无法在当前资源文化格式中进行查看。
        ///当显示该错误时，进行以下检查：
        ///
        ///1. 检查主页库平台所有的相关dll文件是否齐全
        ///2. 确认软件版本是否为最新，如非最新，请联系开发人员进行升级
        ///3. 如无上述问题，请联系开发人员，提供具体错误信息进行解决 的本地化字符串。
        /// </summary>
        internal static string ResourceNotFoundMessageFormat {
            get {
                return ResourceManager.GetString("ResourceNotFoundMessageFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 图片水印参数为空 的本地化字符串。
        /// </summary>
        internal static string WatermarkSettingDrawImageFileEmpty {
            get {
                return ResourceManager.GetString("WatermarkSettingDrawImageFileEmpty", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 文字水印参数为空 的本地化字符串。
        /// </summary>
        internal static string WatermarkSettingDrawTextEmpty {
            get {
                return ResourceManager.GetString("WatermarkSettingDrawTextEmpty", resourceCulture);
            }
        }
    }
}
