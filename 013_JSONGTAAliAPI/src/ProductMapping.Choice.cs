/*
 * Maps two AliExpress product API responses to the program's entities: the size charts of a
 * category, and the prohibited words found in a product. A null response or a missing result gives
 * an empty array rather than null.
 */
using QimenCloud.Api.scene6h9hgk3463.Response;
using System;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Entity;

namespace JSON.GTA.Ali.API
{
    /// <summary>
    /// The size-chart and prohibited-word mappings of the Choice product API (098); the rest of
    /// ProductMapping stays out of the build.
    /// </summary>
    public static partial class ProductMapping
    {
        public static ProductSizeChart[] Mapping(this AliexpressPostproductGetsizechartinfobycategoryiResponse response)
        {
            if (response != null)
            {
                // An empty list takes the same path as a missing one.
                if (response.Result?.SizechartDTOList?.Any() == true)
                {
                    // IsDefault is converted with false passed as the default value.
                    return response.Result.SizechartDTOList.Select(s => new ProductSizeChart
                                                                        {
                                                                            Default = ConvertExt.ToBoolean(s.IsDefault, false),
                                                                            ModelName = s.ModelName,
                                                                            Name = s.Name,
                                                                            SizeChartId = s.SizechartId
                                                                        }).ToArray();
                }
            }
            return new ProductSizeChart[0];
        }
        
        /// <summary>
        /// Collected in a list because the number of words is known only after all four lists are
        /// read.
        /// </summary>
        public static ProhibitedInfo[] Mapping(this AliexpressPostproductFindproductprohibitedwordsResponse response)
        {
            var result = new List<ProhibitedInfo>();
            var info = response?.Result;
            if (info != null)
            {
                // The four lists are appended in the order detail, keywords, properties, title,
                // each word tagged with the kind of its list; a null list is skipped.
                if (info.DetailProhibitedWord != null)
                {
                    result.AddRange(info.DetailProhibitedWord.Select(s => s.Mapping(ProhibitedKind.Detail)));
                }
                if (info.KeywordsProhibitedWords != null)
                {
                    result.AddRange(info.KeywordsProhibitedWords.Select(s => s.Mapping(ProhibitedKind.Keywords)));
                }
                if (info.ProductPropertiesProhibitedWords != null)
                {
                    result.AddRange(info.ProductPropertiesProhibitedWords.Select(s => s.Mapping(ProhibitedKind.ProductProperties)));
                }
                if (info.TitleProhibitedWords != null)
                {
                    result.AddRange(info.TitleProhibitedWords.Select(s => s.Mapping(ProhibitedKind.Title)));
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// One prohibited word found in the part of the product that its list names.
        /// </summary>
        private static ProhibitedInfo Mapping(this AliexpressPostproductFindproductprohibitedwordsResponse.ProhibitedWordDomain word, ProhibitedKind kind)
        {
            // Each type name is parsed with Enum.Parse, case-sensitively, so a name ProhibitedType
            // lacks throws and fails the whole mapping; a null Types list passes null on.
            return new ProhibitedInfo(kind, word.PrimaryWord, word.Types?.Select(t => (ProhibitedType)Enum.Parse(typeof(ProhibitedType), t)).ToArray());
        }
    }
}
