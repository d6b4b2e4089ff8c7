/*
 * Holds fixed Chinese interface texts as get-only auto-properties. Each property is assigned once,
 * when the class is first used, and cannot be reassigned. Unlike RSEntity, nothing here is looked
 * up per culture: every caller gets the same literal. Members whose names end in Format carry
 * string.Format placeholders that callers fill in.
 */
namespace JSON.GTA
{
    /// <summary>
    /// Shared interface texts the plug-ins show in their messages and busy indicators.
    /// </summary>
    public static class Lang
    {
        public static string NoSelectOption { get; } = "没有选中项！";

        public static string ProductSaveTitle { get; } = "保存产品";

        public static string ProductSaveSuccessMessage { get; } = "产品保存成功！";

        /// <summary>
        /// {0} takes the reason for the failure, e.g. Format with "timeout" gives 产品保存失败：timeout.
        /// </summary>
        public static string ProductSaveFailFormat { get; } = "产品保存失败：{0}";

        public static string ProductSaveAndPublishSuccessMessage { get; } = "产品保存并发布成功！";

        /// <summary>
        /// The plain form, without a reason; use ProductSaveAndPublishFailFormat when a reason is
        /// at hand.
        /// </summary>
        public static string ProductSaveAndPublishFailMessage { get; } = "产品保存并发布失败！";

        public static string ProductSaveAndPublishFailFormat { get; } = "产品保存并发布失败：{0}";

        public static string ProductSaveAsTitle { get; } = "产品另存为";

        public static string ProductSaveAsSuccessMessage { get; } = "产品另存为成功！";

        public static string ProductSaveAsFailFormat { get; } = "产品另存为失败：{0}";

        public static string LoadingShippingWays { get; } = "正在加载发货方式...";

        /// <summary>
        /// Has no progress figure; Formats.SubmittingOrder is the variant with a {0:P0} share.
        /// </summary>
        public static string SubmittingOrder { get; } = "正在提交订单...";

        public static string NotCanSubmitOrder { get; } = "没有可提交的订单！";

        public static string IsRemoveSubmitted { get; } = "是否移除已提交的订单？";

        public static string AllSubmittedIsCloseWindow { get; } = "订单已全部提交，是否关闭窗口？";

        public static string IsOpenFileName { get; } = "文件已保存，是否打开？";

        public static string ApiUnknownExceptionMessage { get; } = "接口出现未知异常，请稍后重试！";

        public static string InvalidTrackingNumberMessage { get; } = "未获取到有效的跟踪号！";

        /// <summary>
        /// These captions label product list categories and are fixed texts, not resource keys.
        /// </summary>
        public static string ToBeAnnouncedProductSearchItemTag { get; } = "待发布产品";

        public static string LocalAddProductSearchItemTag { get; } = "本地新增";

        public static string ModifiedProductSearchItemTag { get; } = "修改过";

        public static string DraftProductSearchItemTag { get; } = "草稿箱";

        public static string PublicFailProductSearchItemTag { get; } = "发布失败";

        public static string OnlineProductSearchItemTag { get; } = "全部线上产品";

        /// <summary>
        /// The caption for scheduled publishing.
        /// </summary>
        public static string TimerPush { get; } = "定时发布";

        /// <summary>
        /// {0} the shop, {1} the statuses synchronised.
        /// </summary>
        public static string SyncProductByState { get; } = "同步产品（{0}）：{1}";

        /// <summary>
        /// {0} the shop.
        /// </summary>
        public static string SyncAllProducts { get; } = "同步全部产品（{0}）";

        public static string NotColor { get; } = "无颜色";

        public static string InvalidValueMessage { get; } = "无效的值！";

        public static string ProductPmsTaskOver { get; } = "产品搬家任务完成！";

        public static string IsNeedSynchroProductMessage { get; } = "是否立即同步店铺的全部产品？";

        public static string InitializingMessage { get; } = "正在初始化...";

        public static string DownloadOrderTaskTitle { get; } = "下载订单";

        public static string OrderCategoryForAllTitle { get; } = "全部订单";

        public static string OrderCategoryForNoneTitle { get; } = "其它订单";

        /// <summary>
        /// The message for a time range whose end is not later than its start.
        /// </summary>
        public static string EndTimeMustBeGreaterThanStartTime { get; } = "结束时间必须大于开始时间！";

        public static string ProductResetTitle { get; } = "下载产品";

        public static string ProductResetSuccessMessage { get; } = "复制成功!";

        /// <summary>
        /// The literal ends with a full stop after {0}, so a reason that already ends in one shows
        /// two.
        /// </summary>
        public static string ProductResetFailFormat { get; } = "复位产品数据失败：{0}。";

        public static string ProductDownloadSuccessMessage { get; } = "产品同步成功！";

        public static string ProductDownloadFailFormat { get; } = "产品同步失败：{0}";

        public static string ImageNotAddWatermarkMessage { get; } = "该图片不能添加水印！";

        public static string ImgisEmpty { get; } = "图片为空！";

        public static string TranslationImgEmpty { get; } = "没有需要翻译的图片！";

        public static string Alerat_Cancel { get; } = "已取消";

        public static string ShopReleaseProduct { get; } = "店铺发布产品";

        /// <summary>
        /// {0} is the shop, {1} the total, {2} the successes and {3} the failures; Format with "A",
        /// 10, 8, 2 gives 店铺A：共10个产品，成功8个，失败2个.
        /// </summary>
        public static string Task_CaptuerEditor { get; } = "店铺{0}：共{1}个产品，成功{2}个，失败{3}个";

        /// <summary>
        /// Takes the same four arguments in the same order as Task_CaptuerEditor, for the
        /// image-beautifying run.
        /// </summary>
        public static string Task_CaptuerPretty { get; } = "店铺{0}：图片美化共{1}个产品，成功{2}个，失败{3}个";

        public static string Task_CaptuerTranslation { get; } = "店铺{0}：图片翻译共{1}个产品，成功{2}个，失败{3}个";

        /// <summary>
        /// Takes the same four arguments again, for the product translation run;
        /// Task_CaptuerTranslation reports the image translation run.
        /// </summary>
        public static string Task_CaptuerTranslationProduct { get; } = "店铺{0}：产品翻译共{1}个产品，成功{2}个，失败{3}个";

        public static string _ProTaskBatchTranslate { get; } = "批量翻译产品";

        public static string ImageAddWatermark { get; } = "添加水印";

        public static string CopyCtrlC { get; } = "复制(Ctrl+C)";

        // The Choice pages' texts (the Arise pages hold the same ones).
        public static string RunningNotCloseWindow { get; } = "正在运行，请勿关闭窗口！";

        /// <summary>
        /// {0} follows the dash; Format with "A" gives 店铺设置 - A.
        /// </summary>
        public static string ShopOptionTitleFormat { get; } = "店铺设置 - {0}";

        /// <summary>
        /// This and the next two messages cover the display-name checks: empty, wrong length and
        /// already used by another shop.
        /// </summary>
        public static string DispalyShopNameEmptyMessage { get; } = "店铺显示名称不能为空！";

        public static string InvalidLengthDispalyShopNameMessage { get; } = "店铺显示名称长度无效！";

        public static string RepeatShopNickName { get; } = "店铺显示名称已存在！";

        public static string LoadingDatasMessage { get; } = "正在加载数据...";

        public static string ProductSaveDraftTitle { get; } = "保存草稿";

        /// <summary>
        /// {0} takes the reason the draft could not be saved.
        /// </summary>
        public static string ProductSaveDraftFailFormat { get; } = "保存草稿失败：{0}";

        public static string ProductSaveDraftSuccessMessage { get; } = "保存草稿成功！";

        /// <summary>
        /// Shown when an order action runs with no order selected.
        /// </summary>
        public static string NotSelectedToOrder { get; } = "请选择订单！";
    }
}
