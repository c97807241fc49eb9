/*
 * Loads the module into the host with no input and checks the ribbon list it prints, with and
 * without the --v77 flag and with the slope library left out.
 */
using Xunit;

namespace Tests
{
    /// <summary>The module as the host loads it (lifecycle, ribbon, filter, slope library check).</summary>
    public class ModuleTests
    {
        /// <summary>
        /// A single ground triangle is enough for the module to load.
        /// </summary>
        const string Drawing = "layer ZEMIN\ntri ZEMIN : 0,0,10 100,0,10 100,100,10\n";

        [Fact]
        public void Load_ListsTwelveItems_AndHidesTheSylarel77OnesOutsideIt()
        {
            var h = new HostRunner().Run(Drawing, "");
            Assert.Contains("[module] NCDIGGER", h.Output);
            // Without --v77, item 13 is listed but 12, 14 and 15 are not.
            Assert.Contains("  13 Uygulama Sonucunu Sil [enabled]", h.Output);
            Assert.DoesNotContain("  12 ", h.Output);
            Assert.DoesNotContain("  14 ", h.Output);
            Assert.DoesNotContain("  15 ", h.Output);
            Assert.Contains("  9 Şev Tara [enabled]", h.Output);
        }

        [Fact]
        public void Load_OnSylarel77_ListsAllFifteenItems()
        {
            var h = new HostRunner().Run(Drawing, "", "--v77");
            Assert.Contains("  12 Araziye Uzat - Segment [enabled]", h.Output);
            Assert.Contains("  14 Tanım Adlarını Göster [enabled]", h.Output);
            Assert.Contains("  15 Şev Tarama Ayarları [enabled]", h.Output);
        }

        [Fact]
        public void Load_WithoutSlopeLibrary_DisablesSlopeHatch()
        {
            // Leaving out ISylarelSlopeLib keeps item 9 listed but disabled.
            var h = new HostRunner().Run(Drawing, "", "--without", "ISylarelSlopeLib");
            Assert.Contains("  9 Şev Tara [disabled]", h.Output);
        }
    }
}
