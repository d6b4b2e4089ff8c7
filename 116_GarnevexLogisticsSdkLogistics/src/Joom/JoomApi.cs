/*
 * Sends a ProposerLogisticsNoModel to the LogisticsInit path of the GetJoomHost address with the
 * stored token, and returns its typed result.
 */
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Logistics.Joom.Model;

namespace Garnevex.Logistics.Sdk.Logistics.Joom
{
    /// <summary>
    /// JoomEMS预处理
    /// </summary>
    internal class JoomApi
    {
        /// <summary>
        /// Set once in the constructor and reused for every request.
        /// </summary>
        private readonly string _token;

        public JoomApi(string token)
        {
            _token = token;
        }
        internal ResponseResult<SetProposerLogisticsNoModel> GetJoomLogisticsFrontInfo(ProposerLogisticsNoModel model)
        {
            return PlatformUtils.Request<SetProposerLogisticsNoModel>(PlatformUtils.GetJoomHost() + "/Logistics/LogisticsInit", model, _token);
        }
    }
}
