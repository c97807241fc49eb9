// Tests of the NETUtils stand-in: the relative-definition text, triangle surfaces and the constrained Delaunay.
using System;
using System.Collections.Generic;
using System.Linq;
using NETUtils;
using NETUtils.Geometry;
using NETUtils.Geometry.Relative;
using NETUtils.Geometry.Utils;
using Xunit;

namespace Tests
{
    public class RelativeTextTests
    {
        [Theory]
        [InlineData("Z=200Y@45D,KY", typeof(RelativeDetail_Angle_LimitZ), 1.0, 1.0, "KY")]
        [InlineData("Z=100A@50G,KD", typeof(RelativeDetail_Angle_LimitZ), 1.0, -1.0, "KD")]
        [InlineData("Z=200Y,75,KY", typeof(RelativeDetail_dXdZ_LimitZ), 75.0, 1.0, "KY")]
        [InlineData("Z=100A%100,KD", typeof(RelativeDetail_Percentage_LimitZ), 1.0, -1.0, "KD")]
        [InlineData("3,-2,KD", typeof(RelativeDetail_dXdZ), 3.0, -2.0, "KD")]
        [InlineData("1@45D", typeof(RelativeDetail_Angle), 1.0, 1.0, "")]
        [InlineData("2@-50G,P", typeof(RelativeDetail_Angle), 2.0, -2.0, "P")]
        public void EachForm_RoundTrips_AndGivesItsEndPoint(string text, Type kind, double x, double y, string code)
        {
            var d = new RelativeDefinition();
            d.LoadFrom(text, LoadingMode.Complete);
            Assert.Equal(text, d.AllText);
            var det = Assert.Single(d.Details);
            Assert.IsType(kind, det);
            Assert.True(det.IsValid);
            Assert.Equal(code, det.Code);
            Assert.Equal(text, det.Text);
            Assert.Equal(x, det.PolyLine.EndPoint.X, 9);
            Assert.Equal(y, det.PolyLine.EndPoint.Y, 9);
        }

        [Fact]
        public void LimitKinds_ReadLevelDirectionAndSlope()
        {
            var d = new RelativeDefinition();
            d.LoadFrom("Z=100A@50G,KD;Z=200Y,75,KY;Z=100A%50", LoadingMode.Complete);
            var a = (RelativeDetail_Angle_LimitZ)d.Details[0];
            Assert.True(a.ToDown); Assert.Equal(100, a.LimitZ); Assert.Equal(45, a.Angle_InDegrees, 9);
            var b = (RelativeDetail_dXdZ_LimitZ)d.Details[1];
            Assert.False(b.ToDown); Assert.Equal(200, b.LimitZ); Assert.Equal(75, b.DeltaX);
            var c = (RelativeDetail_Percentage_LimitZ)d.Details[2];
            Assert.Equal(50, c.Percentage); Assert.Equal("", c.Code);
        }

        [Fact]
        public void SeveralDetails_BadOnesInvalid_TextKept()
        {
            var d = new RelativeDefinition();
            const string text = "3,0,P; 1,1,KY ;abc;x,2;1@95D";
            d.LoadFrom(text, LoadingMode.Complete);
            Assert.Equal(text, d.AllText);
            Assert.Equal(new[] { true, true, false, false, false }, d.Details.Select(a => a.IsValid).ToArray());
            Assert.Equal("P", d.Details[0].Code);
            Assert.True(double.IsNaN(d.Details[2].PolyLine.EndPoint.X));
            d.Details[1].Code = "";
            Assert.Equal("KY", d.Details[1].Code);
        }

        [Fact]
        public void BlendedDetail_FromNumbersOfTheBuilder_IsValid()
        {
            var det = new RelativeDetail_dXdZ { DeltaX_Text = 1.5.ConvertToString(), DeltaZ_Text = (-0.25).ConvertToString(), Code = "KD" };
            Assert.True(det.IsValid);
            Assert.Equal("1.5,-0.25,KD", det.Text);
            Assert.Equal("RelativeDetail_Code", det.PolyLine.EndPoint.Tags.Keys.Single());
        }
    }

    public class SurfaceTests
    {
        static NETPolyLine Rect(double x0, double y0, double x1, double y1, double z = 0) =>
            new NETPolyLine(new[] { new NETPoint(x0, y0, z), new NETPoint(x1, y0, z), new NETPoint(x1, y1, z), new NETPoint(x0, y1, z) }, true);
        static double Area(NETSurface s) => s.Triangles.Sum(t => t.Area2D);
        static NETSurface Grid(int n, Func<double, double, double> z)
        {
            var pts = new List<NETPoint>();
            for (int i = 0; i <= n; i++) for (int j = 0; j <= n; j++) pts.Add(new NETPoint(i, j, z(i, j)));
            return Delaunay.Delaunay2D_LineConstraints(pts, null);
        }

        [Fact]
        public void Delaunay_KeepsConstraints_DropsOutsideAndHoles()
        {
            var outer = Rect(0, 0, 20, 20); var hole = Rect(5, 5, 15, 15);
            outer.AddExtraPoints2D(5); hole.AddExtraPoints2D(5);
            var cons = new[] { new NETLine(new NETPoint(1, 1, 0), new NETPoint(4, 19, 3)), new NETLine(new NETPoint(1, 19, 0), new NETPoint(4, 1, 3)) };
            var s = Delaunay.Delaunay2D_LineConstraints(new[] { new NETPoint(2, 10, 1) }, cons, new[] { outer }, new[] { hole });
            Assert.Equal(300, Area(s), 6);
            Assert.Contains(s.Points_UniqueRef, p => Math.Abs(p.X - 2.5) < 1e-9 && Math.Abs(p.Y - 10) < 1e-9 && Math.Abs(p.Z - 1.5) < 1e-9);
            var segs = s.GetTriangleSegments2();
            foreach (var c in cons)
                foreach (var t in new[] { 0.25, 0.75 })
                    Assert.Contains(segs, e => e.IsOn_Segment_Buffer(c.PointAt(t), 1e-7));
        }

        [Fact]
        public void Filter_Cut_Merge_AndInterpolate()
        {
            var terr = Grid(30, (x, y) => 10 + 0.1 * x);
            var sq = Rect(4.5, 4.5, 24.5, 24.5);
            var outside = terr.GetCopy(); outside.FilterByClosedPolyLine(sq);
            var inside = terr.Cut(sq, NETSurface.FilterStyle.XYsurface, "");
            Assert.Equal(500, Area(outside), 6);
            Assert.Equal(400, Area(inside), 6);
            Assert.Equal(900, Area(outside + inside), 6);
            double z = 0;
            Assert.True(inside.InterpolateZ_IfTrExists(7.25, 8, ref z));
            Assert.Equal(10.725, z, 9);
            Assert.False(outside.InterpolateZ_IfTrExists(7.25, 8, ref z));
            var plc = new NETPolyLine_Complex(new[] { sq }, new[] { Rect(10, 10, 15, 15) });
            var rest = terr.GetCopy(); rest.FilterByClosedPLCs(new[] { plc });
            Assert.Equal(500, Area(rest), 6);
        }

        [Fact]
        public void Intersections_SplitTrianglesIntoAboveAndBelow()
        {
            var flat = Grid(20, (x, y) => 10);
            var slope = Grid(20, (x, y) => 0.5 + x);
            var lines = flat.FindIntersections(slope, true);
            Assert.NotEmpty(lines);
            Assert.All(lines, l => { Assert.Equal(9.5, l.Start.X, 9); Assert.Equal(9.5, l.End.X, 9); });
            slope.DivideModelByLines(lines, false);
            Assert.Equal(400, Area(slope), 6);
            Assert.DoesNotContain(slope.Triangles, t => t.Points.Min(p => p.Z) < 10 - 1e-9 && t.Points.Max(p => p.Z) > 10 + 1e-9);
        }
    }
}
