/*
 * Builds an order-number prefix from the current member's id, holds a shared static dictionary,
 * and turns exceptions into user messages through GetExceptionMessage.
 */
using System;
using System.Collections.Generic;
using JSON.GTA.ControlLibrary;
using JSON.GTA.API.Contract;
using System.ServiceModel;

namespace JSON.GTA.Logistics.SoldaLio
{
    static class Helper
    {
        public static string GetOrderNumPrefix()
        {
            var memberId = ApiClient.GetMemberInfo().Id.ToString();
            // Keeps the id's last two characters, so id 12345 gives "G45" and id 7 gives "G07".
            if (memberId.Length > 1)
            {
                return string.Format("G{0}", memberId.Substring(memberId.Length - 2));
            }
            else
            {
                return string.Format("G0{0}", memberId);
            }
        }

        public static Dictionary<string, string> SmtAddressIdDic = new Dictionary<string, string>();

        public static bool HandleException(Exception ex, bool isHandle = true)
        {
            FaultException<ErrorMsg> faultException = ex as FaultException<ErrorMsg>;
            if (faultException != null)
            {
                // ErrorMsg service faults count as handled, and no message is shown.
                return true;
            }
            if (isHandle)
            {
                // Other exceptions are shown and return false, or are rethrown when isHandle is
                // false.
                MessageBoxHelper.ShowMessage(Helper.GetExceptionMessage(ex));
                return false;
            }
            throw ex;
        }

        public static string GetExceptionMessage(Exception ex)
        {
            FaultException<ErrorMsg> faultException = ex as FaultException<ErrorMsg>;
            // ErrorMsg faults use the detail's message.
            return faultException == null ? ex.Message : faultException.Detail.Message;
        }
    }
}
