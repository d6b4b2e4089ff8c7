using System.Collections.Generic;
using GTA.Collect.Model.CollectBox;
using JSON.GTA.Entity;

namespace JSON.GTA.CaptureData.CaptureDelegate
{
    /// <summary>
    /// Opens the detail-template window: isAdd for a new template (the existing ones given), else the template to edit.
    /// </summary>
    public delegate void CallBackDetailTemplates(bool isAdd, List<DetailTemplateEntity> listExistTemplates, DetailTemplateEntity template);

    /// <summary>
    /// Hands captured products to the platform part, which imports them into the shop (directly, or through its
    /// own import window); true when they were imported.
    /// </summary>
    public delegate bool? ImportProduct(CaptureProduct[] products, bool isDirectly, OnlineShop currentShop, CallBackDetailTemplates detailTemplates);

    /// <summary>
    /// The same hand-over for the parts whose import always opens their import window.
    /// </summary>
    public delegate bool? ImportProductToShop(CaptureProduct[] products, OnlineShop currentShop, CallBackDetailTemplates detailTemplates);
}
