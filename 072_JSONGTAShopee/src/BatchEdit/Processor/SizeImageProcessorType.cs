using JSON.GTA.BatchEditBase;
using JSON.GTA.Shopee.BatchEdit.Dialog;
using JSON.GTA.Shopee.BatchEdit.FilterHandle;
using JSON.GTA.Shopee.BatchEdit.ReplaceHandle;
using JSON.GTA.Shopee.BatchEdit.ViewModel;
using JSON.GTA.Shopee.Entity;
using System.Windows;

namespace JSON.GTA.Shopee.BatchEdit.Processor
{
    /// <summary>
    /// Choices for editing size images: replace or remove.
    /// </summary>
    public enum SizeImageProcessorType
    {
        Replace,
        Remove,
    }
}
