/*
 * Maps a LogisticsOrder2 onto a NiumenLogisticsOrderLDO. The item type comes from the company,
 * while the declaration number and payer come from the order's tax type and the shop's tax
 * setting. Receiver fields are copied with double quotes replaced by spaces, and products are
 * converted through ToProductListLDO. The old tracking number is carried over only when it
 * contains no Chinese characters.
 */
using JSON.GTA.BLL;
using JSON.GTA.Entity;
using JSON.GTA.Logistics.SyveDor.Properties;
using JSON.LogisticsDock;
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace JSON.GTA.Logistics.SyveDor
{
    public static class LogisticsOrder2ExtensionMethod
    {
        public static NiumenLogisticsOrderLDO ConverterToNiumenLDO(this LogisticsOrder2 order, LogisticsCompany company, string paostArea)
        {
            NiumenItemType niumenItemType;
            // Only 宁波旭日EUB专线 ships as 文件; every other company uses 包裹.
            switch (company)
            {
                case LogisticsCompany.宁波旭日EUB专线:
                    niumenItemType = NiumenItemType.文件;
                    break;
                default:
                    niumenItemType = NiumenItemType.包裹;
                    break;
            }

            // Matches any single character in the CJK range U+4E00 to U+9FA5; it is used on the
            // tracking number below.
            Regex regex = new Regex("[\u4e00-\u9fa5]");

            var CSIDCard = string.Empty;//申报单号


            // Defaults to sender monthly billing; only the None tax type switches the payer to the
            // receiver.
            var CPayDir = NiumenCPayDir.发件人月结;//支付方式

            string Tax = SettingBLL.CreateInstance().GetTax(order.CurrentShop.ShopId);

            // Iss uses the order's own IossNum, while Ioss and New use the shop's tax number. Any
            // other value keeps the empty declaration number and sender billing.
            switch (order.AlreadyTaxedType)
            {
                case EUOrderType.Iss:
                    //ISS
                    CSIDCard = order.IossNum;
                    break;
                case EUOrderType.Ioss:
                    //IOSS
                    CSIDCard = Tax;
                    break;
                case EUOrderType.New:
                    //NEW
                    CSIDCard = Tax;
                    break;
                case EUOrderType.None:
                    CSIDCard = "";
                    CPayDir = NiumenCPayDir.收件人付;
                    break;
            }

            // Mobile falls back to Tel when it is null or shorter than six characters, so "12345"
            // yields Tel. Tel falls back to Mobile only when Tel is non-null and under six
            // characters; a null Tel makes the lifted comparison false and stays null.
            var niumenLDO = new NiumenLogisticsOrderLDO()
            {
                CCNo = order.Number,//报关单号
                CGUnit = string.Empty, //物品单位
                City = order.Receiver.City?.Replace("\"", " "),//收件人城市
                CMoney = string.Empty,//申报价值币种
                Company = string.Empty,//收件人公司
                Contact = order.Receiver.Name?.Replace("\"", " "),//收件人姓名
                COrigin = string.Empty,//原产国
                CountryCn = order.Receiver.Country?.NameCN,//目的地国家名称(中文）
                CountryCode = order.Receiver.Country?.Code,//目的地国家简码
                CountryEn = order.Receiver.Country?.NameEN?.Replace("\"", " "),//目的地国家名称(英文)
                DeclaleValue = (decimal)order.DeclareValue,//申报价值
                DeclaleWeight = (decimal)order.DeclareWeight,//申报重量
                Email = order.Receiver.Email,//收件人邮箱
                EmsDefineKind = string.Empty,//EMS大客户注册下单批次号
                ErrorMessage = string.Empty,//下订单错误信息
                FDValue = string.Empty,//发票金额（商品申报价值总和）
                FGCRate = string.Empty,//发票：法国清关比例加价
                FGCustom = string.Empty,//发票：法国十人项目清关金额
                FGoods = string.Empty,//发票：发票商品总数量
                LogisticsWay = null,//物流方式
                Mobile = (order.Receiver.Mobile?.Length ?? 0) < 6 ? order.Receiver.Tel : order.Receiver.Mobile,//收件人手机,
                NiumenItemType = niumenItemType,//包裹类型（对应物流有文件，包裹
                NiumenLanguage = NiumenLanguage.简体中文,//语言（英文，简体中文）
                Number = order.Number,//订单号
                Pickup = null,//揽件信息
                Postcode = order.Receiver.Postcode,//收件人邮编
                PostArea = paostArea,//邮编分区
                ProductList = order.Products.ToList().ToProductListLDO(company),//商品信息列表,订单商品
                Province = order.Receiver.Province?.Replace("\"", " "),//收件人省份
                Quantity = order.Quantity,//物品件数
                Remark = order.Remark,//备注
                CRIDCard = order.DutyCpf,//收件人身份证
                CSIDCard = CSIDCard,//申报单号
                CPayDir = CPayDir,//支付方式
                Sender = null,//发件人信息
                Street1 = order.Receiver.Street1?.Replace("\"", " "),//收件人街道1
                Street2 = order.Receiver.Street2?.Replace("\"", " "),//收件人街道2
                Tel = order.Receiver.Tel?.Length < 6 ? order.Receiver.Mobile : order.Receiver.Tel,//收件人电话
            };
            // A blank tracking number, or one containing any Chinese character, leaves
            // TrackingNumber unset.
            if (!string.IsNullOrWhiteSpace(order.OldLogistics.TrackingNumber) && !regex.IsMatch(order.OldLogistics.TrackingNumber))
            {
                niumenLDO.TrackingNumber = order.OldLogistics.TrackingNumber;//货运单号
            }
            return niumenLDO;
        }
    }
}
