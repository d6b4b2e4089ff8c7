using System.ComponentModel.DataAnnotations;
namespace JSON.GTA.Entity
{
    public enum SettingKeys
    {
        /// <summary>
        /// Zero marks the absence of a key and is the default of an unassigned SettingKeys field,
        /// so it should never be used as a real preference.
        /// </summary>
        None = 0,

        /// <summary>
        /// 是否使用默认浏览器打开采集链接
        /// </summary>
        [Display(Name = "是否使用默认浏览器打开采集链接")]
        DefaultBrowser,

        /// <summary>
        /// 是否打开默认合并窗体
        /// </summary>
        [Display(Name = "是否打开默认合并窗体")]
        DefaultMergerFrom,

        /// <summary>
        /// 是否默认合并
        /// </summary>
        [Display(Name = "是否默认合并")]
        DefaultMerger,

        /// <summary>
        /// 语种配置
        /// </summary>
        [Display(Name = "语种配置")]
        LanguagesConfiguration,

        /// <summary>
        /// 详情描述配置
        /// </summary>
        [Display(Name = "详情描述配置")]
        DetailsConfiguration,

        /// <summary>
        /// 拣货单配置
        /// </summary>
        [Display(Name = "加拣货单配置")]
        GetLabels,

        /// <summary>
        /// 订单闹钟、报表 显示隐藏的设置
        /// </summary>
        [Display(Name = "订单闹钟、报表显示隐藏")]
        OrderRemindVisibility,

        /// <summary>
        /// 保存采集导入文件夹的选中路径
        /// </summary>
        [Display(Name = "采集导入的保存文件夹路径")]
        MatchingProductSelectedPath,

        /// <summary>
        /// 限时折扣的设置
        /// </summary>
        [Display(Name = "限时折扣是否跳过未售产品库存编辑")]
        MarketingHasSell,

        /// <summary>
        /// SMT采集的配置
        /// </summary>
        [Display(Name = "SMT采集的配置")]
        SMTCaptureData = 10,

        /// <summary>
        /// SMT订单记录
        /// </summary>
        [Display(Name = "速卖通订单下载选择的店铺记录")]
        SmtMsOrderDownSelectShops = 11,

        /// <summary>
        /// 线下物流追踪翻译语种的记录
        /// </summary>
        [Display(Name = "物流追踪的翻译语种记录")]
        LogisticsTrackersLang,

        /// <summary>
        /// 规则数据迁移提醒
        /// </summary>
        [Display(Name = "规则数据迁移提醒")]
        MigrationNotic,

        /// <summary>
        /// 提示是否创建优选发货
        /// </summary>
        [Display(Name = "提示是否创建优选发货")]
        HintIsCreateQuickLogistics,

        /// <summary>
        /// 采集速卖通时的售价取值
        /// </summary>
        [Display(Name = "采集速卖通时的售价取值")]
        SmtPriceSet = 15,

        /// <summary>
        /// 采集箱不再弹窗设置
        /// </summary>
        [Display(Name = "采集箱不再弹窗设置")]
        CaptureSetting = 16,

        /// <summary>
        /// 4px新版的配置
        /// </summary>
        [Display(Name = "4px新版的配置")]
        FourPXNew = 17,

        /// <summary>
        /// 语种配置-标题
        /// </summary>
        [Display(Name = "语种配置-标题")]
        LanguagesConfigurationTitle,

        /// <summary>
        /// 语种配置-描述
        /// </summary>
        [Display(Name = "语种配置-描述")]
        LanguagesConfigurationDescribe,

        /// <summary>
        /// 图片宽度配置比例
        /// </summary>
        [Display(Name = "图片宽度缩放(最大宽度)")]
        ImageWidthRatio,

        /// <summary>
        /// Ali产品价格=>批量修改单价与库存
        /// </summary>
        [Display(Name = "Ali产品价格=>批量修改单价与库存")]
        ProductPriceBatch,

        /// <summary>
        /// 文本翻译配置
        /// </summary>
        [Display(Name = "文本翻译配置")]
        TextTranslationConfiguration = 22,

        /// <summary>
        /// 是否导入发货地
        /// </summary>
        [Display(Name = "是否导入发货地")]
        ShipsFrom = 23,

        /// <summary>
        /// 是否启用登录二次验证
        /// </summary>
        [Display(Name = "是否二次验证密码")]
        AccountSecondaryPassword = 24,

        /// <summary>
        /// 店铺过期时间窗体时间
        /// </summary>
        [Display(Name = "店铺过期时间窗体时间")]
        ShopsOverdue = 25,

        /// <summary>
        /// SMT=>订单=>扫描发货选项配置
        /// </summary>
        [Display(Name = "SMT=>订单=>扫描发货选项配置")]
        SMTScanningSubmitConfigData = 26,

        /// <summary>
        /// SMT=>订单=>填写发货通知配置
        /// </summary>
        [Display(Name = "SMT=>订单=>填写发货通知配置")]
        SMTSubmitConfigData = 27,

        /// <summary>
        /// SMT=>订单=>填写发货通知配置虚假发货
        /// </summary>
        [Display(Name = "SMT=>订单=>填写发货通知配置虚假发货")]
        SMTSubmitConfigDataSham = 28,

        /// <summary>
        /// SMT=>订单=>扫描填写发货通知
        /// </summary>
        [Display(Name = "SMT=>订单=>扫描填写发货通知")]
        SMTSubmitScanningConfigData = 29,

        /// <summary>
        /// SMT=>订单=>优选窗体的状态（最大化 还是还原）
        /// </summary>
        [Display(Name = "SMT=>订单=>优选窗体的状态（最大化 还是还原）")]
        LogisticsSubmitShowDialog,

        /// <summary>
        /// 缓存清理不再弹窗设置
        /// </summary>
        [Display(Name = "缓存清理不再弹窗设置")]
        CacheCleanupSettings,

        /// <summary>
        /// 物流预报的配置记录
        /// </summary>
        [Display(Name = "物流预报配置")]
        ForecastSetting,

        /// <summary>
        /// 速卖通映射列表配置记录
        /// </summary>
        [Display(Name = "渠道映射配置")]
        ChannelMappingSetting,

        /// <summary>
        /// 映射类型
        /// </summary>
        [Display(Name = "渠道映射类型")]
        MappingType,

        /// <summary>
        /// 下单上传类型
        /// </summary>
        [Display(Name = "线上发货方式")]
        LogisticsSubmitType,

        /// <summary>
        /// 预报渠道
        /// </summary>
        [Display(Name = "预报渠道")]
        SmtForecastCode = 36,

        /// <summary>
        /// wish揽收地址
        /// </summary>
        [Display(Name = "wish揽收地址")]
        WishAddresser,

        /// <summary>
        /// 打印任务的设置
        /// </summary>
        [Display(Name = "打印任务的设置")]
        PrintTaskSetting,

        /// <summary>
        /// 过滤营销模块的设置
        /// </summary>
        [Display(Name = "过滤营销模块")]
        FilteringMarketingModule,

        /// <summary>
        /// 是否打开默认物流匹配窗体
        /// </summary>
        [Display(Name = "是否打开默认物流匹配窗体")]
        DefaultMatch,

        /// <summary>
        /// 产品导入，记录选择店铺
        /// </summary>
        [Display(Name = "导入产品选择的店铺记录")]
        ImportDefaultShop,

        /// <summary>
        /// 产品导入，记录选择分组
        /// </summary>
        [Display(Name = "导入产品选择的分组记录")]
        ImportDefaultGroup,

        /// <summary>
        /// 记录搜索配置
        /// </summary>
        [Display(Name = "记录搜索配置")]
        CarCascadeSearch,

        /// <summary>
        /// 价格估算配置
        /// </summary>
        [Display(Name = "价格估算配置")]
        EstimateProfitType = 44,

        /// <summary>
        /// 价格估算配置
        /// </summary>
        [Display(Name = "价格估算配置")]
        EstimateEstimateType = 45,

        /// <summary>
        /// 是否显示热搜词
        /// </summary>
        [Display(Name = "关闭推荐词热搜")]
        IsDisplayKeywords = 46,

        /// <summary>
        /// 亚马逊标题是否移除品牌
        /// </summary>
        [Display(Name = "亚马逊标题是否移除品牌")]
        IsRemoveBrand,

        /// <summary>
        /// 异常标记成功不再弹窗设置
        /// </summary>
        [Display(Name = "异常标记成功不再弹窗设置")]
        ExceptionMarkerSettings = 48,

        /// <summary>
        /// 淘宝跨境同步配置
        /// </summary>
        [Display(Name = "天猫淘宝跨境同步配置")]
        TaoBaoGlobalSynchronizationSettings = 49,

        /// <summary>
        /// 产品保存提示配置
        /// </summary>
        [Display(Name = "产品保存提示配置")]
        ProductSave = 50,

        /// <summary>
        /// 欧盟合并订单提示
        /// </summary>
        [Display(Name = "欧盟合并订单提示")]
        EUOrderMerge,

        /// <summary>
        /// 欧盟合并类型
        /// </summary>
        [Display(Name = "欧盟合并类型")]
        EUOrderMergeType,

        /// <summary>
        /// LAZADA弹出HOT窗体配置
        /// </summary>
        [Display(Name = "是否弹出LAZADA窗体")]
        IsLazadaEnabled,

        /// <summary>
        /// 优选渠道过滤不支持渠道
        /// </summary>
        [Display(Name = "优选渠道自动过滤不支持渠道")]
        IsFilterOnlineChannel,

        /// <summary>
        /// 热搜词是否仅展示英文
        /// </summary>
        [Display(Name = "热搜词是否仅展示英文")]
        IsLanguagesEn = 55,

        /// <summary>
        /// 详情转手机页面设置
        /// </summary>
        [Display(Name = "详描转手机设置")]
        MobileDetailConverPcSetting,

        /// <summary>
        /// 是否提示翻译
        /// </summary>
        [Display(Name = "是否提示翻译")]
        PayForTranslation,

        /// <summary>
        /// Lazada导入Template设置
        /// </summary>
        [Display(Name = "Lazada导入Template")]
        LazadaTemplateSetting,

        /// <summary>
        /// Shopee导入Template设置
        /// </summary>
        [Display(Name = "Shopee导入Template")]
        ShopeeTemplateSetting,

        /// <summary>
        /// SMT图片信息编辑
        /// </summary>
        [Display(Name = "编辑图片尺寸信息")]
        EditImageSizeInfo,

        /// <summary>
        /// SMT批量修改项
        /// </summary>
        [Display(Name = "速卖通常用批量修改项")]
        AliBatchEditCommonTitle,

        /// <summary>
        /// SMT新增图片类型
        /// </summary>
        [Display(Name = "速卖通选择图片类型")]
        SelectAddImageType,

        /// <summary>
        /// SMT采集新增图片类型
        /// </summary>
        [Display(Name = "速卖通采集选择图片类型")]
        CaptureSelectAddImageType,

        /// <summary>
        /// SMT采集导入基础信息
        /// </summary>
        [Display(Name = "速卖通采集导入基本信息")]
        CaptureBaseInfo,

        /// <summary>
        /// SMT采集导入选择生成营销图的图片
        /// </summary>
        [Display(Name = "速卖通采集导入选择生成营销图的图片")]
        CaptureSelectMarketImageIndex,

        /// <summary>
        /// SMT产品另存为弹窗
        /// </summary>
        [Display(Name = "产品另存为弹窗不再弹窗设置")]
        ProductWindowSettings,

        /// <summary>
        /// 文本标题样式
        /// </summary>
        [Display(Name = "描述文本标题样式")]
        DeatilForTextTitleStyle,

        /// <summary>
        /// 文本内容样式
        /// </summary>
        [Display(Name = "描述文本内容样式")]
        DeatilForTextContextStyle,

        /// <summary>
        /// 详情描述图片控件选择水印类型
        /// </summary>
        [Display(Name = "详情描述图片控件选择水印类型")]
        DetailsSelectWatermark,

        /// <summary>
        /// Shopee采集设置
        /// </summary>
        [Display(Name = "采集shopee设置")]
        CaptureShopeeSetting,

        /// <summary>
        /// 保存并关闭
        /// </summary>
        [Display(Name = "保存并关闭")]
        SaveAndCloseSettings,

        /// <summary>
        /// 打开消息是否播放提示音
        /// </summary>
        [Display(Name = "是否播放新消息提示音")]
        MessageIsPayTones,

        /// <summary>
        /// 官方消息选择翻译语言
        /// </summary>
        [Display(Name = "消息选择的翻译语言")]
        MessageTranslateLang,

        /// <summary>
        /// 消息到达快捷键
        /// </summary>
        [Display(Name = "消息回复快捷键")]
        MessageSendKey,

        /// <summary>
        /// shop消息提示
        /// </summary>
        [Display(Name = "消息提示")]
        LazadaMessageTips,

        /// <summary>
        /// 自动生成标题
        /// </summary>
        [Display(Name = "自动生成标题配置")]
        SelfActionSubjectSetting,

        /// <summary>
        /// 订单拉取设置
        /// </summary>
        [Display(Name = "订单同步时间")]
        OrderSynchronizeDateTime,

        /// <summary>
        /// 订单导入结果
        /// </summary>
        [Display(Name = "手工订单导入结果是否仅显示失败订单")]
        ImportFailingResult,

        /// <summary>
        /// ARE区域调价自定义模板隐藏
        /// </summary>
        [Display(Name = "区域调价旧版模板显示隐藏配置")]
        OldTemplateShowHideSetting,

        /// <summary>
        /// Shopee采集设置
        /// </summary>
        [Display(Name = "Shopee采集选择图片类型")]
        ShopeeCaptureSelectAddImageType,

        /// <summary>
        /// Lazada采集设置
        /// </summary>
        [Display(Name = "Lazada采集选择图片类型")]
        LazadaCaptureSelectAddImageType,

        /// <summary>
        /// 记录不再弹出数据采集
        /// </summary>
        [Display(Name = "数据采集不再弹窗设置")]
        DataCollectionSetting,

        /// <summary>
        /// 是否保留商家编码前后两端空格
        /// </summary>
        [Display(Name = "SMT自动生成商家编码-是否保留空格")]
        IsTrim,

        /// <summary>
        /// 云途欧盟VAT设置
        /// </summary>
        [Display(Name = "云途欧盟VAT设置")]
        OrderExtra,

        /// <summary>
        /// 订单预警
        /// </summary>
        [Display(Name = "订单预警")]
        OrderEarlyWarning,

        /// <summary>
        /// 是否自动登录
        /// </summary>
        [Display(Name = "自动登录")]
        AutomaticLogin,

        /// <summary>
        /// 产品待确认是否过滤相同图片
        /// </summary>
        [Display(Name = "过滤相同相片")]
        FilterImage,

        /// <summary>
        /// 过滤图片提示设置
        /// </summary>
        [Display(Name = "过滤相同相片提示")]
        MessageFilterImage,

        /// <summary>
        /// 订单归档提示设置
        /// </summary>
        [Display(Name = "订单归档提示")]
        ArchiveHint,

        /// <summary>
        /// 订单状态显示类型
        /// </summary>
        [Display(Name = "订单状态显示类型")]
        OrderShowType,

        /// <summary>
        /// 详情描述自动生成设置
        /// </summary>
        [Display(Name = "详情描述自动生成设置")]
        DetailsDescriptionSetting,

        /// <summary>
        /// 详情描述显示情况
        /// </summary>
        [Display(Name = "详情描述显示情况")]
        DetailsDescriptionDisplay,

        /// <summary>
        /// 图片去除间隙设置
        /// </summary>
        [Display(Name = "图片去除间隙设置")]
        IsHasMarginSettings,

        /// <summary>
        /// 交接单地址与交接仓映射
        /// </summary>
        [Display(Name = "交接单地址与交接仓的对应")]
        AddressCorresponding,

        /// <summary>
        /// 车型库隐藏展示设置
        /// </summary>
        [Display(Name = "车型库模版显示和隐藏")]
        CarCascadeTemplate,

        /// <summary>
        /// 速卖通产品类目列表类型
        /// </summary>
        [Display(Name = "速卖通产品类目列表类型")]
        SmtCategoryType,

        /// <summary>
        ///arise采集配置
        /// </summary>
        [Display(Name = "arise采集配置")]
        AriseCollectSetting,

        /// <summary>
        ///arise是否自动填写商家编码
        /// </summary>
        [Display(Name = "arise是否自动填写商家编码")]
        AriseIsAutoSku,

        /// <summary>
        ///arise产品海关描述
        /// </summary>
        [Display(Name = "arise产品海关描述")]
        AriseHsCodeSetting,

        /// <summary>
        /// smt后台配置
        /// </summary>
        [Display(Name = "smt后台配置")]
        SmtBackgroundSetting,

        /// <summary>
        /// Arise侵权词设置
        /// </summary>
        [Display(Name = "arise侵权词设置")]
        AriseTortActionSetting,

        /// <summary>
        /// Miravia产品价格=>批量修改单价与库存=>修改方式
        /// </summary>
        [Display(Name = "Miravia产品价格=>批量修改单价与库存=>修改方式")]
        MiraviaProductPriceBatch,

        /// <summary>
        /// Miravia产品价格=>批量修改单价与库存=>保存并关闭
        /// </summary>
        [Display(Name = "Miravia产品价格=>批量修改单价与库存=>保存并关闭")]
        MiraviaSaveAndCloseSettings,

        /// <summary>
        /// 产品详情自动生成设置
        /// </summary>
        [Display(Name = "Miravia产品=>自动生成描述设置")]
        MiraviaDetailsDescriptionSetting,

        /// <summary>
        /// Miravia批量修改
        /// </summary>
        [Display(Name = "Miravia常用批量修改项")]
        MiraviaBatchEditCommonTitle,

        /// <summary>
        /// miravia批量修改项
        /// </summary>
        [Display(Name = "Miravia批量修改项显示和隐藏")]
        MiraviaBatchEditShowHide,

        /// <summary>
        /// 选择图片类型
        /// </summary>
        [Display(Name = "选择图片类型")]
        AddImageType,

        /// <summary>
        /// 当天是否有弹过期店铺弹窗
        /// </summary>
        [Display(Name = "当天是否有弹过期店铺弹窗")]
        ShopPastDueTime,

        /// <summary>
        /// 通用采集字段配置
        /// </summary>
        [Display(Name = "采集公用的设置")]
        CaptureBaseInfoSetting,

        /// <summary>
        /// Choice采集时选择类目
        /// </summary>
        [Display(Name = "Choice采集的类目")]
        ChoiceCaptureCategoryId,

        /// <summary>
        /// Lazada车型库模版
        /// </summary>
        [Display(Name = "Lazada车型库模版显示和隐藏")]
        LazadaCarCascadeTemplate,

        /// <summary>
        /// Ali产品价格=>批量修改单价与库存-默认库存数量
        /// </summary>
        [Display(Name = "Ali产品价格=>批量修改单价与库存-默认库存数量")]
        DefaultInventorySettings,

        /// <summary>
        /// 全托管订单默认选择第一张图片
        /// </summary>
        [Display(Name = "全托管店铺订单图片是否自动选择第一个")]
        ChoiceOrderProductFirstImage,

        /// <summary>
        /// 订单列表进入时查看订单是否已过期
        /// </summary>
        [Display(Name = "全托管=》进入订单列表时检测【待确认】与【待发货】状态下24小时内过期的订单")]
        ChoicePastDueOrder,

        /// <summary>
        /// 全托管=》组包记录揽收方式
        /// </summary>
        [Display(Name = "全托管=》组包提交的揽收方式")]
        ChoiceReceiptPickupType,

        /// <summary>
        /// 全托管=》打印拣货单配置
        /// </summary>
        [Display(Name = "全托管=》打印拣货单配置")]
        ChoicePrintInvoiceView,

        /// <summary>
        /// 是否显示快捷采集窗体
        /// </summary>
        [Display(Name = "是否显示快捷采集")]
        IsShowCapture,

        /// <summary>
        /// TikTok产品价格=>批量修改单价与库存
        /// </summary>
        [Display(Name = "TikTok产品价格=>批量修改单价与库存=>修改方式")]
        TikTokProductPriceBatch,

        /// <summary>
        /// TikTok产品价格=>批量修改单价与库存
        /// </summary>
        [Display(Name = "TikTok产品价格=>批量修改单价与库存=>保存并关闭")]
        TikTokSaveAndCloseSettings,

        /// <summary>
        /// 消息中心=>是否开启消息提示音
        /// </summary>
        [Display(Name = "消息中心=>消息提示音")]
        IsOpenMsgTips,

        /// <summary>
        /// 消息中心=>翻译语言
        /// </summary>
        [Display(Name = "消息中心=>翻译语言")]
        ImGlobalTranLang,

        /// <summary>
        /// 消息中心=>已显示首次提示
        /// </summary>
        [Display(Name = "消息中心=>首次提示")]
        ImIsFirstDislay,

        /// <summary>
        /// 变体价格库存批量修改=>修改方式
        /// </summary>
        [Display(Name = "变体批量修改=>修改方式")]
        NotifyVariantEditType,

        [Display(Name = "引用产品=>选择的店铺")]
        SearchProductsSelectShopId,

        [Display(Name = "批量修改价格库存=>保存并关闭")]
        SAVE_AND_CLOSE_SETTINGS,

        /// <summary>
        /// Lazada=>采集发布的基础资料
        /// </summary>
        LazadaBasicData,

        /// <summary>
        /// 收费翻译提示不再显示
        /// </summary>
        IsTipPayForTranslation,

        /// <summary>
        /// 批量改价后自动勾选未提交的产品
        /// </summary>
        AutoUpSelectedUncommitted,

        /// <summary>
        /// 翻译方式（免费/收费）
        /// </summary>
        Transition_Configuration,

        /// <summary>
        /// Lazada=>车型库设置
        /// </summary>
        CarCascadeSetting,

        /// <summary>
        /// 物流中心：渠道规则只显示所选渠道、下单窗口状态、打印设置、SKU拼接店铺简称
        /// </summary>
        ChannelRuleFilterChannel,
        LogisticsSubmintWidowState,
        LogisticsSubmit_主页面是否最大化,
        OM_DD_Prints,
        LogisticsSubmitIsPrintSku,
        发货拣货单,

        [Display(Name = "侵权词处理设置")]
        TortActionSetting,

        [Display(Name = "批量编辑=>常用项")]
        BatchEdit_Common_Model,

        [Display(Name = "批量编辑=>显示隐藏项")]
        BatchEdit_ShowHide_Model,

        [Display(Name = "产品=>SKU编码自动生成")]
        Product_产品SKU编码自动生成,

        [Display(Name = "Arise产品=>详情描述")]
        Arise_Product_Details_Description,

        [Display(Name = "产品=>海关编码设置")]
        HsCodeSetting,

        /// <summary>
        /// 采集发布=>添加图片的来源（本地/网络）
        /// </summary>
        上传图片选项,

        /// <summary>
        /// Choice=>订单列表的显示方式
        /// </summary>
        OrderListDisplayMode,

        /// <summary>
        /// Choice=>下载订单后自动选中货源
        /// </summary>
        AutoOrderSourcingSelect,

        // The keys the Choice pages save under.
        CHOICE_ORDERSHOW_STATETYPE,
        CaptureImageSource,
        CaptureMarketImageIndex,
        ChoiceOrderHintTime,
        ChoiceSkuCodeBuilderIsTrim,
        Choice_BatchEdit_CommonModelList,
        DTextTitle,
        Display,
        DisplayKeywords,
        EditType,
        ImageSaveDirectory,
        PackageSizeInfo,
        ProductConfiguration,
        PublicItemBatch2Attr,
        PublicItemsEditType,
        SearchConditionsShowView,
        cChoiceCaptureCategoryId,
        c编辑市场主图下标,
        汽车级联模版,
        order_collect_push_first_images,
        // The Shopee pages' keys: the capture import's basic data and the price and stock editor's close-after choice.
        ProductBasisData,
        Gta_Shopee_BatchEditPriceAndStock_IsSelected,

        // The names the Arise pages give the translation choice and its reminder.
        TranslationConfiguration = Transition_Configuration,
        IsPopupForPayments = IsTipPayForTranslation,
        // The Shopee pages' names for the Shopee capture settings.
        ShopeeSetting = CaptureShopeeSetting,
        SHOPEE_SETTING = CaptureShopeeSetting,
        CayjrCollectShopeePicSetting = ShopeeCaptureSelectAddImageType
    }
}
