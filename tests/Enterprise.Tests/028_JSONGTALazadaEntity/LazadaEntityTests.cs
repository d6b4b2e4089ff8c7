/*
 * Checks that a multi-select attribute exports only those mapped values that its current choices
 * still offer: Red and Blue are mapped, only Red is offered, so the export holds just Red.
 */
using System.Collections.ObjectModel;
using System.Linq;
using JSON.GTA.Entity;
using JSON.GTA.Lazada.Entity;
using Xunit;

namespace Enterprise.Tests.LazadaEntity
{
    public class LazadaEntityTests
    {
        [Fact]
        public void MultiSelect_KeptMappingWithAValueNoLongerOffered_ExportsTheValuesThatMatch()
        {
            var attr = new ProductAttrNameForMultiSelect("color", "Color", false)
            {
                Children = new ReadOnlyCollection<ProductAttrValue>(new[] { new ProductAttrValue("Red", false) })
            };
            attr.ValuesMapping = new ReadOnlyCollection<CaptureAttrValueMapping>(new[]
            {
                new CaptureAttrValueMapping { TargeAttrValueName = "Red" },
                new CaptureAttrValueMapping { TargeAttrValueName = "Blue" }
            });

            // Blue, no longer among the choices, is left out without an error.
            Assert.Equal(new[] { "Red" }, attr.GetProperties().Select(p => p.AttrValue));
        }
    }
}
