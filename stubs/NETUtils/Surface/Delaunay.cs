// Stand-in for the host's NETUtils library: constrained Delaunay triangulation (own code written from the module's calls).
using System;
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Geometries;
using NetTopologySuite.Geometries.Prepared;

namespace NETUtils.Geometry.Utils
{
    public static class Delaunay
    {
        /// <summary>Delaunay triangulation of the points and the ends of the constraint segments, every
        /// constraint kept as triangle edges (crossing constraints are cut at their crossing). With outer
        /// lines only triangles inside one of them are kept; triangles inside an inner line are dropped.
        /// The lines' segments are constraints too. Points closer than tolerance (default 1e-6) are merged,
        /// the first one's Z kept; new points on constraints take the Z along the constraint.</summary>
        public static NETSurface Delaunay2D_LineConstraints(IEnumerable<NETPoint> points, IEnumerable<NETLine> constraints,
            IEnumerable<NETPolyLine> outs = null, IEnumerable<NETPolyLine> ins = null, string layerName = "", double tolerance = 0, bool keepZ = true)
        {
            var c = new Cdt(tolerance > 0 ? tolerance : 1e-6);
            foreach (var p in points ?? Enumerable.Empty<NETPoint>()) if (p != null) c.Add(p);
            foreach (var s in constraints ?? Enumerable.Empty<NETLine>()) if (s != null && s.Start != null && s.End != null) c.AddSeg(c.Add(s.Start), c.Add(s.End));
            var outL = (outs ?? Enumerable.Empty<NETPolyLine>()).Where(a => a != null && a.Points != null && a.Points.Count > 2).ToList();
            var inL = (ins ?? Enumerable.Empty<NETPolyLine>()).Where(a => a != null && a.Points != null && a.Points.Count > 2).ToList();
            foreach (var pl in outL.Concat(inL))
            {
                var idx = pl.Points.Select(c.Add).ToList();
                for (int i = 0; i < idx.Count; i++) c.AddSeg(idx[i], idx[(i + 1) % idx.Count]);
            }
            var sur = new NETSurface(c.Build());
            if ((outL.Count > 0 || inL.Count > 0) && sur.Triangles.Count > 0)
            {
                double ox = sur.Triangles[0].P1.X, oy = sur.Triangles[0].P1.Y;
                var oa = outL.Count > 0 ? NETSurface.ToArea(outL, ox, oy) : null;
                var ia = inL.Count > 0 ? NETSurface.ToArea(inL, ox, oy) : null;
                var po = oa == null ? null : PreparedGeometryFactory.Prepare(oa);
                var pi = ia == null ? null : PreparedGeometryFactory.Prepare(ia);
                var gf = new GeometryFactory();
                sur.Triangles.RemoveAll(t =>
                {
                    var pt = gf.CreatePoint(new Coordinate(t.GetCenterX() - ox, t.GetCenterY() - oy));
                    if (outL.Count > 0 && (po == null || !po.Contains(pt))) return true;
                    return pi != null && pi.Contains(pt);
                });
            }
            return sur;
        }

        /// <summary>Incremental Delaunay (Lawson flips) with constraint edges recovered by flips (Sloan).
        /// Triangle t has vertices V[3t..3t+2] counter-clockwise; edge k runs from vertex k to k+1 and
        /// N[3t+k] is the triangle across it (-1: none).</summary>
        sealed class Cdt
        {
            readonly double _tol;
            readonly List<NETPoint> _v = new List<NETPoint>();
            readonly PointRegistry _reg;
            readonly HashSet<long> _segSet = new HashSet<long>();
            readonly List<int[]> _segs = new List<int[]>();
            readonly HashSet<long> _fixed = new HashSet<long>();
            double[] X, Y; int n;
            readonly List<int> V = new List<int>(), N = new List<int>();
            int[] VT;
            double _eps;

            public Cdt(double tol) { _tol = tol; _reg = new PointRegistry(tol); }

            public int Add(NETPoint p) => Add(p.X, p.Y, p.Z);
            int Add(double x, double y, double z)
            {
                var q = _reg.Find(x, y, double.NaN);
                if (q != null) return (int)q.Tag;
                q = new NETPoint(x, y, z) { Tag = _v.Count };
                _reg.Add(q); _v.Add(q);
                return _v.Count - 1;
            }
            static long Key(int a, int b) => a < b ? ((long)a << 32) | (uint)b : ((long)b << 32) | (uint)a;
            public void AddSeg(int a, int b)
            {
                if (a != b && _segSet.Add(Key(a, b))) _segs.Add(new[] { a, b });
            }

            public List<NETTriangle> Build()
            {
                var res = new List<NETTriangle>();
                if (_v.Count < 3) return res;
                NodeSegments();
                n = _v.Count;
                double x0 = _v.Min(p => p.X), x1 = _v.Max(p => p.X), y0 = _v.Min(p => p.Y), y1 = _v.Max(p => p.Y);
                double ox = (x0 + x1) / 2, oy = (y0 + y1) / 2, L = Math.Max(Math.Max(x1 - x0, y1 - y0), 1e-9);
                _eps = 1e-10 * L;
                X = new double[n + 3]; Y = new double[n + 3]; VT = new int[n + 3];
                for (int i = 0; i < n; i++) { X[i] = _v[i].X - ox; Y[i] = _v[i].Y - oy; }
                X[n] = -20 * L; Y[n] = -20 * L; X[n + 1] = 20 * L; Y[n + 1] = -20 * L; X[n + 2] = 0; Y[n + 2] = 20 * L;
                NewTri(n, n + 1, n + 2, -1, -1, -1);
                // spatially coherent insertion order keeps the walks short
                double cs = L / Math.Max(1, Math.Sqrt(n));
                var order = Enumerable.Range(0, n).OrderBy(i => (int)((Y[i] + L) / cs)).ThenBy(i => ((int)((Y[i] + L) / cs) % 2 == 0 ? 1 : -1) * X[i]).ToList();
                int last = 0;
                foreach (var i in order) last = Insert(i, last);
                foreach (var s in _segs) InsertConstraint(s[0], s[1], 0);
                for (int t = 0; t < V.Count / 3; t++)
                {
                    int a = V[3 * t], b = V[3 * t + 1], c = V[3 * t + 2];
                    if (a >= n || b >= n || c >= n) continue;
                    if (Math.Abs(Orient(a, b, c)) <= _eps * _eps) continue;
                    res.Add(new NETTriangle(_v[a], _v[b], _v[c]));
                }
                foreach (var p in _v) p.Tag = null;
                return res;
            }

            #region noding of the constraints
            void NodeSegments()
            {
                int m = _segs.Count;
                if (m == 0) return;
                var splits = new List<int>[m];
                void addSplit(int s, int v) { if (v != _segs[s][0] && v != _segs[s][1]) (splits[s] ?? (splits[s] = new List<int>())).Add(v); }
                var tree = new NetTopologySuite.Index.Strtree.STRtree<int>();
                for (int i = 0; i < m; i++) tree.Insert(Env(i), i);
                for (int i = 0; i < m; i++)
                    foreach (var j in tree.Query(Env(i)))
                    {
                        if (j <= i) continue;
                        NETPoint a = _v[_segs[i][0]], b = _v[_segs[i][1]], c = _v[_segs[j][0]], d = _v[_segs[j][1]];
                        double rx = b.X - a.X, ry = b.Y - a.Y, sx = d.X - c.X, sy = d.Y - c.Y, den = rx * sy - ry * sx;
                        if (Math.Abs(den) < 1e-15 * (rx * rx + ry * ry + sx * sx + sy * sy)) continue;
                        double t = ((c.X - a.X) * sy - (c.Y - a.Y) * sx) / den, u = ((c.X - a.X) * ry - (c.Y - a.Y) * rx) / den;
                        if (t <= 0 || t >= 1 || u <= 0 || u >= 1) continue;
                        var v = Add(a.X + rx * t, a.Y + ry * t, a.Z + (b.Z - a.Z) * t);
                        addSplit(i, v); addSplit(j, v);
                    }
                // points lying on a constraint split it (also the crossings just made)
                var vt = new NetTopologySuite.Index.Strtree.STRtree<int>();
                for (int i = 0; i < _v.Count; i++) vt.Insert(new Envelope(_v[i].X, _v[i].X, _v[i].Y, _v[i].Y), i);
                var on = Math.Max(_tol, 1e-9);
                for (int i = 0; i < m; i++)
                {
                    var e = Env(i); e.ExpandBy(on);
                    NETPoint a = _v[_segs[i][0]], b = _v[_segs[i][1]];
                    double rx = b.X - a.X, ry = b.Y - a.Y, l2 = rx * rx + ry * ry;
                    if (l2 == 0) continue;
                    foreach (var k in vt.Query(e))
                    {
                        var p = _v[k];
                        var t = ((p.X - a.X) * rx + (p.Y - a.Y) * ry) / l2;
                        if (t <= 0 || t >= 1) continue;
                        double dx = a.X + rx * t - p.X, dy = a.Y + ry * t - p.Y;
                        if (dx * dx + dy * dy <= on * on) addSplit(i, k);
                    }
                }
                var segs = _segs.ToList();
                _segs.Clear(); _segSet.Clear();
                for (int i = 0; i < m; i++)
                {
                    int a = segs[i][0], b = segs[i][1];
                    if (splits[i] == null) { AddSeg(a, b); continue; }
                    NETPoint pa = _v[a], pb = _v[b];
                    var chain = splits[i].Distinct().OrderBy(k => (_v[k].X - pa.X) * (pb.X - pa.X) + (_v[k].Y - pa.Y) * (pb.Y - pa.Y)).ToList();
                    chain.Insert(0, a); chain.Add(b);
                    for (int k = 0; k + 1 < chain.Count; k++) AddSeg(chain[k], chain[k + 1]);
                }
            }
            Envelope Env(int s) { var a = _v[_segs[s][0]]; var b = _v[_segs[s][1]]; return new Envelope(a.X, b.X, a.Y, b.Y); }
            #endregion

            #region triangles
            int NewTri(int a, int b, int c, int na, int nb, int nc)
            {
                int t = V.Count / 3;
                V.Add(a); V.Add(b); V.Add(c); N.Add(na); N.Add(nb); N.Add(nc);
                VT[a] = VT[b] = VT[c] = t;
                return t;
            }
            void Set(int t, int a, int b, int c, int na, int nb, int nc)
            {
                V[3 * t] = a; V[3 * t + 1] = b; V[3 * t + 2] = c; N[3 * t] = na; N[3 * t + 1] = nb; N[3 * t + 2] = nc;
                VT[a] = VT[b] = VT[c] = t;
            }
            void Relink(int t, int from, int to)
            {
                if (t < 0) return;
                for (int k = 0; k < 3; k++) if (N[3 * t + k] == from) { N[3 * t + k] = to; return; }
            }
            double Orient(int a, int b, int c) => (X[b] - X[a]) * (Y[c] - Y[a]) - (Y[b] - Y[a]) * (X[c] - X[a]);
            /// <summary>Positive when d lies inside the circumcircle of the counter-clockwise a,b,c.</summary>
            double InCircle(int a, int b, int c, int d)
            {
                double adx = X[a] - X[d], ady = Y[a] - Y[d], bdx = X[b] - X[d], bdy = Y[b] - Y[d], cdx = X[c] - X[d], cdy = Y[c] - Y[d];
                return (adx * adx + ady * ady) * (bdx * cdy - cdx * bdy) - (bdx * bdx + bdy * bdy) * (adx * cdy - cdx * ady) + (cdx * cdx + cdy * cdy) * (adx * bdy - bdx * ady);
            }
            /// <summary>Flips edge k of t (t = a,b,c with edge a-b, o = b,a,d): afterwards t = c,a,d and o = d,b,c.</summary>
            int Flip(int t, int k)
            {
                int a = V[3 * t + k], b = V[3 * t + (k + 1) % 3], c = V[3 * t + (k + 2) % 3];
                int nbc = N[3 * t + (k + 1) % 3], nca = N[3 * t + (k + 2) % 3];
                int o = N[3 * t + k], j = Idx(o, b);
                int d = V[3 * o + (j + 2) % 3], nad = N[3 * o + (j + 1) % 3], ndb = N[3 * o + (j + 2) % 3];
                Set(t, c, a, d, nca, nad, o);
                Set(o, d, b, c, ndb, nbc, t);
                Relink(nad, o, t); Relink(nbc, t, o);
                VT[a] = t; VT[b] = o;
                return o;
            }
            int Idx(int t, int v) { for (int k = 0; k < 3; k++) if (V[3 * t + k] == v) return k; return -1; }

            int Locate(int p, int t)
            {
                var rnd = 0;
                for (int steps = 0; steps < 4 * V.Count + 100; steps++)
                {
                    bool moved = false;
                    for (int q = 0; q < 3; q++)
                    {
                        int k = (q + rnd++) % 3;
                        if (Orient(V[3 * t + k], V[3 * t + (k + 1) % 3], p) < 0 && N[3 * t + k] >= 0) { t = N[3 * t + k]; moved = true; break; }
                    }
                    if (!moved) return t;
                }
                for (t = 0; t < V.Count / 3; t++)
                    if (Orient(V[3 * t], V[3 * t + 1], p) >= 0 && Orient(V[3 * t + 1], V[3 * t + 2], p) >= 0 && Orient(V[3 * t + 2], V[3 * t], p) >= 0) return t;
                return -1;
            }

            int Insert(int p, int start)
            {
                int t = Locate(p, start);
                if (t < 0) return start;
                int onEdge = -1;
                for (int k = 0; k < 3; k++)
                {
                    int a = V[3 * t + k], b = V[3 * t + (k + 1) % 3];
                    double dx = X[b] - X[a], dy = Y[b] - Y[a], l = Math.Sqrt(dx * dx + dy * dy);
                    if ((X[a] - X[p]) * (X[a] - X[p]) + (Y[a] - Y[p]) * (Y[a] - Y[p]) <= _eps * _eps) return t;
                    if (l > 0 && Math.Abs(Orient(a, b, p)) / l <= _eps) onEdge = k;
                }
                var stack = new Stack<int[]>();
                if (onEdge < 0 || N[3 * t + onEdge] < 0)
                {
                    int a = V[3 * t], b = V[3 * t + 1], c = V[3 * t + 2], nab = N[3 * t], nbc = N[3 * t + 1], nca = N[3 * t + 2];
                    int t2 = NewTri(b, c, p, nbc, -1, t), t3 = NewTri(c, a, p, nca, t, t2);
                    N[3 * t2 + 1] = t3;
                    Set(t, a, b, p, nab, t2, t3);
                    Relink(nbc, t, t2); Relink(nca, t, t3);
                    stack.Push(new[] { t, 0 }); stack.Push(new[] { t2, 0 }); stack.Push(new[] { t3, 0 });
                }
                else
                {
                    int k = onEdge, a = V[3 * t + k], b = V[3 * t + (k + 1) % 3], c = V[3 * t + (k + 2) % 3];
                    int nbc = N[3 * t + (k + 1) % 3], nca = N[3 * t + (k + 2) % 3];
                    int u = N[3 * t + k], j = Idx(u, b);
                    int d = V[3 * u + (j + 2) % 3], nad = N[3 * u + (j + 1) % 3], ndb = N[3 * u + (j + 2) % 3];
                    int t2 = NewTri(p, b, c, u, nbc, t), u2 = NewTri(p, a, d, t, nad, u);
                    Set(t, a, p, c, u2, t2, nca);
                    Set(u, b, p, d, t2, u2, ndb);
                    Relink(nbc, t, t2); Relink(nad, u, u2);
                    stack.Push(new[] { t, 2 }); stack.Push(new[] { t2, 1 }); stack.Push(new[] { u, 2 }); stack.Push(new[] { u2, 1 });
                }
                VT[p] = t;
                // Lawson: each edge opposite p is flipped while the far vertex lies in the circle
                while (stack.Count > 0)
                {
                    var e = stack.Pop(); int tt = e[0], kk = e[1];
                    int o = N[3 * tt + kk];
                    if (o < 0) continue;
                    int a = V[3 * tt + kk], b = V[3 * tt + (kk + 1) % 3], c = V[3 * tt + (kk + 2) % 3];
                    int d = V[3 * o + (Idx(o, b) + 2) % 3];
                    if (c != p) continue;
                    if (InCircle(a, b, c, d) > 0)
                    {
                        var o2 = Flip(tt, kk);
                        stack.Push(new[] { tt, 1 }); stack.Push(new[] { o2, 0 });
                    }
                }
                return VT[p];
            }
            #endregion

            #region constraints
            bool FindEdge(int u, int v, out int t, out int k)
            {
                t = VT[u];
                for (int s = 0; s < 10000; s++)
                {
                    k = Idx(t, u);
                    if (k < 0) break;
                    if (V[3 * t + (k + 1) % 3] == v) return true;
                    t = N[3 * t + (k + 2) % 3];
                    if (t < 0 || t == VT[u]) break;
                }
                k = -1; return false;
            }
            bool Between(int a, int b, int w) => (X[w] - X[a]) * (X[b] - X[a]) + (Y[w] - Y[a]) * (Y[b] - Y[a]) > 0 && (X[w] - X[b]) * (X[a] - X[b]) + (Y[w] - Y[b]) * (Y[a] - Y[b]) > 0;
            bool Cross(int a, int b, int c, int d) => Orient(a, b, c) * Orient(a, b, d) < 0 && Orient(c, d, a) * Orient(c, d, b) < 0;

            void InsertConstraint(int a, int b, int depth)
            {
                if (a == b || depth > 50) return;
                if (FindEdge(a, b, out _, out _)) { _fixed.Add(Key(a, b)); return; }
                // wedge at a holding the direction to b
                int t = VT[a], L = -1, R = -1;
                for (int s = 0; s < 10000; s++)
                {
                    int k = Idx(t, a), v1 = V[3 * t + (k + 1) % 3], v2 = V[3 * t + (k + 2) % 3];
                    double o1 = Orient(a, v1, b), o2 = Orient(a, v2, b);
                    if (o1 == 0 && v1 < n && Between(a, b, v1)) { InsertConstraint(a, v1, depth + 1); InsertConstraint(v1, b, depth + 1); return; }
                    if (o2 == 0 && v2 < n && Between(a, b, v2)) { InsertConstraint(a, v2, depth + 1); InsertConstraint(v2, b, depth + 1); return; }
                    if (o1 > 0 && o2 < 0) { R = v1; L = v2; t = N[3 * t + (k + 1) % 3]; break; }
                    t = N[3 * t + (k + 2) % 3];
                    if (t < 0 || t == VT[a]) return;
                }
                if (L < 0) return;
                var queue = new Queue<int[]>();
                queue.Enqueue(new[] { R, L });
                // walk to b collecting the crossed edges
                for (int s = 0; s < 100000 && t >= 0; s++)
                {
                    int j = Idx(t, L), w = V[3 * t + (j + 1) % 3];
                    if (V[3 * t + (j + 2) % 3] != R) w = V[3 * t + (j + 2) % 3];
                    if (w == b) break;
                    var ow = Orient(a, b, w);
                    if (ow == 0) { if (w < n && Between(a, b, w)) { InsertConstraint(a, w, depth + 1); InsertConstraint(w, b, depth + 1); } return; }
                    if (ow > 0) L = w; else R = w;
                    queue.Enqueue(new[] { R, L });
                    int kk = Idx(t, R);
                    // next triangle: across the edge R-L of t
                    t = V[3 * t + (kk + 1) % 3] == L ? N[3 * t + kk] : N[3 * t + (kk + 2) % 3];
                }
                var fresh = new List<int[]>();
                int guard = 0, limit = 200 * queue.Count + 1000;
                while (queue.Count > 0 && guard++ < limit)
                {
                    var e = queue.Dequeue();
                    if (!FindEdge(e[0], e[1], out var te, out var ke)) continue;
                    int o = N[3 * te + ke];
                    if (o < 0) continue;
                    int c = V[3 * te + (ke + 2) % 3], d = V[3 * o + (Idx(o, e[1]) + 2) % 3];
                    if (!Cross(e[0], e[1], c, d)) { queue.Enqueue(e); continue; }
                    Flip(te, ke);
                    if (Cross(a, b, c, d)) queue.Enqueue(new[] { c, d }); else fresh.Add(new[] { c, d });
                }
                _fixed.Add(Key(a, b));
                // restore the Delaunay property around the new edges
                for (int pass = 0; pass < 20; pass++)
                {
                    bool any = false;
                    foreach (var e in fresh)
                    {
                        if (_fixed.Contains(Key(e[0], e[1])) || !FindEdge(e[0], e[1], out var te, out var ke)) continue;
                        int o = N[3 * te + ke];
                        if (o < 0) continue;
                        int c = V[3 * te + (ke + 2) % 3], d = V[3 * o + (Idx(o, e[1]) + 2) % 3];
                        if (InCircle(e[0], e[1], c, d) > 0 && Cross(e[0], e[1], c, d))
                        {
                            Flip(te, ke); e[0] = c; e[1] = d; any = true;
                        }
                    }
                    if (!any) break;
                }
            }
            #endregion
        }
    }
}
