// Stand-in for the host's NETUtils library: triangle surface filtering, cutting, dividing and intersections (own code; polygon work by NetTopologySuite).
using System;
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Geometries;
using NetTopologySuite.Geometries.Prepared;
using NetTopologySuite.Geometries.Utilities;
using NetTopologySuite.Operation.Overlay;
using NetTopologySuite.Operation.OverlayNG;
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
        /// <summary>Splits every triangle that a line crosses along that line (the line's chord through the
        /// triangle; the pieces lie in the triangle's plane, so the surface keeps its shape; new points take that Z).</summary>
        public void DivideModelByLines(IEnumerable<NETLine> lines, bool keepShortPieces = false)
        {
            if (lines == null || Triangles.Count == 0) return;
            var tree = new NetTopologySuite.Index.Strtree.STRtree<NETLine>();
            int n = 0;
            foreach (var l in lines)
            {
                if (l == null || l.Start == null || l.End == null || l.Length_Squared < 1e-14) continue;
                tree.Insert(new Envelope(l.Start.X, l.End.X, l.Start.Y, l.End.Y), l); n++;
            }
            if (n == 0) return;
            var reg = new PointRegistry(PTOL);
            var res = new List<NETTriangle>();
            foreach (var t in Triangles)
            {
                var area = t.Area2D;
                var env = new Envelope(Math.Min(t.P1.X, Math.Min(t.P2.X, t.P3.X)), Math.Max(t.P1.X, Math.Max(t.P2.X, t.P3.X)),
                                       Math.Min(t.P1.Y, Math.Min(t.P2.Y, t.P3.Y)), Math.Max(t.P1.Y, Math.Max(t.P2.Y, t.P3.Y)));
                var cands = area < 1e-12 ? null : tree.Query(env);
                if (cands == null || cands.Count == 0) { res.Add(t); continue; }
                var pieces = new List<List<NETPoint>> { (t.Area2D_Signed > 0 ? t.Points : new[] { t.P1, t.P3, t.P2 }).ToList() };
                foreach (var l in cands)
                {
                    var r = ClipSegToTri(l.Start, l.End, t);
                    if (r == null || (r.Item2 - r.Item1) * Math.Sqrt(l.Length_Squared) < 1e-9) continue;
                    // the line a*x + b*y = c through the segment, unit normal
                    double dx = l.End.X - l.Start.X, dy = l.End.Y - l.Start.Y, len = Math.Sqrt(dx * dx + dy * dy);
                    double na = -dy / len, nb = dx / len, c = na * l.Start.X + nb * l.Start.Y;
                    var next = new List<List<NETPoint>>();
                    foreach (var pc in pieces)
                    {
                        var sd = pc.Select(p => na * p.X + nb * p.Y - c).ToList();
                        if (sd.All(v => v > -1e-9) || sd.All(v => v < 1e-9)) { next.Add(pc); continue; }
                        List<NETPoint> L = new List<NETPoint>(), R = new List<NETPoint>();
                        for (int i = 0; i < pc.Count; i++)
                        {
                            int j = (i + 1) % pc.Count;
                            if (sd[i] >= -1e-9) L.Add(pc[i]);
                            if (sd[i] <= 1e-9) R.Add(pc[i]);
                            if ((sd[i] > 1e-9 && sd[j] < -1e-9) || (sd[i] < -1e-9 && sd[j] > 1e-9))
                            {
                                var u = sd[i] / (sd[i] - sd[j]);
                                double x = pc[i].X + (pc[j].X - pc[i].X) * u, y = pc[i].Y + (pc[j].Y - pc[i].Y) * u;
                                var q = t.Points.FirstOrDefault(v => Math.Abs(v.X - x) <= PTOL && Math.Abs(v.Y - y) <= PTOL) ?? reg.Find(x, y, double.NaN);
                                if (q == null) { q = new NETPoint(x, y, t.InterpolateZ(x, y)); reg.Add(q); }
                                L.Add(q); R.Add(q);
                            }
                        }
                        next.Add(L); next.Add(R);
                    }
                    pieces = next;
                }
                if (pieces.Count == 1) { res.Add(t); continue; }
                foreach (var pc in pieces)
                    for (int i = 1; i + 1 < pc.Count; i++)
                    {
                        var nt = new NETTriangle(pc[0], pc[i], pc[i + 1]) { Tag = t.Tag };
                        if (nt.Area2D > 1e-12 * Math.Max(1, area)) res.Add(nt);
                    }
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
