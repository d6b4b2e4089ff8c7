/*
 * Checks ColumnFilter.Accepts, which follows a dotted property path on a row and tests the value
 * found against the ticked filter items.
 */
using JSON.GTA.Controls;
using Xunit;

namespace Enterprise.Tests.Controls
{
    public class ColumnFilterTests
    {
        class Row
        {
            public Shop Shop { get; set; }
        }

        class Shop
        {
            public string Site { get; set; }
        }

        [Fact]
        public void Accepts_KeepsOnlyRowsWithATickedValue_AndAllRowsWhenNoneIsTicked()
        {
            var my = new FilterItem("MY");
            var items = new[] { my, new FilterItem("SG") };
            var row = new Row { Shop = new Shop { Site = "SG" } };

            // Nothing is ticked yet, so the SG row passes; once only MY is ticked, the same row
            // fails.
            Assert.True(ColumnFilter.Accepts(row, "Shop.Site", items));
            my.IsSelected = true;
            Assert.False(ColumnFilter.Accepts(row, "Shop.Site", items));
        }
    }
}
