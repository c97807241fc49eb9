// Stand-in for the host's NETUtils library: triangle surface filtering, cutting, dividing and intersections (own code; polygon work by NetTopologySuite).
using System;
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Geometries;
using NetTopologySuite.Geometries.Prepared;
using NetTopologySuite.Geometries.Utilities;
using NetTopologySuite.Operation.Overlay;
using NetTopologySuite.Operation.OverlayNG;
using NetTopologySuite.Operation.Polygonize;
using NetTopologySuite.Operation.Union;

namespace NETUtils.Geometry
{
    public partial class NETSurface
    {
        static readonly GeometryFactory GF = new GeometryFactory();
        const double PTOL = 1e-7;

        #region filtering by closed lines
        /// <summary>Keeps the part outside the closed line (FilterStyle.Outer) or inside it (Inner, Filter5,
        /// XYsurface); invert swaps the sides. With cutTriangles the triangles crossing the line are cut
        /// exactly along it, otherwise each triangle goes by its center.</summary>
        public void FilterByClosedPolyLine(NETPolyLine pl, bool cutTriangles = true, bool invert = false, FilterStyle st = FilterStyle.Outer, SearchType searchType = SearchType.Center)
        {
            if (pl == null) return;
            FilterBy(new[] { pl }, (st != FilterStyle.Outer) ^ invert, cutTriangles);
        }

        /// <summary>Removes (keepInside: keeps) the area inside the outer lines of the complex lines; the
        /// inner lines lie inside the outer ones and are removed with them.</summary>
        public void FilterByClosedPLCs(IEnumerable<NETPolyLine_Complex> plcs, bool keepInside = false, bool cutTriangles = true, string layerFilter = "")
        {
            if (plcs == null) return;
            FilterBy(plcs.Where(a => a != null && a.Outs != null).SelectMany(a => a.Outs), keepInside, cutTriangles);
        }

        /// <summary>A new surface of the part inside (FilterStyle.Outer: outside) the closed line; this one is unchanged.</summary>
        public NETSurface Cut(NETPolyLine pl, FilterStyle st, string layerFilter)
        {
            var r = GetCopy();
            r.FilterBy(new[] { pl }, st != FilterStyle.Outer, true);
            return r;
        }

        void FilterBy(IEnumerable<NETPolyLine> rings, bool keepInside, bool cut)
        {
            if (Triangles.Count == 0) return;
            double ox = Triangles[0].P1.X, oy = Triangles[0].P1.Y;
            var area = ToArea(rings, ox, oy);
            if (area == null || area.IsEmpty)
            {
                if (keepInside) Triangles.Clear();
                _grid = null;
                return;
            }
            var prep = PreparedGeometryFactory.Prepare(area);
            var env = area.EnvelopeInternal;
            var reg = new PointRegistry(PTOL);
            var res = new List<NETTriangle>();
            foreach (var t in Triangles)
            {
                if (env.MaxX < Math.Min(t.P1.X, Math.Min(t.P2.X, t.P3.X)) - ox || env.MinX > Math.Max(t.P1.X, Math.Max(t.P2.X, t.P3.X)) - ox ||
                    env.MaxY < Math.Min(t.P1.Y, Math.Min(t.P2.Y, t.P3.Y)) - oy || env.MinY > Math.Max(t.P1.Y, Math.Max(t.P2.Y, t.P3.Y)) - oy)
                { if (!keepInside) res.Add(t); continue; }
                var tp = TriPoly(t, ox, oy);
                bool inside;
                if (tp == null || !env.Intersects(tp.EnvelopeInternal)) inside = tp != null ? false : prep.Contains(GF.CreatePoint(new Coordinate(t.GetCenterX() - ox, t.GetCenterY() - oy)));
                else if (!cut) inside = prep.Contains(GF.CreatePoint(new Coordinate(t.GetCenterX() - ox, t.GetCenterY() - oy)));
                else if (prep.ContainsProperly(tp)) inside = true;
                else if (!prep.Intersects(tp)) inside = false;
                else
                {
                    var part = OverlayNGRobust.Overlay(tp, area, keepInside ? SpatialFunction.Intersection : SpatialFunction.Difference);
                    double a = part.Area, ta = tp.Area;
                    if (a <= ta * 1e-9) continue;
                    if (a >= ta * (1 - 1e-9)) { res.Add(t); continue; }
                    res.AddRange(Pieces(part, t, ox, oy, reg));
                    continue;
                }
                if (inside == keepInside) res.Add(t);
            }
            Triangles.Clear();
            Triangles.AddRange(res);
            _grid = null;
        }

        /// <summary>Union of the closed lines as a valid area (coordinates shifted by ox,oy).</summary>
        internal static NetTopologySuite.Geometries.Geometry ToArea(IEnumerable<NETPolyLine> rings, double ox, double oy)
        {
            var polys = new List<NetTopologySuite.Geometries.Geometry>();
            foreach (var pl in rings)
            {
                if (pl == null || pl.Points == null) continue;
                var cs = new List<Coordinate>();
                foreach (var p in pl.Points)
                {
                    var c = new Coordinate(p.X - ox, p.Y - oy);
                    if (cs.Count == 0 || !cs[cs.Count - 1].Equals2D(c, PTOL)) cs.Add(c);
                }
                if (cs.Count > 1 && cs[0].Equals2D(cs[cs.Count - 1], PTOL)) cs.RemoveAt(cs.Count - 1);
                if (cs.Count < 3) continue;
                cs.Add(cs[0].Copy());
                NetTopologySuite.Geometries.Geometry g = GF.CreatePolygon(cs.ToArray());
                if (!g.IsValid) g = GeometryFixer.Fix(g);
                if (g.Area > 0) polys.Add(g);
            }
            if (polys.Count == 0) return null;
            return polys.Count == 1 ? polys[0] : UnaryUnionOp.Union(polys);
        }

        static Polygon TriPoly(NETTriangle t, double ox, double oy)
        {
            if (t.Area2D < 1e-12) return null;
            var c = new[] { new Coordinate(t.P1.X - ox, t.P1.Y - oy), new Coordinate(t.P2.X - ox, t.P2.Y - oy), new Coordinate(t.P3.X - ox, t.P3.Y - oy), null };
            c[3] = c[0].Copy();
            return GF.CreatePolygon(c);
        }

        /// <summary>Triangulates the polygons of g (parts of triangle t); Z from t's plane, t's corners reused.</summary>
        static IEnumerable<NETTriangle> Pieces(NetTopologySuite.Geometries.Geometry g, NETTriangle t, double ox, double oy, PointRegistry reg)
        {
            NETPoint pt(Coordinate c)
            {
                double x = c.X + ox, y = c.Y + oy;
                foreach (var v in t.Points) if (Math.Abs(v.X - x) <= PTOL && Math.Abs(v.Y - y) <= PTOL) return v;
                var p = reg.Find(x, y, double.NaN);
                if (p == null) { p = new NETPoint(x, y, t.InterpolateZ(x, y)); reg.Add(p); }
                return p;
            }
            for (int i = 0; i < g.NumGeometries; i++)
            {
                var poly = g.GetGeometryN(i) as Polygon;
                if (poly == null || poly.Area <= 1e-12) continue;
                var tris = NetTopologySuite.Triangulate.Polygon.ConstrainedDelaunayTriangulator.Triangulate(poly);
                for (int k = 0; k < tris.NumGeometries; k++)
                {
                    var tr = tris.GetGeometryN(k);
                    if (tr.Area <= 1e-12) continue;
                    var cs = tr.Coordinates;
                    var n = new NETTriangle(pt(cs[0]), pt(cs[1]), pt(cs[2])) { Tag = t.Tag };
                    if (!ReferenceEquals(n.P1, n.P2) && !ReferenceEquals(n.P2, n.P3) && !ReferenceEquals(n.P1, n.P3)) yield return n;
                }
            }
        }
        #endregion

        #region dividing and intersections
        /// <summary>Splits every triangle that a line crosses along that line (new points take the triangle's plane Z).</summary>
        public void DivideModelByLines(IEnumerable<NETLine> lines, bool keepShortPieces = false)
        {
            if (lines == null || Triangles.Count == 0) return;
            double ox = Triangles[0].P1.X, oy = Triangles[0].P1.Y;
            var tree = new NetTopologySuite.Index.Strtree.STRtree<LineString>();
            int n = 0;
            foreach (var l in lines)
            {
                if (l == null || l.Start == null || l.End == null || l.Length_Squared < 1e-14) continue;
                var ls = GF.CreateLineString(new[] { new Coordinate(l.Start.X - ox, l.Start.Y - oy), new Coordinate(l.End.X - ox, l.End.Y - oy) });
                tree.Insert(ls.EnvelopeInternal, ls); n++;
            }
            if (n == 0) return;
            var reg = new PointRegistry(PTOL);
            var res = new List<NETTriangle>();
            foreach (var t in Triangles)
            {
                var tp = TriPoly(t, ox, oy);
                var cands = tp == null ? null : tree.Query(tp.EnvelopeInternal);
                if (cands == null || cands.Count == 0) { res.Add(t); continue; }
                var parts = new List<NetTopologySuite.Geometries.Geometry> { tp.ExteriorRing };
                NetTopologySuite.Geometries.Geometry bnd = null;
                foreach (var ls in cands)
                {
                    if (!tp.Intersects(ls)) continue;
                    var inter = tp.Intersection(ls);
                    if (inter.Length <= 1e-9 || (bnd ?? (bnd = tp.ExteriorRing.Buffer(1e-9))).Covers(inter)) continue;
                    parts.Add(inter);
                }
                if (parts.Count == 1) { res.Add(t); continue; }
                var pz = new Polygonizer();
                pz.Add(UnaryUnionOp.Union(parts));
                var polys = pz.GetPolygons();
                if (polys.Count <= 1) { res.Add(t); continue; }
                foreach (var p in polys) res.AddRange(Pieces(p, t, ox, oy, reg));
            }
            Triangles.Clear();
            Triangles.AddRange(res);
            _grid = null;
        }

        /// <summary>The lines where the other surface crosses this one (Z of this surface).</summary>
        public List<NETLine> FindIntersections(NETSurface other, bool joinLines = true)
        {
            var r = new List<NETLine>();
            if (other == null) return r;
            foreach (var t in other.Triangles)
            {
                if (t.Area2D < 1e-12) continue;
                double x0 = Math.Min(t.P1.X, Math.Min(t.P2.X, t.P3.X)), x1 = Math.Max(t.P1.X, Math.Max(t.P2.X, t.P3.X));
                double y0 = Math.Min(t.P1.Y, Math.Min(t.P2.Y, t.P3.Y)), y1 = Math.Max(t.P1.Y, Math.Max(t.P2.Y, t.P3.Y));
                foreach (var b in Grid.InBox(x0, y0, x1, y1))
                {
                    if (b.Area2D < 1e-12) continue;
                    var poly = ConvexClip(Ccw(t), Ccw(b));
                    if (poly.Count < 3) continue;
                    var d = poly.Select(p => t.InterpolateZ(p[0], p[1]) - b.InterpolateZ(p[0], p[1])).ToList();
                    if (d.All(v => Math.Abs(v) <= 1e-7)) continue;
                    var zs = new List<double[]>();
                    for (int i = 0; i < poly.Count; i++)
                    {
                        int j = (i + 1) % poly.Count;
                        double di = d[i], dj = d[j];
                        if (Math.Abs(di) <= 1e-7) zs.Add(poly[i]);
                        else if (Math.Abs(dj) > 1e-7 && di * dj < 0)
                        {
                            var u = di / (di - dj);
                            zs.Add(new[] { poly[i][0] + (poly[j][0] - poly[i][0]) * u, poly[i][1] + (poly[j][1] - poly[i][1]) * u });
                        }
                    }
                    if (zs.Count < 2) continue;
                    double best = 0; double[] pa = null, pb = null;
                    foreach (var p in zs) foreach (var q in zs)
                        {
                            var dd = (p[0] - q[0]) * (p[0] - q[0]) + (p[1] - q[1]) * (p[1] - q[1]);
                            if (dd > best) { best = dd; pa = p; pb = q; }
                        }
                    if (best < 1e-12) continue;
                    r.Add(new NETLine(new NETPoint(pa[0], pa[1], b.InterpolateZ(pa[0], pa[1])), new NETPoint(pb[0], pb[1], b.InterpolateZ(pb[0], pb[1]))));
                }
            }
            return r;
        }

        static List<double[]> Ccw(NETTriangle t)
        {
            var l = t.Points.Select(p => new[] { p.X, p.Y }).ToList();
            if (t.Area2D_Signed < 0) l.Reverse();
            return l;
        }
        /// <summary>Sutherland-Hodgman: subject polygon clipped by a convex counter-clockwise polygon.</summary>
        static List<double[]> ConvexClip(List<double[]> subject, List<double[]> clip)
        {
            var outp = subject;
            for (int i = 0; i < clip.Count && outp.Count > 0; i++)
            {
                double[] a = clip[i], b = clip[(i + 1) % clip.Count];
                double side(double[] p) => (b[0] - a[0]) * (p[1] - a[1]) - (b[1] - a[1]) * (p[0] - a[0]);
                var inp = outp; outp = new List<double[]>();
                for (int k = 0; k < inp.Count; k++)
                {
                    double[] p = inp[k], q = inp[(k + 1) % inp.Count];
                    double sp = side(p), sq = side(q);
                    if (sp >= 0) outp.Add(p);
                    if ((sp >= 0) != (sq >= 0))
                    {
                        var u = sp / (sp - sq);
                        outp.Add(new[] { p[0] + (q[0] - p[0]) * u, p[1] + (q[1] - p[1]) * u });
                    }
                }
            }
            return outp;
        }
        #endregion
    }
}
