using System;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.Ali.Entity;
using QimenCloud.Api.scene6h9hgk3463.Response;

namespace JSON.GTA.Ali.API
{
    /// <summary>
    /// The shop's product detail modules as the platform lists them; a state or kind it does not
    /// name is read as the first one.
    /// </summary>
    public static class DetailMapping
    {
        public static IEnumerable<ProductDetailModuleInfo> Mapping(this AliexpressPostproductFinddetailmodulelistbyqureyResponse response)
        {
            var modules = response?.Result?.AeopDetailModuleList;
            if (modules == null)
            {
                return new ProductDetailModuleInfo[0];
            }
            return modules.Select(m => new ProductDetailModuleInfo
            {
                Id = m.Id,
                Name = m.Name,
                Type = Enum.TryParse(m.Type, true, out ModuleType type) ? type : ModuleType.Custom,
                Status = Enum.TryParse(m.Status, true, out DetailModuleState status) ? status : DetailModuleState.tbd,
                DisplayContent = m.DisplayContent,
                ModuleContents = m.ModuleContents,
                CreatedDate = m.GmtCreate.ToDateTime(DateTime.Now),
                ModifiedDate = m.GmtModified.ToDateTime(DateTime.Now)
            }).ToList();
        }
    }
}
