using System;

namespace JSON.GTA.Excel
{
    /// <summary>
    /// Excel列明特性
    /// </summary>
    public class ExcelColumnAttribute : Attribute
    {
    }
}
