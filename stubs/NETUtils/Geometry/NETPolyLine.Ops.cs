// Stand-in for the host maker's NETUtils library: polyline clean-ups, joining pieces, polygon operations (NetTopologySuite) and meshes (own code written from the module's calls).
using System;
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Linemerge;
using NETUtils.Geometry.Utils;

namespace NETUtils.Geometry
{
    public partial class NETPolyLine
    {
        /// <summary>Refreshes what is kept from the points (the segment list).</summary>
        public void Update() { var _ = Segments; }

        /// <summary>Drops repeated neighbouring points (and a closing repeat of the first point).</summary>
        public void CleanArbitraryDuplicatedPoints()
        {
            var res = new List<NETPoint>();
            foreach (var p in Points) if (res.Count == 0 || !res[res.Count - 1].Equals3D(p)) res.Add(p);
            if (IsClosed) while (res.Count > 2 && res[res.Count - 1].Equals3D(res[0])) res.RemoveAt(res.Count - 1);
            Points = res;
        }
        /// <summary>Drops points where the line turns straight back on itself, and repeated points.</summary>
        public void CleanSpikes()
        {
            CleanArbitraryDuplicatedPoints();
            for (var changed = true; changed && Points.Count > 2;)
            {
                changed = false;
                int n = Points.Count;
                for (int i = 0; i < n; i++)
                {
                    if (!IsClosed && (i == 0 || i == n - 1)) continue;
                    NETPoint a = Points[(i - 1 + n) % n], b = Points[i], c = Points[(i + 1) % n];
                    double ux = b.X - a.X, uy = b.Y - a.Y, vx = c.X - b.X, vy = c.Y - b.Y;
                    double lu = Math.Sqrt(ux * ux + uy * uy), lv = Math.Sqrt(vx * vx + vy * vy);
                    if (lu < gConstants.Epsilon || lv < gConstants.Epsilon || (ux * vx + uy * vy) / (lu * lv) < -1 + 1e-9)
                    {
                        Points.RemoveAt(i); changed = true; break;
                    }
                }
                if (IsClosed && Points.Count < 3) break;
            }
        }

        #region joining pieces
        /// <summary>Joins the lines that meet end to end (3D) into as few lines as possible, keeping the point objects.</summary>
        public static List<NETPolyLine> LineUpCorrespondingPolylines3D_Groups(IEnumerable<NETPolyLine> lines)
            => lineUp(lines.Where(a => a != null && a.Points.Count > 0).Select(a => a.Points.ToList()), (p, q) => p.Equals3D(q));
        /// <summary>Joins segments that meet end to end (2D) into polylines, keeping the point objects.</summary>
        public static List<NETPolyLine> LineUpCorrespondingSegments2D_Groups(IEnumerable<NETLine> segs)
            => lineUp(segs.Where(a => a != null).Select(s => new List<NETPoint> { s.Start, s.End }), (p, q) => p.Equals2D(q));

        static List<NETPolyLine> lineUp(IEnumerable<List<NETPoint>> pieces, Func<NETPoint, NETPoint, bool> same)
        {
            var rest = pieces.ToList();
            var res = new List<NETPolyLine>();
            while (rest.Count > 0)
            {
                var chain = rest[0]; rest.RemoveAt(0);
                for (var grown = true; grown;)
                {
                    grown = false;
                    for (int i = 0; i < rest.Count; i++)
                    {
                        var r = rest[i];
                        if (same(chain[chain.Count - 1], r[0])) chain.AddRange(r.Skip(1));
                        else if (same(chain[chain.Count - 1], r[r.Count - 1])) chain.AddRange(Enumerable.Reverse(r).Skip(1));
                        else if (same(chain[0], r[r.Count - 1])) chain.InsertRange(0, r.Take(r.Count - 1));
                        else if (same(chain[0], r[0])) chain.InsertRange(0, Enumerable.Reverse(r).Take(r.Count - 1));
                        else continue;
                        rest.RemoveAt(i); grown = true; break;
                    }
                }
                res.Add(new NETPolyLine(chain));
            }
            return res;
        }
        #endregion

        #region polygon operations (NetTopologySuite)
        static readonly GeometryFactory gf = new GeometryFactory();
        Coordinate[] coords(bool ring)
        {
            var c = Points.Select(p => new CoordinateZ(p.X, p.Y, p.Z)).Cast<Coordinate>().ToList();
            if (ring && c.Count > 0 && !c[0].Equals2D(c[c.Count - 1])) c.Add(c[0].Copy());
            return c.ToArray();
        }
        bool isArea => IsClosed && Points.Count > 2;
        NetTopologySuite.Geometries.Geometry asArea() => gf.CreatePolygon(coords(true)).Buffer(0);
        NetTopologySuite.Geometries.Geometry asLine() => gf.CreateLineString(coords(IsClosed));

        /// <summary>
        /// DISJOINT: the part of this line outside the other (closed) line. asLine treats this line as a line
        /// (the result is the pieces of it); otherwise two closed lines give the rest of the area (outer lines
        /// in Outs, holes in Ins).
        /// </summary>
        public NETPolyLine_Complex PolyOperation(NETPolyLine other, PolyOperator op, bool asLine)
            => difference(asLine || !isArea, new[] { other });
        /// <summary>The parts of this line (or area, when closed) outside every closed line given.</summary>
        public NETPolyLine_Complex Subtract(IEnumerable<NETPolyLine> areas) => difference(!isArea, areas);

        NETPolyLine_Complex difference(bool lineWise, IEnumerable<NETPolyLine> others)
        {
            var res = new NETPolyLine_Complex();
            var cut = others.Where(o => o != null && o.isArea).Select(o => o.asArea()).Where(g => !g.IsEmpty).ToList();
            NetTopologySuite.Geometries.Geometry a = lineWise ? asLine() : asArea();
            if (cut.Count > 0) a = a.Difference(cut.Count == 1 ? cut[0] : gf.BuildGeometry(cut).Union());
            if (lineWise)
            {
                var lm = new LineMerger();
                lm.Add(a);
                foreach (LineString ls in lm.GetMergedLineStrings()) res.Outs.Add(fromCoords(ls.Coordinates, ls.IsClosed && IsClosed));
            }
            else
                for (int i = 0; i < a.NumGeometries; i++)
                    if (a.GetGeometryN(i) is Polygon pg && !pg.IsEmpty)
                    {
                        res.Outs.Add(fromCoords(pg.ExteriorRing.Coordinates, true));
                        foreach (var h in pg.InteriorRings) res.Ins.Add(fromCoords(h.Coordinates, true));
                    }
            return res;
        }
        /// <summary>A line from result coordinates: the points of this line come back as copies (with their tags), new points take Z along this line.</summary>
        NETPolyLine fromCoords(Coordinate[] cs, bool closed)
        {
            var pl = new NETPolyLine { IsClosed = closed };
            foreach (var c in cs)
            {
                var own = Points.FirstOrDefault(p => Math.Abs(p.X - c.X) <= gConstants.Epsilon && Math.Abs(p.Y - c.Y) <= gConstants.Epsilon);
                pl.Points.Add(own != null ? own.GetCopy() : FindNearestPointOnNearestSegment2D(new NETPoint(c.X, c.Y)));
            }
            if (closed) pl.SetClosed2();
            return pl;
        }
        #endregion

        /// <summary>
        /// Triangles over the inside of this closed line with evenly spread inner points; the inner points
        /// take their Z from a triangulation of the line alone.
        /// </summary>
        public NETSurface GetSurface2_QualityMesh(bool addPointsOnLine)
        {
            var ring = new[] { this };
            var sur0 = Delaunay.Delaunay2D_LineConstraints(Points, null, ring, null, "", 0, true);
            var area = Math.Abs(SignedArea2D);
            if (!(area > 0)) return sur0;
            var s = Math.Max(Math.Sqrt(area / 150), 0.1);
            var b = BoundingBox3D;
            var pts = new List<NETPoint>(Points_UniqueRef);
            for (var x = b.MinX + s / 2; x < b.MaxX; x += s)
                for (var y = b.MinY + s / 2; y < b.MaxY; y += s)
                {
                    var p = new NETPoint(x, y);
                    if (IsInside2_noBBoxControl(p) && MinDistanceTo2D_Squared(p) > s * s / 4 && sur0.InterpolatePoint2(p, true)) pts.Add(p);
                }
            return Delaunay.Delaunay2D_LineConstraints(pts, null, ring, null, "", 0, true);
        }
    }
}
