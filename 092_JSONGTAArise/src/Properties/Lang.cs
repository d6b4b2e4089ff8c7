/*
 * Holds the Arise pages' fixed Chinese interface texts as get-only static properties, each set
 * once by its initializer. Properties whose names end in Format contain {n} composite-format
 * placeholders that a string.Format call must fill. The others are shown as they stand.
 */
namespace JSON.GTA.Arise.Properties
{
    /// <summary>
    /// The Arise pages' interface texts.
    /// </summary>
    public static class Lang
    {
        public static string SyncSelectedProducts { get; } = "同步选中产品";

        /// <summary>
        /// Takes one argument, {0}, which the text shows inside full-width brackets after the
        /// label.
        /// </summary>
        public static string SyncAllProducts { get; } = "同步全部产品（{0}）";

        public static string ProductPmsTaskOver { get; } = "产品导入完成";

        public static string BatchTranslateTaskTitle { get; } = "批量翻译产品";

        public static string StartBatchTranslateMessage { get; } = "已开始批量翻译，请在任务列表中查看进度。";

        public static string TranslateProductMessageFormat { get; } = "正在翻译产品：{0}";

        /// <summary>
        /// Takes three arguments in order: {0} comes first, {1} is the success count and {2} is the
        /// failure count. For example, ("Shop", 5, 1) gives the success count 5 and the failure
        /// count 1.
        /// </summary>
        public static string BatchTranslateTaskTitleFormat { get; } = "{0} - 批量翻译：成功{1}个，失败{2}个";

        public static string BatchTranslateTaskFinishMessage { get; } = "批量翻译完成";

        public static string ProductDetailLoadingMessage { get; } = "正在加载产品详情...";

        public static string RunningNotCloseWindow { get; } = "正在运行，请勿关闭窗口！";

        public static string ShopOptionTitleFormat { get; } = "店铺设置 - {0}";

        public static string DispalyShopNameEmptyMessage { get; } = "店铺显示名称不能为空！";

        public static string InvalidLengthDispalyShopNameMessage { get; } = "店铺显示名称长度无效！";

        public static string RepeatShopNickName { get; } = "店铺显示名称已存在！";

        public static string LoadingDatasMessage { get; } = "正在加载数据...";

        public static string ProductSaveTitle { get; } = "保存产品";

        /// <summary>
        /// Each Fail…Format text below takes a single {0}, placed after the full-width colon. The
        /// matching Success…Message texts have no placeholder.
        /// </summary>
        public static string ProductSaveFailFormat { get; } = "保存失败：{0}";

        public static string ProductSaveSuccessMessage { get; } = "保存成功！";

        public static string ProductSaveAsTitle { get; } = "另存为";

        public static string ProductSaveAsFailFormat { get; } = "另存为失败：{0}";

        public static string ProductSaveAsSuccessMessage { get; } = "另存为成功！";

        public static string ProductSaveDraftTitle { get; } = "保存草稿";

        public static string ProductSaveDraftFailFormat { get; } = "保存草稿失败：{0}";

        public static string ProductSaveDraftSuccessMessage { get; } = "保存草稿成功！";

        public static string ProductResetTitle { get; } = "重置产品";

        public static string ProductResetFailFormat { get; } = "重置失败：{0}";

        public static string ProductResetSuccessMessage { get; } = "重置成功！";

        public static string ProductSynchronizationTitle { get; } = "同步产品";

        public static string ProductDownloadFailFormat { get; } = "同步失败：{0}";

        public static string ProductDownloadSuccessMessage { get; } = "同步成功！";

        public static string ProductSaveAndPublishFailFormat { get; } = "保存并发布失败：{0}";

        public static string ProductSaveAndPublishSuccessMessage { get; } = "保存并发布成功！";

        /// <summary>
        /// Same wording as ProductSaveAndPublishFailFormat but without the placeholder, for a
        /// failure that has no detail to append.
        /// </summary>
        public static string ProductSaveAndPublishFailMessage { get; } = "保存并发布失败！";
    }
}
