// Stand-in for the host maker's NETUtils library: polyline geometry (own code written from the module's calls).
using System;
using System.Collections.Generic;
using System.Linq;
using NETUtils.Geometry.Manager;

namespace NETUtils.Geometry
{
    /// <summary>
    /// An ordered list of point references, open or closed (a closed line does not repeat its first
    /// point). Segments share the point objects, keep their Tag while the points stay the same and
    /// are rebuilt when the point list changes.
    /// </summary>
    /// <summary>A polyline as the slope-hatch calls take it.</summary>
    public interface IPline
    {
        /// <summary>
        /// Polylines are kept as ordered lists of shared NETPoint references, with a segment list
        /// cached in _segs. The cache is checked against the current point references and closed
        /// flag on each read of Segments, and rebuilt when they differ. A rebuilt segment takes the
        /// Tag of any old segment with the same start and end objects. Measures, nearest-point
        /// queries, inside tests and edits all go through Segments, so changing Points directly is
        /// picked up on the next read. SegmentRTree scans its list linearly and doubles its search
        /// margin, up to 200 times, until it finds something.
        /// </summary>
        List<NETPoint> Points { get; }
        bool IsClosed { get; }
    }

    public partial class NETPolyLine : IPline
    {
        public List<NETPoint> Points { get; set; } = new List<NETPoint>();
        public bool IsClosed { get; set; }
        public object Tag { get; set; }
        Dictionary<string, object> _tags;
        public Dictionary<string, object> Tags => _tags ?? (_tags = new Dictionary<string, object>());
        public double Graph_ExtraWidth { get; set; }

        public NETPolyLine() { }
        public NETPolyLine(params NETPoint[] pnts) { Points.AddRange(pnts); }
        public NETPolyLine(IEnumerable<NETPoint> pnts, bool closed = false) { Points.AddRange(pnts); IsClosed = closed; }

        public static NETPolyLine operator +(NETPolyLine a, NETPolyLine b) => new NETPolyLine(a.Points.Concat(b.Points));

        #region points and segments
        public IEnumerable<NETPoint> Points_UniqueRef
        {
            get { var seen = new HashSet<NETPoint>(); foreach (var p in Points) if (seen.Add(p)) yield return p; }
        }
        public NETPoint StartPoint => Points.Count > 0 ? Points[0] : null;
        public NETPoint EndPoint => Points.Count > 0 ? Points[Points.Count - 1] : null;

        List<NETLine> _segs; bool _segsClosed;
        public List<NETLine> Segments
        {
            get
            {
                int n = Points.Count, cnt = n < 2 ? 0 : (IsClosed ? n : n - 1);
                var ok = _segs != null && _segs.Count == cnt && _segsClosed == IsClosed;
                for (int i = 0; ok && i < cnt; i++) ok = _segs[i].Start == Points[i] && _segs[i].End == Points[(i + 1) % n];
                if (!ok)
                {
                    var old = _segs;
                    _segs = new List<NETLine>(cnt); _segsClosed = IsClosed;
                    for (int i = 0; i < cnt; i++)
                    {
                        var s = new NETLine(Points[i], Points[(i + 1) % n]);
                        // a segment between the same two points keeps its tag
                        if (old != null) foreach (var o in old) if (o.Start == s.Start && o.End == s.End) { s.Tag = o.Tag; break; }
                        _segs.Add(s);
                    }
                }
                return _segs;
            }
        }
        public IEnumerable<NETLine> Segments_IEnumerable => Segments;
        public NETLine StartLine => Segments.FirstOrDefault();
        public NETLine EndLine => Segments.LastOrDefault();
        public SegmentRTree Segments_RTree => new SegmentRTree(Segments);
        public double MinSegmentLength2D => Segments.Count == 0 ? 0 : Segments.Min(s => s.Length);
        public NETLine GetPreviousSegment(NETLine seg)
        {
            var s = Segments; var i = s.IndexOf(seg);
            return i > 0 ? s[i - 1] : (i == 0 && IsClosed && s.Count > 1 ? s[s.Count - 1] : null);
        }
        public NETLine GetNextSegment(NETLine seg)
        {
            var s = Segments; var i = s.IndexOf(seg);
            return i >= 0 && i < s.Count - 1 ? s[i + 1] : (i == s.Count - 1 && IsClosed && s.Count > 1 ? s[0] : null);
        }
        public void SetClosed2()
        {
            while (Points.Count > 2 && Points[Points.Count - 1].Equals3D(Points[0])) Points.RemoveAt(Points.Count - 1);
            IsClosed = true;
        }
        #endregion

        #region measures
        public double Length2D => Segments.Sum(s => s.Length);
        public bool Length2D_IsMoreThan(double d) => Length2D > d;
        public double MinZ => Points.Count == 0 ? 0 : Points.Min(p => p.Z);
        public double MaxZ => Points.Count == 0 ? 0 : Points.Max(p => p.Z);
        /// <summary>Shoelace area, positive when counter-clockwise (the closing chord is implied).</summary>
        public double SignedArea2D
        {
            get
            {
                double a = 0; int n = Points.Count;
                for (int i = 0; i < n; i++) { var p = Points[i]; var q = Points[(i + 1) % n]; a += p.X * q.Y - q.X * p.Y; }
                return a / 2;
            }
        }
        public bool IsClockwise => SignedArea2D < 0;
        /// <summary>Reverses the line when it turns the other way; a line without area stays as it is.</summary>
        public void SetDirection(bool clockwise)
        {
            var a = SignedArea2D;
            if (clockwise ? a > 0 : a < 0) Points.Reverse();
        }
        public BoundingBox BoundingBox3D => BoundingBox.Of(Points);
        public NETPoint Center { get { var b = BoundingBox3D; return new NETPoint((b.MinX + b.MaxX) / 2, (b.MinY + b.MaxY) / 2, (b.MinZ + b.MaxZ) / 2); } }
        public NETPoint GetCentroid2D()
        {
            double a = 0, cx = 0, cy = 0; int n = Points.Count;
            if (n == 0) return null;
            var o = Points[0];
            for (int i = 0; i < n; i++)
            {
                var p = Points[i]; var q = Points[(i + 1) % n];
                double x1 = p.X - o.X, y1 = p.Y - o.Y, x2 = q.X - o.X, y2 = q.Y - o.Y, c = x1 * y2 - x2 * y1;
                a += c; cx += (x1 + x2) * c; cy += (y1 + y2) * c;
            }
            var z = Points.Average(p => p.Z);
            if (Math.Abs(a) < 1e-12) return new NETPoint(Points.Average(p => p.X), Points.Average(p => p.Y), z);
            return new NETPoint(o.X + cx / (3 * a), o.Y + cy / (3 * a), z);
        }
        #endregion

        #region nearest, inside, on
        /// <summary>2D distance along the line from its start to the foot of x,y on the nearest segment.</summary>
        public double DistanceFromStart2D(double x, double y)
        {
            double best = double.MaxValue, run = 0, res = 0;
            foreach (var s in Segments)
            {
                var d = s.GetMinimumDistanceToPoint_AsSegment2D_Squared(x, y);
                if (d < best) { best = d; res = run + s.Length * Math.Max(0, Math.Min(1, s.ProjectParam(x, y))); }
                run += s.Length;
            }
            return res;
        }
        public NETLine GetNearestSegment2D(NETPoint p)
        {
            NETLine best = null; var bd = double.MaxValue;
            foreach (var s in Segments) { var d = s.GetMinimumDistanceToPoint_AsSegment2D_Squared(p.X, p.Y); if (d < bd) { bd = d; best = s; } }
            return best;
        }
        public double MinDistanceTo2D_Squared(NETPoint p)
        {
            if (Points.Count == 1) return Points[0].DistanceTo_Squared(p);
            return Segments.Count == 0 ? double.MaxValue : Segments.Min(s => s.GetMinimumDistanceToPoint_AsSegment2D_Squared(p.X, p.Y));
        }
        public NETPoint FindNearestPointOnNearestSegment2D(NETPoint p)
        {
            NETLine l = null; int i = -1;
            return FindNearestPointOnNearestSegment2D(p, ref l, ref i);
        }
        public NETPoint FindNearestPointOnNearestSegment2D(NETPoint p, ref NETLine nearestLine, ref int nearestIndex)
        {
            var segs = Segments;
            if (segs.Count == 0) return Points.Count > 0 ? Points[0].GetCopy() : null;
            var bd = double.MaxValue;
            for (int i = 0; i < segs.Count; i++)
            {
                var d = segs[i].GetMinimumDistanceToPoint_AsSegment2D_Squared(p.X, p.Y);
                if (d < bd) { bd = d; nearestLine = segs[i]; nearestIndex = i; }
            }
            return nearestLine.NearestPoint2D(p.X, p.Y);
        }
        public NETPoint FindNearestPointOnNearestSegment3D(NETPoint p)
        {
            NETPoint best = null; var bd = double.MaxValue; var f = false;
            foreach (var s in Segments) { var q = s.GetNearestOrthogonalPoint3D(p, ref f, 0); var d = q.DistanceTo3D_Squared(p); if (d < bd) { bd = d; best = q; } }
            return best ?? Points.FirstOrDefault()?.GetCopy();
        }
        public NETPoint GetNearestPoint3D(NETPoint p) => FindNearestPointOnNearestSegment3D(p);
        public bool IsOnAnySegment3D(NETPoint p, double tol) => Segments.Any(s => s.DistanceTo3D_Squared(p) <= tol * tol);
        public bool IsOnAnySegment2D_Buffer(NETPoint p, double tol) => Segments.Any(s => s.IsOn_Segment_Buffer(p, tol));
        public bool IsTouching2D(NETPoint p) => IsOnAnySegment2D_Buffer(p, gConstants.Epsilon);

        /// <summary>Inside the ring (the closing chord implied) or on its border.</summary>
        public bool IsInside2(double x, double y)
        {
            var b = BoundingBox3D;
            if (x < b.MinX - gConstants.Epsilon || x > b.MaxX + gConstants.Epsilon || y < b.MinY - gConstants.Epsilon || y > b.MaxY + gConstants.Epsilon) return false;
            return IsInside2_noBBoxControl(new NETPoint(x, y));
        }
        public bool IsInside2(NETPoint p) => IsInside2(p.X, p.Y);
        public bool IsInside2_noBBoxControl(NETPoint p)
        {
            int n = Points.Count; if (n < 3) return false;
            var inside = false;
            for (int i = 0, j = n - 1; i < n; j = i++)
            {
                NETPoint a = Points[i], c = Points[j];
                if (new NETLine(a, c).IsOn_Segment_Buffer(p, gConstants.Epsilon)) return true;
                if ((a.Y > p.Y) != (c.Y > p.Y) && p.X < (c.X - a.X) * (p.Y - a.Y) / (c.Y - a.Y) + a.X) inside = !inside;
            }
            return inside;
        }
        #endregion

        #region crossing
        public bool IsSelfCrossing2D()
        {
            var s = Segments;
            for (int i = 0; i < s.Count; i++)
                for (int j = i + 2; j < s.Count; j++)
                {
                    if (IsClosed && i == 0 && j == s.Count - 1) continue;
                    if (GeomMath.SegIntersect(s[i], s[j], out _, out _)) return true;
                }
            return false;
        }
        public bool HasIntersectionWithPolyLine(NETPolyLine other)
        {
            var ob = other.BoundingBox3D;
            if (!BoundingBox3D.Intersects2D(ob)) return false;
            foreach (var a in Segments) foreach (var b in other.Segments) if (GeomMath.SegIntersect(a, b, out _, out _)) return true;
            return false;
        }
        #endregion

        #region editing
        /// <summary>Splits every segment longer than dist into equal pieces no longer than dist (Z interpolated).</summary>
        public void AddExtraPoints2D(double dist)
        {
            if (!(dist > 0) || Points.Count < 2) return;
            var res = new List<NETPoint>(); var segTags = new List<object>();
            var old = Segments;
            int n = Points.Count, cnt = old.Count;
            for (int i = 0; i < n; i++)
            {
                res.Add(Points[i]);
                if (i >= cnt) continue;
                var s = old[i];
                var k = (int)Math.Ceiling(s.Length / dist - 1e-9);
                for (int j = 1; j < k; j++) res.Add(s.PointAt((double)j / k));
                for (int j = 0; j < Math.Max(k, 1); j++) segTags.Add(s.Tag);
            }
            Points = res;
            var ns = Segments;
            for (int i = 0; i < ns.Count && i < segTags.Count; i++) ns[i].Tag = segTags[i];
        }
        public void AddPointIntoNearestSegment2D(NETPoint p)
        {
            NETLine l = null; int i = -1;
            FindNearestPointOnNearestSegment2D(p, ref l, ref i);
            if (i < 0) { Points.Add(p); return; }
            var tag = l.Tag;
            Points.Insert(i + 1, p);
            foreach (var s in Segments) if ((s.Start == l.Start && s.End == p) || (s.Start == p && s.End == l.End)) s.Tag = tag;
        }
        /// <summary>Drops points closer than tol (2D) to the point kept before them.</summary>
        public void CleanUnnecessaryPoints(double tol)
        {
            var res = new List<NETPoint>();
            foreach (var p in Points) if (res.Count == 0 || res[res.Count - 1].DistanceTo_Squared(p) >= tol * tol) res.Add(p);
            if (IsClosed) while (res.Count > 2 && res[res.Count - 1].DistanceTo_Squared(res[0]) < tol * tol) res.RemoveAt(res.Count - 1);
            Points = res;
        }
        public void MirrorY() { foreach (var p in Points_UniqueRef) p.X = -p.X; }
        public void Transform(NETPoint d) { foreach (var p in Points_UniqueRef) { p.X += d.X; p.Y += d.Y; p.Z += d.Z; } }

        /// <summary>Copy with new point objects (tags copied) and the segment tags.</summary>
        public NETPolyLine GetCopy()
        {
            var c = (NETPolyLine)MemberwiseClone();
            CopyInto(c);
            return c;
        }
        protected void CopyInto(NETPolyLine c)
        {
            var map = new Dictionary<NETPoint, NETPoint>();
            c.Points = Points.Select(p => map.TryGetValue(p, out var q) ? q : (map[p] = p.GetCopy())).ToList();
            c.IsClosed = IsClosed;
            c._tags = _tags == null ? null : new Dictionary<string, object>(_tags);
            c._segs = null;
            var cs = c.Segments; var s = Segments;
            for (int i = 0; i < s.Count && i < cs.Count; i++) cs[i].Tag = s[i].Tag;
        }
        /// <summary>Copy of the list with new point objects that share the tag dictionaries.</summary>
        public object CloneShallow()
        {
            var c = GetCopy();
            for (int i = 0; i < Points.Count; i++) { var t = Points[i].Tags; c.Points[i] = new NETPoint(Points[i].X, Points[i].Y, Points[i].Z) { Tag = Points[i].Tag }; foreach (var kv in t) c.Points[i].Tags[kv.Key] = kv.Value; }
            return c;
        }
        public void CloneTagsTo(NETPolyLine other)
        {
            other.Tag = Tag;
            if (_tags != null) foreach (var kv in _tags) other.Tags[kv.Key] = kv.Value;
        }
        public bool Equivalent3D(NETPolyLine o, double tol = 1e-6)
        {
            if (o == null || o.Points.Count != Points.Count) return false;
            for (int i = 0; i < Points.Count; i++) if (!Points[i].Equals3D(o.Points[i], tol)) return false;
            return true;
        }
        #endregion

        #region interpolation
        /// <summary>Point at a 2D distance along the line; outside 0..Length2D it gives the nearer end and onPl false.</summary>
        public NETPoint InterpolatePoint2(double dist, bool extrapolate, out bool onPl)
        {
            onPl = false;
            var segs = Segments;
            if (segs.Count == 0) return Points.FirstOrDefault()?.GetCopy();
            if (dist < 0) return extrapolate ? segs[0].InterpolatePoint2D(dist) : segs[0].Start.GetCopy();
            double run = 0;
            foreach (var s in segs)
            {
                var l = s.Length;
                if (dist <= run + l + 1e-12) { onPl = true; return s.InterpolatePoint2D(dist - run); }
                run += l;
            }
            var last = segs[segs.Count - 1];
            return extrapolate ? last.InterpolatePoint2D(dist - run + last.Length) : last.End.GetCopy();
        }
        /// <summary>Gives each point the surface Z where the surface has a triangle under it.</summary>
        public void InterpolateToSurface(NETSurface sur, PolyLineInterpolateStyle st = PolyLineInterpolateStyle.ByXY)
        {
            if (sur == null) return;
            foreach (var p in Points_UniqueRef) if (sur.InterpolateZ_IfTrExists(p, out var z)) p.Z = z;
        }
        #endregion

        // Reading drawing objects is the host bridge's work.
        public static NETPolyLine ToNETPolyLine(Sylarel.Interop.NMath.SylarelObjectEx o, bool is3D) => Sylarel.Interop.SylarelGeometryBridge.ToNETPolyLine2(o, is3D);
        public static NETPolyLine ToNETPolyLine(Sylarel.Interop.NMath.PPLineType p, bool is3D) => Sylarel.Interop.SylarelGeometryBridge.ToNETPolyLine(p, is3D);
    }

    /// <summary>Search structure over segments (a plain list scan with a growing box).</summary>
    public class SegmentRTree
    {
        readonly List<NETLine> segs;
        public SegmentRTree(List<NETLine> s) { segs = s; }
        /// <summary>Adds to result the segments whose box meets the query box grown by inc; the growth doubles until something is found.</summary>
        public void GetIntersected_ByIncrementing2(List<NETLine> result, double x1, double y1, double x2, double y2, double inc, bool onlyFirst)
        {
            if (segs.Count == 0) return;
            var r = Math.Max(inc, gConstants.Epsilon);
            for (int k = 0; k < 200; k++, r *= 2)
            {
                foreach (var s in segs)
                    if (Math.Min(s.Start.X, s.End.X) <= x2 + r && Math.Max(s.Start.X, s.End.X) >= x1 - r &&
                        Math.Min(s.Start.Y, s.End.Y) <= y2 + r && Math.Max(s.Start.Y, s.End.Y) >= y1 - r)
                    {
                        result.Add(s);
                        if (onlyFirst) return;
                    }
                if (result.Count > 0) return;
            }
        }
    }
}
