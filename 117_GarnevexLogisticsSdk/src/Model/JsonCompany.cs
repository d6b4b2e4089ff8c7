using Newtonsoft.Json;
using System;
using System.Linq;
using Garnevex.Logistics.Sdk.Common.Model.ResponseData;
using Garnevex.Logistics.Sdk.Enums;

namespace Garnevex.Logistics.Sdk.Model
{
    /// <summary>
    /// 物流商配置
    /// </summary>
    public class JsonCompany
    {
        /// <summary>
        /// 全部物流商参数
        /// </summary>
        [JsonIgnore]
        public JsonConfigMap[] AllConfig { get; set; }
        /// <summary>
        /// 物流商必须授权参数
        /// </summary>
        public JsonConfigMap[] AuthorizationConfig { get; set; }
        /// <summary>
        /// 物流商可用渠道列表
        /// </summary>
        public JsonChannel[] Channels { get; set; }
        /// <summary>
        /// 物流商编码
        /// </summary>
        public string Code { get; set;  }
        /// <summary>
        /// 联系人信息
        /// </summary>
        public JsonCompanyContact Contact { get; set; }
        /// <summary>
        /// 是否支持大客户
        /// </summary>
        public bool NeedAuth { get => this.AuthorizationConfig != null && this.AuthorizationConfig.Any(); }
        /// <summary>
        /// 是否已启用
        /// </summary>
        public bool IsEnabled { get; set; }
        /// <summary>
        /// 标签格式
        /// </summary>
        public string LabelType { get; set; }
        /// <summary>
        /// 可揽件市
        /// </summary>
        public string[] PickCity { get; set; }
        /// <summary>
        /// 服务配置
        /// </summary>
        public JsonCompanyService Service { get; set; }
        /// <summary>
        /// 物流商对接系统
        /// </summary>
        public string System { get; set; }
        /// <summary>
        /// 物流商名称
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 支持国家二字码
        /// </summary>
        public JsonCountry[]  CountryCodes { get; set; }
        /// <summary>
        /// Regions available for this carrier; serialized alongside CountryCodes and, unlike
        /// AllConfig, not marked JsonIgnore.
        /// </summary>
        public JsonRegion[] JsonRegions { get; set; }
        /// <summary>
        /// 推荐星级
        /// </summary>
        public int Grade { get; set; }
        /// <summary>
        /// 地址配置
        /// </summary>
        public JsonAddressConfig[] AddressConfig { get; set; }
    }

    /// <summary>
    /// 物流商寄件人信息结构
    /// </summary>
    public class JsonCompanyContact
    {
        /// <summary>
        /// City
        /// </summary>
        public string City { get; set; }
        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Phone
        /// </summary>
        public string Phone { get; set; }
        /// <summary>
        /// Province
        /// </summary>
        public string Province { get; set; }
        /// <summary>
        /// QQ
        /// </summary>
        public string QQ { get; set; }
        /// <summary>
        /// Street
        /// </summary>
        public string Street { get; set; }

        /// <summary>
        /// 物流商网站
        /// </summary>
        public string Website { get; set; }
    }

    /// <summary>
    /// 物流商服务配置
    /// </summary>
    public class JsonCompanyService
    {
        /// <summary>
        /// API地址
        /// </summary>
        public string ApiUri { get; set; }
        /// <summary>
        /// 导出打印地址
        /// </summary>
        public string PrintUri { get; set; }
        /// <summary>
        /// 查询渠道地址
        /// </summary>
        public string QueryChannelUri { get; set; }
        /// <summary>
        /// 查询物流地址
        /// </summary>
        public string QueryUri { get; set; }
        /// <summary>
        /// 用户注册地址
        /// </summary>
        public string RegisterUri { get; set; }
        /// <summary>
        /// 下单地址
        /// </summary>
        public string SubmitUri { get; set; }
        /// <summary>
        /// 验证地址
        /// </summary>
        public string VerifyUri { get; set; }

        /// <summary>
        /// 沙箱API地址
        /// </summary>
        public string SandboxApiUri { get; set; }
        /// <summary>
        /// 沙箱导出打印地址
        /// </summary>
        public string SandboxPrintUri { get; set; }
        /// <summary>
        /// 沙箱查询渠道地址
        /// </summary>
        public string SandboxQueryChannelUri { get; set; }
        /// <summary>
        /// 沙箱查询物流地址
        /// </summary>
        public string SandboxQueryUri { get; set; }
        /// <summary>
        /// 沙箱用户注册地址
        /// </summary>
        public string SandboxRegisterUri { get; set; }
        /// <summary>
        /// 沙箱下单地址
        /// </summary>
        public string SandboxSubmitUri { get; set; }
        /// <summary>
        /// 沙箱验证地址
        /// </summary>
        public string SandboxVerifyUri { get; set; }

        /// <summary>
        /// 根据沙箱地址复制服务配置实例
        /// </summary>
        /// <returns></returns>
        public JsonCompanyService CreateBySandbox()
        {
            // Each address falls back independently: a null, empty or whitespace-only sandbox
            // value keeps the production value, so the copy can mix sandbox and production
            // endpoints. Only the seven non-sandbox properties are filled; every Sandbox* property
            // on the result stays null, so calling this again on the copy changes nothing.
            return new JsonCompanyService
            {
                ApiUri = !string.IsNullOrWhiteSpace(this.SandboxApiUri) ? this.SandboxApiUri : this.ApiUri,
                SubmitUri = !string.IsNullOrWhiteSpace(this.SandboxSubmitUri) ? this.SandboxSubmitUri : this.SubmitUri,
                PrintUri = !string.IsNullOrWhiteSpace(this.SandboxPrintUri) ? this.SandboxPrintUri : this.PrintUri,
                QueryChannelUri = !string.IsNullOrWhiteSpace(this.SandboxQueryChannelUri) ? this.SandboxQueryChannelUri : this.QueryChannelUri,
                QueryUri = !string.IsNullOrWhiteSpace(this.SandboxQueryUri) ? this.SandboxQueryUri : this.QueryUri,
                RegisterUri = !string.IsNullOrWhiteSpace(this.SandboxRegisterUri) ? this.SandboxRegisterUri : this.RegisterUri,
                VerifyUri = !string.IsNullOrWhiteSpace(this.SandboxVerifyUri) ? this.SandboxVerifyUri : this.VerifyUri
            };
        }
    }

    /// <summary>
    /// 授权参数实体
    /// </summary>
    public class JsonConfigMap
    {
        /// <summary>
        /// Held for internal use only and never written to or read from JSON, so it is lost on a
        /// round trip through serialization.
        /// </summary>
        [JsonIgnore]
        public int? ChannelId { get; set; }
        /// <summary>
        /// 参数编码
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// 显示类型
        /// </summary>
        public LpsConfigDisplayTypeEnum DisplayType { get; set; }
        /// <summary>
        /// 参数分组
        /// </summary>
        public LpsConfigGroupEnum Group { get; set; }
        /// <summary>
        /// 录入方式
        /// </summary>
        public LpsConfigInputModeEnum InputMode { get; set; }
        /// <summary>
        /// 参数可选项
        /// </summary>
        public JsonConfigMapOption[] Options { get; set; }
        /// <summary>
        /// 格式验证
        /// </summary>
        public string Rule { get; set; }
        /// <summary>
        /// 参数名称
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 描述
        /// </summary>
        public string Tooltip { get; set; }
        /// <summary>
        /// 参数值
        /// </summary>
        public string Value { get; set; }
        /// <summary>
        /// 标识配置是否必填
        /// </summary>
        public bool IsRequired { get; set; } = false;
        /// <summary>
        /// 标识配置显示位置
        /// </summary>
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public DisplayPositionEnum DisplayPosition { get; set; }
    }

    /// <summary>
    /// 授权参数可选项实体
    /// </summary>
    public class JsonConfigMapOption
    {
        /// <summary>
        /// 选项编码
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// 配置Id
        /// </summary>
        [JsonIgnore]
        public int MapId { get; set; }
        /// <summary>
        /// 选项名称
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 是否默认选项
        /// </summary>
        public bool IsDefault { get; set; } = false;
    }

    /// <summary>
    /// Maps a country code under one scheme to its replacement; both values are plain strings with
    /// no format check.
    /// </summary>
    public class JsonCountry
    {
        /// <summary>
        /// Code as first stored, before any remapping.
        /// </summary>
        public string OldCountryCode { get; set; }
        /// <summary>
        /// Code to use in place of OldCountryCode.
        /// </summary>
        public string NewCountryCode { get; set; }
    }

    /// <summary>
    /// A named region with a code and an English name; nothing here ties it to a country.
    /// </summary>
    public class JsonRegion
    {
        /// <summary>
        /// Name as given in the source data; RegionNameEn holds the English form.
        /// </summary>
        public string RegionName { get; set; }
        /// <summary>
        /// 台湾省码
        /// </summary>
        public string RegionCode { get; set; }
        /// <summary>
        /// English display name for the same region.
        /// </summary>
        public string RegionNameEn { get; set; }
    }

    /// <summary>
    /// 通用下拉选项
    /// </summary>
    public class SelectOption
    {
        /// <summary>
        /// Parameterless constructor leaves Name and Value null; kept for deserializers that need
        /// it.
        /// </summary>
        public SelectOption()
        {
        }

        /// <summary>
        /// Sets the display text and the submitted value in one step; no check is made on either
        /// argument.
        /// </summary>
        public SelectOption(string name, string value)
        {
            // Stored exactly as passed, null included.
            Name = name;
            // Stored exactly as passed, null included.
            Value = value;
        }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 值
        /// </summary>
        public string Value { get; set; }
    }

    /// <summary>
    /// Rule for one address field on a carrier: which field, whether it must be filled, and its
    /// type. IsRequired is false unless the data sets it.
    /// </summary>
    public class JsonAddressConfig
    {
        /// <summary>
        /// 配置的地址字段名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 是否必填
        /// </summary>
        public bool IsRequired { get; set; } = false;
        /// <summary>
        /// 地址类型
        /// </summary>
        public string Type { get; set; }
    }
}
