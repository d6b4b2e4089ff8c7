/*
 * Declares one parameterless seller query returning a MiraviaResponse of
 * MiraviaSellerRelationResult.
 */
using MS.Miravia.SDK.Api;
using MS.Miravia.SDK.Dtos.Response;

namespace MS.Miravia.SDK.Interface;

public interface IMiraviaSeller
{
    MiraviaResponse<MiraviaSellerRelationResult> Query();
}
