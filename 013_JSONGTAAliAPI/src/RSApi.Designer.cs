namespace JSON.GTA.Ali.API
{
    /// <summary>
    /// 强类型资源类
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    internal class RSApi
    {
        private static System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;

        internal RSApi()
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new System.Resources.ResourceManager("JSON.GTA.Ali.API.RSApi", typeof(RSApi).Assembly);
                }
                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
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

        internal static string ApiUnknownException
        {
            get
            {
                return ResourceManager.GetString("ApiUnknownException", resourceCulture);
            }
        }

        internal static string degrade_offline
        {
            get
            {
                return ResourceManager.GetString("degrade_offline", resourceCulture);
            }
        }

        internal static string expire_offline
        {
            get
            {
                return ResourceManager.GetString("expire_offline", resourceCulture);
            }
        }

        internal static string industry_offline
        {
            get
            {
                return ResourceManager.GetString("industry_offline", resourceCulture);
            }
        }

        internal static string punish_offline
        {
            get
            {
                return ResourceManager.GetString("punish_offline", resourceCulture);
            }
        }

        internal static string RecordPhotobankIdentifyErrorMessage
        {
            get
            {
                return ResourceManager.GetString("RecordPhotobankIdentifyErrorMessage", resourceCulture);
            }
        }

        internal static string user_offline
        {
            get
            {
                return ResourceManager.GetString("user_offline", resourceCulture);
            }
        }

        internal static string violate_offline
        {
            get
            {
                return ResourceManager.GetString("violate_offline", resourceCulture);
            }
        }
    }
}
