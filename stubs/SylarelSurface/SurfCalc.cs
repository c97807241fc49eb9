// Stand-in for the host's surface module: section profiles and cut/fill areas (own code written from the module's calls).
using System;
using System.Collections.Generic;
using System.Linq;
using NETUtils.Geometry;

namespace Sylarel.Surface
{
    /// <summary>A station on an axis: its chainage, plan point and right-hand normal.</summary>
    public struct SurfStation
    {
        public double S, X, Y, NX, NY;
        public double PX(double o) => X + o * NX;
        public double PY(double o) => Y + o * NY;
        /// <summary>The station moved d along the axis direction.</summary>
        public SurfStation Shift(double d) => new SurfStation { S = S + d, X = X - d * NY, Y = Y + d * NX, NX = NX, NY = NY };
    }

    /// <summary>Piecewise-linear profile of a triangle surface along a plan segment (offset o from -W to +W about a station).</summary>
    public class SurfProfile
    {
        public readonly List<double[]> Parts = new List<double[]>(); // {o0, z0, o1, z1}, o0 < o1

        public static SurfProfile Of(NETSurface sur, SurfStation st, double w)
        {
            var p = new SurfProfile();
            if (sur == null) return p;
            double ax = st.PX(-w), ay = st.PY(-w), bx = st.PX(w), by = st.PY(w), dx = bx - ax, dy = by - ay;
            double minX = Math.Min(ax, bx), maxX = Math.Max(ax, bx), minY = Math.Min(ay, by), maxY = Math.Max(ay, by);
            foreach (var t in sur.Triangles)
            {
                NETPoint q0 = t.P1, q1 = t.P2, q2 = t.P3;
                if (Math.Max(q0.X, Math.Max(q1.X, q2.X)) < minX || Math.Min(q0.X, Math.Min(q1.X, q2.X)) > maxX
                    || Math.Max(q0.Y, Math.Max(q1.Y, q2.Y)) < minY || Math.Min(q0.Y, Math.Min(q1.Y, q2.Y)) > maxY) continue;
                var q = new[] { q0, q1, q2 };
                double area = (q[1].X - q[0].X) * (q[2].Y - q[0].Y) - (q[2].X - q[0].X) * (q[1].Y - q[0].Y);
                if (Math.Abs(area) < 1e-12) continue;
                double sg = Math.Sign(area), u0 = 0, u1 = 1;
                for (int i = 0; i < 3 && u0 < u1; i++)
                {
                    var a = q[i]; var b = q[(i + 1) % 3];
                    // inside: sg * cross(b-a, X(u)-a) >= 0, linear in u
                    double c0 = sg * ((b.X - a.X) * (ay - a.Y) - (b.Y - a.Y) * (ax - a.X));
                    double c1 = sg * ((b.X - a.X) * dy - (b.Y - a.Y) * dx);
                    if (Math.Abs(c1) < 1e-15) { if (c0 < 0) u1 = -1; continue; }
                    double u = -c0 / c1;
                    if (c1 > 0) u0 = Math.Max(u0, u); else u1 = Math.Min(u1, u);
                }
                if (u1 - u0 < 1e-9) continue;
                double o0 = -w + 2 * w * u0, o1 = -w + 2 * w * u1;
                p.Parts.Add(new[] { o0, t.InterpolateZ(st.PX(o0), st.PY(o0)), o1, t.InterpolateZ(st.PX(o1), st.PY(o1)) });
            }
            p.Parts.Sort((x, y) => x[0].CompareTo(y[0]));
            return p;
        }

        public static SurfProfile Flat(double z, double o0, double o1)
        {
            var p = new SurfProfile();
            if (o1 > o0) p.Parts.Add(new[] { o0, z, o1, z });
            return p;
        }

        public bool IsEmpty => Parts.Count == 0;
        public double Min => Parts.Min(x => x[0]);
        public double Max => Parts.Max(x => x[2]);
        public double MinZ => Parts.Min(x => Math.Min(x[1], x[3]));
        public double MaxZ => Parts.Max(x => Math.Max(x[1], x[3]));

        double[] partAt(double o) => Parts.FirstOrDefault(x => x[0] - 1e-9 <= o && o <= x[2] + 1e-9);
        static double zOn(double[] x, double o) => x[2] - x[0] < 1e-12 ? x[1] : x[1] + (x[3] - x[1]) * (o - x[0]) / (x[2] - x[0]);

        public bool ZAt(double o, out double z)
        {
            var x = partAt(o);
            z = x == null ? double.NaN : zOn(x, o);
            return x != null;
        }

        /// <summary>Cut (this above design) and fill (design above this) areas where both profiles exist.</summary>
        public void CutFill(SurfProfile design, out double cut, out double fill, Func<double, double, bool> accept = null)
        {
            cut = fill = 0;
            var br = Parts.SelectMany(x => new[] { x[0], x[2] }).Concat(design.Parts.SelectMany(x => new[] { x[0], x[2] })).OrderBy(v => v).ToList();
            for (int i = 0; i + 1 < br.Count; i++)
            {
                double a = br[i], b = br[i + 1], m = (a + b) / 2;
                if (b - a < 1e-9) continue;
                var pt = partAt(m); var pd = design.partAt(m);
                if (pt == null || pd == null) continue;
                if (accept != null && !accept(m, zOn(pd, m))) continue;
                double da = zOn(pt, a) - zOn(pd, a), db = zOn(pt, b) - zOn(pd, b), len = b - a;
                if (da >= 0 && db >= 0) cut += (da + db) / 2 * len;
                else if (da <= 0 && db <= 0) fill -= (da + db) / 2 * len;
                else
                {
                    double f = da / (da - db); // zero crossing
                    double l1 = f * len, l2 = len - l1;
                    if (da > 0) { cut += da * l1 / 2; fill -= db * l2 / 2; }
                    else { fill -= da * l1 / 2; cut += db * l2 / 2; }
                }
            }
        }

        /// <summary>Continuous runs of the profile between offsets o0 and o1 as (offset, z) point lists.</summary>
        public List<List<double[]>> Runs(double o0, double o1)
        {
            var res = new List<List<double[]>>();
            List<double[]> cur = null;
            double end = double.NegativeInfinity;
            foreach (var x0 in Parts)
            {
                if (x0[2] <= o0 || x0[0] >= o1) continue;
                double a = Math.Max(o0, x0[0]), b = Math.Min(o1, x0[2]);
                var x = new[] { a, zOn(x0, a), b, zOn(x0, b) };
                if (cur != null && x[0] <= end + 1e-6)
                {
                    if (x[2] <= end) continue;
                    cur.Add(new[] { x[2], x[3] });
                }
                else { cur = new List<double[]> { new[] { x[0], x[1] }, new[] { x[2], x[3] } }; res.Add(cur); }
                end = x[2];
            }
            return res;
        }
    }

    public static class SurfCalc
    {
        /// <summary>Stations every step along the polyline, plus its end; the normal points to the right of the direction.</summary>
        public static List<SurfStation> Stations(IList<NETPoint> pts, double step)
        {
            var res = new List<SurfStation>();
            if (pts == null || pts.Count < 2 || step <= 0) return res;
            double s0 = 0, next = 0;
            for (int i = 0; i + 1 < pts.Count; i++)
            {
                var a = pts[i]; var b = pts[i + 1];
                double len = Math.Sqrt(a.DistanceTo_Squared(b));
                if (len < 1e-9) continue;
                double ux = (b.X - a.X) / len, uy = (b.Y - a.Y) / len;
                bool last = i + 2 == pts.Count;
                while (next <= s0 + len + 1e-9)
                {
                    double d = Math.Min(next - s0, len);
                    res.Add(new SurfStation { S = next, X = a.X + ux * d, Y = a.Y + uy * d, NX = uy, NY = -ux });
                    next += step;
                }
                s0 += len;
                if (last && res.Count > 0 && s0 - res[res.Count - 1].S > 1e-6)
                    res.Add(new SurfStation { S = s0, X = b.X, Y = b.Y, NX = uy, NY = -ux });
            }
            return res;
        }

        /// <summary>Where a polyline crosses the section line of the station: {offset, z on the polyline}.</summary>
        public static IEnumerable<double[]> Crossings(IList<Sylarel.Interop.NMath.Coor> pts, bool closed, SurfStation st, double w)
        {
            int n = pts.Count;
            double ax = st.PX(-w), ay = st.PY(-w), dx = 2 * w * st.NX, dy = 2 * w * st.NY;
            for (int i = 0; i + 1 < n || closed && n > 2 && i < n; i++)
            {
                var p = pts[i]; var q = pts[(i + 1) % n];
                double ex = q.X - p.X, ey = q.Y - p.Y, den = dx * ey - dy * ex;
                if (Math.Abs(den) < 1e-12) continue;
                double u = ((p.X - ax) * ey - (p.Y - ay) * ex) / den, v = ((p.X - ax) * dy - (p.Y - ay) * dx) / den;
                if (u < 0 || u > 1 || v < 0 || v >= 1) continue;
                yield return new[] { -w + 2 * w * u, p.Z + (q.Z - p.Z) * v };
            }
        }

        public static string Chainage(double s) => $"{Math.Floor(s / 1000):0}+{s % 1000:000.00}";

        /// <summary>Half width that covers both surfaces from any point of the axis.</summary>
        public static double HalfWidth(IList<NETPoint> axis, params NETSurface[] surs)
        {
            var xs = new List<NETPoint>(axis);
            foreach (var s in surs) if (s != null) foreach (var t in s.Triangles) xs.AddRange(t.Points);
            double dx = xs.Max(p => p.X) - xs.Min(p => p.X), dy = xs.Max(p => p.Y) - xs.Min(p => p.Y);
            return Math.Sqrt(dx * dx + dy * dy) + 1;
        }
    }
}

namespace Sylarel.Surface
{
    using Sylarel.Interop;
    using Sylarel.Interop.Extensions.StringLi;
    using NETUtils;
    using Sylarel.Surface.Model;

    public static class SurfTools
    {
        /// <summary>The model's apply item (SurfaceManager.SurName_Apply), else its last item.</summary>
        public static NETSurface ApplySurface(SurfaceModel m)
        {
            var it = m?.GetItemsByName(SurfaceManager.SurName_Apply).FirstOrDefault() ?? m?.LastOrDefault();
            return it?.GetSurface(false, null);
        }

        public static bool CheckSurfaces(NETSurface terrain, NETSurface apply)
        {
            string msg = terrain == null || terrain.Triangles.Count == 0 ? "Zemin yüzeyi (açık üçgen tabakaları) bulunamadı!"
                : apply == null || apply.Triangles.Count == 0 ? "Uygulama yüzeyi bulunamadı! Önce tanımları uygulayın." : null;
            if (msg != null) msg.NC_Message(NC_MessageType.Error);
            return msg == null;
        }

        public static bool AskStep(string caption, string module, uint help, int axes, ref double step)
        {
            var dlg = new SylarelDialog();
            dlg.SetHelpCode(module, (int)help);
            dlg.SetCaption(caption);
            dlg.SetHeader("Kesitler");
            dlg.PutPrompt($"Seçilen eksen sayısı: {axes}");
            double v = step;
            dlg.GetFloat("Kesit aralığı (m):", ref v, NETUtils.SettingsNET.SylarelSensibilityType.sens100);
            if (!dlg.ShowModal()) return false;
            if (v <= 0) { "Kesit aralığı sıfırdan büyük olmalı!".NC_Message(NC_MessageType.Error); return false; }
            step = v;
            return true;
        }
    }
}
