/*
 * Plain data objects for the logistics dock: account credentials, name/value pairs for channels
 * and label formats, print options, the companies that have their own print request, and the
 * result of submitting an order. NameValueLDO fixes its pair in the constructor, and its
 * subclasses only pass both values through. ToString returns the name, so a list bound to channels
 * or label types shows readable text while Value carries the code.
 */
namespace JSON.LogisticsDock
{
    /// <summary>
    /// 物流账号
    /// </summary>
    public class LogisticsAccountLDO
    {
        public string Id { get; set; }

        public string SecretKey { get; set; }
    }

    /// <summary>
    /// 名称和代码
    /// </summary>
    public abstract class NameValueLDO
    {
        protected NameValueLDO(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public string Value { get; private set; }

        /// <summary>
        /// Returns Name rather than Value, so a bound combo box or list displays the name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// 物流渠道
    /// </summary>
    public class LogisticsChannelLDO : NameValueLDO
    {
        public LogisticsChannelLDO(string name, string value) : base(name, value)
        {
        }
    }

    /// <summary>
    /// 打印参数
    /// </summary>
    public class PrintParameterLDO
    {
        /// <summary>
        /// 标签格式
        /// </summary>
        public string Label { get; set; }
    }

    /// <summary>
    /// 有专门打印请求的物流公司，名称和编号与物流公司枚举一致
    /// </summary>
    public enum LogisticsCompanyLDO
    {
        None = 0,
        ADA = 34,
        SyveDor = 107,
        COSEX = 136,
        IMLPacket = 187,
        SHCMGJSY = 226,
        LLGJWL = 262
    }
}

namespace JSON.GTA.LogisticsDock.Model
{
    /// <summary>
    /// 上传订单、查询转单号的结果
    /// </summary>
    public class SubmitResultLDO
    {
        public SubmitResultLDO(string trackNo)
        {
            TrackNo = trackNo;
        }

        /// <summary>
        /// Set only by the constructor; PostAccountId and ShippingWay can be filled in after
        /// construction.
        /// </summary>
        public string TrackNo { get; private set; }

        public string PostAccountId { get; set; }

        public string ShippingWay { get; set; }
    }

    /// <summary>
    /// 标签格式
    /// </summary>
    public class LabelTypeLDO : JSON.LogisticsDock.NameValueLDO
    {
        public LabelTypeLDO(string name, string value) : base(name, value)
        {
        }
    }
}
