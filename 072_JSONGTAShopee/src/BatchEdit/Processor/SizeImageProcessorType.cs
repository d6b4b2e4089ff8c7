/*
 * Enumerates two processing kinds, Replace and Remove.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Shopee.Entity;
using System.Windows;

namespace JSON.GTA.Shopee.BatchEdit.Processor
{
    public enum SizeImageProcessorType
    {
        Replace,
        Remove,
    }
}
