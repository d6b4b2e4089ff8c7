using System.ComponentModel;
using System.Linq.Expressions;

namespace JSON.GTA
{
    #region GtaFunctions
    /// <summary>
    /// 热键
    /// </summary>
    public enum GtaFunctions
    {
        /// <summary>
        /// 无
        /// </summary>
        None = 0,

        #region AE 产品模块 11001~11999
        /// <summary>
        /// 新增产品
        /// </summary>
        [Description("新增产品")]
        AE_Product_AddProduct = 11001,

        /// <summary>
        /// 同步选中
        /// </summary>
        [Description("同步选中")]
        AE_Product_DownloadSelect = 11002,

        /// <summary>
        /// 同步指定产品ID
        /// </summary>
        [Description("同步指定产品ID")]
        AE_Product_DownloadByProductIds = 11003,

        /// <summary>
        /// 流量统计
        /// </summary>
        [Description("流量统计")]
        AE_Product_TrafficTotal = 11004,

        /// <summary>
        /// 下载全部图片
        /// </summary>
        [Description("下载全部图片")]
        AE_Product_DownloadAllImage = 11005,

        /// <summary>
        /// 下载第一张主图图片
        /// </summary>
        [Description("下载第一张主图图片")]
        AE_Product_DownloadOneMainImage = 11006,

        /// <summary>
        /// 批量修改
        /// </summary>
        [Description("批量修改")]
        AE_Product_BatchEdit = 11007,

        /// <summary>
        /// 发布选中产品
        /// </summary>
        [Description("发布选中产品")]
        AE_Product_Publish = 11008,

        /// <summary>
        /// 发布选择产品的指定字段
        /// </summary>
        [Description("发布选择产品的指定字段")]
        AE_Product_PublishForField = 11009,

        /// <summary>
        /// 标记
        /// </summary>
        [Description("产品标记")]
        AE_Product_Tag = 11010,

        /// <summary>
        /// 从网店导入
        /// </summary>
        [Description("从网店导入")]
        AE_Product_ImportForShop = 11011,

        /// <summary>
        /// 从数据包导入
        /// </summary>
        [Description("从数据包导入")]
        AE_Product_ImprotForDataPacket = 11012,

        /// <summary>
        /// 导出到数据包
        /// </summary>
        [Description("导出数据包")]
        AE_Product_ExportForDataPacket = 11013,

        /// <summary>
        /// 导出到Excel文件
        /// </summary>
        [Description("导出Excel")]
        AE_Product_ExportForExcel = 11014,

        /// <summary>
        /// 采集速卖通
        /// </summary>
        [Description("采集速卖通")]
        AE_Product_CaptureSmt = 11015,

        /// <summary>
        /// 采集单个
        /// </summary>
        [Description("采集单个")]
        AE_Product_CaptureSingle = 11016,

        /// <summary>
        /// 采集多个
        /// </summary>
        [Description("采集多个")]
        AE_Product_CaptureMultiple = 11017,

        /// <summary>
        /// 导入采集产品
        /// </summary>
        [Description("导入采集产品")]
        AE_Product_ImprotForCapture = 11018,

        /// <summary>
        /// 批量SKU
        /// </summary>
        [Description("批量SKU")]
        AE_Product_BatchSKU = 11019,

        /// <summary>
        /// 批量库存
        /// </summary>
        [Description("批量库存")]
        AE_Product_BatchSkuStock = 11020,

        /// <summary>
        /// 批量翻译超过12个字符的属性值
        /// </summary>
        [Description("批量翻译")]
        AE_Product_BatchTranslate = 11021,

        /// <summary>
        /// 批量匹配本地对应产品的属性
        /// </summary>
        [Description("批量属性")]
        AE_Product_MatchProperty = 11022,

        /// <summary>
        /// 过期延长
        /// </summary>
        [Description("过期延长")]
        AE_Product_AdditionalPeriod = 11023,

        /// <summary>
        /// 批量上架
        /// </summary>
        [Description("批量上架")]
        AE_Product_BatchOnlineAeProduct = 11024,

        /// <summary>
        /// 批量下架
        /// </summary>
        [Description("批量下架")]
        AE_Product_BatchOfflineAeProduct = 11025,

        /// <summary>
        /// 定时上下架
        /// </summary>
        [Description("定时上下架")]
        AE_Product_AutoOnlineAeProduct = 11026,

        /// <summary>
        /// 上下架管理
        /// </summary>
        [Description("上下架管理")]
        AE_Product_AutoOnlineAeProductManage = 11027,

        /// <summary>
        /// 删除选中
        /// </summary>
        [Description("删除选中")]
        AE_Product_DeleteProduct = 11028,

        /// <summary>
        /// 诊断图片
        /// </summary>
        [Description("诊断图片质量(仅检测产品主图、属性图质量)")]
        AE_Product_RetrieveProductImages = 11029,

        /// <summary>
        /// 诊断属性
        /// </summary>
        [Description("诊断属性缺失(仅检测必填属性、关键属性)")]
        AE_Product_RetrieveProductAttribute = 11030,

        /// <summary>
        /// 诊断产品
        /// </summary>
        [Description("诊断产品(包含属性缺失，图片质量)")]
        AE_Product_RetrieveProduct = 11031,

        /// <summary>
        /// 上传产品选中(仅包含品名、成本价及来源SourceBy)
        /// </summary>
        [Description("云服务器上传选中(仅包含品名、成本价及来源)")]
        AE_Product_UploadSelectBy = 11032,

        /// <summary>
        /// 下载产品选中(仅包含品名、成本价及来源SourceBy)
        /// </summary>
        [Description("云服务器下载选中(仅包含品名、成本价及来源)")]
        AE_Product_DownloadSelectBy = 11033,

        /// <summary>
        /// 云服务器批量修改选中产品的自定义信息
        /// </summary>
        [Description("云服务器批量修改选中产品的自定义信息")]
        AE_Product_BatchEditSelectBy = 11034,

        /// <summary>
        /// 从分销系统导入
        /// </summary>
        [Description("从分销系统导入")]
        AE_Product_ImportForDistributor = 11035,

        /// <summary>
        /// 刷新分组
        /// </summary>
        [Description("刷新分组")]
        AE_Product_RefreshGroup = 11036,

        /// <summary>
        /// 产品搜索方式（单个&多个）
        /// </summary>
        [Description("产品搜索方式，单个&多个")]
        AE_Product_SearchMode = 11037,

        /// <summary>
        /// 产品搜索
        /// </summary>
        [Description("产品搜索")]
        AE_Product_Search = 11038,

        /// <summary>
        /// 产品搜索重置功能
        /// </summary>
        [Description("产品搜索重置功能")]
        AE_Product_ResetSearch = 11039,

        /// <summary>
        /// 产品模版保存
        /// </summary>
        [Description("产品模版保存")]
        AE_Product_ProductTemplateSaveAs = 11040,

        /// <summary>
        /// 新增产品模版
        /// </summary>
        [Description("新增产品模版")]
        AE_Product_ProductTemplateAdd = 11041,

        /// <summary>
        /// 编辑产品模版
        /// </summary>
        [Description("编辑产品模版")]
        AE_Product_ProductTemplateUpdate = 11042,

        /// <summary>
        /// 删除产品模版
        /// </summary>
        [Description("删除产品模版")]
        AE_Product_ProductTemplateDelete = 11043,

        /// <summary>
        /// 使用产品模版
        /// </summary>
        [Description("使用产品模版")]
        AE_Product_ProductTemplateUse = 11044,

        /// <summary>
        /// 刷新运费模版
        /// </summary>
        [Description("刷新运费模版")]
        AE_Product_RefreshFreight = 11045,

        /// <summary>
        /// 刷新服务模版
        /// </summary>
        [Description("刷新服务模版")]
        AE_Product_RefreshPromise = 11046,

        /// <summary>
        /// 选择分组
        /// </summary>
        [Description("选择分组")]
        AE_Product_SelectedGroups = 11047,

        /// <summary>
        /// 主图-右键菜单 - 产品图片另存
        /// </summary>
        [Description("主图右键-产品图片另存")]
        AE_Product_ImageSaveAs = 11048,

        /// <summary>
        /// 主图-右键菜单 - 复制产品链接
        /// </summary>
        [Description("主图右键-复制产品链接")]
        AE_Product_CopyText = 11049,

        /// <summary>
        /// 主图-加水印
        /// </summary>
        [Description("主图-加水印")]
        AE_Product_Toggle = 11050,

        /// <summary>
        /// 主图-选择本地图片
        /// </summary>
        [Description("主图-选择本地图片")]
        AE_Product_SelectLocalImage = 11051,

        /// <summary>
        /// 主图-选择网络图片
        /// </summary>
        [Description("主图-选择网络图片")]
        AE_Product_SelectOnlineImage = 11052,

        /// <summary>
        /// 主图-选择图片银行中的图片
        /// </summary>
        [Description("主图-选择图片银行图片")]
        AE_Product_SelectOnlineBankImage = 11053,

        /// <summary>
        /// 主图-移除选中图片
        /// </summary>
        [Description("主图-移除选中图片")]
        AE_Product_RemoveImage = 11054,

        /// <summary>
        /// 主图-移除所有图片
        /// </summary>
        [Description("主图-移除所有图片")]
        AE_Product_RemoveAllImage = 11055,

        /// <summary>
        /// 选择产品类目
        /// </summary>
        [Description("选择产品类目")]
        AE_Product_SelectMoreCategory = 11056,

        /// <summary>
        /// 刷新产品尺寸模板
        /// </summary>
        [Description("刷新产品尺寸模版")]
        AE_Product_FefreshProSize = 11057,

        /// <summary>
        /// 编辑产品尺寸模板
        /// </summary>
        [Description("编辑产品尺寸模版")]
        AE_Product_EditorProSize = 11058,

        /// <summary>
        /// 保存-产品属性模版
        /// </summary>
        [Description("保存产品属性模版")]
        AE_Product_SaveAsProAttrTemplate = 11059,

        /// <summary>
        /// 增加-产品属性模版
        /// </summary>
        [Description("新增加产品属性模版")]
        AE_Product_AddProAttrTemplate = 11060,

        /// <summary>
        /// 编辑-产品属性模板
        /// </summary>
        [Description("编辑产品属性模版")]
        AE_Product_EditPropertyTemplate = 11061,

        /// <summary>
        /// 删除-产品属性模板
        /// </summary>
        [Description("删除产品属性模版")]
        AE_Product_DelPropertyTemplate = 11062,

        /// <summary>
        /// 保存产品属性模版 使用-产品属性模版
        /// </summary>
        [Description("使用产品属性模版")]
        AE_Product_AppliAttrTemplate = 11063,

        /// <summary>
        /// 添加自定义属性
        /// </summary>
        [Description("添加自定义属性")]
        AE_Product_AddItem = 11064,

        /// <summary>
        /// 清空全部自定义属性
        /// </summary>
        [Description("清空全部自定义属性")]
        AE_Product_DelAllItem = 11065,

        /// <summary>
        /// 删除当前自定义属性
        /// </summary>
        [Description("删除当前自定义属性")]
        AE_Product_DeleteItem = 11066,

        /// <summary>
        /// 删除自定义模版属性
        /// </summary>
        [Description("删除自定义模版属性")]
        AE_Product_AttrNameDel = 11067,

        /// <summary>
        /// 编辑自定义属性模版
        /// </summary>
        [Description("编辑自定义属性模版")]
        AE_Product_AttrNameEdit = 11068,

        /// <summary>
        /// 保存自定义属性模版
        /// </summary>
        [Description("保存自定义属性模版")]
        AE_Product_SaveAsCustomPropertiesTemplate = 11069,

        /// <summary>
        /// 新增自定义属性模板
        /// </summary>
        [Description("添加自定义属性模版")]
        AE_Product_AddCustomPropertiesTemplate = 11070,

        /// <summary>
        /// 使用自定义属性模版
        /// </summary>
        [Description("使用自定义属性模版")]
        AE_Product_AppliCustomTemplate = 11071,

        /// <summary>
        /// 一建清空自定义规格属性名称
        /// </summary>
        [Description("一键清空自定义规格属性名称")]
        AE_Product_LinkClearAll = 11072,

        /// <summary>
        /// 导入自定义规格属性图片
        /// </summary>
        [Description("导入规格属性图片")]
        AE_Product_ImportImage = 11073,

        /// <summary>
        /// 清空所有自定义规格属性图片
        /// </summary>
        [Description("清空所有规格属性图片")]
        AE_Product_ClearAllImage = 11074,

        /// <summary>
        /// 自定义规格-行右键菜单 - 选择本地图片
        /// </summary>
        [Description("规格属性-选择本地图片")]
        AE_Product_PriceSelectLocalImage = 11075,

        /// <summary>
        /// 自定义规格-行右键菜单 - 选择网络图片
        /// </summary>
        [Description("规格属性-选择网络图片")]
        AE_Product_PriceSelectOnlineImage = 11076,

        /// <summary>
        /// 自定义规格-行右键菜单 - 选择图片银行图片
        /// </summary>
        [Description("规格属性-选择图片银行图片")]
        AE_Product_PriceSelectImageBank = 11077,

        /// <summary>
        /// 自定义规格-行右键菜单 - 删除当前图片
        /// </summary>
        [Description("删除规格属性当前图片")]
        AE_Product_PriceRemoveImage = 11078,

        /// <summary>
        /// 自定义规格-行右键菜单 - 图片DROP
        /// </summary>
        [Description("拖动规格属性图片调整顺序")]
        AE_Product_ImageDrop = 11079,

        /// <summary>
        /// 自定义规格-行右键菜单 - 添加水印
        /// </summary>
        [Description("规格属性图片添加水印")]
        AE_Product_WaterMark = 11080,

        /// <summary>
        /// 自定义规格-行右键菜单 - 图片另存为
        /// </summary>
        [Description("规格属性图片另存")]
        AE_Product_PriceImageSaveAs = 11081,

        /// <summary>
        /// 自定义规格-行右键菜单 - 复制图片路径
        /// </summary>
        [Description("复制规格属性图片路径")]
        AE_Product_PriceCopyText = 11082,

        /// <summary>
        /// 库存数量. 读取
        /// </summary>
        [Description("读取库存数量")]
        AE_Product_OpenInventory = 11083,

        /// <summary>
        /// 设置批量价格
        /// </summary>
        [Description("设置批量价格")]
        AE_Product_SetSkuPrice = 11084,

        /// <summary>
        /// 规格批量修改价格
        /// </summary>
        [Description("按属性批量修改价格")]
        AE_Product_BatchSkuPrice = 11085,

        /// <summary>
        /// 设置批量库存数量
        /// </summary>
        [Description("批量设置产品库存数量")]
        AE_Product_SetIpmSkuStock = 11086,

        /// <summary>
        /// 自动生成商家编码
        /// </summary>
        [Description("自动生成商家编码")]
        AE_Product_AutoBuildSkuButton = 11087,

        /// <summary>
        /// 加载默认区域调价数据
        /// </summary>
        [Description("加载默认区域调价配置")]
        AE_Product_LoadDefault = 11088,

        /// <summary>
        /// 设置默认区域调价数据
        /// </summary>
        [Description("设置默认区域调价配置")]
        AE_Product_SetDefault = 11089,

        /// <summary>
        /// 将当前区域调价模板应用到更多商品。
        /// </summary>
        [Description("将当前区域调价配置应用到更多产品")]
        AE_Product_SetMoreProduct = 11090,

        /// <summary>
        /// 手机描述右键-内容上移
        /// </summary>
        [Description("手机描述-内容上移")]
        AE_Product_MoveToUpItem = 11091,

        /// <summary>
        /// 手机描述右键-内容下移
        /// </summary>
        [Description("手机描述-内容下移")]
        AE_Product_MoveToDownItem = 11092,

        /// <summary>
        /// 手机描述右键-内容编辑
        /// </summary>
        [Description("手机描述-内容编辑")]
        AE_Product_EditItem = 11093,

        /// <summary>
        /// 手机描述右键-内容删除
        /// </summary>
        [Description("手机描述-内容删除")]
        AE_Product_DeleteMobileItem = 11094,

        /// <summary>
        /// 手机描述-插入文本
        /// </summary>
        [Description("手机描述-插入文本")]
        AE_Product_AddText = 11095,

        /// <summary>
        /// 手机描述-插入图片
        /// </summary>
        [Description("手机描述-插入图片")]
        AE_Product_AddImage = 11096,

        /// <summary>
        /// 手机描述-自动生成
        /// </summary>
        [Description("手机描述-自动生成")]
        AE_Product_ConvertTo = 11097,

        /// <summary>
        /// 手机描述-预览模式
        /// </summary>
        [Description("手机描述-预览模式")]
        AE_Product_SwitchMode = 11098,

        /// <summary>
        /// 手机描述-手机预览
        /// </summary>
        [Description("手机描述-手机预览")]
        AE_Product_Preview = 11099,

        /// <summary>
        /// 手机描述-保存模版
        /// </summary>
        [Description("手机描述-模版保存")]
        AE_Product_MobileDetailControlNewTemplateSaveAs = 17020,

        /// <summary>
        /// 手机描述-新增模版
        /// </summary>
        [Description("手机描述-新增模版")]
        AE_Product_MobileDetailControlNewTemplateAdd = 17021,

        /// <summary>
        /// 手机描述-编辑模版
        /// </summary>
        [Description("手机描述-编辑模版")]
        AE_Product_MobileDetailControlNewTemplateUpdate = 17022,

        /// <summary>
        /// 手机描述-删除模版
        /// </summary>
        [Description("手机描述-删除模版")]
        AE_Product_MobileDetailControlNewTemplateDelete = 17023,

        /// <summary>
        /// 手机描述-使用模版
        /// </summary>
        [Description("手机描述-使用模版")]
        AE_Product_MobileDetailControlNewTemplateUse = 17024,

        /// <summary>
        /// 上传自定义信息
        /// </summary>
        [Description("上传自定义信息")]
        AE_Product_UploadCustomInfo = 11100,

        /// <summary>
        /// 保存自定义信息
        /// </summary>
        [Description("保存自定义信息")]
        AE_Product_SaveCustomInfo = 11101,

        /// <summary>
        /// 智能填写
        /// </summary>
        [Description("智能填写自定义信息")]
        AE_Product_AutoFillCustomInfo = 11102,

        /// <summary>
        /// 下载自定义信息
        /// </summary>
        [Description("下载自定义信息")]
        AE_Product_DownloadCustomInfo = 11103,

        /// <summary>
        /// 刷新流量统计数据
        /// </summary>
        [Description("刷新流量统计数据")]
        AE_Product_RefreshTraffic = 11104,

        /// <summary>
        /// 保存产品
        /// </summary>
        [Description("保存产品")]
        AE_Product_ProductSave = 11105,

        /// <summary>
        /// 保存并发布
        /// </summary>
        [Description("保存并发布")]
        AE_Product_ProductSaveAndPublish = 11106,

        /// <summary>
        /// 另存为
        /// </summary>
        [Description("另存为")]
        AE_Product_ProductSaveAs = 11107,

        /// <summary>
        /// 保存草稿
        /// </summary>
        [Description("保存草稿")]
        AE_Product_ProductSaveDraft = 11108,

        /// <summary>
        /// 更新图片
        /// </summary>
        [Description("导入图片")]
        AE_Product_UpdateImages = 11109,

        /// <summary>
        /// 打开文件夹
        /// </summary>
        [Description("打开图片所在文件夹")]
        AE_Product_OpenImageFolder = 11110,

        /// <summary>
        /// 翻译产品
        /// </summary>
        [Description("翻译产品")]
        AE_Product_Translate = 11111,

        /// <summary>
        /// 同步产品
        /// </summary>
        [Description("同步产品")]
        AE_Product_ProductSynchronization = 11112,

        /// <summary>
        /// 重置产品
        /// </summary>
        [Description("重置产品")]
        AE_Product_ProductReset = 11113,

        /// <summary>
        /// 保存
        /// </summary>
        [Description("保存区域调价模拟")]
        AE_Product_SaveAsNationalTemplate = 11114,

        /// <summary>
        /// 编辑
        /// </summary>
        [Description("编辑区域调价模板")]
        AE_Product_EditNationalTemplate = 11115,

        /// <summary>
        /// 删除
        /// </summary>
        [Description("删除调价模板")]
        AE_Product_DelNationalTemplate = 11116,

        /// <summary>
        /// 使用调价模板
        /// </summary>
        [Description("引用调价模板")]
        AE_Product_AppliNationalTemplate = 11117,

        /// <summary>
        /// 导入新版网店 Alltool
        /// </summary>
        [Description("新版本网店交互")]
        AE_Product_ImportProduct = 11118,

        /// <summary>
        /// 批量修复插入属性
        /// </summary>
        [Description("修复系统属性")]
        AE_Product_BatchRepair = 11119,

        /// <summary>
        /// 刷新来源
        /// </summary>
        [Description("刷新1688产品状态")]
        AE_Product_RefreshProductSupplyState = 11120,

        /// <summary>
        /// 阿里巴巴授权
        /// </summary>
        [Description("1688一键铺货授权")]
        AE_Product_AlibabaLogin = 11121,

        /// <summary>
        /// 阿里巴巴导入
        /// </summary>
        [Description("1688一键铺货导入")]
        AE_Product_Capture1688 = 11122,

        /// <summary>
        /// 同步1688产品
        /// </summary>
        [Description("同步草稿箱产品")]
        AE_Product_Download1688Product = 11123,

        /// <summary>
        /// 批量清除违禁词
        /// </summary>
        [Description("批量去除违禁词")]
        AE_Product_BannedWord = 11124,

        /// <summary>
        /// 开窗导入excel
        /// </summary>
        [Description("从excel导入产品新版本")]
        AE_Product_NewExcelToLead = 11125,

        /// <summary>
        /// 同步所有产品
        /// </summary>
        [Description("同步所有产品")]
        AE_Product_DownloadALL = 11126,

        /// <summary>
        /// 营销模块
        /// </summary>
        [Description("营销模块")]
        AE_Product_MarketingModule = 11127,

        /// <summary>
        /// 按标签取消
        /// </summary>
        [Description("取消标记")]
        AE_Product_CancelTag = 11128,

        /// <summary>
        /// 取消所有标记
        /// </summary>
        [Description("取消所有标记")]
        AE_Product_CancelAllTag = 11129,

        /// <summary>
        /// 按规格批量修改价格
        /// </summary>
        [Description("按规格批量修改价格")]
        AE_Product_BatchSkuAttrPrice = 11130,

        /// <summary>
        /// 按规格批量修改库存
        /// </summary>
        [Description("按规格批量修改库存")]
        AE_Product_BatchSkuAttrQuantity = 11131,

        /// <summary>
        /// 导出区域调价excel数据
        /// </summary>
        [Description("导出区域调价excel数据")]
        AE_Product_ExportRegionalPricing = 11132,

        /// <summary>
        /// 导入区域调价excel数据
        /// </summary>
        [Description("导入区域调价excel数据")]
        AE_Product_ToLeadRegionalPricing = 11153,

        /// <summary>
        /// 从云服务器下载产品锁定标记 
        /// </summary>
        [Description("下载产品云服务器标记")]
        AE_Product_MarkDownload = 11133,

        /// <summary>
        /// 导出产品至同平台其他店铺
        /// </summary>
        [Description("导出产品至其他同平台店铺")]
        AE_Product_ExportToShop = 11134,

        /// <summary>
        /// 阿里翻译字典
        /// </summary>
        [Description("阿里翻译字典")]
        AE_Product_AliAIDict = 11135,

        /// <summary>
        /// 阿里翻译店铺诊断功能
        /// </summary>
        [Description("阿里翻译店铺诊断")]
        AE_Product_AliShopDiagnose = 11136,

        /// <summary>
        /// 阿里AI翻译标题优化
        /// </summary>
        [Description("阿里智能优化标题")]
        AE_Product_Ai_Title = 11137,

        /// <summary>
        /// 阿里AI翻译标题诊断
        /// </summary>
        [Description("阿里标题诊断")]
        AE_Product_Ai_TitleDiagnose = 11138,

        /// <summary>
        /// 导入采集产品(output_fast_review)
        /// </summary>
        [Description("导入采集产品")]
        AE_Product_NewImprotForCapture = 11139,

        /// <summary>
        /// 诊断图片语种
        /// </summary>
        [Description("诊断图片语种")]
        AE_Product_Imagerecognize = 11140,

        /// <summary>
        /// 离线发布
        /// </summary>
        [Description("离线发布选中产品")]
        AE_Product_OfflinePublish = 11141,

        /// <summary>
        /// 刷新离线产品
        /// </summary>
        [Description("刷新离线数据")]
        AE_Product_RefreshOfflineData = 11142,

        /// <summary>
        /// 离线产品重新发布
        /// </summary>
        [Description("离线产品重新发布")]
        AE_Product_OfflineRetryRelease = 11143,

        /// <summary>
        /// 下载离线产品
        /// </summary>
        [Description("下载离线产品")]
        AE_Product_DownloadOfflineProduct = 11144,

        /// <summary>
        /// 同步离线产品
        /// </summary>
        [Description("同步离线产品")]
        AE_Product_OfflineProductSynchr = 11145,

        /// <summary>
        /// 取消离线发布
        /// </summary>
        [Description("取消离线发布")]
        AE_Product_OfflineCancelRelease = 11146,

        /// <summary>
        /// 商品发布页面:阿里数据采集
        /// </summary>
        [Description("采集1688")]
        AE_Product_1688Capture = 11147,

        /// <summary>
        /// 定时发布
        /// </summary>
        [Description("定时发布")]
        AE_Product_TimerTask = 11148,

        /// <summary>
        /// 修改定时
        /// </summary>
        [Description("修改定时")]
        AE_Product_UpdateTimerTask = 11149,

        /// <summary>
        /// 修改汇率
        /// </summary>
        [Description("更新货币")]
        AE_Product_RefreshCurrency = 11150,

        /// <summary>
        /// 清空规格属性
        /// </summary>
        [Description("清空规格属性")]
        AE_Product_LinkClear = 11151,

        /// <summary>
        /// 清空规格属性
        /// </summary>
        [Description("清空规格属性")]
        AE_Product_SelectCategoryForecast = 11152,
        #endregion

        #region AE 订单模块 12001~12999
        /// <summary>
        /// 按条件同步
        /// </summary>
        [Description("按条件同步订单")]
        AE_Order_DownLoadAll = 12001,

        /// <summary>
        /// 同步选中订单
        /// </summary>
        [Description("同步选中订单")]
        AE_Order_DownLoadSelect = 12002,

        /// <summary>
        /// 同步等待发货
        /// </summary>
        [Description("同步等待发货订单")]
        AE_Order_DownLoadWaitSend = 12003,

        /// <summary>
        /// 同步冻结与纠纷
        /// </summary>
        [Description("同步纠纷与冻结的订单")]
        AE_Order_DownloadIssueAndFrozen = 12004,

        /// <summary>
        /// 同步已纠纷和已完成
        /// </summary>
        [Description("同步全部订单（不包括资金处理中、已发货和已完成）")]
        AE_Order_DownloadAllExSendOffAndFinish = 12005,

        /// <summary>
        /// 同步选中订单留言信息
        /// </summary>
        [Description("同步选中订单的留言")]
        AE_Order_UpdateSelectOrderMsg = 12006,

        /// <summary>
        /// 群发选中订单留言信息
        /// </summary>
        [Description("群发选中订单留言")]
        AE_Order_BatchSendSelectOrderMsg = 12007,

        /// <summary>
        /// 群发选中订单留言信息（买家只发一次）
        /// </summary>
        [Description("群发选中订单留言(相同买家仅发送一次)")]
        AE_Order_BatchSendSelectOrderMsgByMerger = 12008,

        /// <summary>
        /// 同步选中订单站内信信息
        /// </summary>
        [Description("同步选中订单的站内信")]
        AE_Order_UpdateSelectBuyerMsg = 12009,

        /// <summary>
        /// 群发选中订单站内信信息
        /// </summary>
        [Description("群发选中订单站内信")]
        AE_Order_BatchSendSelectBuyerMsg = 12010,

        /// <summary>
        /// 群发选中订单站内信信息（买家只发一次）
        /// </summary>
        [Description("群发选中订单站内信(相同买家仅发送一次)")]
        AE_Order_BatchSendSelectBuyerMsgByMerger = 12011,

        /// <summary>
        /// 群发选中订单邮件(一单一地址)
        /// </summary>
        [Description("群发选中订单邮件(针对单个订单)")]
        AE_Order_BatchSendEmailForOrder = 12012,

        /// <summary>
        /// 群发选中订单邮件(一人一地址)
        /// </summary>
        [Description("群发选中订单邮件(相同买家仅发送一次)")]
        AE_Order_BatchSendEmailForBuyer = 12013,

        /// <summary>
        /// 移动到其它订单
        /// </summary>
        [Description("移动到其它订单")]
        AE_Order_SetLocalStateNone = 12014,

        /// <summary>
        /// 移动到等待发货
        /// </summary>
        [Description("移动到等待发货")]
        AE_Order_SetLocalStateWaitSend = 12015,

        /// <summary>
        /// 移动到打包发货
        /// </summary>
        [Description("移动到打包发货")]
        AE_Order_SetLocalStatePackDelivery = 12016,

        /// <summary>
        /// 移动到已发货
        /// </summary>
        [Description("移动到已发货")]
        AE_Order_SetLocalStateSendOff = 12017,

        /// <summary>
        /// 移动到已发货
        /// </summary>
        [Description("移动到已完成订单")]
        AE_Order_SetLocalStateFinish = 12018,

        /// <summary>
        /// 移动到打包发货(独立)
        /// </summary>
        [Description("移动到打包发货(独立)")]
        AE_Order_SetLocalState = 12019,

        /// <summary>
        /// 异常标记
        /// </summary>
        [Description("订单异常标记")]
        AE_Order_MarkException = 12020,

        /// <summary>
        /// 标记
        /// </summary>
        [Description("订单标记")]
        AE_Order_NormalMark = 12021,

        /// <summary>
        /// 合并全部订单
        /// </summary>
        [Description("全部合并(仅合并等待发货选项卡)")]
        AE_Order_MergerAll = 12022,

        /// <summary>
        /// 合并全部订单(合并前同步)
        /// </summary>
        [Description("全部合并(合并前同步订单，仅合并等待发货选项卡)")]
        AE_Order_MergerAllWithSync = 12023,

        /// <summary>
        /// 合并选中订单
        /// </summary>
        [Description("合并选中")]
        AE_Order_MergerSelect = 12024,

        /// <summary>
        /// 拆分订单
        /// </summary>
        [Description("拆分订单")]
        AE_Order_SplitOrder = 12025,

        /// <summary>
        /// 订单打印
        /// </summary>
        [Description("本地打印")]
        AE_Order_OrderPrintReport = 12026,

        /// <summary>
        /// 订单导出
        /// </summary>
        [Description("导出Excel")]
        AE_Order_OrderExportExcel = 12027,

        /// <summary>
        /// 批量延长选中订单的买家收货时间
        /// </summary>
        [Description("批量延长选中订单的买家收货时间")]
        AE_Order_ExtendsBuyerAcceptGoodsTime = 12028,

        /// <summary>
        /// 批量生成选中订单的本地备注
        /// </summary>
        [Description("批量生成选中订单的本地备注")]
        AE_Order_GenerateRemark = 12029,

        /// <summary>
        /// 批量获取选中订单的产品信息
        /// </summary>
        [Description("批量获取选中订单的产品信息")]
        AE_Order_BatchUpdateProperty = 12030,

        /// <summary>
        /// 批量获取选中订单的黑名单信息(截至当前时间)
        /// </summary>
        [Description("批量获取选中订单的黑名单信息(截至当前时间)")]
        AE_Order_BatchGetBlackList = 12031,

        /// <summary>
        /// 批量一键评价(将全部未评价的订单评价)
        /// </summary>
        [Description("批量一键评价(将全部未评价的订单评价)")]
        AE_Order_AKeyEvaluation = 12032,

        /// <summary>
        /// 批量一键催评 - 等待买家评价的订单(需登陆)
        /// </summary>
        [Description("批量一键催评 - 等待买家评价的订单(需登陆)")]
        AE_Order_RequestEvaluation = 12033,

        /// <summary>
        /// 库存数量转移 - 线上零售
        /// </summary>
        [Description("批量修改全部线上产品的销售库存")]
        AE_Order_BatchSkuStock = 12034,

        /// <summary>
        /// 订单归档
        /// </summary>
        [Description("订单归档")]
        AE_Order_SeparateOrders = 12035,

        /// <summary>
        /// 查看归档订单
        /// </summary>
        [Description("查看归档订单")]
        AE_Order_OrderArchive = 12036,

        /// <summary>
        /// 取消归档订单
        /// </summary>
        [Description("选中订单取消归档")]
        AE_Order_InsertOrders = 12037,

        /// <summary>
        /// 创建线上发货订单
        /// </summary>
        [Description("创建线上发货订单")]
        AE_Order_CreateWarehouseOrder = 12038,

        /// <summary>
        /// 优选渠道提交
        /// </summary>
        [Description("创建线上发货订单 - 优选渠道")]
        AE_Order_QuickOnlineSubmit = 12039,

        /// <summary>
        /// 线上发货获取物流信息
        /// </summary>
        [Description("获取线上发货物流信息")]
        AE_Order_GetLogisticsInfoForOnlie = 12040,

        /// <summary>
        /// 线上发货获取物流信息详情
        /// </summary>
        [Description("获取线上发货物流信息并查看详情")]
        AE_Order_GetLogisticsInfoForOnlieDetail = 12041,

        /// <summary>
        /// 提交给第三方物流并获取物流信息（线上返点）
        /// </summary>
        [Description("获取物流信息，并提交第三方物流（线上返点）")]
        AE_Order_MoreOffLine = 12042,

        /// <summary>
        /// 将物流信息导出为打印标签格式
        /// </summary>
        [Description("生成PDF标签")]
        AE_Order_GetOnlinePrintLabels = 12043,

        /// <summary>
        /// 按订单顺序生成PDF标签
        /// </summary>
        [Description("按订单顺序生成PDF标签")]
        AE_Order_GetOnlinePrintLabels_Sort = 12044,

        /// <summary>
        /// 按订单顺序生成PDF标签 + 商家编码和数量 
        /// </summary>
        [Description("按订单顺序生成PDF标签 + 商家编码和数量")]
        AE_Order_GetOnlinePrintLabels_Sku = 12045,

        /// <summary>
        /// 按订单顺序生成PDF标签 + 捡货单 
        /// </summary>
        [Description("按订单顺序生成PDF标签 + 捡货单")]
        AE_Order_GetOnlinePrintLabels_Invoice = 12046,

        /// <summary>
        /// 仅仅优选未分配的订单
        /// </summary>
        [Description("仅优选未分配的订单")]
        AE_Order_SelectedLogisticsForNull = 12047,

        /// <summary>
        /// 优选全部勾选订单
        /// </summary>
        [Description("优选全部选中订单")]
        AE_Order_SelectedLogistics = 12048,

        /// <summary>
        /// 清除优选数据
        /// </summary>
        [Description("清除优选数据")]
        AE_Order_ClearPreference = 12049,

        /// <summary>
        /// 优选渠道配置
        /// </summary>
        [Description("优选渠道配置")]
        AE_Order_QuickWarehouseOrder = 12050,

        /// <summary>
        /// 第三方物流
        /// </summary>
        [Description("第三方物流")]
        AE_Order_ThirdLogistics = 12051,

        /// <summary>
        /// 物流信息 - 一键物流
        /// </summary>
        [Description("一键物流")]
        AE_Order_ImprotGlobexist = 12052,

        /// <summary>
        /// 物流信息 - 批量物流
        /// </summary>
        [Description("物流信息-批量填写")]
        AE_Order_InputSelectedLogistics = 12053,

        /// <summary>
        /// 物流信息 - 根据包裹号快速填写物流
        /// </summary>
        [Description("物流信息-根据包裹号快速填写")]
        AE_Order_InputLogistics = 12054,

        /// <summary>
        /// 物流信息 - 用扫描枪批量填写物流
        /// </summary>
        [Description("物流信息-用扫描枪批量填写")]
        AE_Order_BatchInputLogistics = 12055,

        /// <summary>
        /// 物流信息 - 从Excel批量导入物流
        /// </summary>
        [Description("物流信息-从Execl批量导入")]
        AE_Order_ExeclImportLogistics = 12056,

        /// <summary>
        /// 物流信息 - 一键填写中邮单号
        /// </summary>
        [Description("物流信息-一键填写中邮单号")]
        AE_Order_ImportPostLogisticsNumbers = 12057,

        /// <summary>
        /// 物流信息 - 物流方式设置
        /// </summary>
        [Description("物流信息-物流方式设置(原自定义物流)")]
        AE_Order_SetLogistics = 12058,

        /// <summary>
        /// 提交速卖通 - 批量选中订单提交速卖通
        /// </summary>
        [Description("提交速卖通-选中订单提交速卖通(填写发货通知)")]
        AE_Order_SubmitSendOut = 12059,

        /// <summary>
        /// 提交速卖通备注 - 批量选中订单提交速卖通
        /// </summary>
        [Description("提交速卖通-选中订单提交速卖通(填写发货通知并留言)")]
        AE_Order_SubmitSendOutAndMeesage = 12060,

        /// <summary>
        /// 提交速卖通但手动填写标记发货 - 批量选中订单提交速卖通
        /// </summary>
        [Description("提交速卖通-选中订单提交速卖通(填写发货通知并标记为虚假发货)")]
        AE_Order_SubmitLocalSendOut = 12061,

        /// <summary>
        /// 提交WISH - 用扫描枪选中订单提交WISH
        /// </summary>
        [Description("提交速卖通-用扫描枪提交速卖通(填写发货通知)")]
        AE_Order_SubmitSendOutForScan = 12062,

        /// <summary>
        /// 提交WISH - 用扫描枪选中订单提交WISH
        /// </summary>
        [Description("提交速卖通-用扫描枪提交速卖通(填写发货通知,仅扫描打包发货)")]
        AE_Order_SubmitSendOutForScanPackDelivery = 12063,

        /// <summary>
        /// 新功能支持-AE为例
        /// </summary>
        [Description("提交速卖通-新版提交发货到速卖通（填写发货通知）")]
        AE_Order_MutiFuncSubmitSmt = 12064,

        /// <summary>
        /// 库存预报
        /// </summary>
        [Description("库存-预报采购")]
        AE_Order_Forecast = 12065,

        /// <summary>
        /// 库存缺货预警
        /// </summary>
        [Description("库存-缺货预警")]
        AE_Order_OpenForecast = 12066,

        /// <summary>
        /// 库存采购单
        /// </summary>
        [Description("库存-查看采购单")]
        AE_Order_OpenInertory = 12067,

        /// <summary>
        /// 库存-出库
        /// </summary>
        [Description("库存-出库(扣库存)")]
        AE_Order_Ship = 12068,

        /// <summary>
        /// 物流 API 追踪
        /// </summary>
        [Description("追踪物流-速卖通API")]
        AE_Order_TrackLogisticsAli = 12069,

        /// <summary>
        /// 菜鸟网络 API 追踪
        /// </summary>
        [Description("追踪物流-菜鸟网络")]
        AE_Order_TrackLogisticsCaiNiao = 12070,

        /// <summary>
        /// 物流 API 追踪
        /// </summary>
        [Description("追踪物流-自定义物流追踪")]
        AE_Order_MoreLogisticsCaiNiao = 12071,

        /// <summary>
        /// 上传订单等待发货
        /// </summary>
        [Description("云服务器-上传选中等待发货的订单")]
        AE_Order_UploadSelectToServer = 12072,

        /// <summary>
        /// 全部上传订单等待发货
        /// </summary>
        [Description("云服务器-上传所有等待发货的订单")]
        AE_Order_UploadAllToServer = 12073,

        /// <summary>
        /// 下载订单等待发货
        /// </summary>
        [Description("云服务器-下载选中等待发货的订单")]
        AE_Order_DownloadSelectFromServer = 12074,

        /// <summary>
        /// 全部下载订单等待发货
        /// </summary>
        [Description("云服务器-下载所有等待发货的订单")]
        AE_Order_DownloadAllFromServer = 12075,

        /// <summary>
        /// 云服务器批量修改选中产品的自定义信息
        /// </summary>
        [Description("云服务器-批量修改选中产品的自定义信息")]
        AE_Order_BatchEditSelectBy = 12076,

        /// <summary>
        /// 删除
        /// </summary>
        [Description("删除")]
        AE_Order_Delete = 12077,

        /// <summary>
        /// 按Enter键开始搜索
        /// </summary>
        [Description("按回车确认进行搜索")]
        AE_Order_SearchPreviewKeyUp = 12078,

        /// <summary>
        /// 扫描枪按键输入搜索内容
        /// </summary>
        [Description("扫描枪输入搜索内容")]
        AE_Order_ScanningGunInput = 12079,

        /// <summary>
        /// 开始搜索匹配的订单
        /// </summary>
        [Description("搜索")]
        AE_Order_Search = 12080,

        /// <summary>
        /// 重置搜索条件
        /// </summary>
        [Description("重置搜索")]
        AE_Order_ResetSearch = 12081,

        /// <summary>
        /// 按时间加载本地的已完成订单
        /// </summary>
        [Description("按时间加载本地已完成订单")]
        AE_Order_LoadSendOffAndFinish = 12082,

        /// <summary>
        /// 自定义快捷访问项
        /// </summary>
        [Description("常用的快捷搜索项")]
        AE_Order_QuickButton = 12083,

        /// <summary>
        /// 添加快捷访问项搜索配置
        /// </summary>
        [Description("设置（添加）快捷搜索")]
        AE_Order_AddFilterManage = 12084,

        /// <summary>
        /// 添加快捷访问项搜索配置
        /// </summary>
        [Description("编辑快捷搜索")]
        AE_Order_EditorFilter = 12085,

        /// <summary>
        /// 点击快捷访问项快速搜索
        /// </summary>
        [Description("使用快捷搜索")]
        AE_Order_CustomOrderFilter = 12086,

        /// <summary>
        /// 刷新订单
        /// </summary>
        [Description("刷新选择订单")]
        AE_Order_DownloadSingle = 12087,

        /// <summary>
        /// 订单前端提醒
        /// </summary>
        [Description("查看等待发货的订单")]
        AE_Order_OrderRemind = 12088,

        /// <summary>
        /// 订单前端报表
        /// </summary>
        [Description("查看订单报表")]
        AE_Order_OrderChart = 12089,

        /// <summary>
        /// 订单公告
        /// </summary>
        [Description("查看速卖通公告")]
        AE_Order_LookAeAnouncement = 12090,

        /// <summary>
        /// 菜鸟接口打印商品标
        /// </summary>
        [Description("菜鸟打印-直接打印")]
        AE_Order_CaiNiaoByPrint = 12091,

        /// <summary>
        /// 菜鸟接口批量生成PDF标签
        /// </summary>
        [Description("菜鸟打印生成PDF")]
        AE_Order_CaiNiaoByPDF = 12092,

        /// <summary>
        /// 极速订单
        /// </summary>
        [Description("快速同步订单")]
        AE_Order_HighSpeedDownloadOrder = 12093,

        /// <summary>
        /// 上传退款选中订单
        /// </summary>
        [Description("云服务器-上传选中的订单")]
        AE_Order_DisputesSelectToServer = 12094,

        /// <summary>
        /// 下载退款选中订单
        /// </summary>
        [Description("云服务器-下载选中态的订单")]
        AE_Order__DisputesSelectFromServer = 12095,

        /// <summary>
        /// 订单置顶
        /// </summary>
        [Description("订单列表-右键菜单-订单置顶")]
        AE_Order_Right_OrderStick = 12096,

        /// <summary>
        /// 取消置顶
        /// </summary>
        [Description("订单列表-右键菜单-取消置顶")]
        AE_Order_Right_CancelStick = 12097,

        /// <summary>
        /// 复制订单号
        /// </summary>
        [Description("订单列表-右键菜单-复制订单号")]
        AE_Order_Right_CopyOrderID = 12098,

        /// <summary>
        /// 复制包裹号
        /// </summary>
        [Description("订单列表-右键菜单-复制包裹号")]
        AE_Order_Right_CopyPackageID = 12099,

        /// <summary>
        /// 复制追踪单号
        /// </summary>
        [Description("订单列表-右键菜单-复制运单号")]
        AE_Order_Right_CopyTrackingID = 12100,

        /// <summary>
        /// 复制订单总额
        /// </summary>
        [Description("订单列表-右键菜单-复制订单买家支付总额")]
        AE_Order_Right_CopyOrderCost = 12101,

        /// <summary>
        /// 复制国家
        /// </summary>
        [Description("订单列表-右键菜单-复制国家中文/英文")]
        AE_Order_Right_CopyCountry = 12102,

        /// <summary>
        /// 复制收货国家中文
        /// </summary>
        [Description("订单列表-右键菜单-复制国家中文")]
        AE_Order_Right_CopyCountryCn = 12103,

        /// <summary>
        /// 复制收货国家英文
        /// </summary>
        [Description("订单列表-右键菜单-复制国家英文")]
        AE_Order_Right_CopyCountryEn = 12104,

        /// <summary>
        /// 移动到
        /// </summary>
        [Description("订单列表-右键菜单-移动订单本地状态")]
        AE_Order_Right_SetLocalState = 12105,

        /// <summary>
        /// 手动匹配物流
        /// </summary>
        [Description("订单列表-右键菜单-手动匹配物流")]
        AE_Order_Right_SetterLogistics = 12106,

        /// <summary>
        /// 优选物流渠道
        /// </summary>
        [Description("订单列表-右键菜单-优选物流渠道(仅分配未优选订单)")]
        AE_Order_Right_PreferenceNotAllot = 12107,

        /// <summary>
        /// 优选物流渠道
        /// </summary>
        [Description("订单列表-右键菜单-优选物流渠道(全部重新优选)")]
        AE_Order_Right_PreferenceLogistics = 12108,

        /// <summary>
        /// 清除优选数据
        /// </summary>
        [Description("订单列表-右键菜单-清除优选数据")]
        AE_Order_Right_ClearPreference = 12109,

        /// <summary>
        /// 生成本地备注
        /// </summary>
        [Description("订单列表-右键菜单-批量生成本地备注")]
        AE_Order_Right_ProductionLocal = 12110,

        /// <summary>
        /// 提取属性规格 获取产品信息
        /// </summary>
        [Description("订单列表-右键菜单-翻译产品属性至中文、英文 获取产品重量、长宽高、产品信息、品名")]
        AE_Order_Right_Batch = 12111,

        /// <summary>
        /// 提取属性规格 获取产品信息
        /// </summary>
        [Description("订单列表-右键菜单-自定义列配置")]
        AE_Order_Right_Setting = 12112,

        /// <summary>
        /// 提取属性规格 获取产品信息
        /// </summary>
        [Description("订单列表-右键菜单-重建包裹号并清空运单号")]
        AE_Order_Right_RecreatePackageCodeRemove = 12113,

        /// <summary>
        /// 按订单顺序生成PDF标签 + 捡货单
        /// </summary>
        [Description("按订单顺序生成PDF标签 + 捡货单2")]
        AE_Order_GetOnlinePrintLabels_Invoice2 = 12114,

        /// <summary>
        /// 右键菜单
        /// </summary>
        [Description("订单列表-右键菜单-设置选中项")]
        AE_Order_Right_SetSelected = 12115,

        /// <summary>
        /// 复制货代物流名称
        /// </summary>
        AE_Order_Right_CopyLogisticsNames = 12116,

        #endregion

        #region AE 平台小订单 12501~12999

        /// <summary>
        /// 按条件同步
        /// </summary>
        [Description("按条件同步订单")]
        AE_MsOrder_DownLoadAll = 12501,

        /// <summary>
        /// 同步选中订单
        /// </summary>
        [Description("同步选中订单")]
        AE_MsOrder_DownLoadSelect = 12502,

        /// <summary>
        /// 同步等待发货
        /// </summary>
        [Description("同步等待发货订单")]
        AE_MsOrder_DownLoadWaitSend = 12503,

        /// <summary>
        /// 同步冻结与纠纷
        /// </summary>
        [Description("同步纠纷与冻结的订单")]
        AE_MsOrder_DownloadIssueAndFrozen = 12504,

        /// <summary>
        /// 同步已纠纷和已完成
        /// </summary>
        [Description("同步全部订单（不包括资金处理中、已发货和已完成）")]
        AE_MsOrder_DownloadAllExSendOffAndFinish = 12505,

        /// <summary>
        /// 同步选中订单留言信息
        /// </summary>
        [Description("同步选中订单的留言")]
        AE_MsOrder_UpdateSelectOrderMsg = 12506,

        /// <summary>
        /// 群发选中订单留言信息
        /// </summary>
        [Description("群发选中订单留言")]
        AE_MsOrder_BatchSendSelectOrderMsg = 12507,

        /// <summary>
        /// 群发选中订单留言信息（买家只发一次）
        /// </summary>
        [Description("群发选中订单留言(相同买家仅发送一次)")]
        AE_MsOrder_BatchSendSelectOrderMsgByMerger = 12508,

        /// <summary>
        /// 同步选中订单站内信信息
        /// </summary>
        [Description("同步选中订单的站内信")]
        AE_MsOrder_UpdateSelectBuyerMsg = 12509,

        /// <summary>
        /// 群发选中订单站内信信息
        /// </summary>
        [Description("群发选中订单站内信")]
        AE_MsOrder_BatchSendSelectBuyerMsg = 12510,

        /// <summary>
        /// 群发选中订单站内信信息（买家只发一次）
        /// </summary>
        [Description("群发选中订单站内信(相同买家仅发送一次)")]
        AE_MsOrder_BatchSendSelectBuyerMsgByMerger = 12511,

        /// <summary>
        /// 群发选中订单邮件(一单一地址)
        /// </summary>
        [Description("群发选中订单邮件(针对单个订单)")]
        AE_MsOrder_BatchSendEmailForOrder = 12512,

        /// <summary>
        /// 群发选中订单邮件(一人一地址)
        /// </summary>
        [Description("群发选中订单邮件(相同买家仅发送一次)")]
        AE_MsOrder_BatchSendEmailForBuyer = 12513,

        /// <summary>
        /// 移动到其它订单
        /// </summary>
        [Description("移动到其它订单")]
        AE_MsOrder_SetLocalStateNone = 12514,

        /// <summary>
        /// 移动到等待发货
        /// </summary>
        [Description("移动到等待发货")]
        AE_MsOrder_SetLocalStateWaitSend = 12515,

        /// <summary>
        /// 移动到打包发货
        /// </summary>
        [Description("移动到打包发货")]
        AE_MsOrder_SetLocalStatePackDelivery = 12516,

        /// <summary>
        /// 移动到已发货
        /// </summary>
        [Description("移动到已发货")]
        AE_MsOrder_SetLocalStateSendOff = 12517,

        /// <summary>
        /// 移动到已发货
        /// </summary>
        [Description("移动到已完成订单")]
        AE_MsOrder_SetLocalStateFinish = 12518,

        /// <summary>
        /// 移动到打包发货(独立)
        /// </summary>
        [Description("移动到打包发货(独立)")]
        AE_MsOrder_SetLocalState = 12519,

        /// <summary>
        /// 异常标记
        /// </summary>
        [Description("订单异常标记")]
        AE_MsOrder_MarkException = 12520,

        /// <summary>
        /// 标记
        /// </summary>
        [Description("订单标记")]
        AE_MsOrder_NormalMark = 12521,

        /// <summary>
        /// 合并全部订单
        /// </summary>
        [Description("全部合并(仅合并等待发货选项卡)")]
        AE_MsOrder_MergerAll = 12522,

        /// <summary>
        /// 合并全部订单(合并前同步)
        /// </summary>
        [Description("全部合并(合并前同步订单，仅合并等待发货选项卡)")]
        AE_MsOrder_MergerAllWithSync = 12523,

        /// <summary>
        /// 合并选中订单
        /// </summary>
        [Description("合并选中")]
        AE_MsOrder_MergerSelect = 12524,

        /// <summary>
        /// 拆分订单
        /// </summary>
        [Description("拆分订单")]
        AE_MsOrder_SplitOrder = 12525,

        /// <summary>
        /// 订单打印
        /// </summary>
        [Description("本地打印")]
        AE_MsOrder_OrderPrintReport = 12526,

        /// <summary>
        /// 订单导出
        /// </summary>
        [Description("导出Excel")]
        AE_MsOrder_OrderExportExcel = 12527,

        /// <summary>
        /// 批量延长选中订单的买家收货时间
        /// </summary>
        [Description("批量延长选中订单的买家收货时间")]
        AE_MsOrder_ExtendsBuyerAcceptGoodsTime = 12528,

        /// <summary>
        /// 批量生成选中订单的本地备注
        /// </summary>
        [Description("批量生成选中订单的本地备注")]
        AE_MsOrder_GenerateRemark = 12529,

        /// <summary>
        /// 批量获取选中订单的产品信息
        /// </summary>
        [Description("批量获取选中订单的产品信息")]
        AE_MsOrder_BatchUpdateProperty = 12530,

        /// <summary>
        /// 批量获取选中订单的黑名单信息(截至当前时间)
        /// </summary>
        [Description("批量获取选中订单的黑名单信息(截至当前时间)")]
        AE_MsOrder_BatchGetBlackList = 12531,

        /// <summary>
        /// 批量一键评价(将全部未评价的订单评价)
        /// </summary>
        [Description("批量一键评价(将全部未评价的订单评价)")]
        AE_MsOrder_AKeyEvaluation = 12532,

        /// <summary>
        /// 批量一键催评 - 等待买家评价的订单(需登陆)
        /// </summary>
        [Description("批量一键催评 - 等待买家评价的订单(需登陆)")]
        AE_MsOrder_RequestEvaluation = 12533,

        /// <summary>
        /// 库存数量转移 - 线上零售
        /// </summary>
        [Description("批量修改全部线上产品的销售库存")]
        AE_MsOrder_BatchSkuStock = 12534,

        /// <summary>
        /// 订单归档
        /// </summary>
        [Description("订单归档")]
        AE_MsOrder_SeparateOrders = 12535,

        /// <summary>
        /// 查看归档订单
        /// </summary>
        [Description("查看归档订单")]
        AE_MsOrder_OrderArchive = 12536,

        /// <summary>
        /// 取消归档订单
        /// </summary>
        [Description("选中订单取消归档")]
        AE_MsOrder_InsertOrders = 12537,

        /// <summary>
        /// 优选渠道提交
        /// </summary>
        [Description("创建线上发货订单 - 优选渠道")]
        AE_MsOrder_QuickOnlineSubmit = 12539,

        /// <summary>
        /// 线上发货获取物流信息
        /// </summary>
        [Description("获取线上发货物流信息")]
        AE_MsOrder_GetLogisticsInfoForOnlie = 12540,

        /// <summary>
        /// 线上发货获取物流信息详情
        /// </summary>
        [Description("获取线上发货物流信息并查看详情")]
        AE_MsOrder_GetLogisticsInfoForOnlieDetail = 12541,

        /// <summary>
        /// 提交给第三方物流并获取物流信息（线上返点）
        /// </summary>
        [Description("获取物流信息，并提交第三方物流（线上返点）")]
        AE_MsOrder_MoreOffLine = 12542,

        /// <summary>
        /// 将物流信息导出为打印标签格式
        /// </summary>
        [Description("生成PDF标签")]
        AE_MsOrder_GetOnlinePrintLabels = 12543,

        /// <summary>
        /// 按订单顺序生成PDF标签
        /// </summary>
        [Description("按订单顺序生成PDF标签")]
        AE_MsOrder_GetOnlinePrintLabels_Sort = 12544,

        /// <summary>
        /// 按订单顺序生成PDF标签 + 商家编码和数量 
        /// </summary>
        [Description("按订单顺序生成PDF标签 + 商家编码和数量")]
        AE_MsOrder_GetOnlinePrintLabels_Sku = 12545,

        /// <summary>
        /// 按订单顺序生成PDF标签 + 捡货单 
        /// </summary>
        [Description("按订单顺序生成PDF标签 + 捡货单")]
        AE_MsOrder_GetOnlinePrintLabels_Invoice = 12546,

        /// <summary>
        /// 仅仅优选未分配的订单
        /// </summary>
        [Description("仅优选未分配的订单")]
        AE_MsOrder_SelectedLogisticsForNull = 12547,

        /// <summary>
        /// 优选全部勾选订单
        /// </summary>
        [Description("优选全部选中订单")]
        AE_MsOrder_SelectedLogistics = 12548,

        /// <summary>
        /// 清除优选数据
        /// </summary>
        [Description("清除优选数据")]
        AE_MsOrder_ClearPreference = 12549,

        /// <summary>
        /// 优选渠道配置
        /// </summary>
        [Description("优选渠道配置")]
        AE_MsOrder_QuickWarehouseOrder = 12550,

        /// <summary>
        /// 第三方物流
        /// </summary>
        [Description("第三方物流")]
        AE_MsOrder_ThirdLogistics = 12551,

        /// <summary>
        /// 物流信息 - 一键物流
        /// </summary>
        [Description("一键物流")]
        AE_MsOrder_ImprotGlobexist = 12552,

        /// <summary>
        /// 物流信息 - 批量物流
        /// </summary>
        [Description("物流信息-批量填写")]
        AE_MsOrder_InputSelectedLogistics = 12553,

        /// <summary>
        /// 物流信息 - 根据包裹号快速填写物流
        /// </summary>
        [Description("物流信息-根据包裹号快速填写")]
        AE_MsOrder_InputLogistics = 12554,

        /// <summary>
        /// 物流信息 - 用扫描枪批量填写物流
        /// </summary>
        [Description("物流信息-用扫描枪批量填写")]
        AE_MsOrder_BatchInputLogistics = 12555,

        /// <summary>
        /// 物流信息 - 从Excel批量导入物流
        /// </summary>
        [Description("物流信息-从Execl批量导入")]
        AE_MsOrder_ExeclImportLogistics = 12556,

        /// <summary>
        /// 物流信息 - 一键填写中邮单号
        /// </summary>
        [Description("物流信息-一键填写中邮单号")]
        AE_MsOrder_ImportPostLogisticsNumbers = 12557,

        /// <summary>
        /// 物流信息 - 物流方式设置
        /// </summary>
        [Description("物流信息-物流方式设置(原自定义物流)")]
        AE_MsOrder_SetLogistics = 12558,

        /// <summary>
        /// 提交速卖通 - 批量选中订单提交速卖通
        /// </summary>
        [Description("提交速卖通-选中订单提交速卖通(填写发货通知)")]
        AE_MsOrder_SubmitSendOut = 12559,

        /// <summary>
        /// 提交速卖通备注 - 批量选中订单提交速卖通
        /// </summary>
        [Description("提交速卖通-选中订单提交速卖通(填写发货通知并留言)")]
        AE_MsOrder_SubmitSendOutAndMeesage = 12560,

        /// <summary>
        /// 提交速卖通但手动填写标记发货 - 批量选中订单提交速卖通
        /// </summary>
        [Description("提交速卖通-选中订单提交速卖通(填写发货通知并标记为虚假发货)")]
        AE_MsOrder_SubmitLocalSendOut = 12561,

        /// <summary>
        /// 提交WISH - 用扫描枪选中订单提交WISH
        /// </summary>
        [Description("提交速卖通-用扫描枪提交速卖通(填写发货通知)")]
        AE_MsOrder_SubmitSendOutForScan = 12562,

        /// <summary>
        /// 提交WISH - 用扫描枪选中订单提交WISH
        /// </summary>
        [Description("提交速卖通-用扫描枪提交速卖通(填写发货通知,仅扫描打包发货)")]
        AE_MsOrder_SubmitSendOutForScanPackDelivery = 12563,

        /// <summary>
        /// 新功能支持-AE为例
        /// </summary>
        [Description("提交速卖通-新版提交发货到速卖通（填写发货通知）")]
        AE_MsOrder_MutiFuncSubmitSmt = 12564,

        /// <summary>
        /// 库存预报
        /// </summary>
        [Description("库存-预报采购")]
        AE_MsOrder_Forecast = 12565,

        /// <summary>
        /// 库存缺货预警
        /// </summary>
        [Description("库存-缺货预警")]
        AE_MsOrder_OpenForecast = 12566,

        /// <summary>
        /// 库存采购单
        /// </summary>
        [Description("库存-查看采购单")]
        AE_MsOrder_OpenInertory = 12567,

        /// <summary>
        /// 库存-出库
        /// </summary>
        [Description("库存-出库(扣库存)")]
        AE_MsOrder_Ship = 12568,

        /// <summary>
        /// 物流 API 追踪
        /// </summary>
        [Description("追踪物流-速卖通API")]
        AE_MsOrder_TrackLogisticsAli = 12569,

        /// <summary>
        /// 菜鸟网络 API 追踪
        /// </summary>
        [Description("追踪物流-菜鸟网络")]
        AE_MsOrder_TrackLogisticsCaiNiao = 12570,

        /// <summary>
        /// 物流 API 追踪
        /// </summary>
        [Description("追踪物流-自定义物流追踪")]
        AE_MsOrder_MoreLogisticsCaiNiao = 12571,

        /// <summary>
        /// 上传订单等待发货
        /// </summary>
        [Description("云服务器-上传选中等待发货的订单")]
        AE_MsOrder_UploadSelectToServer = 12572,

        /// <summary>
        /// 全部上传订单等待发货
        /// </summary>
        [Description("云服务器-上传所有等待发货的订单")]
        AE_MsOrder_UploadAllToServer = 12573,

        /// <summary>
        /// 下载订单等待发货
        /// </summary>
        [Description("云服务器-下载选中等待发货的订单")]
        AE_MsOrder_DownloadSelectFromServer = 12574,

        /// <summary>
        /// 全部下载订单等待发货
        /// </summary>
        [Description("云服务器-下载所有等待发货的订单")]
        AE_MsOrder_DownloadAllFromServer = 12575,

        /// <summary>
        /// 云服务器批量修改选中产品的自定义信息
        /// </summary>
        [Description("云服务器-批量修改选中产品的自定义信息")]
        AE_MsOrder_BatchEditSelectBy = 12576,

        /// <summary>
        /// 删除
        /// </summary>
        [Description("删除")]
        AE_MsOrder_Delete = 12577,

        /// <summary>
        /// 按Enter键开始搜索
        /// </summary>
        [Description("按回车确认进行搜索")]
        AE_MsOrder_SearchPreviewKeyUp = 12578,

        /// <summary>
        /// 扫描枪按键输入搜索内容
        /// </summary>
        [Description("扫描枪输入搜索内容")]
        AE_MsOrder_ScanningGunInput = 12579,

        /// <summary>
        /// 开始搜索匹配的订单
        /// </summary>
        [Description("搜索")]
        AE_MsOrder_Search = 12580,

        /// <summary>
        /// 重置搜索条件
        /// </summary>
        [Description("重置搜索")]
        AE_MsOrder_ResetSearch = 12581,

        /// <summary>
        /// 按时间加载本地的已完成订单
        /// </summary>
        [Description("按时间加载本地已完成订单")]
        AE_MsOrder_LoadSendOffAndFinish = 12582,

        /// <summary>
        /// 自定义快捷访问项
        /// </summary>
        [Description("常用的快捷搜索项")]
        AE_MsOrder_QuickButton = 12583,

        /// <summary>
        /// 添加快捷访问项搜索配置
        /// </summary>
        [Description("设置（添加）快捷搜索")]
        AE_MsOrder_AddFilterManage = 12584,

        /// <summary>
        /// 添加快捷访问项搜索配置
        /// </summary>
        [Description("编辑快捷搜索")]
        AE_MsOrder_EditorFilter = 12585,

        /// <summary>
        /// 点击快捷访问项快速搜索
        /// </summary>
        [Description("使用快捷搜索")]
        AE_MsOrder_CustomOrderFilter = 12586,

        /// <summary>
        /// 刷新订单
        /// </summary>
        [Description("刷新选择订单")]
        AE_MsOrder_DownloadSingle = 12587,

        /// <summary>
        /// 订单前端提醒
        /// </summary>
        [Description("查看等待发货的订单")]
        AE_MsOrder_OrderRemind = 12588,

        /// <summary>
        /// 订单前端报表
        /// </summary>
        [Description("查看订单报表")]
        AE_MsOrder_OrderChart = 12589,

        /// <summary>
        /// 订单公告
        /// </summary>
        [Description("查看速卖通公告")]
        AE_MsOrder_LookAeAnouncement = 12590,

        /// <summary>
        /// 极速订单
        /// </summary>
        [Description("快速同步订单")]
        AE_MsOrder_HighSpeedDownLoadAll = 12591,

        /// <summary>
        /// 按订单顺序生成PDF标签 + 捡货单
        /// </summary>
        [Description("按订单顺序生成PDF标签 + 捡货单")]
        AE_MsOrder_GetOnlinePrintLabels_Invoice2 = 12592,

        /// <summary>
        /// 交接
        /// </summary>
        [Description("交接单管理")]
        AE_MsOrder_ReceiptRecord = 12593,

        /// <summary>
        /// 新物流提交
        /// </summary>
        [Description("新物流提交")]
        AE_MsOrder_QuickLogisticsSubmit = 12594,

        /// <summary>
        /// 新物流刷新
        /// </summary>
        [Description("新物流-刷新")]
        AE_MsOrder_GetLogisticsInfo = 12595,

        /// <summary>
        /// 新物流打印
        /// </summary>
        [Description("新物流-打印")]
        AE_MsOrder_NewPrintLabels = 12596,

        /// <summary>
        /// 申明发货，没有出库与标记、留言操作
        /// </summary>
        [Description("申明发货，没有出库与标记、留言操作")]
        AE_MsOrder_SubmitDelivery = 12597,

        /// <summary>
        /// 导出选中申明发货订单
        /// </summary>
        [Description("导出选中申明发货订单")]
        AE_MsOrder_ExportExcel = 12598,

        /// <summary>
        /// 归档选中订单
        /// </summary>
        [Description("归档选中订单")]
        AE_MsOrder_Pigeonhole = 12599,

        /// <summary>
        /// 保存审单规则
        /// </summary>
        [Description("保存审单规则")]
        AE_MsOrder_SaveExamine = 12600,

        #endregion

        #region 库存13001~13999
        /// <summary>
        /// 新增库存
        /// </summary>
        [Description("新增库存")]
        Inventory_Add = 13001,

        /// <summary>
        /// 更新库存
        /// </summary>
        [Description("刷新库存")]
        Inventory_Refresh = 13002,

        /// <summary>
        /// 缺货预警
        /// </summary>
        [Description("缺货预警")]
        Inventory_Warning = 13003,

        /// <summary>
        /// 采购单
        /// </summary>
        [Description("采购单")]
        Inventory_PurchaseOrder = 13004,

        /// <summary>
        /// 移动
        /// </summary>
        [Description("移动到")]
        Inventory_MoveTo = 13005,

        /// <summary>
        /// 分类管理
        /// </summary>
        [Description("分类管理")]
        Inventory_CategoryManage = 13006,

        /// <summary>
        /// 从网店导入库存
        /// </summary>
        [Description("从网店导入")]
        Inventory_ShopImport = 13007,

        /// <summary>
        /// 从excel导入库存
        /// </summary>
        [Description("从Excel导入")]
        Inventory_ExcelImport = 13008,

        /// <summary>
        /// 导出库存信息
        /// </summary>
        [Description("导出库存信息")]
        Inventory_ExportExcelSelect = 13009,


		/// <summary>
        /// 导出销售中的库存记录
        /// </summary>
        [Description("导出销售中的库存记录")]
        Inventory_ExportSalesExcel = 13010,

	   /// <summary>
        /// 导出全部库存信息
        /// </summary>
        [Description("导出全部库存记录")]
        Inventory_ExportAllExcel = 13011,


        /// <summary>
        /// 出入库详情
        /// </summary>
        [Description("出入库详情")]
        Inventory_InventoryRecord = 13012,

        /// <summary>
        /// 出入库汇总
        /// </summary>
        [Description("出入库汇总")]
        Inventory_InventorySummary = 13013,

        /// <summary>
        /// 销售记录
        /// </summary>
        [Description("销售记录")]
        Inventory_InventorySalesReport = 13014,

        /// <summary>
        /// 查看包裹
        /// </summary>
        [Description("查看包裹")]
        Inventory_LockPackage = 13015,

        /// <summary>
        /// 删除选中
        /// </summary>
        [Description("删除选中")]
        Inventory_Delete = 13016,

        /// <summary>
        /// 删除全部
        /// </summary>
        [Description("删除全部")]
        Inventory_DeleteAll = 13017,

        /// <summary>
        /// 从平台更新到库存
        /// </summary>
        [Description("从平台更新到库存")]
        Inventory_edit = 13018,

        /// <summary>
        /// 从库存更新到平台
        /// </summary>
        [Description("从库存更新到平台")]
        Inventory_editPlatform = 13019,
        /// <summary>
        /// 启动盘点
        /// </summary>
        [Description("启动盘点")]
        Inventory_StartStock = 13020,
        /// <summary>
        /// 结束盘点
        /// </summary>
        [Description("结束盘点")]
        Inventory_StopStock = 13021,
        /// <summary>
        /// 状态查询
        /// </summary>
        [Description("状态查询")]
        Inventory_InventoryStatus = 13022,

        /// <summary>
        /// 录入盘点
        /// </summary>
        [Description("录入盘点")]
        Inventory_InventoryOrder = 13023,
        /// <summary>
        /// 盘点记录
        /// </summary>
        [Description("盘点记录")]
        Inventory_InventoryStockList = 13024,


        #endregion

        #region 消息14001~14999
        /// <summary>
        /// 刷新
        /// </summary>
        [Description("同步消息")]
        AE_Message_Refresh = 14001,

        /// <summary>
        /// 标记为已回复
        /// </summary>
        [Description("标记为已回复")]
        AE_Message_UpdateMsgProcessedTrue = 14002,

        /// <summary>
        /// 标记为未回复
        /// </summary>
        [Description("标记为未回复")]
        AE_Message_UpdateMsgProcessedFalse = 14003,

        /// <summary>
        /// 标记为已读
        /// </summary>
        [Description("标记为已读")]
        AE_Message_BatchRead = 14004,

        /// <summary>
        /// 打标签
        /// </summary>
        [Description("打标签")]
        AE_Message_UpdateMsgRank = 14005,

        /// <summary>
        /// 批量回复
        /// </summary>
        [Description("批量回复")]
        AE_Message_BatchReply = 14006,

        /// <summary>
        /// 自定义分组
        /// </summary>
        [Description("自定义分组")]
        AE_Message_CustomCategoryManage = 14007,

        #endregion

        #region 买家信息15001~15999
        /// <summary>
        /// 刷新
        /// </summary>
        [Description("刷新买家信息")]
        AE_Trade_Refresh = 15001,

        /// <summary>
        /// 发消息
        /// </summary>
        [Description("发送选中买家站内信")]
        AE_Trade_SendBuyerMsg = 15002,

        /// <summary>
        /// 发邮件
        /// </summary>
        [Description("发送选中买家邮件")]
        AE_Trade_SendEmail = 15003,

        /// <summary>
        /// 邮箱账号设置
        /// </summary>
        [Description("发信邮箱账号设置")]
        AE_Trade_EmailAccountSet = 15004,

        /// <summary>
        /// 邮件模板设置
        /// </summary>
        [Description("邮件模板设置")]
        AE_Trade_EmailTemplateSet = 15005,

        /// <summary>
        /// 查看订单报表
        /// </summary>
        [Description("查看订单报表")]
        AE_Trade_LookChart = 15006,

        /// <summary>
        /// 导出买家信息
        /// </summary>
        [Description("导出买家信息")]
        AE_Trade_ImportBuyerMsg = 15007,

        /// <summary>
        /// 导入邮箱@比较精准买家
        /// </summary>
        [Description("导入邮箱")]
        AE_Trade_ImportEmail = 15008,

        /// <summary>
        /// 查看本地买家管理数据
        /// </summary>
        [Description("查看本地买家管理数据")]
        AE_Trade_LocalBuyer = 15009,

        /// <summary>
        /// 搜索
        /// </summary>
        [Description("搜索买家")]
        AE_Trade_Search = 15010,

        /// <summary>
        /// 本地买家 - 添加标签
        /// </summary>
        [Description("本地买家-添加分组")]
        AE_Trade_AddGroup = 15011,

        /// <summary>
        /// 本地买家 - 编辑标签
        /// </summary>
        [Description("本地买家-编辑分组")]
        AE_Trade_EditGroup = 15012,

        /// <summary>
        /// 本地买家 - 刷新买家信息
        /// </summary>
        [Description("本地买家-刷新买家信息")]
        AE_Trade_BuyerRefresh = 15013,

        /// <summary>
        /// 本地买家 - 移动到其他标签
        /// </summary>
        [Description("本地买家-移动分组")]
        AE_Trade_MoveTo = 15014,

        /// <summary>
        /// 本地买家 - 同步选中买家站内信
        /// </summary>
        [Description("本地买家-同步选中买家站内信")]
        AE_Trade_UpdateSelectBuyerMsgCount = 15015,

        /// <summary>
        /// 本地买家 - 更新买家等级
        /// </summary>
        [Description("本地买家-更新买家会员等级")]
        AE_Trade_UpdateLevel = 15016,

        /// <summary>
        /// 本地买家 - 发消息
        /// </summary>
        [Description("本地买家-发送选中买家站内信")]
        AE_Trade_SendBuyerMessage2 = 15017,

        /// <summary>
        /// 本地买家 - 发邮件
        /// </summary>
        [Description("本地买家-发送选中买家邮件")]
        AE_Trade_BuyerSendEmail = 15018,

        /// <summary>
        /// 本地买家 - 邮箱账号设置
        /// </summary>
        [Description("本地买家-发信邮箱账号设置")]
        AE_Trade_BuyerEmailAccountSet = 15019,

        /// <summary>
        /// 本地买家 - 邮件模板设置
        /// </summary>
        [Description("本地买家-邮件模板设置")]
        AE_Trade_BuyerEmailTemplateSet = 15020,

        /// <summary>
        /// 本地买家 - 导出到Excel
        /// </summary>
        [Description("本地买家-导出到Excel")]
        AE_Trade_ExportExcel = 15021,

        /// <summary>
        /// 本地买家 - 搜索
        /// </summary>
        [Description("本地买家-搜索")]
        AE_Trade_BuyerSearch = 15022,

        /// <summary>
        /// 本地买家 - 标签发留言
        /// </summary>
        [Description("标签管理中发留言")]
        AE_Trade_Marketing = 15023,

        /// <summary>
        /// 本地买家 - 标签管理
        /// </summary>
        [Description("标签管理")]
        AE_Trade_TagManage = 15024,

        /// <summary>
        /// 本地买家 - 标签交易
        /// </summary>
        [Description("添加交易标签")]
        AE_Trade_AddTag = 15025,

        #endregion

        #region 纠纷16001~16999
        /// <summary>
        /// 同步线上纠纷
        /// </summary>
        [Description("同步获取线上所有纠纷订单")]
        AE_Issue_DownloadAll = 16001,

        /// <summary>
        /// 更新选中
        /// </summary>
        [Description("更新选中的纠纷信息")]
        AE_Issue_DownLoadSelect = 16002,

        /// <summary>
        /// 标记
        /// </summary>
        [Description("标记")]
        AE_Issue_IssueMark = 16003,

        /// <summary>
        /// 卖家确认收货
        /// </summary>
        [Description("卖家确认收货")]
        AE_Issue_Delivery = 16004,

        /// <summary>
        /// 拒绝买家请求
        /// </summary>
        [Description("卖家放弃退货申请")]
        AE_Issue_AbandonReceive = 16005,

        /// <summary>
        /// 卖家提交纠纷仲裁
        /// </summary>
        [Description("卖家提交纠纷仲裁")]
        AE_Issue_SubmitArbitration = 16006,

        /// <summary>
        /// 给买家留言
        /// </summary>
        [Description("给买家留言")]
        AE_Issue_Message = 16007,

        /// <summary>
        /// 导出纠纷数据
        /// </summary>
        [Description("导出选中纠纷的数据")]
        AE_Issue_ExportExcel = 16008,

        /// <summary>
        /// 物流 API 追踪
        /// </summary>
        [Description("追踪物流-速卖通API")]
        AE_Issue_TrackLogisticsAli = 16009,

        /// <summary>
        /// 菜鸟网络 API 追踪
        /// </summary>
        [Description("追踪物流-菜鸟网络")]
        AE_Issue_TrackLogisticsCaiNiao = 16010,

        /// <summary>
        /// 删除纠纷
        /// </summary>
        [Description("删除选中的数据")]
        AE_Issue_Delete = 16011,

        /// <summary>
        /// 快速搜索
        /// </summary>
        [Description("用扫描枪快速输入")]
        AE_Issue_ScanningGunInput = 16012,

        /// <summary>
        /// 开始搜索匹配的订单
        /// </summary>
        [Description("搜索")]
        AE_Issue_Search = 16013,

        /// <summary>
        /// 重置搜索条件
        /// </summary>
        [Description("重置搜索条件")]
        AE_Issue_ResetSearch = 16014,

        /// <summary>
        /// 添加纠纷快捷搜索条件
        /// </summary>
        [Description("添加纠纷快捷搜索条件")]
        AE_Issue_AddFilter = 16015,

        /// <summary>
        /// 编辑纠纷快捷搜索条件
        /// </summary>
        [Description("编辑纠纷的快捷搜索条件")]
        AE_Issue_EditorFilter = 16016,

        /// <summary>
        /// 使用纠纷快捷搜索
        /// </summary>
        [Description("使用纠纷的快捷搜索")]
        AE_Issue_SelectFilterItem = 16017,

        /// <summary>
        /// 上传纠纷证据
        /// </summary>
        [Description("上传纠纷证据")]
        AE_Issue_UploadIssueImage = 16018,

        /// <summary>
        /// 退款
        /// </summary>
        [Description("同意纠纷")]
        AE_Issue_AcceptIssue = 16019,

        /// <summary>
        /// 拒绝买家方案
        /// </summary>
        [Description("拒绝买家方案（新增或修改方案）")]
        AE_Issue_SolutionSave = 16020,



        #endregion

        #region 图片银行17001~17999
        /// <summary>
        /// 刷新分组切图片
        /// </summary>
        [Description("刷新选中分组图片")]
        AE_Image_Query = 17001,

        /// <summary>
        /// 同步图片
        /// </summary>
        [Description("同步图片")]
        AE_Image_SynchronousImage = 17002,

        /// <summary>
        /// 刷新分组
        /// </summary>
        [Description("刷新分组")]
        AE_Image_RefreshGroup = 17003,

        /// <summary>
        /// 图片搜索（回车搜索）
        /// </summary>
        [Description("图片搜索（Enter）")]
        AE_Image_TxtPicName = 17004,

        /// <summary>
        /// 搜索
        /// </summary>
        [Description("搜索")]
        AE_Image_QueryImage = 17005,

        /// <summary>
        /// 引用图片
        /// </summary>
        [Description("引用图片")]
        AE_Image_QuoteImage = 17006,

        /// <summary>
        /// 添加图片
        /// </summary>
        [Description("上传图片")]
        AE_Image_AddPic = 17007,

        /// <summary>
        /// 删除选中
        /// </summary>
        [Description("删除选中")]
        AE_Image_DeleteSelect = 17008,

        /// <summary>
        /// 图片瘦身
        /// </summary>
        [Description("一键瘦身")]
        AE_Image_ImageBarkThin = 17009,

        /// <summary>
        /// 刷新内存使用大小
        /// </summary>
        [Description("刷新图片内存使用")]
        AE_Image_RefreshImageBankSize = 17010,

        /// <summary>
        /// 导出图片
        /// </summary>
        [Description("导出图片")]
        AE_Image_ExportPic = 17011,

        #endregion


        #region Wish - 产品21001~21999
        /// <summary>
        /// 下载Wish商品
        /// </summary>
        [Description("同步商品")]
        W_Product_Download = 21001,

        /// <summary>
        /// 按操作同步Wish商品
        /// </summary>
        [Description("同步选中商品")]
        W_Product_DownloadSelect = 21002,

        /// <summary>
        /// 新增产品
        /// </summary>
        [Description("新增产品")]
        W_Product_Add = 21003,

        /// <summary>
        /// 批量刊登
        /// </summary>
        [Description("批量刊登")]
        W_Product_PublishedBatch = 21004,

        /// <summary>
        /// 批量启用
        /// </summary>
        [Description("批量启用")]
        W_Product_ProductGoOnLine = 21005,

        /// <summary>
        /// 批量禁用
        /// </summary>
        [Description("批量禁用")]
        W_Product_BatchOffline = 21006,

        /// <summary>
        /// 批量库存
        /// </summary>
        [Description("批量库存")]
        W_Product_BatchSkuStock = 21007,

        /// <summary>
        /// 另存为
        /// </summary>
        [Description("批量另存")]
        W_Product_BatchSaveAs = 21008,

        /// <summary>
        /// 批量修改
        /// </summary>
        [Description("批量修改")]
        W_Product_BatchModify = 21009,

        /// <summary>
        /// Wish数据采集
        /// </summary>
        [Description("采集Wish数据")]
        W_Product_WishGather = 21010,

        /// <summary>
        /// 常用规格管理
        /// </summary>
        [Description("常用属性")]
        W_Product_CommonAttriSet = 21011,

        /// <summary>
        /// 从速卖通导入
        /// </summary>
        [Description("从速卖通导入")]
        W_Product_Import = 21012,

        /// <summary>
        /// 从数据包导入
        /// </summary>
        [Description("从数据包导入")]
        W_Product_ImportData = 21013,

        /// <summary>
        /// 导出Wish产品
        /// </summary>
        [Description("导出选中")]
        W_Product_ExportSelect = 21014,

        /// <summary>
        /// 删除选中
        /// </summary>
        [Description("删除")]
        W_Product_DeleteSelect = 21015,

        /// <summary>
        /// 上传图片
        /// </summary>
        [Description("上传图片")]
        W_Product_UploadPictures = 21016,

        /// <summary>
        /// 下载图片
        /// </summary>
        [Description("下载图片")]
        W_Product_BatchDownloadImages = 21017,


        /// <summary>
        /// 根据不同功能绑定相同的功能(目前已更改绑定到店铺菜单)
        /// </summary>
        [Description("网店管理")]
        W_Product_AddShop = 21018,

        /// <summary>
        /// 报关信息
        /// </summary>
        [Description("报关信息")]
        W_Product_BatchCustom = 21019,


        /// <summary>
        /// 阿里巴巴授权
        /// </summary>
        [Description("1688店铺授权")]
        W_Product_AlibabaLogin = 21020,

        /// <summary>
        /// 阿里巴巴导入
        /// </summary>
        [Description("采集1688产品")]
        W_Product_Capture1688 = 21021,

        #endregion 
            
        #region Wish - 订单22001 ~ 22999
        /// <summary>
        /// 订单下载
        /// </summary>
        [Description("同步所有订单")]
        W_Order_DownloadAll = 22001,

        /// <summary>
        /// 按勾选下载订单
        /// </summary>
        [Description("同步选中订单")]
        W_Order_DownloadSelected = 22002,

        /// <summary>
        /// 订单状态变更
        /// </summary>
        [Description("移动到")]
        W_Order_SetLocalState = 22003,

        /// <summary>
        /// 设置为打包发货状态
        /// </summary>
        [Description("打包发货")]
        W_Order_SetPackState = 22004,

        /// <summary>
        /// 异常标记
        /// </summary>
        [Description("标记异常")]
        W_Order_MarkException = 22005,

        /// <summary>
        /// 标记
        /// </summary>
        [Description("标记")]
        W_Order_MarkNormal = 22006,

        /// <summary>
        /// 合并全部订单
        /// </summary>
        [Description("合并全部")]
        W_Order_MergerAll = 22007,

        /// <summary>
        /// 合并选中的订单
        /// </summary>
        [Description("合并选中")]
        W_Order_MergerSelect = 22008,

        /// <summary>
        /// 拆分订单
        /// </summary>
        [Description("拆分订单")]
        W_Order_SplitSelect = 22009,

        /// <summary>
        /// 打印
        /// </summary>
        [Description("打印")]
        W_Order_PrintReport = 22010,

        /// <summary>
        /// 导出订单
        /// </summary>
        [Description("导出到Excel")]
        W_Order_ExportExcel = 22011,

        /// <summary>
        /// 物流信息 - 一键物流
        /// </summary>
        [Description("一键物流")]
        W_Order_ImprotGlobexist = 22012,

        /// <summary>
        /// 设置选中订单的物流
        /// </summary>
        [Description("批量填写")]
        W_Order_InputSelectedLogistics = 22013,

        /// <summary>
        /// 根据包裹号快速设置物流
        /// </summary>
        [Description("根据包裹号填写物流")]
        W_Order_FillShipping = 22014,

        /// <summary>
        /// 从Excel批量导入物流
        /// </summary>
        [Description("从Execl批量导入")]
        W_Order_ExeclImportLogistics = 22015,

        /// <summary>
        /// 用扫描枪批量设置物流
        /// </summary>
        [Description("用扫描枪批量填写")]
        W_Order_BatchInputLogistics = 22016,

        /// <summary>
        /// 一键填写中邮单号
        /// </summary>
        [Description("一键填写中邮单号")]
        W_Order_ImportPostLogisticsNumbers = 22017,

        /// <summary>
        /// 物流方式设置(原自定义物流)
        /// </summary>
        [Description("设置常用物流")]
        W_Order_UsedLogistics = 22018,

        /// <summary>
        /// 显示或隐藏第三方物流
        /// </summary>
        [Description("显示或隐藏第三方物流")]
        W_Order_ThirdPartyLogisticsConfig = 22019,

        /// <summary>
        /// 提交WISH
        /// </summary>
        [Description("Wish线上发货")]
        W_Order_SubmitSendOut = 22020,

        /// <summary>
        /// 用扫描枪提交WISH
        /// </summary>
        [Description("用扫描枪提交Wish")]
        W_Order_ScanSubmit = 22021,

        /// <summary>
        /// 库存预报
        /// </summary>
        [Description("预报采购")]
        W_Order_Forecast = 22022,

        /// <summary>
        /// 库存缺货预警
        /// </summary>
        [Description("缺货预警")]
        W_Order_OpenForecast = 22023,

        /// <summary>
        /// 库存采购单
        /// </summary>
        [Description("查看采购单")]
        W_Order_OpenInertory = 22024,

        /// <summary>
        /// 库存-出库
        /// </summary>
        [Description("出库(扣库存)")]
        W_Order_Ship = 22025,

        /// <summary>
        /// 快速批量修改本地物流
        /// </summary>
        [Description("批量修改本地物流")]
        W_Order_FastChangeShipping = 22026,

        /// <summary>
        /// 快速批量修改本地发货地址
        /// </summary>
        [Description("批量修改本地发货地址")]
        W_Order_FastChangeAddress = 22027,

        /// <summary>
        /// 生成本地备注
        /// </summary>
        [Description("批量生成本地备注")]
        W_Order_GenerateRemark = 22028,

        /// <summary>
        /// 填写报关信息
        /// </summary>
        [Description("报关信息")]
        W_Order_CustomInfo = 22029,
        
        /// <summary>
        /// 删除
        /// </summary>
        [Description("删除")]
        W_Order_DeleteSelect = 22030,

        /// <summary>
        /// 根据不同功能绑定相同的功能(目前已更改绑定到店铺菜单)
        /// </summary>
        [Description("网店管理")]
        W_Order_AddShop = 22031,

        /// <summary>
        /// 极速订单
        /// </summary>
        [Description("快速订单")]
        W_Order_HighDownload = 22032,

        #endregion


        #region DH - 订单32001 ~ 32999

        /// <summary>
        /// 订单下载
        /// </summary>
        [Description("同步订单")]
        DH_Order_Download = 32001,

        /// <summary>
        /// 订单状体变更
        /// </summary>
        [Description("移动到")]
        DH_Order_MoveTo = 32002,

        /// <summary>
        /// 设置为打包发货状态
        /// </summary>
        [Description("打包发货")]
        DH_Order_SetLocalState = 32003,
        
        /// <summary>
        /// 异常标记
        /// </summary>
        [Description("标记异常")]
        DH_Order_ExceptionMarks = 32004,

        /// <summary>
        /// 操作标记
        /// </summary>
        [Description("标记")]
        DH_Order_NormalMarks = 32005,

        /// <summary>
        /// 合并全部订单
        /// </summary>
        [Description("合并全部")]
        DH_Order_MergerAll = 32006,

        /// <summary>
        /// 合并当前选中的订单
        /// </summary>
        [Description("合并选中")]
        DH_Order_MergerSelect = 32007,

        /// <summary>
        /// 拆分订单
        /// </summary>
        [Description("拆分订单")]
        DH_Order_SplitSelect = 32008,

        /// <summary>
        /// 打印
        /// </summary>
        [Description("打印")]
        DH_Order_PrintReport = 32009,

        /// <summary>
        /// 导出订单
        /// </summary>
        [Description("导出")]
        DH_Order_ExportExcel = 32010,

        /// <summary>
        /// 一键物流
        /// </summary>
        [Description("一键物流")]
        DH_Order_ImprotGlobexist = 32011,

        /// <summary>
        /// 根据包裹号快速设置物流
        /// </summary>
        [Description("根据包裹号快速填写")]
        DH_Order_InputLogistics = 32012,

        /// <summary>
        /// 一键填写中邮单号
        /// </summary>
        [Description("一键填写中邮单号")]
        DH_Order_ImportPostLogisticsNumbers = 32013,

        /// <summary>
        /// 从Excel批量导入物流
        /// </summary>
        [Description("从Execl批量导入")]
        DH_Order_ExeclImportLogistics = 32014,

        /// <summary>
        /// 显示或隐藏第三方物流
        /// </summary>
        [Description("显示或隐藏第三方物流")]
        DH_Order_ThirdPartyLogisticsConfig = 32015,

        /// <summary>
        /// 提交发货
        /// </summary>
        [Description("提交发货")]
        DH_Order_SubmitSendOut = 32016,

        /// <summary>
        /// 库存预报
        /// </summary>
        [Description("预报采购")]
        DH_Order_Forecast = 32017,

        /// <summary>
        /// 库存缺货预警
        /// </summary>
        [Description("缺货预警")]
        DH_Order_OpenForecast = 32018,

        /// <summary>
        /// 查看采购单
        /// </summary>
        [Description("查看采购单")]
        DH_Order_OpenInertory = 32019,

        /// <summary>
        /// 出库(扣库存)
        /// </summary>
        [Description("出库(扣库存)")]
        DH_Order_Ship = 32020,

        /// <summary>
        /// 批量获取库存报关信息
        /// </summary>
        [Description("批量获取库存报关信息")]
        DH_Order_GetSelectItemsDeclare = 32021,

        /// <summary>
        /// 刷新单位
        /// </summary>
        [Description("刷新单位列表")]
        DH_Order_RefreshMeasures = 32022,


        /// <summary>
        /// 刷新国家
        /// </summary>
        [Description("刷新国家列表")]
        DH_Order_RefreshCountrys = 32023,


        /// <summary>
        /// 刷新物流方式
        /// </summary>
        [Description("刷新物流方式")]
        DH_Order_RefreshShippingTypes = 32024,

        /// <summary>
        ///  删除
        ///  </summary>
        [Description("删除")]
        DH_Order_DeleteSelect = 32025,

        #endregion


        #region E - 产品41001 ~ 41999

        /// <summary>
        /// 下载ebay商品
        /// </summary>
        [Description("同步商品")]
        E_Product_Download = 41001,

        /// <summary>
        /// 按操作同步ebay商品
        /// </summary>
        [Description("同步选中商品")]
        E_Product_DownloadSelect = 41002,

        /// <summary>
        /// 新增产品
        /// </summary>
        [Description("新增产品")]
        E_Product_Add = 41003,

        /// <summary>
        /// 批量刊登
        /// </summary>
        [Description("批量刊登")]
        E_Product_BatchPublished = 41004,

        /// <summary>
        /// 批量上架
        /// </summary>
        [Description("批量上架")]
        E_Product_TheSecondaryOnline = 41005,

        /// <summary>
        /// 批量下架
        /// </summary>
        [Description("批量下架")]
        E_Product_BatchOffline = 41006,

        /// <summary>
        /// 批量修改
        /// </summary>
        [Description("批量修改")]
        E_Product_BatchModify = 41007,

        /// <summary>
        /// 运输模版管理
        /// </summary>
        [Description("运输模版管理")]
        E_Product_ShippingManage = 41008,

        /// <summary>
        /// 导入
        /// </summary>
        [Description("导入")]
        E_Product_ImportData = 41009,

        /// <summary>
        /// 导出到Excel文件
        /// </summary>
        [Description("导出选中")]
        E_Product_ExportSelect = 41010,

        /// <summary>
        /// 删除选中
        /// </summary>
        [Description("删除")]
        E_Product_DeleteSelect = 41011,

        #endregion

        #region E - 订单42001 ~ 42999

        /// <summary>
        /// 订单下载
        /// </summary>
        [Description("同步订单")]
        E_Order_Download = 42001,

        /// <summary>
        /// 按操作订单下载
        /// </summary>
        [Description("同步选中订单")]
        E_Order_DownloadSelect = 42002,

        /// <summary>
        /// 使用PayPal地址-抓取PayPal订单的地址
        /// </summary>
        [Description("同步选中PayPal地址")]
        E_Order_DownLoadPaypal = 42003,

        /// <summary>
        /// 订单状体变更
        /// </summary>
        [Description("移动到")]
        E_Order_SetLocalState = 42004,

        /// <summary>
        /// 设置为打包发货状态
        /// </summary>
        [Description("打包发货")]
        E_Order_SetPackState = 42005,
        
        /// <summary>
        /// 异常标记
        /// </summary>
        [Description("标记异常")]
        E_Order_ExceptionMarks = 42006,

        /// <summary>
        /// 操作标记
        /// </summary>
        [Description("标记")]
        E_Order_NormalMarks = 42007,

        /// <summary>
        /// 合并全部订单
        /// </summary>
        [Description("合并全部")]
        E_Order_MergerAll = 42008,

        /// <summary>
        /// 合并当前选中的订单
        /// </summary>
        [Description("合并选中")]
        E_Order_MergerSelect = 42009,

        /// <summary>
        /// 拆分订单
        /// </summary>
        [Description("拆分订单")]
        E_Order_SplitSelect = 42010,

        /// <summary>
        /// 打印
        /// </summary>
        [Description("打印")]
        E_Order_PrintReport = 42011,

        /// <summary>
        /// 导出订单
        /// </summary>
        [Description("导出")]
        E_Order_ExportExcel = 42012,

        /// <summary>
        /// 一键物流
        /// </summary>
        [Description("一键物流")]
        E_Order_ImprotGlobexist = 42013,

        /// <summary>
        /// 根据包裹号快速设置物流
        /// </summary>
        [Description("根据包裹号快速填写")]
        E_Order_InputLogistics = 42014,

        /// <summary>
        /// 一键清除运单号
        /// </summary>
        [Description("一键清除运单号")]
        E_Order_ClearTracking = 42015,

        /// <summary>
        /// 一键填写中邮单号
        /// </summary>
        [Description("一键填写中邮单号")]
        E_Order_ImportPostLogisticsNumbers = 42016,

        /// <summary>
        /// 编辑物流方式列表
        /// </summary>
        [Description("编辑物流方式列表")]
        E_Order_SelectShipping = 42017,

        /// <summary>
        /// 从Excel批量导入物流
        /// </summary>
        [Description("从Execl批量导入")]
        E_Order_ExeclImportLogistics = 42018,

        /// <summary>
        /// 显示或隐藏第三方物流
        /// </summary>
        [Description("显示或隐藏第三方物流")]
        E_Order_ThirdPartyLogisticsConfig = 42019,

        /// <summary>
        /// 提交Ebay发货
        /// </summary>
        [Description("eBay线上发货(必须填写运单号)")]
        E_Order_SubmitSendOut = 42020,

        /// <summary>
        /// 标记Ebay发货
        /// </summary>
        [Description("eBay线上标记发货(不需要填写运单号)")]
        E_Order_MarksSendOut = 42021,

        /// <summary>
        /// 库存预报
        /// </summary>
        [Description("预报采购")]
        E_Order_Forecast = 42022,

        /// <summary>
        /// 库存缺货预警
        /// </summary>
        [Description("缺货预警")]
        E_Order_OpenForecast = 42023,

        /// <summary>
        /// 库存采购单
        /// </summary>
        [Description("查看采购单")]
        E_Order_OpenInertory = 42024,

        /// <summary>
        /// 出库(扣库存)
        /// </summary>
        [Description("出库(扣库存)")]
        E_Order_Ship = 42025,

        /// <summary>
        /// 批量获取库存报关信息
        /// </summary>
        [Description("批量获取库存报关信息")]
        E_Order_GetSelectItemsDeclare = 42026,

        /// <summary>
        /// 使用PayPal地址
        /// </summary>
        [Description("批量使用PayPal地址")]
        E_Order_EmployPayPal = 42027,

        /// <summary>
        /// 使用eBay地址
        /// </summary>
        [Description("批量使用eBay地址")]
        E_Order_EmployeBay = 42028,

        /// <summary>
        /// PayPal授权
        /// </summary>
        [Description("PayPal授权")]
        E_Order_Paypal = 42029,

        /// <summary>
        ///  删除
        ///  </summary>
        [Description("删除")]
        E_Order_DeleteSelect = 42030,

        #endregion


        #region 系统设置公用方法50001~50999

        /// <summary>
        /// 基本信息
        /// </summary>
        [Description("基本信息")]
        System_CustomBaseInfo = 50001,

        /// <summary>
        /// 系统配置
        /// </summary>
        [Description("系统配置")]
        System_SystemSetting = 50002,

        /// <summary>
        /// 店铺设置
        /// </summary>
        [Description("店铺设置")]
        System_ShopManager = 50003,

        /// <summary>
        /// 付费功能
        /// </summary>
        [Description("付费功能")]
        System_ModuleList = 50004,

        /// <summary>
        /// DRP授权信息管理
        /// </summary>
        [Description("DRP授权信息")]
        System_DRPTokenManager = 50005,

        /// <summary>
        /// 分配权限
        /// </summary>
        [Description("分配权限")]
        System_Permissions = 50006,

        /// <summary>
        /// 自动催款设置
        /// </summary>
        [Description("自动催款(对未付款的订单自动留言)")]
        System_RequestPavmentSetting = 50007,

        /// <summary>
        /// 自动评价
        /// </summary>
        [Description("自动评价")]
        System_EvaluationSetting = 50008,

        /// <summary>
        /// 自动程序配置
        /// </summary>
        [Description("自动程序配置")]
        System_EvaluationProgram = 50009,

        /// <summary>
        /// 用户水印配置
        /// </summary>
        [Description("水印配置")]
        System_WatermarkSetting = 50010,

        /// <summary>
        /// 备份数据
        /// </summary>
        [Description("备份数据")]
        System_BackupDatas = 50011,

        /// <summary>
        /// 还原数据
        /// </summary>
        [Description("还原数据")]
        System_RestoreDatas = 50012,

        /// <summary>
        /// 寄件人设置
        /// </summary>
        [Description("寄件人设置")]
        System_SenderSetter = 50013,

        /// <summary>
        /// 查看中邮物流账号信息
        /// </summary>
        [Description("中邮一体化物流单号管理")]
        System_LookLogisticsAccount = 50014,


        /// <summary>
        /// 统一报关信息设置
        /// </summary>
        [Description("统一报关信息设置")]
        System_DeclareSetter = 50015,
        /// <summary>
        /// 国家与中邮分区管理
        /// </summary>
        [Description("国家与中邮分区管理")]
        System_CountrySetter = 50016,

        /// <summary>
        /// 在线翻译
        /// </summary>
        [Description("在线翻译")]
        System_Translation = 50017,

        /// <summary>
        /// 货币汇率查看
        /// </summary>
        [Description("货币汇率查看")]
        System_ExchangeRate = 50018,

        /// <summary>
        /// 打开微智能
        /// </summary>
        [Description("打开微智能")]
        System_AutoErp = 50019,

        #endregion

        #region Shopee - 产品商品管理
        /// <summary>
        /// 下载Shopee商品
        /// </summary>
        [Description("同步商品")]
        Shopee_Product_DownloadProducts = 61001,
        /// <summary>
        /// 按操作同步Shopee商品
        /// </summary>
        [Description("同步选中产品")]
        Shopee_Product_DownloadSelectProducts = 61002,
        /// <summary>
        /// 添加商品
        /// </summary>
        [Description("新增产品")]
        Shopee_Product_AddProduct = 61003,
        /// <summary>
        /// 批量发布
        /// </summary>
        [Description("批量发布")]
        Shopee_Product_BatchPublish = 61004,
        /// <summary>
        /// 网店交互
        /// </summary>
        [Description("网店交互")]
        Shopee_Product_ImportProduct = 61005,
        /// <summary>
        /// 删除商品
        /// </summary>
        [Description("删除产品")]
        Shopee_Product_DeleteProducts = 61006,

        /// <summary>
        /// 搜索产品
        /// </summary>
        [Description("搜索")]
        Shopee_Product_Search = 61007,

        /// <summary>
        /// 重置搜索
        /// </summary>
        [Description("重置")]
        Shopee_Product_ResetSearch = 61008,

        /// <summary>
        /// 保存产品
        /// </summary>
        [Description("保存产品")]
        Shopee_Product_Save = 61009,

        /// <summary>
        /// 保存产品并发布
        /// </summary>
        [Description("保存并发布产品")]
        Shopee_Product_SaveAndPublish = 61010,

        /// <summary>
        /// 另存为
        /// </summary>
        [Description("另存为")]
        Shopee_Product_SaveAs = 61011,

        /// <summary>
        /// 打开本地图片文件夹
        /// </summary>
        [Description("打开本地图片文件")]
        Shopee_Product_OpenImageFile = 61012,

        /// <summary>
        /// 同步当前产品
        /// </summary>
        [Description("同步单个产品")]
        Shopee_Product_Synchronous = 61013,

        /// <summary>
        /// 刷新本地产品信息
        /// </summary>
        [Description("刷新本地产品数据")]
        Shopee_Product_RefreshProduct = 61014,

        /// <summary>
        /// 重置产品
        /// </summary>
        [Description("重置本地产品")]
        Shopee_Product_ResetProduct = 61015,

        /// <summary>
        /// 批量修改
        /// </summary>
        [Description("批量修改")]
        Shopee_Product_BatchEdit = 61016,

        /// <summary>
        /// 按产品ID同步
        /// </summary>
        [Description("同步指定ID产品")]
        Shopee_Product_DownloadByProductIds = 61017,

        /// <summary>
        /// 采集单个
        /// </summary>
        [Description("shopee采集单个")]
        Shopee_Product_CaptureSingle = 61018,

        /// <summary>
        /// 采集多个
        /// </summary>
        [Description("shopee采集多个")]
        Shopee_Product_CaptureMultiple = 61019,

        /// <summary>
        /// 导入采集产品
        /// </summary>
        [Description("shopee导入采集产品")]
        Shopee_Product_ImprotForCapture = 61020,

        /// <summary>
        /// 批量上架
        /// </summary>
        [Description("批量上架")]
        Shopee_Product_BatchOnline = 61021,

        /// <summary>
        /// 批量下架
        /// </summary>
        [Description("批量下架")]
        Shopee_Product_BatchOffline = 61022,

        /// <summary>
        /// 规格管理
        /// </summary>
        [Description("规格管理")]
        Shopee_Product_CommonAttriSet = 61023,

        /// <summary>
        /// 1688授权管理
        /// </summary>
        [Description("1688授权管理")]
        Shopee_Product_AlibabaLogin = 61024,

        /// <summary>
        /// 1688产品采集
        /// </summary>
        [Description("1688采集")]
        Shopee_Product_Capture1688 = 61025,

        /// <summary>
        /// 保存并推送到子店铺
        /// </summary>
        [Description("保存并推送到子店铺")]
        Shopee_Product_SaveAndPublishChildShop = 61026,

        /// <summary>
        /// 批量推送到子店铺
        /// </summary>
        [Description("批量推送产品到子店铺")]
        Shopee_Product_BatchPublishByShop = 61027,

        /// <summary>
        /// 添加标记
        /// </summary>
        [Description("添加标记")]
        Shopee_Product_Tag = 61028,

        /// <summary>
        /// 取消标记
        /// </summary>
        [Description("取消标记")]
        Shopee_Product_CancelTag = 61029,

        /// <summary>
        /// 取消全部标记
        /// </summary>
        [Description("取消所有标记")]
        Shopee_Product_CancelAllTag = 61030,

        /// <summary>
        /// 取消定时发布
        /// </summary>
        [Description("取消定时推送")]
        Shopee_Product_OfflineCancelRelease = 61031,

        /// <summary>
        /// 重新发布定时任务
        /// </summary>
        [Description("重新发布当前定时任务")]
        Shopee_Product_OfflineRetryRelease = 61032,

        /// <summary>
        /// 更新定时任务
        /// </summary>
        [Description("更新定时任务时间")]
        Shopee_Product_UpdateTimerTask = 61033,

        /// <summary>
        /// 批量发布定时任务
        /// </summary>
        [Description("批量发布定时任务")]
        Shopee_Product_BatchPublishTimer = 61034,

        /// <summary>
        /// 刷新定时任务
        /// </summary>
        [Description("刷新定时任务")]
        Shopee_Product_OfflineRefresh = 61035,

        /// <summary>
        /// 置顶添加产品
        /// </summary>
        [Description("置顶添加产品")]
        Shopee_Marketing_BoostedAddPro = 61036,

        /// <summary>
        /// 置顶删除产品
        /// </summary>
        [Description("置顶删除产品")]
        Shopee_Marketing_BoostedDelPro = 61037,

        /// <summary>
        /// 提前置顶
        /// </summary>
        [Description("提前置顶产品")]
        Shopee_Marketing_BoostedAdvancePro = 61038,

        /// <summary>
        /// 刷新置顶产品
        /// </summary>
        [Description("置顶刷新")]
        Shopee_Marketing_BoostedDownload = 61039,

        /// <summary>
        /// 置顶删除选中
        /// </summary>
        [Description("置顶删除选中")]
        Shopee_Marketing_BoostedDeleteSelect = 61040,

        /// <summary>
        /// 刷新折扣活动
        /// </summary>
        [Description("折扣活动刷新")]
        Shopee_Marketing_DiscountDownload = 61041,

        /// <summary>
        /// 添加折扣活动
        /// </summary>
        [Description("添加折扣活动")]
        Shopee_Marketing_DiscountAdd = 61042,

        /// <summary>
        /// 删除折扣活动
        /// </summary>
        [Description("折扣活动删除")]
        Shopee_Marketing_DiscountDelete = 61043,

        /// <summary>
        /// 拷贝折扣活动
        /// </summary>
        [Description("折扣活动复制")]
        Shopee_Marketing_DiscountCopy = 61044,

        /// <summary>
        /// 锁定当前折扣活动
        /// </summary>
        [Description("折扣活动查看")]
        Shopee_Marketing_DiscountLock = 61045,

        /// <summary>
        /// 删除选中的折扣活动
        /// </summary>
        [Description("折扣活动删除选中")]
        Shopee_Marketing_DiscountDeleteSelect = 61046,

        /// <summary>
        /// 编辑折扣活动
        /// </summary>
        [Description("折扣活动编辑")]
        Shopee_Marketing_DiscountEdit = 61047,

        /// <summary>
        /// 结束折扣活动
        /// </summary>
        [Description("折扣活动结束")]
        Shopee_Marketing_DiscountEnd = 61048,

        /// <summary>
        /// 刷新热门精选活动
        /// </summary>
        [Description("热门精选活动刷新")]
        Shopee_Marketing_TopPicksDownload = 61049,

        /// <summary>
        /// 添加热门精选活动
        /// </summary>
        [Description("热门精选活动添加")]
        Shopee_Marketing_TopPicksAdd = 61050,

        /// <summary>
        /// 删除热门精选活动
        /// </summary>
        [Description("热门精选活动删除")]
        Shopee_Marketing_TopPicksDelete = 61051,

        /// <summary>
        /// 编辑热门精选活动
        /// </summary>
        [Description("热门精选活动编辑")]
        Shopee_Marketing_TopPicksEdit = 61052,

        /// <summary>
        /// 锁定当前热门精选活动
        /// </summary>
        [Description("热门精选活动查看")]
        Shopee_Marketing_TopPicksLock = 61053,

        /// <summary>
        /// 删除选中的热门精选活动
        /// </summary>
        [Description("热门精选活动删除选中")]
        Shopee_Marketing_TopPicksDeleteSelect = 61054,

        /// <summary>
        /// 启用、禁用热门精选活动
        /// </summary>
        [Description("热门精选活动启用、禁用")]
        Shopee_Marketing_TopPicksActivated = 61055,

        /// <summary>
        /// 刷新来源
        /// </summary>
        [Description("刷新来源")]
        Shopee_Product_RefreshProductSupplyState = 61056,
        #endregion

            


        #region Shopyy - 产品商品管理
        
        /// <summary>
        /// 添加商品
        /// </summary>
        [Description("添加产品")]
        Shopyy_Product_AddProduct = 71001,

        /// <summary>
        /// 同步选中产品
        /// </summary>
        [Description("同步选中产品")]
        Shopyy_Product_DownloadSelectProducts = 71002,
        /// <summary>
        /// 按产品编号下载
        /// </summary>
        [Description("同步指定ID产品")]
        Shopyy_Product_DownloadByProductIds = 71003,
        /// <summary>
        /// 批量刊登
        /// </summary>
        [Description("批量发布")]
        Shopyy_Product_BatchPublish = 71004,
        /// <summary>
        /// 批量编辑
        /// </summary>
        [Description("批量编辑")]
        Shopyy_Product_BatchEdit = 71005,
        /// <summary>
        /// 采集单个
        /// </summary>
        [Description("采集单个")]
        Shopyy_Product_CaptureSingle = 71006,
        /// <summary>
        /// 采集多个
        /// </summary>
        [Description("采集多个")]
        Shopyy_Product_CaptureMultiple = 71007,
        /// <summary>
        /// 导入采集
        /// </summary>
        [Description("导入采集")]
        Shopyy_Product_ImprotForCapture = 71008,
        /// <summary>
        /// 网店交互
        /// </summary>
        [Description("网店交互")]
        Shopyy_Product_ImportProduct = 71009,
        /// <summary>
        /// 删除产品
        /// </summary>
        [Description("删除产品")]
        Shopyy_Product_DeleteProducts = 71010,

        /// <summary>
        /// 搜索
        /// </summary>
        [Description("搜索")]
        Shopyy_Product_Search = 71011,

        /// <summary>
        /// 添加规格
        /// </summary>
        [Description("常用规格管理")]
        Shopyy_Product_CommonAttriSet = 71012,

        /// <summary>
        /// 保存商品
        /// </summary>
        [Description("保存产品")]
        Shopyy_Product_Save = 71013,

        /// <summary>
        /// 保存并发布
        /// </summary>
        [Description("保存并发布")]
        Shopyy_Product_SaveAndPublish = 71014,

        /// <summary>
        /// 另存为
        /// </summary>
        [Description("另存为")]
        Shopyy_Product_SaveAs = 71015,

        /// <summary>
        /// 同步单个
        /// </summary>
        [Description("同步选中")]
        Shopyy_Product_Synchronous = 71016,

        /// <summary>
        /// 重置单个
        /// </summary>
        [Description("重置产品")]
        Shopyy_Product_Reset = 71017,

        /// <summary>
        /// 添加关联产品
        /// </summary>
        [Description("添加关联产品")]
        Shopyy_Product_AddContactPro = 71018,

        /// <summary>
        /// 同步所有产品
        /// </summary>
        [Description("同步所有产品")]
        Shopyy_Product_DownloadProducts = 71019,

        /// <summary>
        /// 重置搜索
        /// </summary>
        [Description("重置搜索")]
        Shopyy_Product_ResetSearch = 71020,

        #endregion


        #region Shopify - 产品商品管理

        /// <summary>
        /// 添加产品
        /// </summary>
        [Description("添加产品")]
        Shopify_Product_AddProduct = 81001,

        /// <summary>
        /// 同步产品
        /// </summary>
        [Description("同步产品")]
        Shopify_Product_DownloadProducts = 81002,

        /// <summary>
        /// 同步选中产品
        /// </summary>
        [Description("同步选中产品")]
        Shopify_Product_DownloadSelectProducts = 81003,

        /// <summary>
        /// 按产品编号下载
        /// </summary>
        [Description("根据产品ID同步")]
        Shopify_Product_DownloadByProductIds = 81004,

        /// <summary>
        /// 商品规格
        /// </summary>
        [Description("规格属性管理")]
        Shopify_Product_CommonAttriSet = 81005,

        /// <summary>
        /// 从本地选择图片
        /// </summary>
        [Description("规格属性选择本地图片")]
        Shopify_Product_PriceSelectLocalImage = 81006,

        /// <summary>
        /// 从网络添加图片
        /// </summary>
        [Description("规格属性添加网络图片")]
        Shopify_Product_PriceSelectOnlineImage = 81007,

        /// <summary>
        /// 图片排序
        /// </summary>
        [Description("移动图片")]
        Shopify_Product_ImageDrop = 81008,

        /// <summary>
        /// 规格图片加水印
        /// </summary>
        [Description("规格图片加水印")]
        Shopify_Product_WaterMark = 81009,

        /// <summary>
        /// 删除产品
        /// </summary>
        [Description("删除产品")]
        Shopify_Product_DeleteProducts = 81010,

        /// <summary>
        /// 批量编辑
        /// </summary>
        [Description("批量编辑")]
        Shopify_Product_BatchEdit = 81011,

        /// <summary>
        /// 采集单个产品
        /// </summary>
        [Description("采集单个")]
        Shopify_Product_CaptureSingle = 81012,

        /// <summary>
        /// 采集多个产品
        /// </summary>
        [Description("采集多个")]
        Shopify_Product_CaptureMultiple = 81013,

        /// <summary>
        /// 导入采集产品
        /// </summary>
        [Description("导入采集产品")]
        Shopify_Product_ImprotForCapture = 81014,

        /// <summary>
        /// 搜索
        /// </summary>
        [Description("搜索")]
        Shopify_Product_Search = 81015,

        /// <summary>
        /// 重置搜索
        /// </summary>
        [Description("重置搜索")]
        Shopify_Product_ResetSearch = 81016,

        /// <summary>
        /// 网店交互
        /// </summary>
        [Description("网店交互")]
        Shopify_Product_ImportProduct = 81017,

        /// <summary>
        /// 批量发布
        /// </summary>
        [Description("批量发布")]
        Shopify_Product_BatchPublish = 81018,

        /// <summary>
        /// 一键清空所有属性图片
        /// </summary>
        [Description("一键清空所有属性图片")]
        Shopify_Product_ClearAllImage = 81019,

        /// <summary>
        /// 规格添加多张图片
        /// </summary>
        [Description("规格批量添加多张图片")]
        Shopify_Product_ImportImage = 81020,

        /// <summary>
        /// 规格重量批量增加（减少）
        /// </summary>
        [Description("规格重量数据同步")]
        Shopify_Product_BatchWeight = 81021,

        /// <summary>
        /// 规格运费批量增加（减少）
        /// </summary>
        [Description("规格运费数据同步")]
        Shopify_Product_BatchShipping = 81022,

        /// <summary>
        /// 规格零售价批量增加（减少）
        /// </summary>
        [Description("规格零售价同步")]
        Shopify_Product_BatchComparePrice = 81023,

        /// <summary>
        /// 规格售价批量增加（减少）
        /// </summary>
        [Description("规格售价同步")]
        Shopify_Product_BatchPrice = 81024,

        /// <summary>
        /// 规格销售类型同步
        /// </summary>
        [Description("规格销售类型同步")]
        Shopify_Product_BatchPolicy = 81025,

        /// <summary>
        /// 规格批量库存同步
        /// </summary>
        [Description("规格批量库存同步")]
        Shopify_Product_BatchStock = 81026,

        /// <summary>
        /// 规格条码批量同步
        /// </summary>
        [Description("规格条码批量同步")]
        Shopify_Product_BatchBarcode = 81027,

        /// <summary>
        /// 规格批量SKU
        /// </summary>
        [Description("规格批量SKU")]
        Shopify_Product_BatchSku = 81028,

        /// <summary>
        /// 翻译
        /// </summary>
        [Description("翻译")]
        Shopify_Product_Translation = 81029,

        /// <summary>
        /// 保存
        /// </summary>
        [Description("保存产品")]
        Shopify_Product_Save = 81030,

        /// <summary>
        /// 保存并发布
        /// </summary>
        [Description("保存并发布")]
        Shopify_Product_SaveAndPublish = 81031,

        /// <summary>
        /// 另存
        /// </summary>
        [Description("另存")]
        Shopify_Product_SaveAs = 81032,

        /// <summary>
        /// 同步商品
        /// </summary>
        [Description("同步产品")]
        Shopify_Product_Synchronous = 81033,

        /// <summary>
        /// 重置
        /// </summary>
        [Description("重置")]
        Shopify_Product_Reset = 81034,

        /// <summary>
        /// 刷新集合
        /// </summary>
        [Description("刷新模块集合")]
        Shopify_Product_RefreshCollect = 81035,

        /// <summary>
        /// 导出excel
        /// </summary>
        [Description("导出excel")]
        Shopify_Product_ExportForExcel = 81036,

        /// <summary>
        /// 导出数据包
        /// </summary>
        [Description("导出数据包")]
        Shopify_Product_ExportForDataPacket = 81037,

        /// <summary>
        /// 导入excel
        /// </summary>
        [Description("导入excel")]
        Shopify_Product_NewExcelToLead = 81038,
        
        /// <summary>
        /// 管理1688授权
        /// </summary>
        [Description("管理1688授权")]
        Shopify_Product_AlibabaLogin = 81039,

        /// <summary>
        /// 采集1688
        /// </summary>
        [Description("采集1688")]
        Shopify_Product_Capture1688 = 81040,

        /// <summary>
        /// 批量上架
        /// </summary>
        [Description("批量上架")]
        Shopify_Product_BatchOnline = 81041,

        /// <summary>
        /// 批量下架
        /// </summary>
        [Description("批量下架")]
        Shopify_Product_BatchOffline = 81042,



        #endregion

        #region Jumia - 产品商品管理

        /// <summary>
        /// 导入采集产品
        /// </summary>
        [Description("导入采集产品")]
        Jumia_Product_ImprotForCapture = 91000,

        /// <summary>
        /// 下载Jumia商品
        /// </summary>
        [Description("同步产品")]
        Jumia_Product_DownloadProducts = 91001,
        /// <summary>
        /// 按操作同步jumia商品
        /// </summary>
        [Description("同步选择产品")]
        Jumia_Product_DownloadSelectProducts = 91002,
        /// <summary>
        /// 添加商品
        /// </summary>
        [Description("添加产品")]
        Jumia_Product_AddProduct = 91003,
        /// <summary>
        /// 批量发布
        /// </summary>
        [Description("批量发布产品")]
        Jumia_Product_BatchPublish = 91004,
        /// <summary>
        /// 批量修改产品
        /// </summary>
        [Description("批量编辑")]
        Jumia_Product_BatchEdit = 91005,
        /// <summary>
        /// 采集单个产品
        /// </summary>
        [Description("采集单个产品")]
        Jumia_Product_CaptureSingle = 91006,
        /// <summary>
        /// 采集多个产品
        /// </summary>
        [Description("采集多个产品")]
        Jumia_Product_CaptureMultiple = 91007,
        /// <summary>
        /// 删除商品
        /// </summary>
        [Description("删除产品")]
        Jumia_Product_DeleteProducts = 91008,

        /// <summary>
        /// 搜索产品
        /// </summary>
        [Description("产品搜索")]
        Jumia_Product_Search = 91009,

        /// <summary>
        /// 重置搜索
        /// </summary>
        [Description("重置产品搜索")]
        Jumia_Product_ResetSearch = 91010,

        /// <summary>
        /// 保存产品
        /// </summary>
        [Description("保存产品")]
        Jumia_Product_Save = 91011,

        /// <summary>
        /// 保存产品并发布
        /// </summary>
        [Description("保存并发布")]
        Jumia_Product_SaveAndPublish = 91012,

        /// <summary>
        /// 另存为
        /// </summary>
        [Description("另存产品")]
        Jumia_Product_SaveAs = 91013,

        /// <summary>
        /// 同步当前产品
        /// </summary>
        [Description("同步产品")]
        Jumia_Product_Synchronous = 91014,

        /// <summary>
        /// 重置产品
        /// </summary>
        [Description("重置产品")]
        Jumia_Product_Reset = 91015,

        /// <summary>
        /// 1688授权管理
        /// </summary>
        [Description("1688授权管理")]
        Jumia_Product_AlibabaLogin = 91016,

        /// <summary>
        /// 商品发布页面:阿里数据采集
        /// </summary>
        [Description("采集1688")]
        Jumia_Product_Capture1688 = 91017,
        /// <summary>
        /// 从其他平台导入产品
        /// </summary>
        [Description("从其他平台导入")]
        Jumia_Product_ImportProduct = 91018,

        #endregion


        #region LAZADA - 产品商品管理
        /// <summary>
        /// 导入采集产品
        /// </summary>
        [Description("导入采集产品")]
        LAZADA_Product_ImprotForCapture = 101000,

        /// <summary>
        /// 下载Lazada商品
        /// </summary>
        [Description("同步产品")]
        LAZADA_Product_DownloadProducts = 101001,
        /// <summary>
        /// 按操作同步lazada商品
        /// </summary>
        [Description("同步选中产品")]
        LAZADA_Product_DownloadSelectProducts = 101002,
        /// <summary>
        /// 添加商品
        /// </summary>
        [Description("添加产品")]
        LAZADA_Product_AddProduct = 101003,
        /// <summary>
        /// 批量发布
        /// </summary>
        [Description("批量发布产品")]
        LAZADA_Product_BatchPublish = 101004,
        /// <summary>
        /// 批量修改产品
        /// </summary>
        [Description("批量修改产品")]
        LAZADA_Product_BatchEdit = 101005,
        /// <summary>
        /// 采集单个产品
        /// </summary>
        [Description("采集单个")]
        LAZADA_Product_CaptureSingle = 101006,
        /// <summary>
        /// 采集多个产品
        /// </summary>
        [Description("采集多个")]
        LAZADA_Product_CaptureMultiple = 101007,
        /// <summary>
        /// 删除商品
        /// </summary>
        [Description("删除产品")]
        LAZADA_Product_DeleteProducts = 101008,

        /// <summary>
        /// 搜索
        /// </summary>
        [Description("搜索")]
        LAZADA_Product_Search = 101009,

        /// <summary>
        /// 重置搜索
        /// </summary>
        [Description("重置搜索")]
        LAZADA_Product_ResetSearch = 101010,

        /// <summary>
        /// 保存产品
        /// </summary>
        [Description("保存产品")]
        LAZADA_Product_Save = 101011,

        /// <summary>
        /// 保存产品并发布
        /// </summary>
        [Description("保存并发布")]
        LAZADA_Product_SaveAndPublish = 101012,

        /// <summary>
        /// 另存为
        /// </summary>
        [Description("另存产品")]
        LAZADA_Product_SaveAs = 101013,

        /// <summary>
        /// 同步当前产品
        /// </summary>
        [Description("同步产品")]
        LAZADA_Product_Synchronous = 101014,

        /// <summary>
        /// 重置产品
        /// </summary>
        [Description("重置")]
        LAZADA_Product_Reset = 101015,

        /// <summary>
        /// 按产品ID同步
        /// </summary>
        [Description("按产品ID同步产品")]
        LAZADA_Product_DownloadByProductIds = 101016,

        /// <summary>
        /// 网店交互
        /// </summary>
        [Description("导入产品")]
        LAZADA_Product_ImportProduct = 101017,

        /// <summary>
        /// 1688授权管理
        /// </summary>
        [Description("1688授权管理")]
        LAZADA_Product_AlibabaLogin = 101018,

        /// <summary>
        /// 商品发布页面:阿里数据采集
        /// </summary>
        [Description("采集1688")]
        LAZADA_Product_Capture1688 = 101019,

        /// <summary>
        /// 产品图片拉伸右键另存
        /// </summary>
        [Description("图片另存为")]
        Lazada_Product_ImageSaveAs = 101020,

        /// <summary>
        /// 产品图片拉伸右键复制产品图片地址
        /// </summary>
        [Description("复制图片地址")]
        Lazada_Product_CopyText = 101021,

        /// <summary>
        /// 移除所有图片
        /// </summary>
        [Description("移除图片")]
        Lazada_Product_RemoveAllImage = 101022,

        /// <summary>
        /// 添加网络图片
        /// </summary>
        [Description("添加网络图片")]
        Lazada_Product_SelectOnlineImage = 101023,

        /// <summary>
        /// 添加本地图片
        /// </summary>
        [Description("添加本地图片")]
        Lazada_Product_SelectLocalImage = 101024,

        /// <summary>
        /// 刷新活动信息
        /// </summary>
        [Description("刷新活动信息")]
        LAZADA_Marketing_Download = 101025,


        /// <summary>
        /// 创建活动
        /// </summary>
        [Description("创建活动")]
        LAZADA_Marketing_Add = 101026,


        /// <summary>
        /// 编辑活动
        /// </summary>
        [Description("编辑活动")]
        LAZADA_Marketing_Edit = 101027,


        /// <summary>
        /// 查看活动
        /// </summary>
        [Description("查看活动")]
        LAZADA_Marketing_Lock = 101028,

        /// <summary>
        /// 管理活动产品
        /// </summary>
        [Description("管理活动产品")]
        LAZADA_Marketing_ProductManager = 101029,

        /// <summary>
        /// 开启活动
        /// </summary>
        [Description("开启活动")]
        LAZADA_Marketing_Open = 101030,

        /// <summary>
        /// 结束活动
        /// </summary>
        [Description("结束活动")]
        LAZADA_Marketing_End = 101031,

        /// <summary>
        /// 复制活动
        /// </summary>
        [Description("复制活动")]
        LAZADA_Marketing_Copy = 101032,
        #endregion


        #region IM - 客户交流
       
        /// <summary>
        /// 发送消息
        /// </summary>
        [Description("发送消息")]
        IM_Send = 111001,

        /// <summary>
        /// 发送图片
        /// </summary>
        [Description("发送图片")]
        IM_SendImage = 111002,

        /// <summary>
        /// 店铺管理
        /// </summary>
        [Description("店铺管理")]
        IM_ShopManager = 111003,
       
        /// <summary>
        /// 设置管理
        /// </summary>
        [Description("设置管理")]
        IM_SetterManager = 111004,

        /// <summary>
        /// 翻译
        /// </summary>
        [Description("翻译")]
        IM_Translate = 111005,

        /// <summary>
        /// 收藏管理
        /// </summary>
        [Description("收藏管理")]
        IM_Favorites = 111006,
        
        /// <summary>
        /// 发送产品
        /// </summary>
        [Description("发送产品")]
        IM_SendProduct = 111007,

        /// <summary>
        /// 标记
        /// </summary>
        [Description("标记")]
        IM_Mark = 111008,
        
        /// <summary>
        /// 发送订单
        /// </summary>
        [Description("发送订单")]
        IM_SendOrder =  111009,

        /// <summary>
        /// 查看订单
        /// </summary>
        [Description("查看订单")]
        IM_LockOrder =  111010,

        /// <summary>
        /// 添加店铺
        /// </summary>
        [Description("添加店铺")]
        IM_AddShop = 111011,



        #endregion


        #region TIKTOK - 产品模块 121001 ~ 131999


        /// <summary>
        /// 添加商品
        /// </summary>
        [Description("新增产品")]
        Tiktok_Product_AddProduct = 121001,


        /// <summary>
        /// 全部同步
        /// </summary>
        [Description("同步产品")]
        Tiktok_Product_DownloadALL = 121002,

        /// <summary>
        /// 发布
        /// </summary>
        [Description("发布产品")]
        Tiktok_Product_PublishSelect = 121003,


        /// <summary>
        /// 删除选中的数据
        /// </summary>
        [Description("删除产品")]
        Tiktok_Product_DeleteSelect = 121004,
        [Description("切换搜索方式")]
        Tiktok_Product_SearchMode = 121005,
        [Description("扫描枪搜索")]
        Tiktok_Product_ScanSearch = 121006,
        [Description("产品搜索")]
        Tiktok_Product_Search = 121007,
        [Description("重置产品搜索")]
        Tiktok_Product_ResetSearch = 121008,
        [Description("本地图片")]
        Tiktok_Product_LocalImage = 121009,
        [Description("移除全部图片")]
        Tiktok_Product_RemoveAllImage = 121010,
        [Description("图片空间")]
        Tiktok_Product_OnlineImage = 121011,
        [Description("类目管理")]
        Tiktok_Product_CategoryManage = 121012,
        #endregion

        /// <summary>
        /// 刷新（下载指定状态的产品）
        /// </summary>
        [Description("刷新产品")]
        Refresh = 131001,

        /// <summary>
        /// 营销图右键菜单 - 图片另存为
        /// </summary>
        [Description("营销图另存为")]
        图片另存为图片 = 141001,

        /// <summary>
        /// 营销图右键菜单 - 复制链接
        /// </summary>
        [Description("营销图复制链接")]
        复制链接 = 141002,

        /// <summary>
        /// 匹配产品 - 拖动交换图片
        /// </summary>
        [Description("匹配产品交换图片")]
        HsMaitchProductImageExchange = 141003,
        GetMyProduct = Refresh,

        // The names the Lazada parts record under, for the Lazada entries above.
        RefreshAndDownloadLineProduct = LAZADA_Product_DownloadProducts,
        AddLocalProductPic = Lazada_Product_SelectLocalImage,
        AddOnlineProductPic = Lazada_Product_SelectOnlineImage,
        RemoveAllProductPic = Lazada_Product_RemoveAllImage,
        LazadaModuleCopyAddressButton = Lazada_Product_CopyText,
        LazadaModuleViewImageButton = Lazada_Product_ImageSaveAs,
        // The Lazada product page records by number.
        Lazada101000 = LAZADA_Product_ImprotForCapture,
        Lazada101001 = LAZADA_Product_DownloadProducts,
        Lazada101002 = LAZADA_Product_DownloadSelectProducts,
        Lazada101003 = LAZADA_Product_AddProduct,
        Lazada101004 = LAZADA_Product_BatchPublish,
        Lazada101005 = LAZADA_Product_BatchEdit,
        Lazada101006 = LAZADA_Product_CaptureSingle,
        Lazada101007 = LAZADA_Product_CaptureMultiple,
        Lazada101008 = LAZADA_Product_DeleteProducts,
        Lazada101009 = LAZADA_Product_Search,
        Lazada101010 = LAZADA_Product_ResetSearch,
        Lazada101016 = LAZADA_Product_DownloadByProductIds,
        Lazada101017 = LAZADA_Product_ImportProduct,
        Lazada101018 = LAZADA_Product_AlibabaLogin,
        Lazada101019 = LAZADA_Product_Capture1688,
        Lazada011010 = AE_Product_Tag,
        Lazada011128 = AE_Product_CancelTag,
        Lazada011129 = AE_Product_CancelAllTag,

        /// <summary>
        /// Choice=>产品=>刷新上下架状态
        /// </summary>
        ProductAssignStatusRefreshButtonIndex = 131002,
        // The names the Shopee pages record under, for the Shopee entries above.
        BoostlistAdd = Shopee_Marketing_BoostedAddPro,
        BoostlistAheadTime = Shopee_Marketing_BoostedAdvancePro,
        BoostlistDelete = Shopee_Marketing_BoostedDelPro,
        BrefreshBoostlist = Shopee_Marketing_BoostedDownload,
        BremoveboostSelected = Shopee_Marketing_BoostedDeleteSelect,
        SPDiscountAdd = Shopee_Marketing_DiscountAdd,
        SPDiscountCopy = Shopee_Marketing_DiscountCopy,
        SPDiscountDelete = Shopee_Marketing_DiscountDeleteSelect,
        SPDiscountSingleDelete = Shopee_Marketing_DiscountDelete,
        SPDiscountDownload = Shopee_Marketing_DiscountDownload,
        SPDiscountEdit = Shopee_Marketing_DiscountEdit,
        SPDiscountEnd = Shopee_Marketing_DiscountEnd,
        SPDiscountLock = Shopee_Marketing_DiscountLock,
        Shopee_Release = Shopee_Product_SaveAndPublish,
        Shopee_ResetPage = Shopee_Product_ResetProduct,
        Shopee_Save = Shopee_Product_Save,
        Shopee_SaveAs = Shopee_Product_SaveAs,
        Shopee_Synchronize = Shopee_Product_Synchronous,
        TopPicksAdd = Shopee_Marketing_TopPicksAdd,
        TopPicksDel = Shopee_Marketing_TopPicksDeleteSelect,
        TopPicksDelOne = Shopee_Marketing_TopPicksDelete,
        TopPicksEdit = Shopee_Marketing_TopPicksEdit,
        TopPicksPreview = Shopee_Marketing_TopPicksLock,
        TopPicksSync = Shopee_Marketing_TopPicksDownload,
        TopPicksUse = Shopee_Marketing_TopPicksActivated,
        产品中心刷新 = Shopee_Product_DownloadProducts,
        产品删除 = Shopee_Product_DeleteProducts,
        产品取消标记 = Shopee_Product_CancelTag,
        产品取消类型标记 = Shopee_Product_CancelAllTag,
        产品同步按ProductIds = Shopee_Product_DownloadByProductIds,
        产品同步选中 = Shopee_Product_DownloadSelectProducts,
        产品定时发布 = Shopee_Product_BatchPublishTimer,
        产品导入菜单 = Shopee_Product_ImportProduct,
        产品批量上架 = Shopee_Product_BatchOnline,
        产品批量下架 = Shopee_Product_BatchOffline,
        产品批量发布 = Shopee_Product_BatchPublish,
        产品批量发布店铺 = Shopee_Product_BatchPublishByShop,
        产品批量编辑 = Shopee_Product_BatchEdit,
        产品搜索 = Shopee_Product_Search,
        产品标记 = Shopee_Product_Tag,
        产品添加 = Shopee_Product_AddProduct,
        产品重置 = Shopee_Product_ResetSearch,
        刷新选中产品货源状态 = Shopee_Product_RefreshProductSupplyState,
        单产品采集导入 = Shopee_Product_CaptureSingle,
        多产品采集导入 = Shopee_Product_CaptureMultiple,
        离线产品修改时间选择 = Shopee_Product_UpdateTimerTask,
        离线产品取消发布选择 = Shopee_Product_OfflineCancelRelease,
        离线产品重新发布选择 = Shopee_Product_OfflineRetryRelease,
        设置常用属性 = Shopee_Product_CommonAttriSet,
        采集 = Shopee_Product_Capture1688,
        采集箱数据导入 = Shopee_Product_ImprotForCapture,
        阿里巴巴授权登录 = Shopee_Product_AlibabaLogin,
        // The names the Choice part records under, for the AliExpress entries above.
        CaptureSMT = AE_Product_CaptureSmt,
        CaptureSingle = AE_Product_CaptureSingle,
        CaptureMore = AE_Product_CaptureMultiple,
        Capture1688 = AE_Product_1688Capture,
        CollectImport = AE_Product_NewImprotForCapture,
        CopyText = AE_Product_CopyText,
        ImageSaveAs = AE_Product_ImageSaveAs,
        ToggleWatermark = AE_Product_Toggle,
        SelectMoreCategory = AE_Product_SelectMoreCategory,
        本地图片 = AE_Product_SelectLocalImage,
        在线图片 = AE_Product_SelectOnlineImage,
        图片银行 = AE_Product_SelectOnlineBankImage,
        清除当前图片 = AE_Product_RemoveImage,
        清除所有图片 = AE_Product_RemoveAllImage,
        自定义属性行新增按钮 = AE_Product_AddItem,
        自定义属性行删除按钮 = AE_Product_DeleteItem,
        自定义属性全删 = AE_Product_DelAllItem,
        AliProductSKUControl_MultiLocalUploadImageOnClick = AE_Product_ImportImage,
        AliProductSKUControl_MuliClearImageOnClick = AE_Product_ClearAllImage,
        AliProductSKUControl_MultiImageOnDrop = AE_Product_ImageDrop,
        AliProductSKUControl_SingleClearImageOnClick = AE_Product_PriceRemoveImage,
        GtaAlibaba_SkuAttribute_SelectImageInLocal = AE_Product_PriceSelectLocalImage,
        GtaAlibaba_SkuAttribute_SelectImageInOnline = AE_Product_PriceSelectOnlineImage,
        GtaAlibaba_SkuAttribute_SelectImageInBank = AE_Product_PriceSelectImageBank,
        GtaAlibaba_SkuAttribute_RemoveImage = AE_Product_PriceRemoveImage,
        GtaAlibaba_SkuAttribute_WaterMarkChecked = AE_Product_WaterMark,
        GtaAlibaba_SkuAttribute_ClearAllCustomAttrValue = AE_Product_LinkClearAll,
        // Choice entries with no code of their own in the list above: numbers not used before.
        AliManager = 131101,
        AliMoreExcel = 131102,
        BatchEditCopyImageUrl = 131103,
        BatchEditImageSaveAs = 131104,
        EditCapturedProduct = 131105,
        TC_SXZ_SP_CHOUSHAChartRefresh = 131106
    }
    #endregion
}
