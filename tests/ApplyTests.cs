/*
 * Checks the apply step (item "6") and the command line on drawings whose areas were first given
 * definitions through item "1". CutAndFill builds, once for the whole class, a flat terrain at Z
 * 10 with a cut area C1 whose floor is at Z 8 and a fill area F1 whose top is at Z 12. Each test
 * reruns the host on that drawing and reads the written result with Objs and Box. Objs keeps the
 * lines that start with the kind and the exact layer name followed by a space or tab. It takes the
 * text after " : " up to the next ':' and parses each space-separated point as invariant-culture
 * numbers. Box then reduces those points to a rounded bounding box that the asserts compare
 * against literal arrays.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>A cut area (C1 on KAZI, floor 8 under ground 10) and a fill area (F1 on DOLGU, 12 over it), both with flat corners.</summary>
    public class CutAndFill
    {
        /// <summary>
        /// Two triangles cover the square 0..100 at a constant Z 10, so every daylight line lands
        /// at Z 10 wherever an area lies. The KAZI and DOLGU layers are declared here for the areas
        /// added by the fixture.
        /// </summary>
        public const string Terrain = "layer ZEMIN\nlayer KAZI\nlayer DOLGU\ntri ZEMIN : 0,0,10 100,0,10 100,100,10\ntri ZEMIN : 0,0,10 100,100,10 0,100,10\n";
        /// <summary>
        /// Item "1" runs once per area, each run taking its share of the input in order: the name,
        /// a blank answer, the control settings, then ok. C1 keeps the default cut text and F1 is
        /// given btnFillRight=1,-1,KD.
        /// </summary>
        public readonly string Drawing = new HostRunner().Run(Terrain +
                "pline KAZI name=C1 closed : 40,40,8 60,40,8 60,60,8 40,60,8\npline DOLGU name=F1 closed : 10,10,12 30,10,12 30,30,12 10,30,12\n",
                "C1\n\nset cbPllSt=Düz\nok\nF1\n\nset cbPllSt=Düz\nset btnFillRight=1,-1,KD\nok\n", "1", "1").Drawing;

        /// <summary>The points of every object of a kind on a layer in a written drawing.</summary>
        public static List<double[][]> Objs(string drawing, string kind, string layer) => drawing.Split('\n')
            .Where(l => l.StartsWith(kind + " " + layer + " ") || l.StartsWith(kind + " " + layer + "\t"))
            .Select(l => l.Substring(l.IndexOf(" : ") + 3).Split(':')[0].Trim().Split(' ')
                .Select(p => p.Split(',').Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray()).ToArray()).ToList();
        /// <summary>
        /// Returns minX, minY, maxX, maxY, minZ, maxZ over every point of every object given.
        /// </summary>
        public static double[] Box(IEnumerable<double[][]> objs)
        {
            // With no matching objects this list is empty and Min throws, so a missing layer fails
            // the test with an exception rather than an unequal box.
            var p = objs.SelectMany(o => o).ToList();
            // Rounding to 3 decimals lets floating results such as 37.9999999 equal the literal 38
            // in the asserts.
            return new[] { p.Min(q => q[0]), p.Min(q => q[1]), p.Max(q => q[0]), p.Max(q => q[1]), p.Min(q => q[2]), p.Max(q => q[2]) }.Select(v => System.Math.Round(v, 3)).ToArray();
        }
    }

    /// <summary>Apply from the ribbon and by layer filter from the command line.</summary>
    public class ApplyTests : IClassFixture<CutAndFill>
    {
        /// <summary>
        /// xUnit builds one CutAndFill for the class, so the slow setup run happens once and every
        /// test starts from the same drawing string.
        /// </summary>
        readonly CutAndFill f;
        public ApplyTests(CutAndFill f) { this.f = f; }

        [Fact]
        public void Surfaces_CutSlopeUpAndFillSlopeDownToTheGround_WithCodeLines()
        {
            // "0" after the names asks for surfaces as well as code lines;
            // Lines_DrawOnlyTheCodeLines shows that "1" gives the lines alone.
            var d = new HostRunner().Run(f.Drawing, "C1 F1\n0\n", "6").Drawing;
            // C1 is 40..60 with its floor 2 m below the ground, so a 1:1 slope reaches Z 10 2 m
            // out: 40-2=38 and 60+2=62, spanning Z 8 to 10.
            Assert.Equal(new[] { 38.0, 38, 62, 62, 8, 10 }, CutAndFill.Box(CutAndFill.Objs(d, "tri", "KP_YÜZEY_YARMA")));
            // F1 is 10..30 and 2 m above the ground, so its fill slope comes down to Z 10 at 8 and
            // 32.
            Assert.Equal(new[] { 8.0, 8, 32, 32, 10, 12 }, CutAndFill.Box(CutAndFill.Objs(d, "tri", "KP_YÜZEY_DOLGU")));
            // The KY code line is the daylight line, lying wholly at ground level Z 10.
            Assert.Equal(new[] { 38.0, 38, 62, 62, 10, 10 }, CutAndFill.Box(CutAndFill.Objs(d, "pline", "KPÇİZ_KY")));
            Assert.Equal(new[] { 8.0, 8, 32, 32, 10, 10 }, CutAndFill.Box(CutAndFill.Objs(d, "pline", "KPÇİZ_KD")));
            // each definition's start line once, though both passes hold it
            Assert.Equal(2, CutAndFill.Objs(d, "pline", "KPÇİZ_BAŞLANGIÇ").Count);
            // A surface on KP_YÜZEY_DIŞ is written as well.
            Assert.Contains("tri KP_YÜZEY_DIŞ", d);
        }

        [Fact]
        public void Lines_DrawOnlyTheCodeLines()
        {
            // Answer "1" draws KPÇİZ lines and writes nothing on any KP_YÜZEY layer.
            var d = new HostRunner().Run(f.Drawing, "C1\n1\n", "6").Drawing;
            Assert.Contains("pline KPÇİZ_KY", d);
            Assert.DoesNotContain("KP_YÜZEY", d);
        }

        [Fact]
        public void Command_AppliesTheDefinitionsOnMatchingLayers_AndAFilterMatchingNoneChangesNothing()
        {
            // The command-line form filters by layer, so only C1 on KAZI is applied and F1 on
            // DOLGU is left alone.
            var h = new HostRunner().Run(f.Drawing, "", "DIGGER SURFACE KAZI");
            Assert.Contains("tri KP_YÜZEY_YARMA", h.Drawing);
            Assert.DoesNotContain("KP_YÜZEY_DOLGU", h.Drawing);
            // This rerun starts again from the fixture drawing, so any KP object found afterwards
            // could only come from the XYZ* filter.
            h.Run(f.Drawing, "", "DIGGER LINES XYZ*");
            Assert.Contains("UnsuccessfulParse", h.Output);
            Assert.DoesNotContain("KP", h.Drawing.Replace("KAZI", ""));
        }

        [Fact]
        public void SlopingTerrain_OneAreaGivesBothCutAndFill()
        {
            // Here the ground rises from Z 0 at x 0 to Z 20 at x 100, so under S1 (x 40..60) it
            // runs from Z 8 to 12. The platform at Z 10 therefore sits above the ground on one
            // side and below it on the other, and one area needs both cut and fill.
            var d = new HostRunner().Run("layer ZEMIN\nlayer YOL\ntri ZEMIN : 0,0,0 100,0,20 100,100,20\ntri ZEMIN : 0,0,0 100,100,20 0,100,0\n" +
                "pline YOL name=S1 closed : 40,40,10 60,40,10 60,60,10 40,60,10\n", "S1\n\nok\n", "1").Then("S1\n0\n", "6").Drawing;
            Assert.Contains("tri KP_YÜZEY_YARMA", d);
            Assert.Contains("tri KP_YÜZEY_DOLGU", d);
        }

        [Fact]
        public void ADefinitionTextThatDoesNotParse_GivesTheErrorMessage_AndNoSurface()
        {
            // The cut text "abc" is saved as given and only fails once the apply step parses it.
            var h = new HostRunner().Run(CutAndFill.Terrain + "pline KAZI name=C1 closed : 40,40,8 60,40,8 60,60,8 40,60,8\n", "C1\n\nset btnCutRight=abc\nok\n", "1");
            h.Then("C1\n0\n0\n", "6");
            Assert.Contains("Tanım içeriğinde hata olduğu için uygulama yüzeyi oluşturulamadı!", h.Output);
            Assert.DoesNotContain("KP_YÜZEY_YARMA", h.Drawing);
            // The same sequence is repeated under "--v77", and the message must appear in that
            // mode too.
            h.Run(CutAndFill.Terrain + "pline KAZI name=C1 closed : 40,40,8 60,40,8 60,60,8 40,60,8\n", "C1\n\nset btnCutRight=abc\nok\n", "--v77", "1");
            h.Then("C1\n0\n0\n", "--v77", "6");
            Assert.Contains("Tanım içeriğinde hata olduğu için uygulama yüzeyi oluşturulamadı!", h.Output);
            Assert.DoesNotContain("KP_YÜZEY_YARMA", h.Drawing);
        }

        [Fact]
        public void AnInwardStepTooWideToOffset_EndsThatSide_AndTheRestIsApplied()
        {
            // P is a 20 m square, so its half-width is 10 and an inward platform step of 15 cannot
            // be offset. G keeps its own inward cut text 6,1,KY.
            var h = new HostRunner().Run(CutAndFill.Terrain + "pline KAZI name=P closed : 10,10,8 30,10,8 30,30,8 10,30,8\npline KAZI name=G closed : 40,40,8 60,40,8 60,60,8 40,60,8\n",
                "P\n\nset btnPlatLeft=15,0,PX\nok\nG\n\nset btnCutLeft=6,1,KY\nok\n", "1", "1");
            h.Then("P G\n0\n", "6");
            Assert.DoesNotContain("[error]", h.Output);
            // The KY box spans both areas: P's outward default line at 10-2=8 and G's at 60+2=62.
            // This shows P's failed side did not stop the rest of the apply.
            Assert.Equal(new[] { 8.0, 8, 62, 62, 10, 10 }, CutAndFill.Box(CutAndFill.Objs(h.Drawing, "pline", "KPÇİZ_KY")));
            Assert.Contains("tri KP_YÜZEY_YARMA", h.Drawing);
        }

        [Fact]
        public void ACutCodeRepeatedUpToTheGround_IsDrawnAtTheLastLevelOnly_AndHatchedFromThereToTheBase()
        {
            // The floor is at Z 6, 4 m below the ground, and the cut text repeats a 1:1 step. Item
            // "11" turns slope hatching on before item "6" applies the result.
            var h = new HostRunner().Run(CutAndFill.Terrain + "pline KAZI name=C1 closed : 40,40,6 60,40,6 60,60,6 40,60,6\n",
                "C1\n\nset cbPllSt=Düz\nset btnCutRight=1,1,KY;1,1,KY\nok\nset SlopeHatchCanBeApplied=True\nok\nC1\n0\n", "1", "11", "6");
            // Four 1 m steps reach the ground 4 m out, at 36 and 64.
            Assert.Equal(new[] { 36.0, 36, 64, 64, 10, 10 }, CutAndFill.Box(CutAndFill.Objs(h.Drawing, "pline", "KPÇİZ_KY")));
            Assert.Single(CutAndFill.Objs(h.Drawing, "pline", "KPÇİZ_KY"));
            // a tick every 2 m along the 4 x 28 m daylight line, full to the base (Z 6) and half to Z 8 in turn
            Assert.Equal(28, CutAndFill.Objs(h.Drawing, "line", "KPŞEV_KY").Count(t => t[1][2] == 6));
            // The daylight line is 4 x 28 = 112 m long, and a tick every 2 m gives 56 ticks. They
            // alternate, so 28 end at Z 6 and 28 at Z 8.
            Assert.Equal(28, CutAndFill.Objs(h.Drawing, "line", "KPŞEV_KY").Count(t => t[1][2] == 8));
        }

        [Fact]
        public void ASubDefinition_HoldsFromHalfTheSamplingDistanceOffTheSegmentEnds()
        {
            // The pick at 50,39 lies just below C1's bottom segment from 40,40 to 60,40, so the
            // sub-definition attaches to that segment.
            var h = new HostRunner().Run(CutAndFill.Terrain + "pline KAZI name=C1 closed : 40,40,8 60,40,8 60,60,8 40,60,8\n",
                "C1\n\nset cbPllSt=Düz\nclick tsNewSubItem\n50,39\nset btnCutRight=2,1,KY\nok\nC1\n1\n", "1", "6");
            // Main and sub-definition offsets come out as one KY polyline. Only its vertices at y
            // 36 belong to the sub-definition's 4 m offset from y 40.
            var ky = CutAndFill.Objs(h.Drawing, "pline", "KPÇİZ_KY").Single();
            // sampling 5: the sub-definition's 4 m offset starts 2.5 m from each end of the bottom segment
            Assert.Equal(new[] { 42.5, 47.5, 52.5, 57.5 }, ky.Where(p => p[1] == 36).Select(p => p[0]));
        }

        [Fact]
        public void EachFormOfTheDefinitionText_GivesItsStep()
        {
            // Four 10 m squares with floors at Z 8, each given one form of platform text on its
            // own code layer.
            var h = new HostRunner().Run(CutAndFill.Terrain + "pline KAZI name=A closed : 10,10,8 20,10,8 20,20,8 10,20,8\n" +
                "pline KAZI name=B closed : 40,10,8 50,10,8 50,20,8 40,20,8\npline KAZI name=C closed : 70,10,8 80,10,8 80,20,8 70,20,8\n" +
                "pline KAZI name=D closed : 10,50,8 20,50,8 20,60,8 10,60,8\n",
                "A\n\nset cbPllSt=Düz\nset btnPlatRight=Z=9Y@45D,PA\nok\nB\n\nset cbPllSt=Düz\nset btnPlatRight=Z=9Y%50,PB\nok\n" +
                "C\n\nset cbPllSt=Düz\nset btnPlatRight=Z=9Y,3,PC\nok\nD\n\nset cbPllSt=Düz\nset btnPlatRight=1,0.5,PD;2@-45D,PE\nok\n", "1", "1", "1", "1");
            var d = h.Then("A B C D\n1\n", "6").Drawing;
            // Z=9Y@45D rises 1 m at 45°, which is 1 m across, so A's 10..20 widens to 9..21.
            Assert.Equal(new[] { 9.0, 9, 21, 21, 9, 9 }, CutAndFill.Box(CutAndFill.Objs(d, "pline", "KPÇİZ_PA")));
            // Z=9Y%50 rises 1 m at 50%, which is 2 m across: 40-2=38 and 50+2=52.
            Assert.Equal(new[] { 38.0, 8, 52, 22, 9, 9 }, CutAndFill.Box(CutAndFill.Objs(d, "pline", "KPÇİZ_PB")));
            // Z=9Y,3 rises to Z 9 over a width of 3: 70-3=67 and 80+3=83.
            Assert.Equal(new[] { 67.0, 7, 83, 23, 9, 9 }, CutAndFill.Box(CutAndFill.Objs(d, "pline", "KPÇİZ_PC")));
            // The first step of D goes 1 m out and 0.5 m up, giving 9..21 at Z 8.5.
            Assert.Equal(new[] { 9.0, 49, 21, 61, 8.5, 8.5 }, CutAndFill.Box(CutAndFill.Objs(d, "pline", "KPÇİZ_PD")));
            // The second step goes 2 m further out at -45°, so it drops 2 m: 9-2=7 and Z
            // 8.5-2=6.5.
            Assert.Equal(new[] { 7.0, 47, 23, 63, 6.5, 6.5 }, CutAndFill.Box(CutAndFill.Objs(d, "pline", "KPÇİZ_PE")));
        }

        [Fact]
        public void PointBased_SlopesBlendBetweenTheStations()
        {
            // PL is an open line along y 10 with its floor at Z 8, and the ground is 2 m above it.
            // The start station has cut text 1,2,KY and a second station at the far end (40,10)
            // has 3,1,KY.
            var h = new HostRunner().Run(CutAndFill.Terrain + "pline KAZI name=PL : 0,10,8 40,10,8\n",
                "PL\n\nset btnCutLeft=1,2,KY\nclick lblLink_NewPnt\n40,10\nset btnCutLeft=3,1,KY\nok\n", "--v77", "1");
            var ky = CutAndFill.Objs(h.Then("PL\n0\n", "6").Drawing, "pline", "KPÇİZ_KY").Single();
            // Finds the one KY vertex at a given x and returns its y, so the offset from PL is y
            // minus 10.
            double yAt(double x) => ky.Single(p => System.Math.Abs(p[0] - x) < 1e-6)[1];
            // At the start station the offset is 1; the far station's asserted offset is 6 (y 16).
            Assert.Equal(11, yAt(0), 3);
            // Halfway between the stations the offset is (1+6)/2=3.5, so the slope blends linearly
            // with distance.
            Assert.Equal(13.5, yAt(20), 3);
            Assert.Equal(16, yAt(40), 3);
        }
    }
}
