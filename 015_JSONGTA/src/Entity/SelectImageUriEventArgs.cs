/*
 * Carries a picture request. The raiser fixes the shop and the source when it constructs the
 * event, and both cannot change afterwards. The handler then sets Images or Cancel, and the raiser
 * reads them once the event returns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// 选择图片:请求方给出店铺和来源,处理方填入所选图片,或取消
    /// </summary>
    public class SelectImageUriEventArgs : CancelEventArgs
    {
        public SelectImageUriEventArgs(OnlineShop currentShop, SelectImageType type)
        {
            CurrentShop = currentShop;
            Type = type;
        }

        public OnlineShop CurrentShop { get; private set; }

        public SelectImageType Type { get; private set; }

        /// <summary>
        /// Left null until a handler fills it; a raiser should check Cancel before reading it.
        /// </summary>
        public IEnumerable<Uri> Images { get; set; }
    }
}
