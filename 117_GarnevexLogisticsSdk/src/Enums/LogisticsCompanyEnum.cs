using System.ComponentModel;

namespace Garnevex.Logistics.Sdk.Enums
{
    /// <summary>
    /// 物流公司
    /// </summary>
    public enum LogisticsCompanyEnum
    {
        /// <summary>
        /// 无
        /// </summary>
        None = 0,
    
        /// <summary>
        /// 宝通达
        /// </summary>
        [Description("宝通达")]
        Btd = 1,

        /// <summary>
        /// 扭门
        /// </summary>
        [Description("扭门")]
        Ems = 2,

        /// <summary>
        /// 俄速通
        /// </summary>
        [Description("俄速通")]
        Ruston = 3,
  
        /// <summary>
        /// 燕文
        /// </summary>
        [Description("燕文")]
        Yanwen = 4,
     
        /// <summary>
        /// 华翰
        /// </summary>
        [Description("华翰")]
        HHExp = 5,

        /// <summary>
        /// 威速易
        /// </summary>
        [Description("威速易")]
        Gdwse = 6,

        /// <summary>
        /// e邮宝
        /// </summary>
        [Description("e邮宝")]
        ePacket = 7,
  
        /// <summary>
        /// 安迪
        /// </summary>
        [Description("安迪")]
        Andywl = 8,
       
        /// <summary>
        /// 快越达
        /// </summary>
        [Description("快越达")] 
        Amexpress = 10,

        /// <summary>
        /// 八达通
        /// </summary>
        [Description("八达通")] 
        Bdt = 11,

        /// <summary>
        /// 四方物流
        /// </summary>
        [Description("4PX")] 
        FourPX = 12,

        /// <summary>
        /// 飞特国际速递
        /// </summary>
        [Description("飞特")]
        Flytexpress = 13,

        /// <summary>
        /// 顺丰国际-俄罗斯
        /// </summary>
        [Description("顺丰-俄罗斯")]
        SFexpress = 14,

        /// <summary>
        /// CNE
        /// </summary>
        [Description("CNE")]
        Cnexps = 15,

        /// <summary>
        /// 趣物流
        /// </summary>
        [Description("趣物流")]
        Szice = 16,
   
        /// <summary>
        /// e56小包物流
        /// </summary>
        [Description("E56")]
        E56 = 17,

        /// <summary>
        /// 顺丰国际
        /// </summary>
        [Description("顺丰国际")]
        SFHLExpress = 18,

        /// <summary>
        /// 鑫燕通
        /// </summary>
        [Description("鑫燕通")]
        XytPost = 19,
 
        /// <summary>
        /// 6LS
        /// </summary>
        [Description("6LS")]
        Kingtrans = 20,

        /// <summary>
        /// 云途物流
        /// </summary>
        [Description("云途")] 
        YunExpress = 21,

        /// <summary>
        /// 皇家物流
        /// </summary>
         [Description("皇家物流")]
        PFCExpress = 22,  
        
         /// <summary>
         /// Mxe56 has only a Description attribute and no summary. Display text comes from the
         /// attribute, not the member name, so code that reads Description gets "淼信" here.
         /// </summary>
         [Description("淼信")]
        Mxe56 = 23,

        /// <summary>
        /// Values are set explicitly, so moving a member within the list never changes its number.
        /// Any value saved or sent as an integer keeps its meaning only while the number stays the
        /// same.
        /// </summary>
        [Description("万色")]
        Shwise = 24,

        /// <summary>
        /// The member name and the Description text need not match, as with SmartParcel shown as
        /// "UBI". Code that resolves a carrier from display text has to match on the attribute
        /// string.
        /// </summary>
        [Description("UBI")]
        SmartParcel = 25,

        /// <summary>
        /// Szanjun = 26 and NewSzanjun = 35 are separate members with separate numbers. Choosing
        /// one never selects the other.
        /// </summary>
        [Description("安俊物流")]
        Szanjun = 26,

        /// <summary>
        /// A new carrier needs an unused number. Reusing 27 or any other taken value would make two
        /// names share one underlying value.
        /// </summary>
        [Description("递五洲国际物流")]
        Dwz56 = 27,

        /// <summary>
        /// Toll is shown to users as "ESLINK国际物流". Renaming the member would break code that refers
        /// to it by name. Changing the attribute only changes what users see.
        /// </summary>
        [Description("ESLINK国际物流")]
        Toll = 28,

        /// <summary>
        /// ylexp = 29 has a sibling, ylexpEUB = 36, shown as "颐龙国际-其它". The two are distinct values
        /// and must be handled separately.
        /// </summary>
        [Description("颐龙国际")]
        ylexp = 29,

        /// <summary>
        /// SFExpressWeight = 30 is a different value from SFexpress = 14 and SFHLExpress = 18, even
        /// though all three share the 顺丰 prefix in their display text.
        /// </summary>
        [Description("顺丰重量")]
        SFExpressWeight = 30,

        /// <summary>
        /// 阿里电商物流
        /// </summary>
        [Description("阿里电商物流")]
        Al8856 = 31,

        /// <summary>
        /// Ecshipper, like its neighbours, has only the attribute and no summary. The Description
        /// text is the only label attached to it here.
        /// </summary>
        [Description("东莞邮局")]
        Ecshipper = 32,

        /// <summary>
        /// Number 9 is not used anywhere in this enum: Andywl = 8 is followed by Amexpress = 10.
        /// Casting 9 to this type still compiles but gives a value with no name and no Description.
        /// </summary>
        [Description("艾帕奇")]
        Expresssns = 33,

        /// <summary>
        /// ADA = 34 and ADAEub = 64 are separate members. Their display texts differ only by the
        /// "Eub" suffix.
        /// </summary>
        [Description("ADA")]
        ADA = 34,

        /// <summary>
        /// NewSzanjun = 35 stands alongside Szanjun = 26. Removing the older member would change
        /// what stored value 26 maps to by name.
        /// </summary>
        [Description("新安俊物流")]
        NewSzanjun = 35,

        /// <summary>
        /// ylexpEUB = 36 is the "-其它" counterpart of ylexp = 29. The same pattern appears for
        /// GuangzhouQiaoShengOther and HengJieEUB.
        /// </summary>
        [Description("颐龙国际-其它")]
        ylexpEUB = 36,

        /// <summary>
        /// 易德物流
        /// </summary>
        [Description("易德物流")]
        Qy6 = 37,
        /// <summary>
        /// 速马国际
        /// </summary>
        [Description("速马国际")]
        hjf1220hz = 38,

        /// <summary>
        /// kfExpress has a lowercase first letter. Case-sensitive parsing by name must use
        /// "kfExpress" exactly as written.
        /// </summary>
        [Description("凯丰物流")]
        kfExpress = 39,

        /// <summary>
        /// The Globalimporter member name and its "中鹏物流" display text are unrelated. Look the
        /// carrier up by value or attribute, not by guessing from the name.
        /// </summary>
        [Description("中鹏物流")]
        Globalimporter = 40,

        /// <summary>
        /// Nysagawa = 41 pairs with NysagawaEUB = 48, shown as "诺誉国际-E邮宝".
        /// </summary>
        [Description("诺誉国际")]
        Nysagawa = 41,

        /// <summary>
        /// hjf1220hzEUB = 42 pairs with hjf1220hz = 38. Its display text, "华戈国际-E邮宝", does not
        /// begin with the base member's "速马国际".
        /// </summary>
        [Description("华戈国际-E邮宝")]
        hjf1220hzEUB = 42,

        /// <summary>
        /// Hecny = 43 is directly followed by ValteTixLianJie = 44, which is written without spaces
        /// around "=". This has no effect on the value.
        /// </summary>
        [Description("均辉速递")]
        Hecny = 43,

        /// <summary>
        /// 义乌联捷快递
        /// </summary>
        [Description("义乌联捷快递")]
        ValteTixLianJie=44,

        /// <summary>
        /// EtsExpress = 45 and EtsExpressNew = 131 are distinct members. One number never stands
        /// for both.
        /// </summary>
        [Description("俄通收")]
        EtsExpress=45,

        /// <summary>
        /// Sunyou = 46 and ShunYouNew = 193 are separate members with separate display texts.
        /// </summary>
        [Description("顺友物流")]
        Sunyou = 46,

        /// <summary>
        /// ywbb is all lowercase. Name-based parsing that is case-sensitive will not accept "YWBB".
        /// </summary>
        [Description("义乌忠进国际")]
        ywbb = 47,

        /// <summary>
        /// NysagawaEUB = 48 is the E邮宝 variant of Nysagawa = 41.
        /// </summary>
        [Description("诺誉国际-E邮宝")]
        NysagawaEUB = 48,

        /// <summary>
        /// zhy is lowercase like ywbb, so name lookups must keep that exact spelling.
        /// </summary>
        [Description("中环运国际")]
        zhy = 49,

        /// <summary>
        /// ChinaPostInformation = 50 sits next to ChinaPostNew = 70. They are two members, not one
        /// renamed entry.
        /// </summary>
        [Description("中国邮政")]
        ChinaPostInformation = 50,

        /// <summary>
        /// ChinaPostNew = 70 is listed between 50 and 51, out of numeric order. Code that iterates
        /// values in declaration order sees it here, while sorting by value puts it between Ennde =
        /// 69 and HengJie = 71.
        /// </summary>
        [Description("中国邮政(新)")]
        ChinaPostNew = 70,

        /// <summary>
        /// The numbering continues from 51 after the out-of-order ChinaPostNew entry.
        /// </summary>
        [Description("琳龙物流")]
        Llexp = 51,

        /// <summary>
        /// Fooing = 52 has only the attribute and no summary.
        /// </summary>
        [Description("符音物流")]
        Fooing = 52,

        /// <summary>
        /// ChuKou1 contains a digit. Enum names cannot begin with one, but it may appear later in
        /// the name.
        /// </summary>
        [Description("出口易物流")]
        ChuKou1 = 53,

        /// <summary>
        /// JH852ex has a prefix so that the name does not begin with a digit, which is illegal in
        /// C#. Its display text does begin with "852ex".
        /// </summary>
        [Description("852ex欧亚速运")]
        JH852ex = 54,

        /// <summary>
        /// BSDexp = 55 follows the same pattern as its neighbours: an explicit value plus a display
        /// attribute.
        /// </summary>
        [Description("百顺达")]
        BSDexp = 55,

        /// <summary>
        /// WishMail = 56 is displayed as "Wish邮".
        /// </summary>
        [Description("Wish邮")]
        WishMail = 56,

        /// <summary>
        /// ZealExpress = 57 carries only a Description attribute.
        /// </summary>
        [Description("川和国际")]
        ZealExpress = 57,

        /// <summary>
        /// Morego = 58 is shown as "明高MOREGO", with the Latin part in upper case.
        /// </summary>
        [Description("明高MOREGO")]
        Morego = 58,

        /// <summary>
        /// Ohqly = 59 has no summary. The attribute is the only readable label attached to it.
        /// </summary>
        [Description("澳递尔国际物流")]
        Ohqly = 59,

        /// <summary>
        /// Whtexpress = 60 continues the consecutive run that ends at Ennde = 69.
        /// </summary>
        [Description("五和通")]
        Whtexpress = 60,
       
        /// <summary>
        /// Etg56 = 61 has only a Description attribute.
        /// </summary>
        [Description("快系统")]
        Etg56 = 61,

        /// <summary>
        /// Szyys = 62 is displayed as "捷买送".
        /// </summary>
        [Description("捷买送")]
        Szyys = 62,

        /// <summary>
        /// HYExpress = 63 is displayed as "浩远USPS".
        /// </summary>
        [Description("浩远USPS")]
        HYExpress = 63,


        /// <summary>
        /// ADAEub = 64 uses its own member name as the display text, so users see "ADAEub"
        /// verbatim.
        /// </summary>
        [Description("ADAEub")]
        ADAEub = 64,


        /// <summary>
        /// Opssz = 65 is followed by a blank line and then SFC, which has no effect on the values.
        /// </summary>
        [Description("欧普斯国际")]
        Opssz = 65,

        /// <summary>
        /// SFC = 66 is displayed as "三态". The member name and the display text do not correspond.
        /// </summary>
        [Description("三态")]
        SFC = 66,

        /// <summary>
        /// AISENG = 67 is upper case. Name-based parsing that is case-sensitive needs this exact
        /// form.
        /// </summary>
        [Description("埃森国际")]
        AISENG = 67,

        /// <summary>
        /// ShuiHu = 68 is displayed as "水浒国际".
        /// </summary>
        [Description("水浒国际")]
        ShuiHu = 68,

        /// <summary>
        /// Ennde = 69 is the last value before the 70 that was declared earlier as ChinaPostNew.
        /// </summary>
        [Description("安德物流")]
        Ennde = 69,

        /// <summary>
        /// HengJie = 71 pairs with HengJieEUB = 90, whose display text is "恒捷国际-其它".
        /// </summary>
        [Description("恒捷国际")]
        HengJie = 71,

        /// <summary>
        /// After TeaExpress = 72 the numbering jumps to 88. Values 73 through 87 have no member.
        /// </summary>
        [Description("亚欧快运")]
        TeaExpress = 72,

        /// <summary>
        /// Globexist = 88 starts the run after that gap. Casting any value from 73 to 87 to this
        /// type yields an unnamed value.
        /// </summary>
        [Description("一键物流")]
        Globexist = 88,

        /// <summary>
        /// The WYT member name and its "德胜供应链" display text are unrelated.
        /// </summary>
        [Description("德胜供应链")]
        WYT = 89,

        /// <summary>
        /// HengJieEUB = 90 is the "-其它" variant of HengJie = 71.
        /// </summary>
        [Description("恒捷国际-其它")]
        HengJieEUB = 90,

        /// <summary>
        /// Ssill = 91 is displayed as "柏华国际".
        /// </summary>
        [Description("柏华国际")]
        Ssill = 91,

        /// <summary>
        /// HangDe = 92 has only a Description attribute.
        /// </summary>
        [Description("航德物流")]
        HangDe = 92,

        /// <summary>
        /// YLD = 93 is displayed as "广州优兰达".
        /// </summary>
        [Description("广州优兰达")]
        YLD = 93,

        /// <summary>
        /// CydaTix = 94 and CydaTixHWC = 222 are separate members. The second is shown with the suffix
        /// "(海外仓)".
        /// </summary>
        [Description("J-NET捷网")]
        CydaTix = 94,

        /// <summary>
        /// EKT = 95 has only a Description attribute.
        /// </summary>
        [Description("俄快通")]
        EKT = 95,

        /// <summary>
        /// LHYT = 96 is displayed as "联合运通".
        /// </summary>
        [Description("联合运通")]
        LHYT = 96,

        /// <summary>
        /// ZHOUDAO = 97 is upper case. Case-sensitive name lookups must keep it that way.
        /// </summary>
        [Description("洲道国际")]
        ZHOUDAO = 97,

        /// <summary>
        /// GtaExpress = 98 and SoldaLio = 105 both display "全球一键达". A reverse lookup from
        /// display text cannot tell them apart and will return whichever member it finds first.
        /// </summary>
        [Description("全球一键达")]
        GtaExpress = 98,

        /// <summary>
        /// SmtOnlineDelivery = 99 is displayed as "速卖通线上发货".
        /// </summary>
        [Description("速卖通线上发货")]
        SmtOnlineDelivery = 99,

        /// <summary>
        /// Express139 = 100 has a prefix so that the name does not begin with a digit.
        /// </summary>
        [Description("一三九快递")]
        Express139 = 100,

        /// <summary>
        /// VelmeTor = 101 has only a Description attribute.
        /// </summary>
        [Description("义乌腾海物流")]
        VelmeTor = 101,

        /// <summary>
        /// GuangzhouQiaoSheng = 102 pairs with GuangzhouQiaoShengOther = 103.
        /// </summary>
        [Description("广州乔盛")]
        GuangzhouQiaoSheng = 102,

        /// <summary>
        /// GuangzhouQiaoShengOther = 103 is the "-其它" variant of 102.
        /// </summary>
        [Description("广州乔盛-其它")]
        GuangzhouQiaoShengOther = 103,

        /// <summary>
        /// 乐递
        /// </summary>
        [Description("乐递物流")]
        Ledi = 104,

        /// <summary>
        /// 全球一键达[物流]
        /// </summary>
        [Description("全球一键达")]
        SoldaLio = 105,

        /// <summary>
        /// 运德物流
        /// </summary>
        [Description("运德物流")]
        WeDo = 106,

        /// <summary>
        /// 宁波旭日
        /// </summary>
        [Description("宁波旭日")]
        SyveDor = 107,
        /// <summary>
        /// CDEK
        /// </summary>
        [Description("俄罗斯快递CDEK")]
        CDEK = 108,
        /// <summary>
        /// 北北国际
        /// </summary>
        [Description("北北国际")]
        BeiBei = 109,  
        /// <summary>
        /// 佰事达通
        /// </summary>
        [Description("佰事达通")]
        BaiShiDaTong = 110,

        /// <summary>
        /// 大飞国际CDEK俄罗斯快递
        /// </summary>
        [Description("大飞国际CDEK俄罗斯快递")]
        DafeiGuoji = 111,
        /// <summary>
        /// 速送达物流
        /// </summary>
        [Description("速送达物流")]
        Susongda = 112,
        /// <summary>
        /// 跨境易通（原金龙天运）
        /// </summary>
        [Description("跨境易通(原金龙天运)")]
        JinlongTianyun = 113,
        /// <summary>
        /// 海外仓
        /// </summary>
        [Description("4PX海外仓")]
        FourPXOverseas = 114,
        /// <summary>
        /// 乌克兰快递专线
        /// </summary>
        [Description("乌克兰快递专线")]
        WukelanZhuanxian = 115,
        /// <summary>
        /// 旺集国际海外仓
        /// </summary>
        [Description("旺集国际海外仓")]
        WangJiOverseas = 116,
      /// <summary>
      /// 俄顺国际物流
      /// </summary>
        [Description("俄顺国际物流")]
        EShun = 117,
        /// <summary>
        /// 俄罗斯快递CDEK
        /// </summary>
        [Description("俄罗斯快递CDEK(钮门)")]
        CDEKNiuMen = 118,
        /// <summary>
        /// 易起飞
        /// </summary>
        [Description("易起飞")]
        Yiqifei = 119,
        /// <summary>
        /// 福鑫国际
        /// </summary>
        [Description("福鑫国际")]
        FuXin = 120,

        /// <summary>
        /// 广州邮政
        /// </summary>
        [Description("广州邮政")]
        ChinaPostGuangzhou = 121,
        /// <summary>
        /// HHExpNew = 122 is a separate member from HHExp = 5, displayed as "华翰物流(新系统)".
        /// </summary>
        [Description("华翰物流(新系统)")]
        HHExpNew = 122,

        /// <summary>
        /// 彧腾国际
        /// </summary>
        [Description("彧腾国际")]
        YuTeng = 123,

        /// <summary>
        /// 创宇货运
        /// </summary>
        [Description("创宇货运")]
        ChuangYu = 124,

        /// <summary>
        /// 阿玛国际快递
        /// </summary>
        [Description("阿玛国际")]
        AmexpressInter = 125,

        /// <summary>
        /// 东擎速递
        /// </summary>
        [Description("东擎速递")]
        EcExpress = 126,

        /// <summary>
        /// CDEK俄罗斯快递系统
        /// </summary>
        [Description("俄罗斯快递CDEK系统")]
        CDEKSystem = 128,

        /// <summary>
        /// 鸿盛达物流
        /// </summary>
        [Description("鸿盛达物流")]
        HongShengda = 127,

        /// <summary>
        /// 营口港荟物流
        /// </summary>
        [Description("营口港荟物流")]
        TELBEDEX = 129,

        /// <summary>
        /// 七大洲国际
        /// </summary>
        [Description("七大洲国际")]
        QiDaZhou = 130,

        /// <summary>
        /// 新俄通收
        /// </summary>
        [Description("新俄通收")]
        EtsExpressNew = 131,

        /// <summary>
        /// 飞熊速递
        /// </summary>
        [Description("飞熊速递")]
        FeiXiongExpress = 132,

        /// <summary>
        /// 托尼斯国际
        /// </summary>
        [Description("托尼斯国际")]
        ToniSi = 133,

        /// <summary>
        /// 义乌邮局
        /// </summary>
        [Description("义乌邮局")]
        ValteTixPost = 134,

        /// <summary>
        /// 前雨国际
        /// </summary>
        [Description("前雨国际")]
        QianYu = 135,

        /// <summary>
        /// 阿曼斯 COSEX
        /// </summary>
        [Description("阿曼斯-COSEX")]
        COSEX = 136,

        /// <summary>
        /// 全程动力
        /// </summary>
        [Description("全程动力")]
        Quancheng = 137,

        /// <summary>
        /// 捷优货代
        /// </summary>
        [Description("捷优货代")]
        JieYou = 138,

        /// <summary>
        /// 上海永合
        /// </summary>
        [Description("上海永合")]
        Yonghe = 139,

        /// <summary>
        /// 老罗国际专线
        /// </summary>
        [Description("赋乐驿")]
        LaoLuo = 140,

        /// <summary>
        /// 嘉腾国际货代
        /// </summary>
        [Description("嘉腾国际")]
        JiaTeng = 141,

        /// <summary>
        /// 泰嘉物流
        /// </summary>
        [Description("泰嘉物流")]
        Taijia = 142,

        /// <summary>
        /// 中通
        /// </summary>
        [Description("中通ZTO")]
        ZTO = 143,

        /// <summary>
        /// 乐翔国际速递
        /// </summary>
        [Description("乐翔国际速递")]
        Lexiang = 144,

        /// <summary>
        /// 上海达毅快递
        /// </summary>
        [Description("上海达毅快递")]
        DayiExpress = 145,

        /// <summary>
        /// 捷邮国际物流
        /// </summary>
        [Description("捷邮国际物流")]
        JieyouExpress = 146,

        /// <summary>
        /// 义乌荣邦
        /// </summary>
        [Description("义乌荣邦")]
        ValtetixRb = 147,

        /// <summary>
        /// 艾姆勒
        /// </summary>
        [Description("艾姆勒海外仓储")]
        Imlb2c = 148,

        /// <summary>
        /// 网易速达
        /// </summary>
        [Description("网易速达")]
        Equick = 149,

        /// <summary>
        /// 优美宇通国际物流
        /// </summary>
        [Description("优美宇通国际物流")]
        Aly58 = 150,

        /// <summary>
        /// 天汇国际
        /// </summary>
        [Description("天汇国际")]
        Tianhui = 151,

        /// <summary>
        /// 星前物流
        /// </summary>
        [Description("星前物流")]
        Xingqian = 152,

        /// <summary>
        /// 宇华通物流
        /// </summary>
        [Description("宇华通物流")]
        Yuhuatong = 153,

        /// <summary>
        /// 万欧物流
        /// </summary>
        [Description("万欧物流")]
        OneWorld = 154,

        /// <summary>
        /// 长沙畅湘国际
        /// </summary>
        [Description("长沙畅湘国际")]
        Changxiang = 155,

        /// <summary>
        /// 万邑通海外仓
        /// </summary>
        [Description("万邑通海外仓")]
        Winit = 156,

        /// <summary>
        /// 云图海外仓
        /// </summary>
        [Description("云图海外仓")]
        YunTu = 157,

        /// <summary>
        /// 福鑫国际 无投递
        /// </summary>
        [Description("福鑫国际")]
        FuXin2 = 158,

        /// <summary>
        /// 顺丰海外仓
        /// </summary>
        [Description("顺丰海外仓")]
        SFHaiWai = 159,

        /// <summary>
        /// 万邑通物流
        /// </summary>
        [Description("万邑通物流")]
        WinitMinPacket = 160,

        /// <summary>
        /// 德邦物流
        /// </summary>
        [Description("德邦物流")]
        DBang = 161,

        /// <summary>
        /// 天府盛海外仓
        /// </summary>
        [Description("天府盛海外仓")]
        TFSheng = 162,

        /// <summary>
        /// 浙江雪球
        /// </summary>
        [Description("浙江雪球")]
        ZJXQ = 163,

        /// <summary>
        /// 港森国际
        /// </summary>
        [Description("港森国际")]
        GSGJ = 164,

        /// <summary>
        /// 顺联城国际
        /// </summary>
        [Description("顺联城国际")]
        BelbeDex = 165,

        /// <summary>
        /// CDEK俄罗斯海外仓
        /// </summary>
        [Description("CDEK俄罗斯海外仓")]
        CDEKHaiWai = 166,

        /// <summary>
        /// 夏浦物流
        /// </summary>
        [Description("夏浦物流")]
        XiaPu = 167,

        /// <summary>
        /// 义乌思捷快递
        /// </summary>
        [Description("义乌思捷快递")]
        YWSJ = 168,

        /// <summary>
        /// 羿德国际物流
        /// </summary>
        [Description("羿德国际")]
        YDGJ = 169,

        /// <summary>
        /// 艾递亿国际速递
        /// </summary>
        [Description("艾递亿国际速递")]
        ADY = 170,

        /// <summary>
        /// 浙江百恒国际
        /// </summary>
        [Description("浙江百恒国际")]
        ZJBH = 171,

        /// <summary>
        /// 众兴物流
        /// </summary>
        [Description("众兴物流")]
        ZXWL = 172,

        /// <summary>
        /// 雄飞国际(华磊
        /// </summary>
        [Description("雄飞国际(华磊)")]
        DafeiGuoji2 = 173,

        /// <summary>
        /// 远大物流（华磊）
        /// </summary>
        [Description("远大物流(华磊)")]
        YuanDa = 174,

        /// <summary>
        /// 永满溢物流
        /// </summary>
        [Description("永满溢物流")]
        YMY = 175,

        /// <summary>
        /// 恒捷宇通
        /// </summary>
        [Description("恒捷宇通")]
        HJYT = 176,

        /// <summary>
        /// 实速通海外仓
        /// </summary>
        [Description("实速通海外仓")]
        SSTong = 177,

        /// <summary>
        /// 菜鸟物流
        /// </summary>
        [Description("菜鸟物流")]
        CaiNiao = 178,

        /// <summary>
        /// 腾飞
        /// </summary>
        [Description("eTotal")]
        TengFei = 179,
        /// <summary>
        /// 白桦树俄罗斯海外仓
        /// </summary>
        [Description("白桦树俄罗斯海外仓")]
        TorveNor = 180,
        /// <summary>
        /// 17Post
        /// </summary>
        [Description("17Post")]
        YQPost = 181,
        /// <summary>
        /// 联和国际物流
        /// </summary>
        [Description("联和国际物流")]
        ShenMao = 182,

        /// <summary>
        /// 佳成国际
        /// </summary>
        [Description("佳成国际")]
        JiaCheng = 183,

        /// <summary>
        /// 顺远国际物流
        /// </summary>
        [Description("顺远国际物流")]
        ShunYuan = 184,

        /// <summary>
        /// 杭州金麦
        /// </summary>
        [Description("杭州金麦")]
        HZJM = 185,

        /// <summary>
        /// 传鸽物流
        /// </summary>
        [Description("传鸽物流")]
        CGe = 186,

        /// <summary>
        /// IML中俄快递
        /// </summary>
        [Description("IML中俄快递")]
        IMLPacket = 187,

        /// <summary>
        /// 万达速递
        /// </summary>
        [Description("万达速递")]
        WanDa = 188,

        /// <summary>
        /// 威速易海外仓
        /// </summary>
        [Description("威速易海外仓")]
        WSYOverseas = 189,

        /// <summary>
        /// 北俄物流仓储
        /// </summary>
        [Description("北俄物流仓储")]
        BeiE = 190,

        /// <summary>
        /// 快亿通中俄快递-CDEK
        /// </summary>
        [Description("快亿通中俄快递-CDEK")]
        KYT = 191,

        /// <summary>
        /// 恒丰国际
        /// </summary>
        [Description("恒丰国际")]
        HengFeng = 192,

        /// <summary>
        /// 顺友物流(新)
        /// </summary>
        [Description("顺友物流(新)")]
        ShunYouNew = 193,

        /// <summary>
        /// 杭州诚邮国际
        /// </summary>
        [Description("杭州诚邮国际")]
        ChengYou = 194,

        /// <summary>
        /// HH电子商务有限公司
        /// </summary>
        [Description("HH电子商务有限公司")]
        HH = 195,
        /// <summary>
        /// 中国邮政海外仓
        /// </summary>
        [Description("中国邮政海外仓")]
        CPAMOverseas = 196,

        /// <summary>
        /// YIGANERJING海外仓
        /// </summary>
        [Description("YIGANERJING海外仓")]
        YIGANERJING = 198,

        /// <summary>
        /// 速邮达
        /// </summary>
        [Description("速邮达")]
        SYD = 199,
        /// <summary>
        /// 金运鸟
        /// </summary>
        [Description("金运鸟")]
        JYN = 200,

        /// <summary>
        /// 永康运翔速递
        /// </summary>
        [Description("永康运翔速递")]
        YXSD = 201,

        /// <summary>
        /// 世海供应链物流
        /// </summary>
        [Description("世海供应链物流")]
        SHGYL = 202,

        /// <summary>
        /// E速宝
        /// </summary>
        [Description("E速宝")]
        ESB = 203,

        /// <summary>
        /// 畅达五洲科技有限公司
        /// </summary>
        [Description("畅达五洲科技有限公司")]
        CDWZ = 204,
        /// <summary>
        /// 申利物流
        /// </summary>
        [Description("申利物流")]
        ShenLi = 205,

        /// <summary>
        /// 邮行天下
        /// </summary>
        [Description("邮行天下")]
        Youxtx = 206,

        /// <summary>
        /// 启水国际
        /// </summary>
        [Description("QSGJ")]
        QSGJ = 207,

        /// <summary>
        /// 上海安易捷国际
        /// </summary>
        [Description("上海安易捷国际")]
        SHAYJ = 208,
        /// <summary>
        /// 大周
        /// </summary>
        [Description("大周")]
        HZTK = 209,

        /// <summary>
        /// 辛通物流
        /// </summary>
        [Description("辛通物流")]
        XinTong = 210,

        /// <summary>
        /// 骏亚供应链
        /// </summary>
        [Description("骏亚供应链")]
        YJL = 211,

        /// <summary>
        /// 青石国际
        /// </summary>
        [Description("青石国际")]
        QShi = 212,

        /// <summary>
        /// 虞杰
        /// </summary>
        [Description("虞杰")]
        YJie = 213,

        /// <summary>
        /// 南风国际
        /// </summary>
        [Description("南风国际")]
        NFGJ = 214,

        /// <summary>
        /// 妥瞬国际
        /// </summary>
        [Description("妥瞬国际")]
        TSGJ = 215,
        /// <summary>
        /// 湖南跨境物流（蜂威系统）
        /// </summary>
        [Description("湖南跨境物流")]
        HNKJ = 216,

        /// <summary>
        /// 广州凡士达国际
        /// </summary>
        [Description("广州凡士达国际")]
        GZFSDGJ = 217,

        /// <summary>
        /// 亚翔国际
        /// </summary>
        [Description("亚翔国际")]
        YXGJ = 218,

        /// <summary>
        /// 顺丰-标快特惠
        /// </summary>
        [Description("顺丰-标快特惠")]
        SFTHui = 219,

        /// <summary>
        /// 义达物流
        /// </summary>
        [Description("义达物流")]
        YDWL = 220,

        /// <summary>
        /// 广州满棠国际货运
        /// </summary>
        [Description("广州满棠国际货运")]
        ManTang = 221,

        /// <summary>
        /// J-NET捷网(海外仓)
        /// </summary>
        [Description("J-NET捷网(海外仓)")]
        CydaTixHWC = 222,

        /// <summary>
        /// 朗腾国际俄罗斯专线
        /// </summary>
        [Description("朗腾国际俄罗斯专线")]
        LTGJ = 223,

        /// <summary>
        /// 德升国际
        /// </summary>
        [Description("德升国际")]
        QingSGJ = 224,

        /// <summary>
        /// 义乌纵诚国际货运
        /// </summary>
        [Description("义乌纵诚国际货运")]
        YWZCGJHY = 225,

        /// <summary>
        /// 上海驰鸣国际速运
        /// </summary>
        [Description("上海驰鸣国际速运")]
        SHCMGJSY = 226,
        /// <summary>
        /// 中外运
        /// </summary>
        [Description("中外运")]
        ZWY = 227,

        /// <summary>
        /// 延锦国际
        /// </summary>
        [Description("延锦国际")]
        YJGJ = 228,

        /// <summary>
        /// 华磊系统
        /// </summary>
        [Description("华磊系统")]
        HuaLei = 229,

        /// <summary>
        /// 钮门系统
        /// </summary>
        [Description("钮门系统")]
        NueMen = 230,

        /// <summary>
        /// 易宇通小包系统
        /// </summary>
        [Description("易宇通小包系统")]
        YiYuTong = 231,

        /// <summary>
        /// 易宇通海外仓系统
        /// </summary>
        [Description("易宇通海外仓系统")]
        YiYuTongOver = 232,

        /// <summary>
        /// WMC海外仓系统
        /// </summary>
        [Description("WMC海外仓系统")]
        WmcOver = 233,

        /// <summary>
        /// 速递管家系统
        /// </summary>
        [Description("速递管家系统")]
        SuDi = 234,

        /// <summary>
        /// Emmis系统
        /// </summary>
        [Description("Emmis系统")]
        Emmis = 235,

        /// <summary>
        /// 易仓海外仓系统
        /// </summary>
        [Description("易仓海外仓系统")]
        YiCangOver = 236,

        /// <summary>
        /// 酷仓宝wms小包
        /// </summary>
        [Description("酷仓宝wms小包系统")]
        KuCangBao = 237,

        /// <summary>
        /// 酷仓宝wms海外仓
        /// </summary>
        [Description("酷仓宝wms海外仓系统")]
        KuCangBaoOver = 238,

        /// <summary>
        /// 驿递汇国际速递
        /// </summary>
        [Description("驿递汇国际速递")]
        YTH = 239,

        /// <summary>
        /// Lazada LGS
        /// </summary>
        [Description("LazadaLGS")]
        LazadaPackage = 240,

        /// <summary>
        /// Joom
        /// </summary>
        [Description("Joom")]
        Joom = 241,

        /// <summary>
        /// Shopee
        /// </summary>
        [Description("Shopee")]
        Shopee = 242,

        /// <summary>
        /// Selvinix自定义渠道
        /// </summary>
        [Description("SelviNix自定义物流")]
        SelviNix = 243,

        /// <summary>
        /// 顺移国际
        /// </summary>
        [Description("顺移国际")]
        SYGJ = 244,

        /// <summary>
        /// Ebay橙联
        /// </summary>
        [Description("Ebay橙联")]
        EbayCL = 245,

        /// <summary>
        /// 兴拓物流
        /// </summary>
        [Description("兴拓物流")]
        XKGJ = 246,
        /// <summary>
        /// 深圳鼎博
        /// </summary>
        [Description("深圳鼎博cdek")]
        SZDBcdek = 247,
        /// <summary>
        /// 4px小包
        /// </summary>
        [Description("4PX(新)")]
        FourPXNew = 248,
        /// <summary>
        /// 4px海外仓
        /// </summary>
        [Description("4PX海外仓(新)")]
        FourPXOverseasNew = 249,
        /// <summary>
        /// 恒易通
        /// </summary>
        [Description("恒易通")]
        HYT = 250,

        /// <summary>
        /// 佳邮供应链
        /// </summary>
        [Description("佳邮供应链")]
        JYou = 251,
        /// <summary>
        /// 云邮速递
        /// </summary>
        [Description("云邮速递")]
        YYST = 252,
        /// <summary>
        /// 畅达永越
        /// </summary>
        [Description("畅达永越")]
        XYGJ = 253,
        /// <summary>
        /// 金易捷
        /// </summary>
        [Description("金易捷")]
        JYJ = 254,
        /// <summary>
        /// 超光速
        /// </summary>
        [Description("超光速")]
        CGS = 255,
        /// <summary>
        /// 环世货运
        /// </summary>
        [Description("环世货运")]
        HSHY = 256,
        /// <summary>
        /// 福鑫盛国际货代
        /// </summary>
        [Description("福鑫盛国际货代")]
        DMJHHFMY = 257,
       /// <summary>
       /// 加速运
       /// </summary>
        [Description("加速运")]
        JSY = 258,
        /// <summary>
        /// 天府盛小包
        /// </summary>
        [Description("天府盛小包")]
        TFSXB = 259,

        /// <summary>
        /// 速刻蜂
        /// </summary>
        [Description("速刻蜂")]
        SKF = 260,
        /// <summary>
        /// 斯德克国际物流
        /// </summary>
        [Description("斯德克国际物流")]
        SDKGJWL = 261,

        /// <summary>
        /// 老罗国际物流
        /// </summary>
        [Description("老罗国际物流")]
        LLGJWL = 262,
        /// <summary>
        /// 易达全球
        /// </summary>
        [Description("易达全球")]
        YDQQ = 263,

        /// <summary>
        /// 维斯特诺物流（云仓）
        /// </summary>
        [Description("维斯特诺物流（云仓）")]
        ELTENIA = 264,

        /// <summary>
        /// 国洋运通
        /// </summary>
        [Description("国洋运通")]
        GYYT = 265,
        /// <summary>
        /// 世纪宏利
        /// </summary>
        [Description("世纪宏利")]
        SJHL = 271,

        /// <summary>
        /// 凯晟国际物流
        /// </summary>
        [Description("凯晟国际物流")]
        KCGJWL = 266,
        /// <summary>
        /// 深圳雷翼国际物流
        /// </summary>
        [Description("深圳雷翼国际物流")]
        LYGJ = 269,
        /// <summary>
        /// Ebay橙联交运
        /// </summary>
        [Description("Ebay橙联交运")]
        JIAOYUN = 270,
        /// <summary>
        /// 拓扑链
        /// </summary>
        [Description("拓扑链")]
        Qufahuo = 273,

        /// <summary>
        /// 启诚国际
        /// </summary>
        [Description("启诚国际")]
        RENLALOR = 267,

        /// <summary>
        /// 臻速国际
        /// </summary>
        [Description("臻速国际")]
        ZSGJ = 274,

        /// <summary>
        /// 发去哪
        /// </summary>
        [Description("发去哪")]
        FQN = 275,

        /// <summary>
        /// 俄航达
        /// </summary>
        [Description("俄航达")]
        EHDA = 276,

        /// <summary>
        /// 千象盒子
        /// </summary>
        [Description("千象盒子")]
        QXHZ = 277,

        /// <summary>
        /// 天府盛小包廷广系统走万邑通
        /// </summary>
        [Description("天府盛(旧)")]
        TFSheng1 = 279,

        /// <summary>
        /// 顺丰IBS系统
        /// </summary>
        [Description("顺丰国际IBS")]
        SFHLExpressIBS = 280,

        /// <summary>
        /// 通达俄罗斯海外仓
        /// </summary>
        [Description("通达俄罗斯海外仓")]
        TDELSHWC = 281,

        /// <summary>
        /// 俄罗斯海外仓
        /// </summary>
        [Description("俄罗斯海外仓")]
        CGSGJWL = 282,

        /// <summary>
        /// 驿川巴西海外仓
        /// </summary>
        [Description("驿川巴西海外仓")]
        YCBXHWC = 283,
        /// <summary>
        /// 雷霆国际
        /// </summary>
        [Description("雷霆国际")]
        LLGJ = 284,

        /// <summary>
        /// 杭州谷宁国际物流有限公司
        /// </summary>
        [Description("GNS")]
        STGJ = 285,

        /// <summary>
        /// 北京平达国际物流有限公司
        /// </summary>
        [Description("北京平达国际物流")]
        PDGJWL = 286,

        /// <summary>
        /// 通达国际物流有限公司
        /// </summary>
        [Description("通达国际")]
        TDGJ = 291,

        /// <summary>
        /// 华亚运通
        /// </summary>
        [Description("华亚运通")]
        HYYT = 287,

        /// <summary>
        /// 北京立派国际供应链管理有限公司
        /// </summary>
        [Description("立派国际供应链")]
        WELVIRIO = 297,

        /// <summary>
        /// IML中俄快递（易仓）
        /// </summary>
        [Description("IML中俄快递(易仓)")]
        IMLYC = 301,

        /// <summary>
        /// 全一快递
        /// </summary>
        [Description("全一快递")]
        QYKD = 302,

        /// <summary>
        /// TFShengOverseas = 303 has the same display text, "天府盛海外仓", as TFSheng = 162, so lookups
        /// by display text are ambiguous between them.
        /// </summary>
        [Description("天府盛海外仓")]
        TFShengOverseas = 303,

        /// <summary>
        /// YCang = 304 and YiCang = 300 are different members with different display texts.
        /// </summary>
        [Description("亿仓")]
        YCang = 304,

        /// <summary>
        /// CDEKSZHN = 305 is one of three CDEK entries numbered 305 to 307, each with its own
        /// display text.
        /// </summary>
        [Description("CDEK深圳华南加盟商")]
        CDEKSZHN = 305,

        /// <summary>
        /// CDEKZJHZ = 306 sits between the two other CDEK entries.
        /// </summary>
        [Description("CDEK浙江杭州加盟商")]
        CDEKZJHZ = 306,

        /// <summary>
        /// CDEKZJDKH = 307 is the last of the three consecutive CDEK entries.
        /// </summary>
        [Description("CDEK浙江大客户通道")]
        CDEKZJDKH = 307,
        /// <summary>
        /// 贝加尔海外仓
        /// </summary>
        [Description("贝加尔海外仓")]
        BJE = 308,
        /// <summary>
        /// 玖鼎通国际物流
        /// </summary>
        [Description("玖鼎通国际物流")]
        JDT = 309,
        /// <summary>
        /// 跨竞SHE
        /// </summary>
        [Description("广州SHE")]
        QUATAVIA = 311,
        /// <summary>
        /// 华磊鸿运云仓系统
        /// </summary>
        [Description("华磊WMS系统")]
        HualeiWMS = 310,
        /// <summary>
        /// 畅发国际物流
        /// </summary>
        [Description("畅发国际物流")]
        CFGJ = 312,
        /// <summary>
        /// 恒巽国际货代
        /// </summary>
        [Description("恒巽国际")]
        NORDANIX = 313,

        /// <summary>
        /// SCGJ = 314 has only a Description attribute.
        /// </summary>
        [Description("拾诚国际")]
        SCGJ = 314,

        /// <summary>
        /// DQKJ = 315 is displayed as "德启".
        /// </summary>
        [Description("德启")]
        DQKJ = 315,
        /// <summary>
        /// 借力国际供应链
        /// </summary>
        [Description("借力国际供应链")]
        JLGJ = 316,
        /// <summary>
        /// TLWL = 317 is declared without a blank line before it. Spacing has no effect on the
        /// values.
        /// </summary>
        [Description("唐联物流")]
        TLWL = 317,
        /// <summary>
        /// HYGJ = 318 has only a Description attribute.
        /// </summary>
        [Description("瀚洋国际")]
        HYGJ = 318,
        /// <summary>
        /// GZAS = 319 is the highest value declared before YiCang.
        /// </summary>
        [Description("广州安速物流")]
        GZAS = 319,

        /// <summary>
        /// YiCang = 300 is declared after 319, out of numeric order. Sorting by value places it
        /// before IMLYC = 301.
        /// </summary>
        [Description("易仓系统")]
        YiCang = 300,

        /// <summary>
        /// 浙江邮政接口
        /// </summary>
        [Description("浙江邮政")]
        SYBERIX = 320,

        /// <summary>
        /// DHL ECOMMERCE
        /// </summary>
        [Description("DHL ECOMMERCE")]
        DHL = 321,
        /// <summary>
        /// 大迈海外仓
        /// </summary>
        [Description("大迈海外仓")]
        DMHWC = 322,
        /// <summary>
        /// 远升国际物流
        /// </summary>
        [Description("远升国际物流")]
        XSGYL = 323,
        /// <summary>
        /// 如易海外仓
        /// </summary>
        [Description("如易海外仓")]
        RYHWC = 324,
        /// <summary>
        /// 一来
        /// </summary>
        [Description("一来")]
        YL = 325,

        /// <summary>
        /// PSA海外仓
        /// </summary>
        [Description("PSA海外仓")]
        PSA = 326,

        /// <summary>
        /// 贝加尔海外仓
        /// </summary>
        [Description("贝加尔海外仓")]
        BJEHWC = 327,
        /// <summary>
        /// 中邮国际部大宗组
        /// </summary>
        [Description("中邮国际部大宗组")]
        ZYGJ = 328,

        /// <summary>
        /// 河南邮政电商跨境专线
        /// </summary>
        [Description("河南邮政电商跨境专线")]
        HNYZ = 329,
        /// <summary>
        /// Kingexmis云桥
        /// </summary>
        [Description("Kingexmis云桥")]
        Kingexmis = 330,


        /// <summary>
        /// 浙江金来国际物流有限公司
        /// </summary>
        [Description("浙江金来国际物流有限公司")]
        JLWL = 331,

        /// <summary>
        /// 卓誉国际
        /// </summary>
        [Description("卓誉国际")]
        ZHUOYU = 332,

        /// <summary>
        /// 纬狮物流
        /// </summary>
        [Description("纬狮物流")]
        WSWL = 333,
        /// <summary>
        /// 志腾物流
        /// </summary>
        [Description("志腾物流")]
        ZTGJ = 334,
        /// <summary>
        /// 谷仓海外仓
        /// </summary>
        [Description("谷仓海外仓")]
        GCHWC = 335,

        /// <summary>
        /// 大迈未来
        /// </summary>
        [Description("大迈未来")]
        DMWL = 336,

        /// <summary>
        /// 莆田永通物流
        /// </summary>        
        [Description("莆田永通物流")]
        PTYT = 337,

        /// <summary>
        /// 极兔国际
        /// </summary>
        [Description("极兔国际")]
        JTGJ = 338,

        /// <summary>
        /// 千象盒子
        /// </summary>
        [Description("千象盒子专线小包")]
        QianXiang = 339,

        /// <summary>
        /// TikTok-线上发货
        /// </summary>
        [Description("TikTok-线上发货")]
        TikTokPackage=350,

        /// <summary>
        /// Miravia-线上发货
        /// </summary>
        [Description("Miravia-线上发货")]
        Miravia=360,

        /// <summary>
        /// AirToAbroad（钮门系统 NueMen）
        /// </summary>
        [Description("AirToAbroad")]
        AirToAbroad = 361,
        /// <summary>
        /// ChinaPostECS（钮门系统 NueMen）
        /// </summary>
        [Description("ChinaPostECS")]
        ChinaPostECS = 362,
        /// <summary>
        /// ChinaPostRZ（钮门系统 NueMen）
        /// </summary>
        [Description("ChinaPostRZ")]
        ChinaPostRZ = 363,
        /// <summary>
        /// 小度相对云仓（钮门系统 NueMen）
        /// </summary>
        [Description("小度相对云仓")]
        小度相对云仓 = 364,
        /// <summary>
        /// E邮通（钮门系统 NueMen）
        /// </summary>
        [Description("E邮通")]
        E邮通 = 365,
        /// <summary>
        /// 振华（钮门系统 NueMen）
        /// </summary>
        [Description("振华")]
        振华 = 366,
        /// <summary>
        /// 义乌联捷（钮门系统 NueMen）
        /// </summary>
        [Description("义乌联捷")]
        义乌联捷 = 367,
        /// <summary>
        /// 中活（钮门系统 NueMen）
        /// </summary>
        [Description("中活")]
        中活 = 368,
        /// <summary>
        /// DSWL（钮门系统 NueMen）
        /// </summary>
        [Description("DSWL")]
        DSWL = 369,
        /// <summary>
        /// 华丰阳光（钮门系统 NueMen）
        /// </summary>
        [Description("华丰阳光")]
        华丰阳光 = 370,
        /// <summary>
        /// 飞畅（钮门系统 NueMen）
        /// </summary>
        [Description("飞畅")]
        飞畅 = 371,
        /// <summary>
        /// 鼎晟（钮门系统 NueMen）
        /// </summary>
        [Description("鼎晟")]
        鼎晟 = 372,
        /// <summary>
        /// 水王星标保底E邮保（钮门系统 NueMen）
        /// </summary>
        [Description("水王星标保底E邮保")]
        水王星标保底E邮保 = 373,
        /// <summary>
        /// IML完税资料（钮门系统 NueMen）
        /// </summary>
        [Description("IML完税资料")]
        IML完税资料 = 374,
        /// <summary>
        /// 宏润专怡达小包（钮门系统 NueMen）
        /// </summary>
        [Description("宏润专怡达小包")]
        宏润专怡达小包 = 375,
        /// <summary>
        /// 易盛通（钮门系统 NueMen）
        /// </summary>
        [Description("易盛通")]
        易盛通 = 376,
        /// <summary>
        /// 沃享（钮门系统 NueMen）
        /// </summary>
        [Description("沃享")]
        沃享 = 377,
        /// <summary>
        /// 专营E邮包（钮门系统 NueMen）
        /// </summary>
        [Description("专营E邮包")]
        专营E邮包 = 378,
        /// <summary>
        /// 金索（钮门系统 NueMen）
        /// </summary>
        [Description("金索")]
        金索 = 379,
        /// <summary>
        /// 优美（钮门系统 NueMen）
        /// </summary>
        [Description("优美")]
        优美 = 380,
        /// <summary>
        /// COSEX新泰新俄宝挂号（钮门系统 NueMen）
        /// </summary>
        [Description("COSEX新泰新俄宝挂号")]
        COSEX新泰新俄宝挂号 = 381,
        /// <summary>
        /// CDEK轻小件（钮门系统 NueMen）
        /// </summary>
        [Description("CDEK轻小件")]
        CDEK轻小件 = 382,
        /// <summary>
        /// 中邮爱沙尼亚专线挂号（钮门系统 NueMen）
        /// </summary>
        [Description("中邮爱沙尼亚专线挂号")]
        中邮爱沙尼亚专线挂号 = 383,
        /// <summary>
        /// E邮宝顺丰专线（钮门系统 NueMen）
        /// </summary>
        [Description("E邮宝顺丰专线")]
        E邮宝顺丰专线 = 384,
        /// <summary>
        /// 芬兰航修专线（钮门系统 NueMen）
        /// </summary>
        [Description("芬兰航修专线")]
        芬兰航修专线 = 385,
        /// <summary>
        /// 义乌联捷亚马逊轻小件（钮门系统 NueMen）
        /// </summary>
        [Description("义乌联捷亚马逊轻小件")]
        义乌联捷亚马逊轻小件 = 386,
        /// <summary>
        /// 俄优达（钮门系统 NueMen）
        /// </summary>
        [Description("俄优达")]
        俄优达 = 387,
        /// <summary>
        /// 金风沙（钮门系统 NueMen）
        /// </summary>
        [Description("金风沙")]
        金风沙 = 388,
        /// <summary>
        /// 易客达商业专递（钮门系统 NueMen）
        /// </summary>
        [Description("易客达商业专递")]
        易客达商业专递 = 389,
        /// <summary>
        /// SuDiJFK（速递管家系统 SuDi）
        /// </summary>
        [Description("SuDiJFK")]
        SuDiJFK = 390,
        /// <summary>
        /// SuDiABDXLFOV（速递管家系统 SuDi）
        /// </summary>
        [Description("SuDiABDXLFOV")]
        SuDiABDXLFOV = 391,
        /// <summary>
        /// SuDiPoste（速递管家系统 SuDi）
        /// </summary>
        [Description("SuDiPoste")]
        SuDiPoste = 392,
        /// <summary>
        /// CDEK_DE（俄罗斯快递CDEK系统 CDEKSystem）
        /// </summary>
        [Description("CDEK_DE")]
        CDEK_DE = 393,
        /// <summary>
        /// CDEK_PL（俄罗斯快递CDEK系统 CDEKSystem）
        /// </summary>
        [Description("CDEK_PL")]
        CDEK_PL = 394,
        /// <summary>
        /// CDEK_UZ（俄罗斯快递CDEK系统 CDEKSystem）
        /// </summary>
        [Description("CDEK_UZ")]
        CDEK_UZ = 395,
        /// <summary>
        /// YiXiaoYuNiao（易宇通海外仓系统 YiYuTongOver）
        /// </summary>
        [Description("YiXiaoYuNiao")]
        YiXiaoYuNiao = 396,
        /// <summary>
        /// YiXiaoYuNiao_SZ（易宇通海外仓系统 YiYuTongOver）
        /// </summary>
        [Description("YiXiaoYuNiao_SZ")]
        YiXiaoYuNiao_SZ = 397,
        /// <summary>
        /// YiXiao_CZ（易宇通海外仓系统 YiYuTongOver）
        /// </summary>
        [Description("YiXiao_CZ")]
        YiXiao_CZ = 398,
        /// <summary>
        /// YiYiSheng（易宇通海外仓系统 YiYuTongOver）
        /// </summary>
        [Description("YiYiSheng")]
        YiYiSheng = 399,
        /// <summary>
        /// YiYiSheng_CSW（易宇通海外仓系统 YiYuTongOver）
        /// </summary>
        [Description("YiYiSheng_CSW")]
        YiYiSheng_CSW = 400,
        /// <summary>
        /// YiYiSheng_SZ（易宇通海外仓系统 YiYuTongOver）
        /// </summary>
        [Description("YiYiSheng_SZ")]
        YiYiSheng_SZ = 401,
        /// <summary>
        /// DDY（艾姆勒海外仓储系统 Imlb2c）
        /// </summary>
        [Description("DDY")]
        DDY = 402,

        // The logistics centre's own entries: list markers and the domestic couriers it offers first.
        [Description("全部")]
        All = -1,
        [Description("查看更多")]
        InvalidCompany = -2,
        [Description("优选物流")]
        Better = -3,
        [Description("SEL")]
        SEL = 1000,
        [Description("申通快递")]
        STO = 1001,
        [Description("圆通速递")]
        YTO = 1002,
        [Description("百世汇通")]
        HHTT = 1003,
        [Description("汇通快运")]
        HTKY = 1004,
        [Description("韵达快递")]
        YUNDA = 1005,
        [Description("中国邮政EMS")]
        EMS = 1006,
        [Description("京东物流")]
        JDWL = 1007,
        [Description("宅急送")]
        ZJS = 1008,
        [Description("自送")]
        DIRECT = 1009,
    }
}
