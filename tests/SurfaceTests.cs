using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>The cut pit: flat terrain at Z 10, a closed 20x20 square A1 at Z 8 given the default ToGround definition
    /// (outward cut 1:1) with flat corners by ribbon 1, and an axis across it; Applied is its Apply result (surfaces).</summary>
    public class CutPit
    {
        public readonly string Defined, Applied;
        public CutPit()
        {
            var h = new HostRunner().Run("drawing pit\nlayer ZEMIN\ntri ZEMIN : -20,-20,10 40,-20,10 40,40,10\ntri ZEMIN : -20,-20,10 40,40,10 -20,40,10\n" +
                "pline P name=A1 closed : 0,0,8 20,0,8 20,20,8 0,20,8\npline KP_ENKESİT name=AX1 : -5,10,0 25,10,0\n", "A1\n\nset cbPllSt=Düz\nok\n", "1");
            Defined = h.Drawing;
            Applied = h.Then("A1\n0\n", "6").Drawing;
        }
    }

    /// <summary>Volumes, sections, edit Z, the slope hatch and its codes, and the slope hatch of Apply.</summary>
    public class SurfaceTests : IClassFixture<CutPit>
    {
        readonly CutPit pit;
        public SurfaceTests(CutPit pit) { this.pit = pit; }
        static int Count(string s, string pattern) => Regex.Matches(s, pattern, RegexOptions.Multiline).Count;

        [Fact]
        public void Volume_IsTheFloorAndTheSlopeRing_WithoutFill_AndOnSylarel77AddsTheTabPage()
        {
            var h = new HostRunner().Run(pit.Applied, "A1\n1\nok\n", "8");
            var m = Regex.Match(h.Output, @"TOPLAM: yarma ([\d.]+) m³, dolgu ([\d.]+) m³");
            // floor 20x20x2 + four side prisms 20 x (2x2/2) + four corner pyramids (2x2 base, 2 deep) 4 x 8/3
            const double hand = 800 + 160 + 32.0 / 3;
            Assert.InRange(double.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), hand * 0.98, hand * 1.02);
            Assert.Equal("0.00", m.Groups[2].Value);
            h.Run(pit.Applied, "A1\n1\nok\n", "--v77", "8");
            Assert.Contains("[tab page] Hacim: Excanet Ayarları (UCtrlSectionWidthParams)", h.Output);
        }

        [Fact]
        public void Sections_DrawTheTerrainAndTheDesignProfiles_OnKP_KESİT()
        {
            var h = new HostRunner().Run(pit.Applied, "A1\n\nok\n", "7");
            Assert.Contains("5 kesit çizildi", h.Output);
            Assert.Equal(5, Count(h.Drawing, "^pline2d KP_KESİT_ZEMİN "));
            var design = Regex.Matches(h.Drawing, "^pline2d KP_KESİT_UYGULAMA : (.*)$", RegexOptions.Multiline).Cast<Match>().ToList();
            Assert.Equal(5, design.Count);
            // each design profile goes from the ground (Z 10) down to the floor (Z 8)
            Assert.All(design, d =>
            {
                var z = d.Groups[1].Value.Split(' ').Select(p => double.Parse(p.Split(',')[1], CultureInfo.InvariantCulture)).ToList();
                Assert.Equal(2, z.Max() - z.Min(), 6);
            });
            Assert.Contains("0+010.00  Yarma: 44.00 m²  Dolgu: 0.00 m²", h.Drawing);
        }

        [Fact]
        public void EditZ_AddsADifference_OrSetsANewZ_OnThePickedLines()
        {
            var h = new HostRunner().Run("layer L\npline2d L name=L1 : 0,0 5,5\npline L name=L2 : 0,0,1 5,0,2\n", "L2\n1\n1.5\nok\n", "10");
            Assert.Contains("pline L name=L2 : 0,0,2.5 5,0,3.5", h.Drawing);
            Assert.Contains("pline2d L name=L1 : 0,0 5,5", h.Drawing);
            h.Then("L1\n0\n4\nok\n", "10");
            Assert.Contains("pline L name=L1 : 0,0,4 5,5,4", h.Drawing);
            Assert.Contains("pline L name=L2 : 0,0,2.5 5,0,3.5", h.Drawing);
        }

        [Fact]
        public void SlopeHatch_DrawsTicksFromTopToBottom_AndDoesNotRunWithoutTheLibrary()
        {
            const string lines = "pline T name=TOP : 0,5,10 10,5,10\npline B name=BOT : 0,0,5 10,0,5\n", answers = "TOP\nBOT\n2.5\n\n\nok\n";
            var h = new HostRunner().Run(lines, answers, "9");
            // a tick every 2.5 m, full and half length in turn
            Assert.Equal(new[] { "0,5,10 0,0,5", "2.5,5,10 2.5,2.5,7.5", "5,5,10 5,0,5", "7.5,5,10 7.5,2.5,7.5", "10,5,10 10,0,5" },
                Regex.Matches(h.Drawing, "^line Şev : (.*)$", RegexOptions.Multiline).Cast<Match>().Select(m => m.Groups[1].Value));
            h.Run(lines, answers, "--without", "ISylarelSlopeLib", "9");
            Assert.Contains("[ribbon] 9 Şev Tara: disabled", h.Output);
            Assert.DoesNotContain("line Şev", h.Drawing);
        }

        [Fact]
        public void Apply_WithSlopeHatchOn_HatchesFromTheDaylightLineToTheBase()
        {
            var h = new HostRunner().Run(pit.Defined, "set SlopeHatchCanBeApplied=True\nok\nA1\n0\n", "11", "6");
            // the daylight line (Z 10) is 4 x 24 m: a tick every 2 m, full to the base (Z 8) and half to Z 9 in turn
            Assert.Equal(48, Count(h.Drawing, "^line KPŞEV_KY "));
            Assert.Equal(24, Count(h.Drawing, @"^line KPŞEV_KY : \S+,10 \S+,8$"));
            Assert.Equal(24, Count(h.Drawing, @"^line KPŞEV_KY : \S+,10 \S+,9$"));
        }

        [Fact]
        public void SlopeHatchCodes_OnSylarel77_AreKeptInTheCLFile_AndApplyHatchesOnlyThoseCodes()
        {
            var h = new HostRunner().Run(pit.Defined, "set SlopeHatchCanBeApplied=True\nok\nedit Codes\n1,2\nok\n", "--v77", "11", "15");
            Assert.Contains("(1=KY, 2=KD)", h.Output);
            var cl = Path.Combine(h.DataPath, "pit");
            Assert.Equal(new[] { "KY", "KD" }, File.ReadAllLines(cl));
            h.Run(pit.Defined, "A1\n0\n", "--v77", "6");
            Assert.Equal(48, Count(h.Drawing, "^line KPŞEV_KY "));
            h.Run(pit.Defined, "edit Codes\n2\nok\nA1\n0\n", "--v77", "15", "6");
            Assert.Equal(new[] { "KD" }, File.ReadAllLines(cl));
            Assert.DoesNotContain("KPŞEV_KY", h.Drawing);
        }
    }
}
