/*
 * Defines two result wrappers: ReturnAliModel carries a code, error text and a success flag, and
 * ReturnAliFrontModel adds a list of shipped order items.
 */
using Ms.Lazada.Model;
using System.Collections.Generic;

namespace Ms.Lazada.Model
{
    /// <summary>
    /// 返回模型
    /// </summary>
    public class ReturnAliModel
    {
       

        public string Code { get; set; }


        public string Error { get; set; }
        public bool IsSuccess { get; set; }

       
    }

    /// <summary>
    /// 返回模型
    /// </summary>
    public class ReturnAliFrontModel
    {
        public string Code { get; set; }

        public string Error { get; set; }
        public bool IsSuccess { get; set; }
        /// <summary>
        /// Reuses LogisticsFrontReuModel.Order_Items, so each entry brings tracking number,
        /// provider and package id.
        /// </summary>
        public List<LogisticsFrontReuModel.Order_Items> DateList { get; set; }
    }
}
