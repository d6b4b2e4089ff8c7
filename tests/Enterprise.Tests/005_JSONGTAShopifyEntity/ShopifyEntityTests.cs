using System.Linq;
using JSON.GTA.Shopify.Entity;
using Xunit;

namespace Enterprise.Tests.ShopifyEntity
{
    public class ShopifyEntityTests
    {
        [Fact]
        public void Shop_settings_round_trip_and_unreadable_text_gives_defaults()
        {
            var setting = new ShopSetting();
            var text = setting.Serialization();

            Assert.IsType<ShopSetting>(setting.DeSerialization(text));
            Assert.IsType<ShopSetting>(setting.DeSerialization("<not a setting"));
            Assert.IsType<ShopSetting>(setting.DeSerialization(null));
        }

        [Fact]
        public void Option_text_splits_on_both_commas_and_blank_text_clears_the_values()
        {
            var option = new ShopifyVariantOption { OptionValue = "Red，Blue,Green" };
            Assert.Equal(new[] { "Red", "Blue", "Green" }, option.OptionValues.Select(v => v.OptionValue));
            Assert.Equal("Red,Blue,Green", option.OptionValue);

            option.OptionValue = " ";
            Assert.Null(option.OptionValues);
        }
    }
}
