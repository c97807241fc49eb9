// Stand-in for the host's NETUtils library: triangle surfaces (own code written from the module's calls; clipping by NetTopologySuite).
using System;
using System.Collections.Generic;
using System.Linq;

namespace NETUtils.Geometry
{
    public class NETTriangle
    {
        public NETPoint P1, P2, P3;
        public object Tag { get; set; }

        public NETTriangle() : this(new NETPoint(), new NETPoint(), new NETPoint()) { }
        public NETTriangle(NETPoint p1, NETPoint p2, NETPoint p3) { P1 = p1; P2 = p2; P3 = p3; }

        public NETPoint[] Points => new[] { P1, P2, P3 };
        public NETPoint Center => new NETPoint(GetCenterX(), GetCenterY(), GetCenterZ());
        public double GetCenterX() => (P1.X + P2.X + P3.X) / 3;
        public double GetCenterY() => (P1.Y + P2.Y + P3.Y) / 3;
        public double GetCenterZ() => (P1.Z + P2.Z + P3.Z) / 3;
        /// <summary>Signed plan area (positive counter-clockwise).</summary>
        public double Area2D_Signed => ((P2.X - P1.X) * (P3.Y - P1.Y) - (P3.X - P1.X) * (P2.Y - P1.Y)) / 2;
        public double Area2D => Math.Abs(Area2D_Signed);

        public NETTriangle GetCopy() => new NETTriangle(P1.GetCopy(), P2.GetCopy(), P3.GetCopy()) { Tag = Tag };

        /// <summary>Smallest plan angle of the triangle (0 for a degenerate one).</summary>
        public double GetMinInternalAngle_InDegrees()
        {
            double a(NETPoint o, NETPoint p, NETPoint q)
            {
                double ux = p.X - o.X, uy = p.Y - o.Y, vx = q.X - o.X, vy = q.Y - o.Y;
                double lu = Math.Sqrt(ux * ux + uy * uy), lv = Math.Sqrt(vx * vx + vy * vy);
                if (lu == 0 || lv == 0) return 0;
                return Math.Acos(Math.Max(-1, Math.Min(1, (ux * vx + uy * vy) / (lu * lv)))) * 180 / Math.PI;
            }
            return Math.Min(a(P1, P2, P3), Math.Min(a(P2, P3, P1), a(P3, P1, P2)));
        }

        /// <summary>Barycentric weights of x,y; false for a degenerate triangle.</summary>
        internal bool Bary(double x, double y, out double w1, out double w2, out double w3)
        {
            double d = (P2.Y - P3.Y) * (P1.X - P3.X) + (P3.X - P2.X) * (P1.Y - P3.Y);
            if (Math.Abs(d) < 1e-14) { w1 = w2 = w3 = double.NaN; return false; }
            w1 = ((P2.Y - P3.Y) * (x - P3.X) + (P3.X - P2.X) * (y - P3.Y)) / d;
            w2 = ((P3.Y - P1.Y) * (x - P3.X) + (P1.X - P3.X) * (y - P3.Y)) / d;
            w3 = 1 - w1 - w2;
            return true;
        }
        /// <summary>Z of the triangle's plane at x,y.</summary>
        public double InterpolateZ(double x, double y) => Bary(x, y, out var a, out var b, out var c) ? a * P1.Z + b * P2.Z + c * P3.Z : GetCenterZ();
        public override string ToString() => $"({P1}) ({P2}) ({P3})";
    }

    /// <summary>A set of triangles. Points may be shared between triangles.</summary>
    public partial class NETSurface
    {
        public enum FilterStyle { Outer = 0, Inner = 1, Filter5 = 5, XYsurface = 6 }
        public enum SearchType { Center = 0, Distance = 1 }

        public List<NETTriangle> Triangles { get; set; } = new List<NETTriangle>();

        public NETSurface() { }
        public NETSurface(IEnumerable<NETTriangle> trs) { if (trs != null) Triangles.AddRange(trs); }

        public List<NETPoint> Points_UniqueRef
        {
            get
            {
                var seen = new HashSet<NETPoint>(RefEq.I);
                var r = new List<NETPoint>();
                foreach (var t in Triangles) foreach (var p in t.Points) if (seen.Add(p)) r.Add(p);
                return r;
            }
        }

        public static NETSurface operator +(NETSurface a, NETSurface b)
        {
            var r = new NETSurface();
            if (a != null) r.Triangles.AddRange(a.Triangles);
            if (b != null) r.Triangles.AddRange(b.Triangles);
            return r;
        }

        /// <summary>Deep copy; shared points stay shared in the copy.</summary>
        public NETSurface GetCopy()
        {
            var map = new Dictionary<NETPoint, NETPoint>(RefEq.I);
            NETPoint c(NETPoint p) { if (!map.TryGetValue(p, out var q)) map.Add(p, q = p.GetCopy()); return q; }
            return new NETSurface(Triangles.Select(t => new NETTriangle(c(t.P1), c(t.P2), c(t.P3)) { Tag = t.Tag }));
        }

        #region interpolation
        TriGrid _grid;
        /// <summary>Drops the search index; call after points were moved in plan.</summary>
        public void Update() { _grid = null; }
        TriGrid Grid
        {
            get
            {
                if (_grid == null || !_grid.Matches(Triangles)) _grid = new TriGrid(Triangles);
                return _grid;
            }
        }

        /// <summary>The triangle holding x,y (on an edge: any of its triangles), or null.</summary>
        public NETTriangle FindTriangle(double x, double y)
        {
            NETTriangle best = null; double bestW = -1e-9;
            foreach (var t in Grid.At(x, y))
            {
                if (!t.Bary(x, y, out var a, out var b, out var c)) continue;
                var w = Math.Min(a, Math.Min(b, c));
                if (w > bestW) { bestW = w; best = t; }
            }
            return best;
        }

        public void InterpolateZ(double x, double y, ref double z, ref bool trFound, ref bool isOnEdge)
        {
            var t = FindTriangle(x, y);
            trFound = t != null;
            isOnEdge = false;
            if (t != null)
            {
                z = t.InterpolateZ(x, y);
                t.Bary(x, y, out var a, out var b, out var c);
                isOnEdge = Math.Min(a, Math.Min(b, c)) < 1e-9;
            }
        }
        public bool InterpolateZ_IfTrExists(double x, double y, ref double z)
        {
            var t = FindTriangle(x, y);
            if (t == null) return false;
            z = t.InterpolateZ(x, y);
            return true;
        }
        public bool InterpolateZ_IfTrExists(NETPoint p, out double z)
        {
            z = double.NaN;
            return InterpolateZ_IfTrExists(p.X, p.Y, ref z);
        }
        /// <summary>Sets the point's Z from the surface. Outside the triangles the point keeps its Z
        /// (onlyIfTrExists) or takes the Z of the nearest triangle's plane.</summary>
        public bool InterpolatePoint2(NETPoint p, bool onlyIfTrExists)
        {
            if (InterpolateZ_IfTrExists(p, out var z)) { p.Z = z; return true; }
            if (!onlyIfTrExists && Triangles.Count > 0)
                p.Z = Triangles.OrderBy(t => (t.GetCenterX() - p.X) * (t.GetCenterX() - p.X) + (t.GetCenterY() - p.Y) * (t.GetCenterY() - p.Y)).First().InterpolateZ(p.X, p.Y);
            return false;
        }

        /// <summary>First point from a toward b where the 3D segment meets the surface (null: none).</summary>
        public NETPoint IntersectSegment3D(NETPoint a, NETPoint b)
        {
            NETPoint best = null; double bestT = double.MaxValue;
            foreach (var t in Grid.InBox(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.X, b.X), Math.Max(a.Y, b.Y)))
            {
                var range = ClipSegToTri(a, b, t);
                if (range == null) continue;
                // d = segment Z - plane Z is linear in the parameter: find its zero in [t0,t1].
                double t0 = range.Item1, t1 = range.Item2;
                double d(double u) { var x = a.X + (b.X - a.X) * u; var y = a.Y + (b.Y - a.Y) * u; return a.Z + (b.Z - a.Z) * u - t.InterpolateZ(x, y); }
                double d0 = d(t0), d1 = d(t1), u0;
                if (Math.Abs(d0) < 1e-9) u0 = t0;
                else if (d0 * d1 > 0 || d0 == d1) continue;
                else u0 = t0 + (t1 - t0) * d0 / (d0 - d1);
                if (u0 < bestT) { bestT = u0; best = new NETPoint(a.X + (b.X - a.X) * u0, a.Y + (b.Y - a.Y) * u0, a.Z + (b.Z - a.Z) * u0); }
            }
            return best;
        }
        /// <summary>Parameter range of segment a-b inside triangle t in plan (null: outside).</summary>
        static Tuple<double, double> ClipSegToTri(NETPoint a, NETPoint b, NETTriangle t)
        {
            double lo = 0, hi = 1;
            var s = t.Area2D_Signed > 0 ? 1 : -1;
            var P = t.Points;
            if (t.Area2D < 1e-14) return null;
            for (int i = 0; i < 3; i++)
            {
                NETPoint p = P[i], q = P[(i + 1) % 3];
                // inside: s * cross(q-p, x-p) >= 0
                double fa = s * ((q.X - p.X) * (a.Y - p.Y) - (q.Y - p.Y) * (a.X - p.X));
                double fb = s * ((q.X - p.X) * (b.Y - p.Y) - (q.Y - p.Y) * (b.X - p.X));
                var eps = 1e-12 * (1 + Math.Abs(fa) + Math.Abs(fb));
                if (fa < -eps && fb < -eps) return null;
                if (fa < -eps || fb < -eps)
                {
                    var u = fa / (fa - fb);
                    if (fa < 0) lo = Math.Max(lo, u); else hi = Math.Min(hi, u);
                }
            }
            return lo <= hi + 1e-12 ? Tuple.Create(lo, Math.Max(lo, hi)) : null;
        }
        #endregion

        #region clean-ups
        HashSet<NETTriangle> _deleted;
        public void SetDeleted(NETTriangle t) { (_deleted ?? (_deleted = new HashSet<NETTriangle>())).Add(t); }
        public void Update_trDeleted()
        {
            if (_deleted != null) Triangles.RemoveAll(t => _deleted.Contains(t));
            _deleted = null;
        }
        /// <summary>Removes triangles whose plan height is within tol (slivers and collapsed ones).</summary>
        public void CleanTrianglesWithNoArea(double tol = gConstants.Epsilon)
        {
            Triangles.RemoveAll(t =>
            {
                var m = Math.Max(t.P1.DistanceTo(t.P2), Math.Max(t.P2.DistanceTo(t.P3), t.P3.DistanceTo(t.P1)));
                return m <= tol || 2 * t.Area2D / m <= tol;
            });
        }
        /// <summary>Points at the same place (3D, within tol) become one shared point.</summary>
        public void CleanDuplicatedPointReferences(double tol = gConstants.Epsilon)
        {
            var reg = new PointRegistry(tol);
            foreach (var t in Triangles) { t.P1 = reg.Get(t.P1); t.P2 = reg.Get(t.P2); t.P3 = reg.Get(t.P3); }
            Triangles.RemoveAll(t => ReferenceEquals(t.P1, t.P2) || ReferenceEquals(t.P2, t.P3) || ReferenceEquals(t.P1, t.P3));
        }
        public void SortTriangles_ByCenter()
        {
            Triangles.Sort((a, b) => { var i = a.GetCenterX().CompareTo(b.GetCenterX()); return i != 0 ? i : a.GetCenterY().CompareTo(b.GetCenterY()); });
        }
        /// <summary>Every triangle edge once (shared points kept).</summary>
        public List<NETLine> GetTriangleSegments2()
        {
            var seen = new HashSet<Tuple<NETPoint, NETPoint>>(new PairEq());
            var r = new List<NETLine>();
            foreach (var t in Triangles)
                for (int i = 0; i < 3; i++)
                {
                    NETPoint a = t.Points[i], b = t.Points[(i + 1) % 3];
                    if (seen.Add(Tuple.Create(a, b))) r.Add(new NETLine(a, b));
                }
            return r;
        }
        #endregion

        internal sealed class RefEq : IEqualityComparer<NETPoint>
        {
            public static readonly RefEq I = new RefEq();
            public bool Equals(NETPoint a, NETPoint b) => ReferenceEquals(a, b);
            public int GetHashCode(NETPoint p) => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(p);
        }
        sealed class PairEq : IEqualityComparer<Tuple<NETPoint, NETPoint>>
        {
            public bool Equals(Tuple<NETPoint, NETPoint> a, Tuple<NETPoint, NETPoint> b) =>
                (same(a.Item1, b.Item1) && same(a.Item2, b.Item2)) || (same(a.Item1, b.Item2) && same(a.Item2, b.Item1));
            static bool same(NETPoint a, NETPoint b) => ReferenceEquals(a, b) || (a.X == b.X && a.Y == b.Y && a.Z == b.Z);
            public int GetHashCode(Tuple<NETPoint, NETPoint> t) => h(t.Item1) ^ h(t.Item2);
            static int h(NETPoint p) => p.X.GetHashCode() ^ (p.Y.GetHashCode() * 397);
        }
    }

    /// <summary>Hands out one shared point per place (within tol).</summary>
    internal sealed class PointRegistry
    {
        readonly double _tol;
        readonly Dictionary<long, List<NETPoint>> _cells = new Dictionary<long, List<NETPoint>>();
        public PointRegistry(double tol) { _tol = Math.Max(tol, 1e-12); }
        long key(long i, long j) => i * 73856093L ^ j * 19349663L;
        public NETPoint Find(double x, double y, double z)
        {
            long i = (long)Math.Floor(x / _tol), j = (long)Math.Floor(y / _tol);
            for (long a = i - 1; a <= i + 1; a++)
                for (long b = j - 1; b <= j + 1; b++)
                    if (_cells.TryGetValue(key(a, b), out var l))
                        foreach (var p in l)
                            if (Math.Abs(p.X - x) <= _tol && Math.Abs(p.Y - y) <= _tol && (double.IsNaN(z) || Math.Abs(p.Z - z) <= _tol)) return p;
            return null;
        }
        public void Add(NETPoint p)
        {
            var k = key((long)Math.Floor(p.X / _tol), (long)Math.Floor(p.Y / _tol));
            if (!_cells.TryGetValue(k, out var l)) _cells.Add(k, l = new List<NETPoint>());
            l.Add(p);
        }
        /// <summary>The registered point at p's place, or p itself after registering it.</summary>
        public NETPoint Get(NETPoint p, bool with3D = true)
        {
            var q = Find(p.X, p.Y, with3D ? p.Z : double.NaN);
            if (q != null) return q;
            Add(p);
            return p;
        }
    }

    /// <summary>Uniform grid over triangle boxes for point and box queries.</summary>
    internal sealed class TriGrid
    {
        readonly List<NETTriangle> _src; readonly int _count; readonly NETTriangle _first, _last;
        readonly double _x0, _y0, _cs; readonly int _nx, _ny;
        readonly List<NETTriangle>[] _cells;

        public TriGrid(List<NETTriangle> trs)
        {
            _src = trs; _count = trs.Count;
            _first = _count > 0 ? trs[0] : null; _last = _count > 0 ? trs[_count - 1] : null;
            if (_count == 0) { _nx = _ny = 1; _cs = 1; _cells = new List<NETTriangle>[1]; return; }
            double x0 = double.MaxValue, y0 = double.MaxValue, x1 = double.MinValue, y1 = double.MinValue;
            foreach (var t in trs) foreach (var p in t.Points) { x0 = Math.Min(x0, p.X); y0 = Math.Min(y0, p.Y); x1 = Math.Max(x1, p.X); y1 = Math.Max(y1, p.Y); }
            double w = Math.Max(x1 - x0, 1e-9), h = Math.Max(y1 - y0, 1e-9);
            _cs = Math.Max(Math.Sqrt(w * h / Math.Max(1, _count)) * 1.5, Math.Max(w, h) / 2048);
            _x0 = x0; _y0 = y0;
            _nx = (int)(w / _cs) + 1; _ny = (int)(h / _cs) + 1;
            _cells = new List<NETTriangle>[_nx * _ny];
            foreach (var t in trs)
            {
                Box(t, out var a0, out var b0, out var a1, out var b1);
                for (int i = a0; i <= a1; i++)
                    for (int j = b0; j <= b1; j++)
                        (_cells[i * _ny + j] ?? (_cells[i * _ny + j] = new List<NETTriangle>())).Add(t);
            }
        }
        public bool Matches(List<NETTriangle> trs) => ReferenceEquals(trs, _src) && trs.Count == _count && (_count == 0 || (ReferenceEquals(trs[0], _first) && ReferenceEquals(trs[_count - 1], _last)));
        int cx(double x) => Math.Max(0, Math.Min(_nx - 1, (int)Math.Floor((x - _x0) / _cs)));
        int cy(double y) => Math.Max(0, Math.Min(_ny - 1, (int)Math.Floor((y - _y0) / _cs)));
        void Box(NETTriangle t, out int a0, out int b0, out int a1, out int b1)
        {
            a0 = cx(Math.Min(t.P1.X, Math.Min(t.P2.X, t.P3.X)) - 1e-9); a1 = cx(Math.Max(t.P1.X, Math.Max(t.P2.X, t.P3.X)) + 1e-9);
            b0 = cy(Math.Min(t.P1.Y, Math.Min(t.P2.Y, t.P3.Y)) - 1e-9); b1 = cy(Math.Max(t.P1.Y, Math.Max(t.P2.Y, t.P3.Y)) + 1e-9);
        }
        public IEnumerable<NETTriangle> At(double x, double y)
        {
            if (_count == 0 || x < _x0 - _cs || y < _y0 - _cs || x > _x0 + (_nx + 1) * _cs || y > _y0 + (_ny + 1) * _cs) return Enumerable.Empty<NETTriangle>();
            return _cells[cx(x) * _ny + cy(y)] ?? Enumerable.Empty<NETTriangle>();
        }
        public IEnumerable<NETTriangle> InBox(double x0, double y0, double x1, double y1)
        {
            if (_count == 0) yield break;
            var seen = new HashSet<NETTriangle>();
            for (int i = cx(x0); i <= cx(x1); i++)
                for (int j = cy(y0); j <= cy(y1); j++)
                    foreach (var t in _cells[i * _ny + j] ?? Enumerable.Empty<NETTriangle>())
                        if (seen.Add(t)) yield return t;
        }
    }
}
