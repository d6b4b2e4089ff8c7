/*
 * Checks that a personal declaration (source "1") accepts an ID number ending in check letter X,
 * so the IdNo indexer returns empty.
 */
using JSON.GTA.Logistics.ChinaPostalNew;
using Xunit;

namespace Enterprise.Tests.ChinaPostalNew
{
    public class ChinaPostalNewInformationTests
    {
        [Fact]
        public void IdNo_WithCheckLetterX_IsAcceptedForAPersonalDeclaration()
        {
            var info = new Information { DeclareSource = "1", IdNo = "11010519491231002X" };

            Assert.Equal(string.Empty, info["IdNo"]);
        }
    }
}
