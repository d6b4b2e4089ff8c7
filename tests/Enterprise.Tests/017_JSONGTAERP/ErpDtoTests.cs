/*
 * Checks values the ERP data objects derive: flags of order attributes and product characters
 * turned into properties, SQL fragments and bits and back; JSON names and a converter; search and
 * paging defaults; product-status and customs rules; shop display values; and small helpers. Each
 * test builds objects in memory and asserts on computed properties or on the JSON that Newtonsoft
 * produces. Nothing goes to a database or server.
 */
using System;
using System.Collections.Generic;
using JSON.GTA.ERP.Common;
using JSON.GTA.ERP.Entity;
using JSON.GTA.ERP.Enum;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Enterprise.Tests.Erp
{
    public class ErpDtoTests
    {
        [Fact]
        public void OrderAttributes_WriteOnlyTheFlagsSetByHand()
        {
            // 37 = 32 + 4 + 1. This file also reads 32 as IsCoD and 4 as HasMessage, and
            // IsIncompleteAddress must fall outside these bits.
            var dto = new OrderAttributesDto { OrderAttributes = 37 };
            Assert.True(dto.IsCoD.Value && dto.HasMessage.Value && dto.IsRussianIncompleteName.Value);
            Assert.False(dto.IsIncompleteAddress.Value);
            // A row read and written back changes nothing.
            Assert.Equal("OrderAttributes", dto.GetUpdateOrderAttributesSqlValue());
            Assert.Equal(0, dto.GetInsertOrderAttibutesSqlValue());

            dto.HasMessage = false;
            dto.HasPickingRemark = true;
            // Clearing HasMessage XORs bit 4 off only where the column has it, and setting
            // HasPickingRemark ORs in 2048. The insert value holds only the bits set true by hand,
            // here 2048.
            Assert.Equal("(IF((OrderAttributes&4)=4,(OrderAttributes^4),(OrderAttributes))|2048)", dto.GetUpdateOrderAttributesSqlValue());
            Assert.Equal(2048, dto.GetInsertOrderAttibutesSqlValue());
        }

        [Fact]
        public void OrderAttributeJsonConverter_KeepsTheValueTheCodeHolds()
        {
            // CanConvert accepts only OrderAttributesDto, so the converter handles that one
            // property of an order.
            var converter = new OrderAttributeJsonConverter();
            Assert.True(converter.CanConvert(typeof(OrderAttributesDto)));
            Assert.False(converter.CanConvert(typeof(OrderInfoDto)));

            var order = new OrderInfoDto { OrderAttributesDto = new OrderAttributesDto { OrderAttributes = 32 } };
            var json = JsonConvert.SerializeObject(order);
            Assert.True((bool)JObject.Parse(json)["OrderAttributesDto"]["IsCoD"]);

            var kept = new OrderAttributesDto { OrderAttributes = 4 };
            var target = new OrderInfoDto { OrderAttributesDto = kept };
            // Populating with the converter leaves the existing OrderAttributesDto instance in
            // place, while the order's other fields are still filled from the JSON.
            JsonConvert.PopulateObject(json, target, new JsonSerializerSettings { Converters = { converter } });
            Assert.Same(kept, target.OrderAttributesDto);
            Assert.Equal(order.OnlineOrderNo, target.OnlineOrderNo);
        }

        [Fact]
        public void OrderSearch_BuildsTheFiltersTheServiceReads()
        {
            // TagIds is written under the JSON name TagId and Filters under OrderFilterAttributes.
            // ShopIds is never assigned here, so the object must create that list itself before
            // Add.
            var req = new OrderSearchBodyReq
            {
                SourceType = default(SourceType),
                TagIds = new List<int> { 7 },
                Filters = new OrderSearchFilter { HasLogisticsOnline = true },
            };
            req.ShopIds.Add(-100);
            var json = JObject.Parse(JsonConvert.SerializeObject(req));
            Assert.Equal(7, (int)json["TagId"][0]);
            Assert.True((bool)json["OrderFilterAttributes"]["HasLogisticsOnline"]);
            Assert.Equal(-100, (int)json["ShopIds"][0]);

            // Setting FakeDeliveryTime selects DeliveryType.FakeDeclare and copies the range into
            // DeliveryTime, with the end moved from midnight to 23:59:59 of the same day.
            var search = new OrderSeachDto { FakeDeliveryTime = new TimeRange { EndTime = new DateTime(2020, 3, 5) } };
            Assert.Equal(DeliveryType.FakeDeclare, search.DeliveryType);
            Assert.Equal(new DateTime(2020, 3, 5, 23, 59, 59), search.DeliveryTime.EndTime);
            // IsShelving set true also makes IsFollow true.
            search.IsShelving = true;
            Assert.True(search.IsFollow);

            // Empty and null order numbers are dropped, leaving an empty list. With the default
            // status, VerifyOrderNoAndStatus then answers false.
            search.OnlineOrderNos = new[] { "", null };
            search.OrderStatus = default(OrderStatus);
            Assert.False(search.VerifyOrderNoAndStatus());
            Assert.Empty(search.OnlineOrderNos);
            // Assert.Throws matches the exact type, so a null target must raise a plain Exception
            // rather than a NullReferenceException. That works only because VerifyOrderNoAndStatus
            // is called as an extension method.
            Assert.Throws<Exception>(() => ((OrderSeachDto)null).VerifyOrderNoAndStatus());
        }

        [Fact]
        public void Paging_ClampsThePageAndMapsRows()
        {
            // 250 rows at 100 a page make ceil(2.5) = 3 pages, so the requested page 5 is clamped
            // to 3. Format keeps that index while mapping each row.
            var page = new PageListModel<int> { PageIndex = 5, PageSize = 100, Total = 250, Rows = new List<int> { 1, 2 } };
            Assert.Equal(3, page.PageIndex);
            var mapped = page.Format(i => i.ToString());
            Assert.Equal(new[] { "1", "2" }, mapped.Rows);
            Assert.Equal(3, mapped.PageIndex);

            // A page index and size of zero are replaced by the defaults 1 and 50.
            var search = new SearchFilter { PageIndex = 0, PageSize = 0 }.SetSearch();
            Assert.Equal(1, search.PageIndex);
            Assert.Equal(50, search.PageSize);
        }

        [Fact]
        public void ProductCharacter_RoundTripsThroughItsBits()
        {
            // Only true flags are encoded, and flags never set read back as null rather than
            // false. A DTO with no flags gives null bits, and bits 0 give a null DTO.
            var dto = new ProductCharacterDto { IncludeBattery = true, IsFragile = true };
            var bits = dto.GetProductCharacter();
            var back = ProductCharacterDto.GetInstance(bits);
            Assert.True(back.IncludeBattery.Value && back.IsFragile.Value);
            Assert.Null(back.IsPureBattery);
            Assert.Null(new ProductCharacterDto().GetProductCharacter());
            Assert.Null(ProductCharacterDto.GetInstance(0));

            // The old cosmetic bit without the liquid bit reads as a non-liquid cosmetic.
            var old = ProductCharacterDto.GetInstance((int)ProductCharacterEnum.IsCosmetic);
            // With the liquid bit also present, IncludeNonLiquidCosmetic stays null.
            // OrderDetailDto derives ChannelPro from the same ProductCharacter bits.
            Assert.True(old.IncludeNonLiquidCosmetic);
            Assert.Null(ProductCharacterDto.GetInstance((int)(ProductCharacterEnum.IsCosmetic | ProductCharacterEnum.IsLiquid)).IncludeNonLiquidCosmetic);
            Assert.True(new OrderDetailDto { ProductCharacter = bits }.ChannelPro.IncludeBattery);
        }

        [Fact]
        public void ProductCharacter_OldCosmeticBeforeLiquidIsNoNonLiquidCosmetic()
        {
            // When read from JSON, IsCosmetic with IsLiquid true leaves IncludeNonLiquidCosmetic
            // null, while IsLiquid false leaves it true.
            var dto = JsonConvert.DeserializeObject<ProductCharacterDto>("{\"IsCosmetic\":true,\"IsLiquid\":true}");
            Assert.Null(dto.IncludeNonLiquidCosmetic);
            Assert.True(JsonConvert.DeserializeObject<ProductCharacterDto>("{\"IsCosmetic\":true,\"IsLiquid\":false}").IncludeNonLiquidCosmetic);
        }

        [Fact]
        public void ProductStatus_CountsLinesAndQuantities()
        {
            // A has one line number twice (one line, two units in total), B has two distinct
            // lines, and C has no lines.
            var lines = new List<OrderDetailDto>
            {
                new OrderDetailDto { OnlineOrderNo = "A", OnlineOrderDtlNo = "1", Quantity = 1 },
                new OrderDetailDto { OnlineOrderNo = "A", OnlineOrderDtlNo = "1", Quantity = 1 },
                new OrderDetailDto { OnlineOrderNo = "B", OnlineOrderDtlNo = "1", Quantity = 1 },
                new OrderDetailDto { OnlineOrderNo = "B", OnlineOrderDtlNo = "2", Quantity = 1 },
            };
            // One line with more than one unit gives SingleManyQtd, several lines give Mutiple,
            // and an order without lines gives Single.
            Assert.Equal(ProductStatus.SingleManyQtd, OrderInfoDto.GetProductStatus(lines, "A"));
            Assert.Equal(ProductStatus.Mutiple, OrderInfoDto.GetProductStatus(lines, "B"));
            Assert.Equal(ProductStatus.Single, OrderInfoDto.GetProductStatus(lines, "C"));
            var merged = new List<OrderMergeRecordDto> { new OrderMergeRecordDto { OnlineOrderNo = "A" }, new OrderMergeRecordDto { OnlineOrderNo = "C" } };
            // Merging A (two rows) with C (none) gives Mutiple, although A alone is SingleManyQtd.
            Assert.Equal(ProductStatus.Mutiple, OrderInfoDto.GetProductStatus(merged, lines));

            // For a single full detail line the quantity decides: 1 is Single and 2 is
            // SingleManyQtd.
            Assert.Equal(ProductStatus.Single, OrderDetailFullNewDto.GetProductStatus(new List<OrderDetailFullNewDto> { new OrderDetailFullNewDto { Quantity = 1 } }));
            Assert.Equal(ProductStatus.SingleManyQtd, OrderDetailFullNewDto.GetProductStatus(new List<OrderDetailFullNewDto> { new OrderDetailFullNewDto { Quantity = 2 } }));
        }

        [Fact]
        public void Customs_OrderLevelListWinsOverTheLines()
        {
            // lineOk's customs data is complete but the second line has none, so the line-level
            // check fails. Once CustomsInfos holds entries, that order-level list is judged
            // instead, and one entry lacking weight, price and quantity fails it.
            var full = new CustomsInfoConfirmDto { NameCn = "杯", NameEn = "Cup", Weight = 100, Price = 2, Quantity = 1 };
            var lineOk = new OrderDetailFullNewDto { CustomsInfo = new CustomsInfoDetailDto { NameCn = "杯", NameEn = "Cup", Weight = 100, Price = 2, Quantity = 1 } };
            var order = new OrderPageListDto { Id = 5, OrderDetails = new List<OrderDetailFullNewDto> { lineOk, new OrderDetailFullNewDto() } };
            Assert.False(order.JudgeHasCustoms());
            order.CustomsInfos = new List<CustomsInfoConfirmDto> { full };
            Assert.True(order.JudgeHasCustoms());
            order.CustomsInfos.Add(new CustomsInfoConfirmDto { NameCn = "杯", NameEn = "Cup" });
            Assert.False(order.JudgeHasCustoms());

            // SiorderId is taken from the wrapped order's Id.
            Assert.Equal(5, new SaveCustomsInfoDto { Order = order }.SiorderId);
        }

        [Fact]
        public void Shop_ShowsCountryAndExpiredAuthorisation()
        {
            // For PlatformType.Lazada the account seller|MY yields the country name 马来西亚. A Shopee
            // shop with the same account gets no country name.
            var shop = new ShopinfoDto { PlatFormType = PlatformType.Lazada, ShopAccount = "seller|MY", AuthType = AuthType.Authorized };
            Assert.Equal("马来西亚", shop.CountryName);
            // An expiry time in the past turns an Authorized shop into AuthorizationExpired, and
            // the enum is serialised by its name.
            shop.ExpiryTime = DateTime.Now.AddMinutes(-1);
            Assert.Equal(AuthType.AuthorizationExpired, shop.AuthType);
            Assert.Equal("AuthorizationExpired", (string)JObject.Parse(JsonConvert.SerializeObject(shop))["AuthType"]);
            Assert.Null(new ShopinfoDto { PlatFormType = PlatformType.Shopee, ShopAccount = "seller|MY" }.CountryName);
        }

        [Fact]
        public void Helpers_TaxJsonAndDictionaries()
        {
            // IsEUCountry excludes GB, which IsEUCountryAndGB adds.
            Assert.True(EUTax.IsEUCountry("DE"));
            Assert.False(EUTax.IsEUCountry("GB"));
            Assert.True(EUTax.IsEUCountryAndGB("GB"));

            // On a duplicate key the first dictionary's value wins, so a stays 1. Keys found only
            // in the second dictionary are added.
            var merged = new Dictionary<string, int> { ["a"] = 1 }.UnionDistinctKey(new Dictionary<string, int> { ["a"] = 2, ["b"] = 3 });
            Assert.Equal(1, merged["a"]);
            Assert.Equal(3, merged["b"]);

            // AdditionalInformation survives a JSON round trip, and a missing key reads as an
            // empty string.
            var detail = new OrderDetailFullNewDto { AdditionalInformation = new Dictionary<string, string> { ["k"] = "v" } };
            var copy = JsonConvert.DeserializeObject<OrderDetailFullNewDto>(JsonConvert.SerializeObject(detail));
            Assert.Equal("v", copy.GetAdditionalInformation("k"));
            Assert.Equal("", copy.GetAdditionalInformation("x"));
        }
    }
}
