/*
 * Defines the public entry points of a logistics carrier service and one concrete subclass that
 * reads its service address from app settings. SubmitOrder works in two steps: CreateSubmitData
 * turns the order into a string, and Submit sends that string. Account is kept on the instance
 * after each call and replaced by the next call, so implementations read whichever account was
 * passed last. The factory uses only the name of its company enum and always builds a
 * NiumenCompanyLogisticsApi.
 */
using JSON.GTA.LogisticsDock.Model;
using System;
using System.Collections.Generic;
using System.Configuration;

namespace JSON.LogisticsDock
{
    /// <summary>
    /// 物流对接服务基类。每个公开方法先校验账号和参数，再把账号留给子类签名，然后调用子类的实现。
    /// </summary>
    public abstract class LogisticsApi
    {
        /// <summary>
        /// 当前请求使用的账号
        /// </summary>
        protected LogisticsAccountLDO Account { get; private set; }

        /// <summary>
        /// 创建物流公司的对接服务。服务地址取自 appSettings 的 "LogisticsDock:公司名"。
        /// </summary>
        public static LogisticsApi CreateLogisticsService(Enum company, bool isEUB)
        {
            // Any enum type is accepted; only the value's ToString() is used. The setting is read
            // in ServiceUrl, not here, so a missing entry does not fail construction.
            return new NiumenCompanyLogisticsApi(company.ToString(), isEUB);
        }

        public SubmitResultLDO SubmitOrder(LogisticsAccountLDO account, LogisticsOrderLDO order)
        {
            UseAccount(account);
            // Runs after the account is stored, so a rejected order still leaves Account replaced.
            ValidateOrderDataType(order);
            return Submit(CreateSubmitData(order));
        }

        public IList<LogisticsChannelLDO> GetChannels(LogisticsAccountLDO account)
        {
            UseAccount(account);
            return GetChannels();
        }

        public IList<LabelTypeLDO> GetLabelType(LogisticsAccountLDO account)
        {
            UseAccount(account);
            return GetLabelType();
        }

        public string PrintLabel(LogisticsAccountLDO account, PrintParameterLDO printParameter, List<string> args)
        {
            UseAccount(account);
            ValidatePrintParameterDataType(printParameter);
            return PrintLabel(printParameter, args);
        }

        public byte[] PrintLabelByte(LogisticsAccountLDO account, PrintParameterLDO printParameter, List<string> args, LogisticsCompanyLDO company)
        {
            UseAccount(account);
            ValidatePrintParameterDataType(printParameter);
            return PrintLabelByte(printParameter, args, company);
        }

        public SubmitResultLDO QueryLogisticsInfo(LogisticsAccountLDO account, string number)
        {
            UseAccount(account);
            return QueryLogisticsInfo(number);
        }

        public bool VerifyAccount(LogisticsAccountLDO account)
        {
            UseAccount(account);
            return VerifyAccount();
        }

        private void UseAccount(LogisticsAccountLDO account)
        {
            // Validation comes before the assignment, so an account the subclass rejects does not
            // replace the previous one.
            ValidateAccountDataType(account);
            Account = account;
        }

        protected abstract string CreateSubmitData(LogisticsOrderLDO order);

        protected abstract SubmitResultLDO Submit(string submitData);

        protected abstract IList<LogisticsChannelLDO> GetChannels();

        protected abstract IList<LabelTypeLDO> GetLabelType();

        protected abstract string PrintLabel(PrintParameterLDO printParameter, List<string> args);

        protected abstract byte[] PrintLabelByte(PrintParameterLDO printParameter, List<string> args, LogisticsCompanyLDO company);

        protected abstract SubmitResultLDO QueryLogisticsInfo(string number);

        protected abstract bool VerifyAccount();

        protected abstract void ValidateOrderDataType(LogisticsOrderLDO order);

        protected abstract void ValidatePrintParameterDataType(PrintParameterLDO printParameter);

        protected abstract void ValidateAccountDataType(LogisticsAccountLDO account);
    }

    /// <summary>
    /// 按物流公司配置服务地址的牛门接口
    /// </summary>
    internal class NiumenCompanyLogisticsApi : NiumenLogisticsApi
    {
        /// <summary>
        /// Used as the suffix of the appSettings key.
        /// </summary>
        private readonly string _company;

        public NiumenCompanyLogisticsApi(string company, bool isEUB) : base(isEUB)
        {
            _company = company;
        }

        protected override string ServiceUrl
        {
            get
            {
                // Read on every access rather than cached. TrimEnd strips every trailing slash, so
                // a value ending in "//" loses both.
                var url = ConfigurationManager.AppSettings["LogisticsDock:" + _company];
                // A missing, empty or whitespace-only entry throws, with a message naming the
                // company and the expected key.
                if (string.IsNullOrWhiteSpace(url))
                    throw new Exception(string.Format("未配置{0}的服务地址(LogisticsDock:{0})", _company));
                return url.TrimEnd('/');
            }
        }
    }
}
