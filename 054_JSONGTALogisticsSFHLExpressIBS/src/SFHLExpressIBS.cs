using JSON.GTA.BasicLibrary;
using JSON.GTA.Controls;
using JSON.GTA.Logistics.SFHLExpressIBS.ServiceReference;
using System;
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Logistics.SFHLExpressIBS
{
    // 国家枚举
    internal enum CountryOptions
    {
        [Display(Name = "MOW")]
        RU,             // 俄罗斯
        [Display(Name = "VNO")]
        LT,             // 立陶宛
        [Display(Name = "RIX")]
        LV,             // 拉脱维亚
        [Display(Name = "TLL")]
        EE,             // 爱沙尼亚
        [Display(Name = "ARN")]
        SE,             // 瑞典
        [Display(Name = "OSL")]
        NO,             // 挪威
        [Display(Name = "HEL")]
        FI,             // 芬兰
        [Display(Name = "MSQ")]
        BY,             // 白俄罗斯
        [Display(Name = "KBP")]
        UA,             // 乌克兰
        [Display(Name = "WAW")]
        PL,             // 波兰
        [Display(Name = "IE")]
        IE,             // 爱尔兰
        [Display(Name = "AT")]
        AT,             // 奥地利
        [Display(Name = "AU")]
        AU,             // 澳大利亚
        [Display(Name = "BR")]
        BR,             // 巴西
        [Display(Name = "BE")]
        BE,             // 比利时
        [Display(Name = "DE")]
        DE,             // 德国
        [Display(Name = "FR")]
        FR,             // 法国
        [Display(Name = "KR")]
        KR,             // 韩国
        [Display(Name = "NL")]
        NL,             // 荷兰
        [Display(Name = "CA")]
        CA,             // 加拿大
        [Display(Name = "CZ")]
        CZ,             // 捷克
        [Display(Name = "MY")]
        MY,             // 马来西亚
        [Display(Name = "US")]
        US,             // 美国
        [Display(Name = "JP")]
        JP,             // 日本
        [Display(Name = "PT")]
        PT,             // 葡萄牙
        [Display(Name = "CH")]
        CH,             // 瑞士
        [Display(Name = "TR")]
        TR,             // 土耳其
        [Display(Name = "TH")]
        TH,             // 泰国
        [Display(Name = "ES")]
        ES,             // 西班牙
        [Display(Name = "GR")]
        GR,             // 希腊
        [Display(Name = "SG")]
        SG,             // 新加坡
        [Display(Name = "NZ")]
        NZ,             // 新西兰
        [Display(Name = "HU")]
        HU,             // 匈牙利
        [Display(Name = "IL")]
        IL,             // 以色列
        [Display(Name = "IT")]
        IT,             // 意大利
        [Display(Name = "IN")]
        IN,             // 印度
        [Display(Name = "ID")]
        ID,             // 印度尼西亚
        [Display(Name = "GB")]
        GB,             // 英国
    }

    // 所有币种
    public enum CurrencyCode
    {
        [Display(Name = "人民币")]
        CNY,        // 人民币
        [Display(Name = "港币")]
        HKD,        // 港币
        [Display(Name = "美元")]
        USD,        // 美元
        [Display(Name = "新台币")]
        NTD,        // 新台币
        [Display(Name = "卢布")]
        RUB,        // 卢布
        [Display(Name = "欧元")]
        EUR,        // 欧元
        [Display(Name = "澳门元")]
        MOP,        // 澳门元
        [Display(Name = "新元")]
        SGD,        // 新元
        [Display(Name = "日元")]
        JPY,        // 日元
        [Display(Name = "韩元")]
        KRW,        // 韩元
        [Display(Name = "马币")]
        MYR,        // 马币
        [Display(Name = "越南盾")]
        VND,        // 越南盾
        [Display(Name = "泰铢")]
        THB,        // 泰铢
        [Display(Name = "澳大利亚元")]
        AUD,        // 澳大利亚元
        [Display(Name = "图格里克")]
        MNT,        // 图格里克
    }

    // 支付方式
    public enum TaxPayMethod
    {
        寄方付 = 1,         // 寄方
        收方付 = 2,         // 收方
    }

    // 支付方式
    public enum PayMethod
    {
        寄方付 = 1,         // 寄方
        收方付 = 2,         // 收方
        第三方付 = 3        // 第三方
    }

    public enum UnitCode
    {
        [Display(Name = "米")]
        米,          // 米
        [Display(Name = "打")]
        打,          // 打
        [Display(Name = "公斤")]
        公斤,        // 公斤
        [Display(Name = "件")]
        件,          // 件
        [Display(Name = "套")]
        套,          // 套
        [Display(Name = "双")]
        双,          // 双
        [Display(Name = "单个")]
        单个,        // 单个
        [Display(Name = "箱")]
        箱,          // 箱 
    }

    /// <summary>
    /// 服务类型：
    /// 100	国际标快-文件
    /// 101	国际标快-B类包裹
    /// 102	国际标快-D类包裹
    /// 301	国际标快-FBA
    /// 704	顺丰标快-D类
    /// 109	国际直送
    /// 120	标快-国际-文件
    /// 121	标快-国际-D类包裹
    /// 122	标快-国际-B类包裹
    /// 207	美国直运
    /// 208	美国包1
    /// 209	美国包3
    /// 210	国际电商专递
    /// 200	国际特惠-试点
    /// 201	国际特惠-文件
    /// 202	国际特惠-B类包裹
    /// 203	国际特惠-D类包裹
    /// 302	国际特惠-FBA
    /// 705	顺丰特惠-D类
    /// 303	国际重货-FBA
    /// 401	BD2
    /// 402	BD3
    /// 403	BD4
    /// 106	BD5
    /// 405	BD6
    /// 108	BDE
    /// 501	国际冷运-常温
    /// 502	国际冷运-冷藏
    /// 503	国际冷运-冷冻
    /// 601	海外本地件
    /// 2	国际特惠-保税
    /// 27	国际特惠-商家代理
    /// 701	顺丰标快
    /// 702	顺丰特惠
    /// 703	顺丰次晨
    /// 706	物流普运
    /// 801	国际重货-空派
    /// 802	国际重货-空运港到港
    /// 803	国际重货-海快船派
    /// 804	国际重货-海普船派
    /// 901	跨境直邮-直购进口
    /// 902	跨境直邮-个人行邮
    /// </summary>
    public enum ExpressType
    {
        国际标快_文件 = 100,    //国际标快-文件
        国际标快_B类包裹 = 101, //国际标快-B类包裹
        国际标快_D类包裹 = 102, //国际标快-D类包裹
        国际标快_FBA = 301, //国际标快-FBA
        顺丰标快D类 = 704,  //顺丰标快-D类
        国际直送 = 109, //国际直送
        标快_国际_文件 = 120,   //标快-国际-文件
        标快_国际_D类包裹 = 121,    //标快-国际-D类包裹
        标快_国际_B类包裹 = 122,    //标快-国际-B类包裹
        美国直运 = 207, //美国直运
        美国包1 = 208,  //美国包1
        美国包3 = 209,  //美国包3
        国际电商专递 = 210, //国际电商专递
        国际特惠_保税 = 2,  //国际特惠-保税
        国际特惠_商家代理 = 27, //国际特惠-商家代理
        国际特惠_BD2 = 220, //国际特惠-BD2
        国际特惠_BD3 = 221, //国际特惠-BD3
        国际特惠_BD4 = 222, //国际特惠-BD4
        国际特惠_BD5 = 223, //国际特惠-BD5
        国际特惠_BD6 = 224, //国际特惠-BD6
        国际特惠_BDE = 225, //国际特惠-BDE
        国际特惠_试点 = 200,   //国际特惠-试点
        国际特惠_文件 = 201,   //国际特惠-文件
        国际特惠_B类包裹 = 202,    //国际特惠-B类包裹
        国际特惠_D类包裹 = 203,    //国际特惠-D类包裹
        国际特惠_FBA = 302, //国际特惠-FBA
        顺丰特惠D类 = 705,  //顺丰特惠-D类
        国际重货_FBA = 303, //国际重货-FBA
        BD2 = 401,  //BD2
        BD3 = 402,  //BD3
        BD4 = 403,  //BD4
        BD5 = 106,  //BD5
        BD6 = 405,  //BD6
        BDE = 108,  //BDE
        国际冷运_常温 = 501,    //国际冷运-常温
        国际冷运_冷藏 = 502,    //国际冷运-冷藏
        国际冷运_冷冻 = 503,    //国际冷运-冷冻
        海外本地件 = 601,   //海外本地件
        顺丰标快 = 701, //顺丰标快
        顺丰特惠 = 702, //顺丰特惠
        顺丰次晨 = 703, //顺丰次晨
        物流普运 = 706, //物流普运
        国际重货_空派 = 801,   //国际重货-空派
        国际重货_空运港到港 = 802, //国际重货-空运港到港
        国际重货_海快船派 = 803,   //国际重货-海快船派
        国际重货_海普船派 = 804,   //国际重货-海普船派
        跨境直邮_直购进口 = 901, //跨境直邮-直购进口
        跨境直邮_个人行邮 = 902, //跨境直邮-个人行邮
    }
}

namespace JSON.GTA.Logistics.SFHLExpressIBS.ServiceReference
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://impl.server.order.services.wbs.osms.sf.com/", ConfigurationName="ServiceReference.OrderWebService")]
    public interface OrderWebService
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        sfexpressServiceResponse sfexpressService(sfexpressService request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        expressServiceResponse expressService(expressService request);
    }
}
