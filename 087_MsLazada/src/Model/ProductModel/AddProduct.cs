using Ms.Lazada.Sdk.Model;
using System;
using System.Collections.Generic;

namespace Ms.Lazada.Model.ProductModel
{
    /// <summary>
    /// 产品创建
    /// </summary>
    public class AddProduct
    {
        /// <summary>
        /// Lazada平台产品ID
        /// </summary>
        public long ItemId { get; set; }
        /// <summary>
        /// 产品类目
        /// </summary>
        public long PrimaryCategory { get; set; }
        /// <summary>
        /// Defaults to null so the field is omitted unless set.
        /// </summary>
        public string AssociatedSku { get; set; } = null;

        /// <summary>
        /// sku 库存
        /// </summary>
        public string AutoAllocateStock { get; set; } = null;
        /// <summary>
        /// 新建本地商家的商品时无需传递本参数。
        /// 如果传递，表示为上传第二个，第三个本地商品。
        /// 格式为：市场1¥市场2¥市场3，如'lazada.vn¥lazada.ph'表示为同步上传两个市场。
        /// 两市场之间用“¥”符号相连。
        /// 注意：您填写的市场必须在此账号的允许市场列表中。
        /// </summary>
        public string Ventures { get; set; } = null;

        /// <summary>
        /// 本地商品的图片，最多8个，最少1个。且需要上传URL这个字段。
        /// 在新加坡站点，至少需要3张图片；在其它站点，至少需要1张图片。
        /// http://docs-cn.lazada.com/?spm=a313h.8055170.h6-n2.1.VdDDdF&source=guide/M00997#VG4h0lG89
        /// </summary>
        public string[] ImageUrls { get; set; }

        /// <summary>
        /// 产品属性对象的集合，具体的数据格式为：｛“属性名1”：“属性值1”，“属性名2“：“属性值2”｝。
        /// 非变种必填属性及属性值。
        /// 变种属性如：shoes 等。不能作为属性传到平台
        /// 例如，a. 一般的手机需要的必填的“Brand”:”Xiaomi”, “name”:"MUISHI EarPhone"，注意这个是产品的名称；
        /// 另外，还有选填属性“Weight”:“0.041” 和“Size”:“10*10*10”。
        /// b. 如果是多SKU的产品，例如“iphone 6S plus，金色，32G” ，iphone 6S plus手机的变种属性包含：颜色，大小，如果颜色 和大小是之间不存在关系的，
        /// 则您需要在 attribute里面分别加入颜色和大小，如下面的colour_family和size。由这三个属性的组合来定位不同的SKU。
        /// 目前支持的变种项有4个，颜色，尺寸，颜色家族，以及shoe_size，由您平台产品自身的属性在前面四个变种项中扩充。
        /// ｛“Color”：“red”，“capacity”：“32G”｝等，目前颜色家族等变种属性均忽略,如果尝试在attributes中设置变种属性，会返回非法请求的错误。
        /// 具体参考：http://open.lazada.com/?spm=a317p.103988.0.0.10583f78O4Q2Yz&file=sopenagree#/api?cid=98
        /// </summary>
        public Dictionary<string, string> Attributes { set; get;}


        /// <summary>
        /// 产品属性对象的集合，具体的数据格式为：｛“属性名1”：“属性值1”，“属性名2“：“属性值2”｝。
        /// 非变种类目选填属性及属性值，多值类型的属性值之间通过逗号隔开。	
        /// </summary>
        public Dictionary<string, string> PropCascade { set; get; }


        /// <summary>
        /// SKU属性集合
        /// </summary>
        public List<SkuInfo> SkuInfos { set; get; }
        
        /// <summary>
        /// 变种信息
        /// </summary>
        public ProductVariationInfo Variation { set; get; }
    }

    /// <summary>
    /// 创建产品SKU信息
    /// </summary>
    public class SkuInfo
    {
        /// <summary>
        /// Lazada平台的SKU ID，由API自动生成
        /// </summary>
        public long SkuId { get; set; }
        /// <summary>
        /// 本地商家SKU ID
        /// </summary>
        public string SellerSku { get; set; }
        /// <summary>
        /// Sku状态
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// listing状态
        /// </summary>
        public bool active { set; get; }

        /// <summary>
        /// 库存
        /// </summary>
        public long quantity { set; get; }

        /// <summary>
        /// 原价
        /// </summary>
        public double price { set; get; }

       

        /// <summary>
        /// 包裹长度
        /// </summary>
        public double package_length { get; set; }

        /// <summary>
        /// 包裹高度
        /// </summary>
        public double package_height { get; set; }

        /// <summary>
        /// 包裹重量
        /// </summary>
        public double package_weight { get; set; }

        /// <summary>
        /// 包裹宽度
        /// </summary>
        public double package_width { get; set; }

        /// <summary>
        /// 包裹装的是什么
        /// </summary>
        public string package_content { get; set; }

        /// <summary>
        /// 颜色图片
        /// </summary>
        public string color_thumbnail { get; set; }
        /// <summary>
        /// SKU图片
        /// </summary>
        public List<string> ImageUrls { get; set; }
        /// <summary>
        /// SKU自定义属性
        /// 标准的SKU单属性是：【‘SkuId’：‘123’,'Status':'active', ‘color’:’Red’, ‘size’:’38码’, ‘quantity’: ‘15’, ‘price’: ‘35’, ’package_height’: ‘12’, ‘package_length’: ‘12’, ‘package_width’: ’12‘,  ’package_weight’: ‘0.4’】。
        /// </summary>
        public Dictionary<string, string> SkuDics { get; set; }

        /// <summary>
        /// 锁定价
        /// </summary>
        public double?  special_price { get; set; }

        /// <summary>
        /// 锁定价开始时间 精确到分
        /// </summary>
        public  DateTime? special_from_date { get; set; }

        /// <summary>
        /// 锁定价结束时间 精确到分
        /// </summary>
        public DateTime? special_to_date { get; set; }

        /// <summary>
        /// 税务分类 
        /// </summary>
        public string tax_class { set; get; }

        /// <summary>
        /// 其他国家定价集合
        /// </summary>
        public List<OtherVentures> OtherVentures { get; set; }

    }

    /// <summary>
    /// 其他国家产品定价类
    /// </summary>
    public class OtherVentures
    {
        /// <summary>
        /// SKU市场价，已废弃，不必传递
        /// </summary>
        public double? retail_price { get; set; }

        /// <summary>
        /// SKU售价，必填，如果您的账号有多个市场，则需要填写此项，且要填写每个市场的售价。
        /// </summary>
        public double? sales_price { get; set; }

        /// <summary>
        /// 国家代码 UK
        /// </summary>
        public string CountryCode { get; set; }
    }
}
