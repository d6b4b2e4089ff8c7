namespace JSON.GTA.Shopee.Entity
{
    /// <summary>
    /// 属性输入框类型
    ///cat-api 中的attribute.json
    /// </summary>
    public enum AttributeInputType
    {
        [System.ComponentModel.DataAnnotations.Display(Name = "未知")]
        unknown = 0,
 

/// <summary>
/// 下拉框 (只支持下拉选择)
/// </summary>
[System.ComponentModel.DataAnnotations.Display(Name = "下拉框")]
        DROP_DOWN =1,

/// <summary>
/// 文本  (只支持输入)
/// </summary>
[System.ComponentModel.DataAnnotations.Display(Name = "文本")]
        TEXT_FILED = 2,

[System.ComponentModel.DataAnnotations.Display(Name = "单选加自定义")]
        COMBO_BOX=3,
/// <summary>
/// 下拉多选框 (只支持下拉多选)
/// </summary>
[System.ComponentModel.DataAnnotations.Display(Name = "多选框")]
        MULTIPLE_SELECT = 4,
/// <summary>
/// 多选加自定义 (支持下拉多选, 支持输入多个f)
/// </summary>
[System.ComponentModel.DataAnnotations.Display(Name = "多选加自定义")]
        MULTIPLE_SELECT_COMBO_BOX=5,
        // The first API version's names.
        [System.ComponentModel.DataAnnotations.Display(Name = "列表框")]
        LIST_BOX = 6,
        [System.ComponentModel.DataAnnotations.Display(Name = "多选框")]
        CHECK_BOX = 7,
        [System.ComponentModel.DataAnnotations.Display(Name = "多选加自定义")]
        CHECK_BOX_WITH_COMBO_BOX = 8,
        NONE = unknown,
        // The names the Shopee pages use; the unit and date kinds are the plug-in's own.
        DropDown = DROP_DOWN,
        DropDownList = DROP_DOWN,
        Input = TEXT_FILED,
        TextBox = TEXT_FILED,
        SingleText = TEXT_FILED,
        ListBox = COMBO_BOX,
        NameForListBox = COMBO_BOX,
        CombinationDropDownList = COMBO_BOX,
        MultipleSelect = MULTIPLE_SELECT,
        MultipleSelectComboBox = MULTIPLE_SELECT_COMBO_BOX,
        Default = unknown,
        TextBoxWithUser_DefinedUnit = 9,
        TextBoxWithUser_DefinedUnitSize = 10,
        DATE_TYPE = 11
    }

    /// <summary>
    /// cat-api 中的attribute.json
    /// </summary>
    public enum AttributeType
    {
        /// <summary>
        /// unknown is -1, kept apart from INT_TYPE at 0; the members after INT_TYPE
        /// count on from 0, so STRING_TYPE is 1.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "未知")]
        unknown = -1,
        /// <summary>
        /// int类型
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = " int 整数")]
        INT_TYPE=0,
        /// <summary>
        /// 字符串类型
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "字符串")]
        STRING_TYPE,
        /// <summary>
        /// 枚举类型
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "枚举值")]
        ENUM_TYPE,
        /// <summary>
        /// 浮点数类型
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "浮点型")]
        FLOAT_TYPE,
        /// <summary>
        /// 日期类型
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "时间")]
        DATE_TYPE,
        /// <summary>
        /// 时间戳类型
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "时间戳")]
        TIMESTAMP_TYPE,
        /// <summary>
        /// 不做验证
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "未知类型")]
        NO_VALIDATE_TYPE
    }

    /// <summary>
    /// 描述保留方式 需要在整个描述的最后面添加保留文字
    ///0 是，1 否
    /// </summary>
    public enum DescRetainType
    {
        /// <summary>
        /// Without explicit values Yes is 0 and No is 1, matching the 0/1 meaning in the summary;
        /// reordering the members would swap them.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "是")]
        Yes,
        [System.ComponentModel.DataAnnotations.Display(Name = "否")]
        No,
        // The name the capture import uses.
        JustText = No
    }


    /// <summary>
    /// item_list 里面 items信息字段
    ///1 文本
    ///2 图片
    /// </summary>
    public enum DescrFieldType
    {
         [System.ComponentModel.DataAnnotations.Display(Name = "文本")]
        text=1,
        [System.ComponentModel.DataAnnotations.Display(Name = "图片")]
        image = 2,
        [System.ComponentModel.DataAnnotations.Display(Name = "文本")]
        Text = text,
        NormalText = text,
        Image = image
    }


    /// <summary>
    /// SIZE_SELECTION 尺寸选择模式 SIZE_INPUT 大小尺寸，可输入数值  FIXED_DEFAULT_PRICE  免运费，可定制价格CUSTOM_PRICE
    /// 尺寸
    ///尺寸输入
    ///固定的默认价格
    ///定制的价格
    ///cat-api 中的variation.json
    /// </summary>
    public enum FeeType
    {
        /// <summary>
        /// unknown is -1 and SIZE_SELECTION is 0, so SIZE_INPUT becomes 1 and the remaining members
        /// follow in order.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "未知")]
        unknown = -1,
        SIZE_SELECTION = 0,
        SIZE_INPUT,
      [System.ComponentModel.DataAnnotations.Display(Name = "固定的默认价格") ]
        FIXED_DEFAULT_PRICE,

        [System.ComponentModel.DataAnnotations.Display(Name = "定制的价格")]
        CUSTOM_PRICE
    }

    /// <summary>
    /// cat-api 中的item.json
    /// 产品条件。 
    ///允许的值: “NEW（新）”，“USED（旧）”
    /// </summary>
    public enum ProductConditionType
    {
        /// <summary>
        /// unknown is 0, so NEW is 1 and USED is 2; adding members before these would change the
        /// stored numbers.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "未知")]
        unknown = 0,
        /// <summary>
        /// 产品全新
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "全新")]
        NEW,
        /// <summary>
        /// 二手商品
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "二手")]
        USED,
        None = unknown,
        New = NEW
    }
    /// <summary>
    ///  普通描述 扩展描述
    /// PlatformShow.DescriptionTypeEnum
    /// </summary>
    public enum ProductDescriptionType
    {
        [System.ComponentModel.DataAnnotations.Display(Name = "普通")]
        normal=1,
        [System.ComponentModel.DataAnnotations.Display(Name = "扩展")]
        extended=2,
        [System.ComponentModel.DataAnnotations.Display(Name = "扩展")]
        Mixed = extended,
        Normal = normal,
        Extended = extended
    }
    /// <summary>
    /// 图片批量编辑操作类型
    /// </summary>
    public enum ProductImageBatchEdit
    {
        /// <summary>
        /// 添加主图
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "添加主图(自动移除超过9张)")]
        ADD=1,
        /// <summary>
        /// 移除图片
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "移除多余图片")]
        RemoveImages=2,
        /// <summary>
        /// 替换图片
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "替换指定图片")]
        Replace = 3,

        /// <summary>
        /// 移除指定图片
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "移除指定图片")]
        RemoveAppointImages,
        /// <summary>
        /// 本地图片带上水印
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "指定图片加水印(仅支持本地图片路径)")]
        Watermarking
    }
    /// <summary>
    /// 本地产品状态
    /// </summary>
    public enum ProductLocalStatus : byte
    {
        /// <summary>
        /// The byte base sets storage size; the members are implicitly numbered from 0, so None is
        /// 0 and PublishFail is 4, and inserting a member would shift every later stored value.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "与网上一致")]
        None,
        [System.ComponentModel.DataAnnotations.Display(Name = "修改过")]
        Changed,
        /// <summary>
        /// 草稿
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "草稿")]
        Draft,
        /// <summary>
        /// 删除
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "回收站")]
        Delete,
        /// <summary>
        /// 上传失败
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "发布失败")]
        PublishFail,
        // The names the BLL and the pages use.
        Normal = None,
        Modify = Changed,
        Saved = Changed,
        Failed = PublishFail,
        [System.ComponentModel.DataAnnotations.Display(Name = "同步失败")]
        SyncError = 5,
        [System.ComponentModel.DataAnnotations.Display(Name = "审核失败")]
        AuditFailed = 6,
        [System.ComponentModel.DataAnnotations.Display(Name = "未发布")]
        UnPulish = 7,
        [System.ComponentModel.DataAnnotations.Display(Name = "采集")]
        GrnCollected = 8
    }




    /// <summary>
    /// cat-api 中的item_list.json
    ///NORMAL 销售中 DELETED 删除 BANNED 违规 UNLIST 未上架
    /// </summary>
    public enum ProductOnlineStatus : byte
    {
        /// <summary>
        /// The empty display name makes an unknown status show as blank text.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "")]
        unknown = 0,
        /// <summary>
        /// 销售中
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "销售中")]
        NORMAL=1,
        [System.ComponentModel.DataAnnotations.Display(Name = "删除")]
        DELETED= 2,
        [System.ComponentModel.DataAnnotations.Display(Name = "违规")]
        BANNED=3,
        [System.ComponentModel.DataAnnotations.Display(Name = "未上架")]
        UNLIST= 4,
        // The names the BLL and the pages use.
        Normal = NORMAL,
        Released = NORMAL,
        New = unknown,
        Reject = UNLIST,
        [System.ComponentModel.DataAnnotations.Display(Name = "审核中")]
        Audit = 5,
        [System.ComponentModel.DataAnnotations.Display(Name = "审核通过")]
        AuditSuccess = 6,
        [System.ComponentModel.DataAnnotations.Display(Name = "审核失败")]
        AuditFailed = 7
    }

    /// <summary>
    /// Wait is explicitly 0, so a default value reads as waiting to be submitted.
    /// </summary>
    public enum SubmitStatus : byte
    {
        [System.ComponentModel.DataAnnotations.Display(Name = "等待提交")]
        Wait=0,
        [System.ComponentModel.DataAnnotations.Display(Name = "提交成功")]
        Success,
        [System.ComponentModel.DataAnnotations.Display(Name = "提交失败")]
        Fail
    }


    /// <summary>
    /// cat-api 中的item.json
    /// PlatformShow.ItemVariationStatusEnum
    /// </summary>
    public enum VariationStatus
    {
        [System.ComponentModel.DataAnnotations.Display(Name = "未知")]
        unknown = 0,
        [System.ComponentModel.DataAnnotations.Display(Name = "正常")]
        NORMAL=1,
        [System.ComponentModel.DataAnnotations.Display(Name = "已删除")]
        DELETED =2
    }
}
