namespace JSON.GTA.Logistics.QUATAVIA.Properties {
    /// <summary>
    ///   一个强类型的资源类，用于查找本地化的字符串等。
    /// </summary>
    // 此类是由 StronglyTypedResourceBuilder
    // 类通过类似于 ResGen 或 Visual Studio 的工具自动生成的。
    // 若要添加或移除成员，请编辑 .ResX 文件，然后重新运行 ResGen
    // (以 /str 作为命令选项)，或重新生成 VS 项目。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("JSON.GTA.Logistics.QUATAVIA.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string AddTitle {
            get {
                return ResourceManager.GetString("AddTitle", resourceCulture);
            }
        }
        
        internal static string DeclareEnNameSetAsTitle {
            get {
                return ResourceManager.GetString("DeclareEnNameSetAsTitle", resourceCulture);
            }
        }
        
        internal static string DeclarePiecesTitleFormat {
            get {
                return ResourceManager.GetString("DeclarePiecesTitleFormat", resourceCulture);
            }
        }

        internal static string DeclarePriceTitleFormat {
            get {
                return ResourceManager.GetString("DeclarePriceTitleFormat", resourceCulture);
            }
        }

        internal static string DivideTitle {
            get {
                return ResourceManager.GetString("DivideTitle", resourceCulture);
            }
        }

        internal static string MultiplyTitle {
            get {
                return ResourceManager.GetString("MultiplyTitle", resourceCulture);
            }
        }

        internal static string NotNull {
            get {
                return ResourceManager.GetString("NotNull", resourceCulture);
            }
        }

        internal static string ReplaceTitle {
            get {
                return ResourceManager.GetString("ReplaceTitle", resourceCulture);
            }
        }

        internal static string SendPostCodeNotNull {
            get {
                return ResourceManager.GetString("SendPostCodeNotNull", resourceCulture);
            }
        }

        internal static string SendCityNotNull {
            get {
                return ResourceManager.GetString("SendCityNotNull", resourceCulture);
            }
        }

        internal static string SubtractTitle {
            get {
                return ResourceManager.GetString("SubtractTitle", resourceCulture);
            }
        }
        
        internal static string UserIdNotNull {
            get {
                return ResourceManager.GetString("UserIdNotNull", resourceCulture);
            }
        }
        
        internal static string UserPasswordNotNull {
            get {
                return ResourceManager.GetString("UserPasswordNotNull", resourceCulture);
            }
        }

        internal static string WarehouseOrderSenderInvalidIsConfig {
            get {
                return ResourceManager.GetString("WarehouseOrderSenderInvalidIsConfig", resourceCulture);
            }
        }

        internal static string WeightSetAsTitle {
            get {
                return ResourceManager.GetString("WeightSetAsTitle", resourceCulture);
            }
        }
    }
}
