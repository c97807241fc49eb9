// Stand-in for the host maker's NETUtils library: 3D line segment (own code written from the module's calls).
using System;
using System.Collections.Generic;

namespace NETUtils.Geometry
{
    /// <summary>A segment between two point references; equal when both ends sit at the same places (either order).</summary>
    public class NETLine
    {
        public NETPoint Start, End;
        public object Tag { get; set; }

        public NETLine() : this(new NETPoint(), new NETPoint()) { }
        public NETLine(NETPoint start, NETPoint end) { Start = start; End = end; }

        public double Length => Math.Sqrt(Length_Squared);
        public double Length_Squared => Start.DistanceTo_Squared(End);
        public NETPoint Center => new NETPoint((Start.X + End.X) / 2, (Start.Y + End.Y) / 2, (Start.Z + End.Z) / 2);
        public IEnumerable<NETPoint> Points_IEnumerable { get { yield return Start; yield return End; } }

        public NETPolyLine GetAsPolyLine() => new NETPolyLine(Start.GetCopy(), End.GetCopy());

        /// <summary>Point at a 2D distance from Start along the segment (Z interpolated).</summary>
        public NETPoint InterpolatePoint2D(double dist)
        {
            var l = Length;
            return PointAt(l > 0 ? dist / l : 0);
        }
        public NETPoint PointAt(double t) => new NETPoint(Start.X + (End.X - Start.X) * t, Start.Y + (End.Y - Start.Y) * t, Start.Z + (End.Z - Start.Z) * t);

        /// <summary>Parameter (0..1 when on the segment) of the 2D foot of x,y.</summary>
        public double ProjectParam(double x, double y)
        {
            double dx = End.X - Start.X, dy = End.Y - Start.Y, l2 = dx * dx + dy * dy;
            return l2 > 0 ? ((x - Start.X) * dx + (y - Start.Y) * dy) / l2 : 0;
        }
        public NETPoint NearestPoint2D(double x, double y) => PointAt(Math.Max(0, Math.Min(1, ProjectParam(x, y))));
        public double GetMinimumDistanceToPoint_AsSegment2D_Squared(double x, double y)
        {
            var p = NearestPoint2D(x, y);
            return (p.X - x) * (p.X - x) + (p.Y - y) * (p.Y - y);
        }
        public bool IsOn_Segment_Buffer(NETPoint p, double buffer) => GetMinimumDistanceToPoint_AsSegment2D_Squared(p.X, p.Y) <= buffer * buffer;

        /// <summary>Nearest point of the segment in 3D; isOrtho tells whether the foot falls inside the segment.</summary>
        public NETPoint GetNearestOrthogonalPoint3D(NETPoint p, ref bool isOrtho, double tol)
        {
            double dx = End.X - Start.X, dy = End.Y - Start.Y, dz = End.Z - Start.Z, l2 = dx * dx + dy * dy + dz * dz;
            var t = l2 > 0 ? ((p.X - Start.X) * dx + (p.Y - Start.Y) * dy + (p.Z - Start.Z) * dz) / l2 : 0;
            isOrtho = t >= -tol && t <= 1 + tol;
            return PointAt(Math.Max(0, Math.Min(1, t)));
        }
        public double DistanceTo3D_Squared(NETPoint p) { var b = false; return GetNearestOrthogonalPoint3D(p, ref b, 0).DistanceTo3D_Squared(p); }

        public void Rotate_Zaxis_InDegrees(NETPoint c, double deg)
        {
            if (Start != c) Start.Rotate_Zaxis_InDegrees(c, deg);
            if (End != c) End.Rotate_Zaxis_InDegrees(c, deg);
        }

        public override bool Equals(object obj)
        {
            var o = obj as NETLine;
            if (o == null) return false;
            if (ReferenceEquals(o, this)) return true;
            return (same(Start, o.Start) && same(End, o.End)) || (same(Start, o.End) && same(End, o.Start));
        }
        static bool same(NETPoint a, NETPoint b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        public override int GetHashCode()
        {
            int h(NETPoint p) => p.X.GetHashCode() ^ (p.Y.GetHashCode() * 397) ^ (p.Z.GetHashCode() * 17);
            return h(Start) ^ h(End);
        }
        public override string ToString() => $"[{Start} - {End}]";
    }
}
