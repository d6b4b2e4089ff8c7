/*
 * Wraps one CaiNiaoPrintOrder with its preview path and print outcome; the constructor starts
 * Status at PrintStatus.Await, a value kept on the result apart from the order's own PrintStatus
 * property.
 */
using System;
using JSON.GTA.API;

namespace JSON.GTA.Entity.CaiNiao
{
    public class CaiNiaoPrintResult
    {
        public CaiNiaoPrintResult(CaiNiaoPrintOrder order, string path)
        {
            this.PrintOrder = order;
            this.PreviewURL = path;
            this.Status = PrintStatus.Await;
        }

        public CaiNiaoPrintOrder PrintOrder { get; private set; }

        public PrintStatus Status { get; set; }

        public String PreviewURL { get; set; }

        public String Msg { get; set; }

        public String Detail { get; set; }
        /// <summary>
        /// 此次打印的PDF文件流
        /// </summary>
        public byte[] PrintByteData { get; set; }
    }
}
