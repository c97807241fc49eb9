// Stand-in for the host maker's NETUtils library: parallel (offset) polylines with per-vertex distance and height (own code written from the module's calls).
using System;
using System.Collections.Generic;
using System.Linq;

namespace NETUtils.Geometry
{
    public partial class NETPolyLine
    {
        /// <summary>
        /// Corner style: Flat, APPROX and StraightOffset meet the two offset segments in one point (mitre);
        /// RPOUND and Left round the outer corner with an arc (steps within the angle tolerance);
        /// Outer keeps both segment offsets at the outer corner (a bevel). Inner corners always mitre.
        /// </summary>
        public enum ParallelStyle { Flat, APPROX, StraightOffset, RPOUND, Left, Outer }
        public delegate ParallelStyle ParallelStyleOnPoint(NETPoint pnt);

        /// <summary>Constant offset: positive distance to the right of the direction of travel, dz added to Z.</summary>
        public NETPolyLine GetParallel(double dist, double dz, ParallelStyle st, bool fixErrors)
        {
            var f = false;
            var r = ParallelManager.GetParallel(this, p => st, p => dist, p => dz, null, false, ref f);
            if (r != null && fixErrors) r.FixParallelError();
            return r;
        }

        /// <summary>Cuts out the loops an offset leaves where it folds over itself (inner corners, narrow parts).</summary>
        public void FixParallelError() => ParallelManager.RemoveLoops(this);

        public static class ParallelManager
        {
            const string REF = "\u0001pllRef", EXTRA = "\u0001pllExtra";
            [ThreadStatic] static double? angleTol;
            /// <summary>Largest angle (degrees) between two arc steps of a round corner; 5 outside a block.</summary>
            public static double AngleTolerance => angleTol ?? 5;

            public static IDisposable BeginCustomAngleToleranceBlock(double degrees)
            {
                var old = angleTol;
                angleTol = degrees > 0 ? degrees : (double?)null;
                return new Shared.ActionDisposable(() => angleTol = old);
            }

            /// <summary>The base point a point of a parallel line was made from (null when none).</summary>
            public static NETPoint GetParallelRefPoint(NETPoint p) => p != null && p.Tags.TryGetValue(REF, out var r) ? r as NETPoint : null;
            /// <summary>Gives a point added afterwards the base point of its neighbour; it makes no reference line.</summary>
            public static void SetParallelRefPoint_Virtual(NETPoint p, NETPoint refPoint)
            {
                p.Tags[REF] = refPoint;
                p.Tags[EXTRA] = "virtual";
            }

            /// <summary>
            /// Lines from each point of pll to its base point on baseLine (sharing the point objects). The
            /// first point made from a base vertex gives a reference line, the further ones of a rounded or
            /// bevelled corner give extra reference lines.
            /// </summary>
            public static void GetParallelRefLines(NETPolyLine pll, NETPolyLine baseLine, ref List<NETLine> refLines, ref List<NETLine> refLines_extra)
            {
                refLines = refLines ?? new List<NETLine>(); refLines_extra = refLines_extra ?? new List<NETLine>();
                var basePts = baseLine == null ? null : new HashSet<NETPoint>(baseLine.Points);
                foreach (var q in pll.Points_UniqueRef)
                {
                    var r = GetParallelRefPoint(q);
                    if (r == null || (basePts != null && !basePts.Contains(r)) || r.DistanceTo_Squared(q) < gConstants.Epsilon * gConstants.Epsilon) continue;
                    if (q.Tags.TryGetValue(EXTRA, out var e)) { if ((e as string) != "virtual") refLines_extra.Add(new NETLine(r, q)); }
                    else refLines.Add(new NETLine(r, q));
                }
            }

            /// <summary>
            /// Offsets every vertex by dX(vertex) to the right of the direction of travel (negative: left)
            /// and raises it by dZ(vertex); the corner style comes per vertex. With a surface, the slope from
            /// a vertex to its new point stops where it meets the surface; foundTempLastLine tells that every
            /// moved point met it. Each new point keeps its base vertex (GetParallelRefPoint).
            /// </summary>
            public static NETPolyLine GetParallel(NETPolyLine pl, ParallelStyleOnPoint stOnPnt, Func<NETPoint, double> dX, Func<NETPoint, double> dZ,
                NETSurface sur, bool addExtraPointsForSurSnap, ref bool foundTempLastLine)
            {
                foundTempLastLine = false;
                var pts = pl.Points;
                int n = pts.Count;
                if (n < 2) return null;
                bool closed = pl.IsClosed && n > 2;
                int m = closed ? n : n - 1;
                // unit directions of the segments; a zero-length segment borrows a neighbour's
                var ux = new double[m]; var uy = new double[m];
                for (int k = 0; k < m; k++)
                {
                    NETPoint a = pts[k], b = pts[(k + 1) % n];
                    double dx = b.X - a.X, dy = b.Y - a.Y, l = Math.Sqrt(dx * dx + dy * dy);
                    ux[k] = l > 1e-12 ? dx / l : double.NaN; uy[k] = l > 1e-12 ? dy / l : double.NaN;
                }
                if (Enumerable.Range(0, m).All(k => double.IsNaN(ux[k]))) return null;
                for (int pass = 0; pass < 2; pass++)
                    for (int k = 0; k < m; k++)
                        if (double.IsNaN(ux[k]))
                        {
                            int j = pass == 0 ? k - 1 : k + 1;
                            if (closed) j = (j + m) % m;
                            if (j >= 0 && j < m && !double.IsNaN(ux[j])) { ux[k] = ux[j]; uy[k] = uy[j]; }
                        }
                for (int k = m - 1; k >= 0; k--) if (double.IsNaN(ux[k])) { var j = Enumerable.Range(0, m).First(i => !double.IsNaN(ux[i])); ux[k] = ux[j]; uy[k] = uy[j]; }

                var tol = AngleTolerance * Math.PI / 180;
                var res = new NETPolyLine { IsClosed = pl.IsClosed };
                int moved = 0, snapped = 0;
                for (int i = 0; i < n; i++)
                {
                    var p = pts[i];
                    double d = dX(p), h = dZ(p);
                    var st = stOnPnt != null ? stOnPnt(p) : ParallelStyle.Flat;
                    int ka = closed ? (i - 1 + m) % m : i - 1, kb = closed ? i % m : (i < m ? i : -1);
                    var offs = new List<(double x, double y)>();
                    if (ka < 0 || kb < 0)
                    {
                        var k = ka < 0 ? kb : ka;
                        offs.Add((uy[k], -ux[k]));
                    }
                    else
                    {
                        double nax = uy[ka], nay = -ux[ka], nbx = uy[kb], nby = -ux[kb];
                        double cross = ux[ka] * uy[kb] - uy[ka] * ux[kb], dot = ux[ka] * ux[kb] + uy[ka] * uy[kb];
                        var theta = Math.Atan2(cross, dot);
                        bool convex = d * cross > 0;
                        bool round = st == ParallelStyle.RPOUND || st == ParallelStyle.Left;
                        if (Math.Abs(d) < 1e-12 || Math.Abs(theta) < 1e-9) offs.Add((nax, nay));
                        else if (convex && round)
                        {
                            int steps = Math.Max(1, (int)Math.Ceiling(Math.Abs(theta) / tol - 1e-9));
                            for (int j = 0; j <= steps; j++)
                            {
                                double a = theta * j / steps, c = Math.Cos(a), s = Math.Sin(a);
                                offs.Add((nax * c - nay * s, nax * s + nay * c));
                            }
                        }
                        else if ((convex && st == ParallelStyle.Outer) || 1 + dot < 1e-6 || (convex && 2 / (1 + dot) > 16))
                        {
                            offs.Add((nax, nay)); offs.Add((nbx, nby));
                        }
                        else { var f = 1 / (1 + dot); offs.Add(((nax + nbx) * f, (nay + nby) * f)); }
                    }
                    bool moves = Math.Abs(d) > 1e-12 || Math.Abs(h) > 1e-12;
                    for (int j = 0; j < offs.Count; j++)
                    {
                        var q = new NETPoint(p.X + d * offs[j].x, p.Y + d * offs[j].y, p.Z + h);
                        if (moves && sur != null)
                        {
                            moved++;
                            if (snapToSurface(p, q, sur)) snapped++;
                        }
                        q.Tags[REF] = p;
                        if (j > 0) q.Tags[EXTRA] = true;
                        res.Points.Add(q);
                    }
                }
                foundTempLastLine = moved > 0 && snapped == moved;
                RemoveLoops(res);
                // a closed line offset so far inside that it turns over has no parallel there
                if (closed && isTurnedOver(res)) return null;
                return res;
            }

            /// <summary>True when most of the line (by length) runs against the base segments it was made from.</summary>
            static bool isTurnedOver(NETPolyLine res)
            {
                double fw = 0, bw = 0;
                foreach (var s in res.Segments)
                {
                    NETPoint a = GetParallelRefPoint(s.Start), b = GetParallelRefPoint(s.End);
                    if (a == null || b == null || a == b) continue;
                    var d = (s.End.X - s.Start.X) * (b.X - a.X) + (s.End.Y - s.Start.Y) * (b.Y - a.Y);
                    if (d > 0) fw += s.Length; else if (d < 0) bw += s.Length;
                }
                return bw > fw;
            }

            /// <summary>Moves q back along p→q to the first place where that slope meets the surface.</summary>
            static bool snapToSurface(NETPoint p, NETPoint q, NETSurface sur)
            {
                var x = sur.IntersectSegment3D(p, q);
                if (x != null && x.DistanceTo3D_Squared(p) < 1e-12) x = sur.IntersectSegment3D(p + (q - p) * 1e-4, q);
                if (x == null) return false;
                q.X = x.X; q.Y = x.Y; q.Z = x.Z;
                return true;
            }

            /// <summary>Removes the smaller side of every place where the line crosses itself, keeping the crossing point.</summary>
            internal static void RemoveLoops(NETPolyLine pl)
            {
                // segments before a cut-out loop cannot meet the shortened line: go on from there
                for (int guard = 0, from = 0; guard < 10000; guard++)
                {
                    var P = pl.Points; int n = P.Count;
                    bool closed = pl.IsClosed && n > 3;
                    int m = closed ? n : n - 1;
                    if (m < 3) return;
                    var boxes = new BoundingBox[m];
                    for (int k = 0; k < m; k++) { boxes[k] = new BoundingBox(); boxes[k].Add(P[k]); boxes[k].Add(P[(k + 1) % n]); }
                    int fi = -1, fj = -1; double fta = 0;
                    for (int i = Math.Min(from, m - 1); i < m && fi < 0; i++)
                        for (int j = i + 2; j < m; j++)
                        {
                            if (closed && i == 0 && j == m - 1) continue;
                            if (!boxes[i].Intersects2D(boxes[j])) continue;
                            if (GeomMath.SegIntersect(P[i], P[(i + 1) % n], P[j], P[(j + 1) % n], out var ta, out var tb) && !double.IsNaN(tb))
                            {
                                fi = i; fj = j; fta = ta; break;
                            }
                        }
                    if (fi < 0) return;
                    var a = P[fi]; var b = P[(fi + 1) % n];
                    var x = new NETPoint(a.X + (b.X - a.X) * fta, a.Y + (b.Y - a.Y) * fta, a.Z + (b.Z - a.Z) * fta);
                    int inner = fj - fi;                 // points fi+1..fj are inside the loop
                    bool dropInner = !closed || inner <= n - inner;
                    var removed = dropInner ? P.Skip(fi + 1).Take(inner).ToList() : P.Skip(fj + 1).Concat(P.Take(fi + 1)).ToList();
                    // the crossing point takes the base point nearest to it among the dropped points
                    var refs = removed.Select(GetParallelRefPoint).Where(r => r != null).ToList();
                    if (refs.Count > 0) x.Tags[REF] = refs.OrderBy(r => r.DistanceTo_Squared(x)).First();
                    if (dropInner) { P.RemoveRange(fi + 1, inner); P.Insert(fi + 1, x); from = fi; }
                    else { var keep = P.Skip(fi + 1).Take(inner).ToList(); keep.Insert(0, x); pl.Points = keep; from = 0; }
                }
            }

            /// <summary>
            /// Extends a line to a level at a fixed slope: every vertex on the right side of limitZ
            /// (above it going down, below it going up) goes to limitZ on a slope of angleInDegrees, to the
            /// left (or outside of a clockwise area) when leftOrOut, else to the right; other vertices stay.
            /// </summary>
            public static NETPolyLine GetParallel_LimitZ_angle(NETPolyLine pl, bool toDown, bool leftOrOut, ParallelStyle st, double limitZ, double angleInDegrees)
            {
                var tan = Math.Tan(angleInDegrees * Math.PI / 180);
                if (!(tan > 1e-9)) throw new ArgumentOutOfRangeException(nameof(angleInDegrees), "The slope must be greater than 0.");
                return limitZ_parallel(pl, toDown, leftOrOut, st, limitZ, dz => Math.Abs(dz) / tan);
            }
            /// <summary>Extends a line to a level at a fixed offset: as GetParallel_LimitZ_angle with the offset dX (0: straight up or down).</summary>
            public static NETPolyLine GetParallel_LimitZ_dX(NETPolyLine pl, bool toDown, bool leftOrOut, ParallelStyle st, double limitZ, double dX)
                => limitZ_parallel(pl, toDown, leftOrOut, st, limitZ, dz => Math.Abs(dX));

            static NETPolyLine limitZ_parallel(NETPolyLine pl, bool toDown, bool leftOrOut, ParallelStyle st, double limitZ, Func<double, double> offset)
            {
                const double eps = 0.01;
                bool reaches(NETPoint p) => toDown ? limitZ - p.Z < eps : limitZ - p.Z > -eps;
                var sign = leftOrOut ? -1 : 1;
                var f = false;
                var r = GetParallel(pl, p => st, p => reaches(p) ? sign * offset(limitZ - p.Z) : 0, p => reaches(p) ? limitZ - p.Z : 0, null, false, ref f);
                if (r == null) return null;
                r.FixParallelError();
                foreach (var p in r.Points) { p.Tags.Remove(REF); p.Tags.Remove(EXTRA); }
                return r;
            }
        }
    }
}
