// Tests of the NETUtils geometry stand-in and of jobs 9 and 10 (extend a line to a level) through ./hostrun.
using System;
using System.Linq;
using NETUtils.Geometry;
using Xunit;

namespace Tests
{
    /// <summary>Job 9, 10 and the geometry the builder relies on (NETUtils stand-in).</summary>
    public class GeomTests
    {
        static NETPolyLine Square(double z) => new NETPolyLine(new NETPoint(0, 0, z), new NETPoint(0, 10, z), new NETPoint(10, 10, z), new NETPoint(10, 0, z)) { IsClosed = true };

        [Fact]
        public void LimitZ_Angle_OpenLine_GoesToTheChosenSide()
        {
            var line = new NETPolyLine(new NETPoint(0, 0, 0), new NETPoint(10, 0, 0));
            var left = NETPolyLine.ParallelManager.GetParallel_LimitZ_angle(line, false, true, NETPolyLine.ParallelStyle.APPROX, 5, 45);
            var right = NETPolyLine.ParallelManager.GetParallel_LimitZ_angle(line, false, false, NETPolyLine.ParallelStyle.APPROX, 5, 45);
            Assert.All(left.Points, p => { Assert.Equal(5, p.Y, 6); Assert.Equal(5, p.Z, 6); });
            Assert.All(right.Points, p => { Assert.Equal(-5, p.Y, 6); Assert.Equal(5, p.Z, 6); });
        }

        [Fact]
        public void LimitZ_dX_Square_FlatAndRoundCorners()
        {
            var sq = Square(0);
            Assert.True(sq.IsClockwise);
            var flat = NETPolyLine.ParallelManager.GetParallel_LimitZ_dX(sq, false, true, NETPolyLine.ParallelStyle.APPROX, 2, 3);
            Assert.Equal(4, flat.Points.Count);
            var b = flat.BoundingBox3D;
            Assert.Equal(new[] { -3.0, -3, 13, 13, 2, 2 }, new[] { b.MinX, b.MinY, b.MaxX, b.MaxY, b.MinZ, b.MaxZ }.Select(v => Math.Round(v, 6)));
            var inner = NETPolyLine.ParallelManager.GetParallel_LimitZ_dX(sq, false, false, NETPolyLine.ParallelStyle.APPROX, 2, 3);
            Assert.Equal(4, Math.Round(inner.BoundingBox3D.MaxX - inner.BoundingBox3D.MinX, 6));

            using (NETPolyLine.ParallelManager.BeginCustomAngleToleranceBlock(10))
            {
                var round = NETPolyLine.ParallelManager.GetParallel_LimitZ_dX(sq, false, true, NETPolyLine.ParallelStyle.RPOUND, 2, 3);
                // each corner: an arc of radius 3 around the corner, steps of at most 10 degrees
                var corner = round.Points.Where(p => p.X <= 0 && p.Y <= 0).ToList();
                Assert.True(corner.Count >= 10);
                Assert.All(corner, p => Assert.Equal(3, Math.Sqrt(p.X * p.X + p.Y * p.Y), 6));
                for (int i = 1; i < corner.Count; i++)
                    Assert.True(Math.Abs(Math.Atan2(corner[i].Y, corner[i].X) - Math.Atan2(corner[i - 1].Y, corner[i - 1].X)) <= 10 * Math.PI / 180 + 1e-9);
            }
        }

        [Fact]
        public void Parallel_StopsWhereTheSlopeMeetsTheSurface()
        {
            var pts = Enumerable.Range(0, 7).SelectMany(i => Enumerable.Range(0, 7).Select(j => new NETPoint(-20 + 10 * i, -20 + 10 * j, 10))).ToList();
            var sur = NETUtils.Geometry.Utils.Delaunay.Delaunay2D_LineConstraints(pts, null);
            var sq = Square(8);
            var met = false;
            // 1:1 slope, 4 m out and 4 m up, from a floor 2 m below the flat ground: it meets the ground 2 m out
            var r = NETPolyLine.ParallelManager.GetParallel(sq, p => NETPolyLine.ParallelStyle.Flat, p => -4, p => 4, sur, true, ref met);
            Assert.True(met);
            Assert.All(r.Points, p => Assert.Equal(10, p.Z, 6));
            Assert.Equal(-2, Math.Round(r.BoundingBox3D.MinX, 6));
            Assert.All(r.Points, p => Assert.Contains(NETPolyLine.ParallelManager.GetParallelRefPoint(p), sq.Points));
        }

        [Fact]
        public void LinePiecesOutsideAnArea()
        {
            var cutter = new NETPolyLine(new NETPoint(5, -5), new NETPoint(5, 5), new NETPoint(15, 5), new NETPoint(15, -5)) { IsClosed = true };
            var pieces = new NETPolyLine(new NETPoint(0, 0, 0), new NETPoint(20, 0, 20)).Subtract(new[] { cutter });
            Assert.Equal(2, pieces.Outs.Count);
            Assert.Equal(5, pieces.Outs.Select(p => p.Points.Max(q => q.Z)).Min(), 6);
            var rest = Square(1).PolyOperation(cutter, PolyOperator.DISJOINT, true).Outs.Single();
            Assert.Equal(30, Math.Round(rest.Length2D, 6));
        }

        [Fact]
        public void Job9_LineToLevel5_At100Percent_BothSides()
        {
            var dwg = "layer KOT\npline KOT name=L1 : 0,0,0 10,0,0\n";
            var outp = new HostRunner().Run(dwg, "L1\n5\n100\n0\n0\n0\nok\nL1\n5\n100\n0\n0\n1\nok\n", "2", "2").Drawing;
            var made = outp.Split('\n').Where(l => l.StartsWith("pline") && !l.Contains("name=L1")).ToList();
            Assert.Equal(2, made.Count);
            Assert.Matches(@": 0,5(\.0+\d*)?,5 10,5(\.0+\d*)?,5", made[0]);
            Assert.Matches(@": 0,-5(\.0+\d*)?,5 10,-5(\.0+\d*)?,5", made[1]);
        }

        [Fact]
        public void Job9_DownToALevelAboveTheLine_GivesTheMessage_AndRetries()
        {
            var h = new HostRunner().Run("layer KOT\npline KOT name=L1 : 0,0,0 10,0,0\n", "L1\n5\n100\n0\n1\n0\nok\n0\n5\n100\n0\n0\n0\nok\n", "2");
            Assert.Contains("maksimum kot", h.Output);
            Assert.Contains(": 0,5", h.Drawing.Split('\n').Single(l => l.StartsWith("pline") && !l.Contains("name=L1")));
        }

        [Fact]
        public void Job10_SquareToLevel2_Offset3_Outside_Flat()
        {
            var dwg = "layer KOT\npline KOT name=S1 closed : 0,0,0 0,10,0 10,10,0 10,0,0\n";
            var outp = new HostRunner().Run(dwg, "S1\n2\n3\n0\n0\n0\nok\n", "3").Drawing;
            Assert.Contains("closed : -3,-3,2 -3,13,2 13,13,2 13,-3,2", outp);
        }
    }
}
