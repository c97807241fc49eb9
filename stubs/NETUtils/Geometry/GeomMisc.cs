// Stand-in for the host maker's NETUtils library: bounding box, complex polylines, shared geometry helpers (own code written from the module's calls).
using System;
using System.Collections.Generic;
using System.Linq;

namespace NETUtils.Geometry
{
    public class BoundingBox
    {
        public double MinX = double.MaxValue, MinY = double.MaxValue, MinZ = double.MaxValue, MaxX = double.MinValue, MaxY = double.MinValue, MaxZ = double.MinValue;
        public BoundingBox() { }
        public BoundingBox(double minX, double minY, double minZ, double maxX, double maxY, double maxZ) { MinX = minX; MinY = minY; MinZ = minZ; MaxX = maxX; MaxY = maxY; MaxZ = maxZ; }
        public bool IsEmpty => MinX > MaxX;
        public static BoundingBox Of(IEnumerable<NETPoint> pnts) { var b = new BoundingBox(); foreach (var p in pnts) b.Add(p); return b; }
        public void Add(NETPoint p)
        {
            MinX = Math.Min(MinX, p.X); MinY = Math.Min(MinY, p.Y); MinZ = Math.Min(MinZ, p.Z);
            MaxX = Math.Max(MaxX, p.X); MaxY = Math.Max(MaxY, p.Y); MaxZ = Math.Max(MaxZ, p.Z);
        }
        public void Add(BoundingBox b)
        {
            if (b == null || b.IsEmpty) return;
            Add(new NETPoint(b.MinX, b.MinY, b.MinZ)); Add(new NETPoint(b.MaxX, b.MaxY, b.MaxZ));
        }
        public bool Contains2D(BoundingBox b) => !IsEmpty && b.MinX >= MinX && b.MaxX <= MaxX && b.MinY >= MinY && b.MaxY <= MaxY;
        public bool Intersects2D(BoundingBox b) => !IsEmpty && !b.IsEmpty && b.MinX <= MaxX + gConstants.Epsilon && b.MaxX >= MinX - gConstants.Epsilon && b.MinY <= MaxY + gConstants.Epsilon && b.MaxY >= MinY - gConstants.Epsilon;
    }

    public enum PolyOperator { DISJOINT }

    /// <summary>Outer lines and inner lines (holes) of one figure.</summary>
    public class NETPolyLine_Complex
    {
        public List<NETPolyLine> Outs { get; set; } = new List<NETPolyLine>();
        public List<NETPolyLine> Ins { get; set; } = new List<NETPolyLine>();
        public NETPolyLine_Complex() { }
        public NETPolyLine_Complex(IEnumerable<NETPolyLine> outs, IEnumerable<NETPolyLine> ins)
        {
            if (outs != null) Outs.AddRange(outs.Where(a => a != null));
            if (ins != null) Ins.AddRange(ins.Where(a => a != null));
        }
        public bool Outs_HasItem => Outs.Count > 0;
        public bool Ins_HasItem => Ins.Count > 0;
        public List<NETPolyLine> AllPolyLines => Outs.Concat(Ins).ToList();
        public NETPolyLine_Complex GetCopy() => new NETPolyLine_Complex(Outs.Select(a => a.GetCopy()), Ins.Select(a => a.GetCopy()));
        public IEnumerable<NETPoint> GetAllPoints_UniqueRef() => AllPolyLines.SelectMany(a => a.Points_UniqueRef).Distinct();
        public NETPolyLine GetNearestPolyLine2D(NETPoint p) => AllPolyLines.OrderBy(a => a.MinDistanceTo2D_Squared(p)).FirstOrDefault();
        /// <summary>Nearest segment of all lines within maxDist (2D) of x,y, or null.</summary>
        public NETLine GetNearestSegment2D_Ext(double x, double y, double maxDist)
        {
            NETLine best = null; var bd = maxDist * maxDist;
            foreach (var pl in AllPolyLines) foreach (var s in pl.Segments)
                { var d = s.GetMinimumDistanceToPoint_AsSegment2D_Squared(x, y); if (d <= bd) { bd = d; best = s; } }
            return best;
        }
    }

    static class GeomMath
    {
        /// <summary>2D crossing of two segments (touching included); ta/tb are the parameters on a and b.</summary>
        public static bool SegIntersect(NETLine a, NETLine b, out double ta, out double tb) => SegIntersect(a.Start, a.End, b.Start, b.End, out ta, out tb);
        public static bool SegIntersect(NETPoint p1, NETPoint p2, NETPoint q1, NETPoint q2, out double ta, out double tb)
        {
            ta = tb = double.NaN;
            double rx = p2.X - p1.X, ry = p2.Y - p1.Y, sx = q2.X - q1.X, sy = q2.Y - q1.Y;
            double den = rx * sy - ry * sx, qpx = q1.X - p1.X, qpy = q1.Y - p1.Y;
            double scale = Math.Max(rx * rx + ry * ry, sx * sx + sy * sy);
            if (Math.Abs(den) <= 1e-12 * scale)
            {
                // parallel: overlapping collinear pieces count as touching
                if (Math.Abs(qpx * ry - qpy * rx) > 1e-9 * Math.Sqrt(scale) + 1e-12) return false;
                double l2 = rx * rx + ry * ry;
                if (l2 == 0) return false;
                double t0 = (qpx * rx + qpy * ry) / l2, t1 = t0 + (sx * rx + sy * ry) / l2;
                if (Math.Max(t0, t1) < 0 || Math.Min(t0, t1) > 1) return false;
                ta = Math.Max(0, Math.Min(t0, t1)); tb = double.NaN;
                return true;
            }
            ta = (qpx * sy - qpy * sx) / den; tb = (qpx * ry - qpy * rx) / den;
            const double e = 1e-9;
            return ta >= -e && ta <= 1 + e && tb >= -e && tb <= 1 + e;
        }
    }
}

namespace NETUtils.Geometry.Manager
{
    public enum PolyLineInterpolateStyle { ByXY, NetsurfProof }
}
