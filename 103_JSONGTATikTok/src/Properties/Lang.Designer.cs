namespace JSON.GTA.TikTok.Properties
{
    /// <summary>
    /// The plug-in's interface texts (Properties/Lang.resx).
    /// </summary>
    internal static class Lang
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("JSON.GTA.TikTok.Properties.Lang", typeof(Lang).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        internal static string LoadingDatasMessage => ResourceManager.GetString("LoadingDatasMessage", Culture);

        internal static string ProductDownloadFailFormat => ResourceManager.GetString("ProductDownloadFailFormat", Culture);

        internal static string ProductDownloadSuccessMessage => ResourceManager.GetString("ProductDownloadSuccessMessage", Culture);

        internal static string ProductResetFailFormat => ResourceManager.GetString("ProductResetFailFormat", Culture);

        internal static string ProductResetSuccessMessage => ResourceManager.GetString("ProductResetSuccessMessage", Culture);

        internal static string ProductResetTitle => ResourceManager.GetString("ProductResetTitle", Culture);

        internal static string ProductSaveAndPublishFailFormat => ResourceManager.GetString("ProductSaveAndPublishFailFormat", Culture);

        internal static string ProductSaveAndPublishFailMessage => ResourceManager.GetString("ProductSaveAndPublishFailMessage", Culture);

        internal static string ProductSaveAndPublishSuccessMessage => ResourceManager.GetString("ProductSaveAndPublishSuccessMessage", Culture);

        internal static string ProductSaveAsFailFormat => ResourceManager.GetString("ProductSaveAsFailFormat", Culture);

        internal static string ProductSaveAsSuccessMessage => ResourceManager.GetString("ProductSaveAsSuccessMessage", Culture);

        internal static string ProductSaveAsTitle => ResourceManager.GetString("ProductSaveAsTitle", Culture);

        internal static string ProductSaveDraftFailFormat => ResourceManager.GetString("ProductSaveDraftFailFormat", Culture);

        internal static string ProductSaveDraftSuccessMessage => ResourceManager.GetString("ProductSaveDraftSuccessMessage", Culture);

        internal static string ProductSaveDraftTitle => ResourceManager.GetString("ProductSaveDraftTitle", Culture);

        internal static string ProductSaveFailFormat => ResourceManager.GetString("ProductSaveFailFormat", Culture);

        internal static string ProductSaveSuccessMessage => ResourceManager.GetString("ProductSaveSuccessMessage", Culture);

        internal static string ProductSaveTitle => ResourceManager.GetString("ProductSaveTitle", Culture);

        internal static string ProductSynchronizationTitle => ResourceManager.GetString("ProductSynchronizationTitle", Culture);

        internal static string RunningNotCloseWindow => ResourceManager.GetString("RunningNotCloseWindow", Culture);
    }
}
