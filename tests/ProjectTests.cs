/*
 * Checks deleting definitions (item "5"), clearing applied output (item "13") and writing
 * definition names (item "14"). It also checks select-all before applying. TwoDefinitions builds,
 * once per class, a drawing in which A1 and B1 carry default definitions, and DefNames lists their
 * object names in stored order.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>A drawing with flat terrain and two areas, each given a ToGround definition by ribbon 1.</summary>
    public class TwoDefinitions
    {
        public const string Terrain = "layer ZEMIN\nlayer YOL\ntri ZEMIN : 0,0,10 100,0,10 100,100,10\ntri ZEMIN : 0,0,10 100,100,10 0,100,10\n";
        public readonly string Drawing;
        public TwoDefinitions()
        {
            // Item "1" runs twice, each time accepting the defaults with a blank answer and ok.
            Drawing = new HostRunner().Run(Terrain + "pline YOL name=A1 closed : 40,40,8 60,40,8 60,60,8 40,60,8\npline YOL name=B1 closed : 70,70,8 80,70,8 80,80,8 70,80,8\n",
                "A1\n\nok\nB1\n\nok\n", "1", "1").Drawing;
        }
        /// <summary>
        /// The property text is stored XML-escaped, so the names are read between
        /// &amp;lt;ObjName&amp;gt; and the next entity.
        /// </summary>
        public static string[] DefNames(string drawing) => Regex.Matches(drawing, "&lt;ObjName&gt;([^&]+)&lt;").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
    }

    /// <summary>Deleting definitions, clearing the result, names on KP_TANIM, select all.</summary>
    public class ProjectTests : IClassFixture<TwoDefinitions>
    {
        readonly TwoDefinitions defs;
        public ProjectTests(TwoDefinitions defs) { this.defs = defs; }

        [Fact]
        public void Delete_RemovesThePickedDefinition_AndKeepsTheOther()
        {
            Assert.Equal(new[] { "A1", "B1" }, TwoDefinitions.DefNames(defs.Drawing));
            // Picking A1 in item "5" deletes A1's definition only.
            var h = new HostRunner().Run(defs.Drawing, "A1\n0\n", "5");
            Assert.Equal(new[] { "B1" }, TwoDefinitions.DefNames(h.Drawing));
            // a second pick deselects
            h.Run(defs.Drawing, "A1 B1 A1\n0\n", "5");
            Assert.Equal(new[] { "A1" }, TwoDefinitions.DefNames(h.Drawing));
        }

        [Fact]
        public void Delete_WithoutDefinitions_SaysSo()
        {
            // Terrain alone has no definitions, so item "5" only prints the message.
            var h = new HostRunner().Run(TwoDefinitions.Terrain, "", "5");
            Assert.Contains("Projede hiç Excanet tanımı bulunmamaktadır!", h.Output);
        }

        [Fact]
        public void SelectAll_ThenApply_TakesEveryPair_AndClearRemovesTheOutputOnly()
        {
            // "selectall" selects every defined object before item "6" applies them with answer 1.
            var h = new HostRunner().Run(defs.Drawing, "1\n", "selectall", "6");
            Assert.Contains("Seçilen 2 obje", h.Output);
            // One KY line per area, counted at line starts.
            Assert.Equal(2, Regex.Matches(h.Drawing, "^pline KPÇİZ_KY", RegexOptions.Multiline).Count);

            // Item "13" removes the KPÇİZ and @KP output but keeps the source areas and the
            // terrain.
            h.Then("", "13");
            Assert.DoesNotContain("KPÇİZ", h.Drawing);
            Assert.DoesNotContain("@KP", h.Drawing);
            Assert.Contains("pline YOL name=A1", h.Drawing);
            Assert.Contains("tri ZEMIN", h.Drawing);
        }

        [Fact]
        public void Names_OnSylarel77_AreWrittenOnKP_TANIM_AtTheCentroids()
        {
            // The centroids are 50,50 for A1 (40..60) and 75,75 for B1 (70..80), written at Z 0.
            var h = new HostRunner().Run(defs.Drawing, "", "--v77", "14");
            Assert.Contains("text KP_TANIM color=5 h=4 : 50,50,0 : A1", h.Drawing);
            Assert.Contains("text KP_TANIM color=5 h=4 : 75,75,0 : B1", h.Drawing);
        }
    }
}
