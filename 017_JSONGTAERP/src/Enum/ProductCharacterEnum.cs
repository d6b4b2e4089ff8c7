/*
 * Each member is a single bit, so a product's traits are their OR, e.g. IsLiquid | IsFragile is
 * 72, and None sets no bit.
 */
using System;

namespace JSON.GTA.ERP.Enum
{
    /// <summary>
    /// 商品特性，按位存储（DB端的值为 4 8 16 32 64 ...）
    /// </summary>
    [Flags]
    public enum ProductCharacterEnum
    {
        None = 0,
        IncludeBattery = 4,
        IsLiquid = 8,
        IsCosmetic = 16,
        IsPureBattery = 32,
        IsFragile = 64,
        IsPowder = 128,
        IncludeMetal = 256,
        IsFlammable = 512,
        IncludeNonLiquidCosmetic = 1024,
        IncludeSpecialItem = 2048
    }
}
