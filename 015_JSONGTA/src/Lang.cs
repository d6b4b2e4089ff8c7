namespace JSON.GTA
{
    /// <summary>
    /// Shared interface texts the plug-ins show in their messages and busy indicators.
    /// </summary>
    public static class Lang
    {
        public static string NoSelectOption { get; } = "没有选中项！";

        public static string LoadingShippingWays { get; } = "正在加载发货方式...";

        public static string SubmittingOrder { get; } = "正在提交订单...";

        public static string NotCanSubmitOrder { get; } = "没有可提交的订单！";

        public static string IsRemoveSubmitted { get; } = "是否移除已提交的订单？";

        public static string AllSubmittedIsCloseWindow { get; } = "订单已全部提交，是否关闭窗口？";

        public static string IsOpenFileName { get; } = "文件已保存，是否打开？";

        public static string ApiUnknownExceptionMessage { get; } = "接口出现未知异常，请稍后重试！";

        public static string InvalidTrackingNumberMessage { get; } = "未获取到有效的跟踪号！";
    }
}
