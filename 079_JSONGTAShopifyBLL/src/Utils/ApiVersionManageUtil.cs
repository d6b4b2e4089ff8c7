using System;
using System.Globalization;
using JSON.GTA.Entity;
using JSON.GTA.Shopify.Tasks;
using MS.Shopify.Sdk;

namespace JSON.GTA.Shopify.Tasks
{
    /// <summary>
    /// The product jobs that ask before they run.
    /// </summary>
    public enum TaskType
    {
        DownLoadSelectProduct,
        BatchAddProduct
    }
}

namespace JSON.GTA.Shopify.BLL.Utils
{
    /// <summary>
    /// The Shopify API version the calls use (the SDK's ApiVersion, "yyyy-MM"): Shopify serves a version for twelve
    /// months after its release.
    /// </summary>
    public static class ApiVersionManageUtil
    {
        /// <summary>
        /// True when the job may run: the version is still served, or the user goes on with an expired one.
        /// </summary>
        public static bool ConfirmBeforeTask(OnlineShop shop, TaskType taskType)
        {
            DateTime released;
            if (DateTime.TryParseExact(ShopifyBase.ApiVersion, "yyyy-MM", CultureInfo.InvariantCulture, DateTimeStyles.None, out released)
                && released.AddMonths(12) < DateTime.Today)
            {
                return UserInterfaceFactory.Message.ConfirmYesNo(string.Format("Shopify接口版本{0}已停止服务，{1}的操作可能失败，是否继续？", ShopifyBase.ApiVersion, shop));
            }
            return true;
        }
    }
}
