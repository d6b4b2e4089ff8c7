/*
 * Turns a freight-template list response into a list of AliFreightTemplate objects, copying each
 * template's id, default flag and name.
 */
using System.Collections.Generic;
using System.Linq;
using QimenCloud.Api.scene6h9hgk3463.Response;
using JSON.GTA.Ali.Entity;

namespace JSON.GTA.Ali.API
{
    public static class FreightMapping
    {
        public static IList<AliFreightTemplate> Mapping(this AliexpressFreightListfreighttemplateResponse response)
        {
            // Returns null rather than an empty list when the response, its template list, or the
            // list's contents are missing, so callers must check for null.
            if (response != null && response.AeopFreightTemplateDTOList != null && response.AeopFreightTemplateDTOList.Any())
            {
                return response.AeopFreightTemplateDTOList.Select(f =>
                {
                    return new AliFreightTemplate()
                    {
                        ID = f.TemplateId,
                        IsDefault = f.IsDefault,
                        Name = f.TemplateName
                    };
                }).ToList();
            }
            return null;
        }

    }
}
