/*
 * Checks items "2" and "3", which build a new polyline from a source line at a given level. Item
 * "2" uses a slope and item "3" a horizontal offset. Each run answers with the name, the level,
 * the slope or offset, then three choices, and ok. Each test then finds the polylines other than
 * the source.
 */
using System;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>Extending a line to a level at a fixed slope or a fixed offset.</summary>
    public class ExtendTests
    {
        [Fact]
        public void LineToLevel5_At100Percent_BothSides()
        {
            var dwg = "layer KOT\npline KOT name=L1 : 0,0,0 10,0,0\n";
            // Level 5 at 100% is 5 m up over 5 m across. The fifth answer picks the side: 0 gives
            // +y and 1 gives -y.
            var outp = new HostRunner().Run(dwg, "L1\n5\n100\n0\n0\n0\nok\nL1\n5\n100\n0\n0\n1\nok\n", "2", "2").Drawing;
            var made = outp.Split('\n').Where(l => l.StartsWith("pline") && !l.Contains("name=L1")).ToList();
            Assert.Equal(2, made.Count);
            // The optional group lets the writer print 5 with trailing digits such as 5.000001.
            Assert.Matches(@": 0,5(\.0+\d*)?,5 10,5(\.0+\d*)?,5", made[0]);
            Assert.Matches(@": 0,-5(\.0+\d*)?,5 10,-5(\.0+\d*)?,5", made[1]);
        }

        [Fact]
        public void DownToALevelAboveTheLine_GivesTheMessage_AndRetries()
        {
            // The fourth answer 1 asks to go down to level 5 from a line at Z 0, which is refused
            // with the message. The script then gives a second set of answers, and only one
            // polyline results.
            var h = new HostRunner().Run("layer KOT\npline KOT name=L1 : 0,0,0 10,0,0\n", "L1\n5\n100\n0\n1\n0\nok\n0\n5\n100\n0\n0\n0\nok\n", "2");
            Assert.Contains("maksimum kot", h.Output);
            Assert.Contains(": 0,5", h.Drawing.Split('\n').Single(l => l.StartsWith("pline") && !l.Contains("name=L1")));
        }

        [Fact]
        public void SquareToLevel2_Offset3_Outside_Flat()
        {
            var dwg = "layer KOT\npline KOT name=S1 closed : 0,0,0 0,10,0 10,10,0 10,0,0\n";
            // An outward offset of 3 around the 0..10 square with flat corners gives -3..13 at
            // level 2.
            var outp = new HostRunner().Run(dwg, "S1\n2\n3\n0\n0\n0\nok\n", "3").Drawing;
            Assert.Contains("closed : -3,-3,2 -3,13,2 13,13,2 13,-3,2", outp);
        }

        [Fact]
        public void RoundCorners_AreArcsWithinTheAngleTolerance()
        {
            var dwg = "layer KOT\npline KOT name=S1 closed : 0,0,0 0,10,0 10,10,0 10,0,0\n";
            // The third answer 1 asks for round corners.
            var line = new HostRunner().Run(dwg, "S1\n2\n3\n1\n0\n0\nok\n", "3").Drawing.Split('\n').Single(l => l.StartsWith("pline") && !l.Contains("name=S1"));
            // Keeps the points with x and y both at or below 0, which are the corner arc around
            // the origin corner.
            var corner = line.Substring(line.IndexOf(" : ") + 3).Split(' ').Select(t => t.Split(',').Select(v => double.Parse(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray()).Where(p => p[0] <= 0 && p[1] <= 0).ToList();
            Assert.True(corner.Count >= 3);
            // Every arc point lies 3 from the corner 0,0, the offset distance.
            Assert.All(corner, p => Assert.Equal(3, Math.Sqrt(p[0] * p[0] + p[1] * p[1]), 6));
            // Neighbouring arc points are at most 10° apart seen from the corner.
            for (int i = 1; i < corner.Count; i++)
                Assert.True(Math.Abs(Math.Atan2(corner[i][1], corner[i][0]) - Math.Atan2(corner[i - 1][1], corner[i - 1][0])) <= 10 * Math.PI / 180 + 1e-9);
        }
    }
}
