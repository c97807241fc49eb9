// Stand-in for the Netsurf slope-hatch library (Netsurf.Interop): hatch ticks between a top and a bottom line (own code written from the module's calls).
using System;
using System.Collections.Generic;
using System.Linq;
using Sylarel.Interop;
using Sylarel.Interop.NMath;

namespace Netsurf.Interop
{
    public struct TSlopeHatchParams
    {
        public int SEVSMOOTH;
        /// <summary>Distance between ticks along the line the ticks start from.</summary>
        public double SEVDELTA;
        /// <summary>Length of a short tick as a share of the full one.</summary>
        public double SEVHALFRATIO;
        public double SEVCENTERDIST;
        public string SEVLAYERNAME;
        /// <summary>0 broken slope (all short), 1 stream bed (from the bottom line up), 2 normal (full and short
        /// alternating), 3 mound (all full), 4 ticks along the direction line given to Hatch.</summary>
        public int SEVTYPE;
    }

    public interface ISlopeHatch
    {
        void SetParameters(ref TSlopeHatchParams p);
        void Hatch(PPLineType top, PPLineType bottom, int type, PPLineType directionLine);
        TSlopeHatchParams Edit(int handle, int page);
    }

    public interface ISylarelSlopeLib
    {
        ISlopeHatch NewSlopeHatch();
    }

    /// <summary>The library's entry the host hands out (GetInterfaceByName).</summary>
    public class SylarelSlopeLib : ISylarelSlopeLib
    {
        public ISlopeHatch NewSlopeHatch() => new SlopeHatch();
    }

    public class SlopeHatch : ISlopeHatch
    {
        static readonly string[] TypeNames = { "Bozuk Şev", "Dere İçi", "Normal Şev", "Tümsek", "Tarama Hattını Belirle" };
        TSlopeHatchParams p = new TSlopeHatchParams { SEVSMOOTH = 2, SEVDELTA = 2, SEVHALFRATIO = 0.5, SEVCENTERDIST = 5, SEVLAYERNAME = "Şev", SEVTYPE = 2 };
        public TSlopeHatchParams Parameters => p;

        public void SetParameters(ref TSlopeHatchParams p) { this.p = p; }

        /// <summary>Ticks every SEVDELTA along the top line toward the bottom line (to its nearest point, or along the
        /// direction line for type 4), drawn as lines on SEVLAYERNAME. Returns nothing; the lines go into the drawing.</summary>
        public void Hatch(PPLineType top, PPLineType bottom, int type, PPLineType directionLine)
        {
            if (top == null || bottom == null || top.Count < 2 || bottom.Count < 2 || !(p.SEVDELTA > 0)) return;
            if (type == 1) { var t = top; top = bottom; bottom = t; }
            var nc = SylarelApplication.Current.Sylarel;
            int layer = nc.CreateOrGetNCZLayerIndex(string.IsNullOrEmpty(p.SEVLAYERNAME) ? "Şev" : p.SEVLAYERNAME);
            var tp = top.Points.ToList(); if (top.IsClosed) tp.Add(tp[0]);
            // a line that ends on its start (closed by a repeated point) is closed too
            bool closed = top.IsClosed || tp.Count > 2 && Math.Abs(tp[0].X - tp.Last().X) < 1e-6 && Math.Abs(tp[0].Y - tp.Last().Y) < 1e-6;
            var bp = bottom.Points.ToList(); if (bottom.IsClosed) bp.Add(bp[0]);
            double dirX = 0, dirY = 0;
            if (type == 4 && directionLine != null && directionLine.Count > 1)
            {
                dirX = directionLine.Points.Last().X - directionLine.Points[0].X; dirY = directionLine.Points.Last().Y - directionLine.Points[0].Y;
            }
            int n = 0;
            double next = 0, s0 = 0;
            for (int i = 0; i + 1 < tp.Count; i++)
            {
                Coor a = tp[i], b = tp[i + 1];
                double len = Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y));
                for (; next <= s0 + len + 1e-9; next += p.SEVDELTA)
                {
                    if (closed && next >= s0 + len - 1e-9 && i + 2 == tp.Count) break; // start point again
                    double f = len < 1e-12 ? 0 : (next - s0) / len;
                    var P = new Coor(a.X + (b.X - a.X) * f, a.Y + (b.Y - a.Y) * f, a.Z + (b.Z - a.Z) * f);
                    var Q = (dirX != 0 || dirY != 0) ? Ray(P, dirX, dirY, bp) ?? Nearest(P, bp) : Nearest(P, bp);
                    bool full = type == 3 || type != 0 && n % 2 == 0;
                    double r = full ? 1 : p.SEVHALFRATIO;
                    var E = new Coor(P.X + (Q.X - P.X) * r, P.Y + (Q.Y - P.Y) * r, P.Z + (Q.Z - P.Z) * r);
                    var o = new SylarelObject { Kind = ObjKind.Line, Layer = (byte)layer, P1 = P, P2 = E };
                    nc.AddObjectX(ref o, null);
                    n++;
                }
                s0 += len;
            }
            nc.Regen2();
        }

        static Coor Nearest(Coor P, List<Coor> pts)
        {
            Coor best = pts[0]; double bd = double.MaxValue;
            for (int i = 0; i + 1 < pts.Count; i++)
            {
                Coor a = pts[i], b = pts[i + 1];
                double dx = b.X - a.X, dy = b.Y - a.Y, l2 = dx * dx + dy * dy;
                double t = l2 < 1e-24 ? 0 : Math.Max(0, Math.Min(1, ((P.X - a.X) * dx + (P.Y - a.Y) * dy) / l2));
                var c = new Coor(a.X + dx * t, a.Y + dy * t, a.Z + (b.Z - a.Z) * t);
                double d = (c.X - P.X) * (c.X - P.X) + (c.Y - P.Y) * (c.Y - P.Y);
                if (d < bd) { bd = d; best = c; }
            }
            return best;
        }

        static Coor? Ray(Coor P, double dx, double dy, List<Coor> pts)
        {
            Coor? best = null; double bu = double.MaxValue;
            for (int i = 0; i + 1 < pts.Count; i++)
            {
                Coor a = pts[i], b = pts[i + 1];
                double ex = b.X - a.X, ey = b.Y - a.Y, den = dx * ey - dy * ex;
                if (Math.Abs(den) < 1e-12) continue;
                double u = ((a.X - P.X) * ey - (a.Y - P.Y) * ex) / den, v = ((a.X - P.X) * dy - (a.Y - P.Y) * dx) / den;
                if (u < 0 || v < 0 || v > 1 || u >= bu) continue;
                bu = u; best = new Coor(a.X + ex * v, a.Y + ey * v, a.Z + (b.Z - a.Z) * v);
            }
            return best;
        }

        /// <summary>The parameter dialog (a host dialog prompt); cancel keeps the current parameters.</summary>
        public TSlopeHatchParams Edit(int handle, int page)
        {
            var dlg = new SylarelDialog();
            dlg.SetCaption("Netsurf");
            dlg.SetHeader("Şev Tarama Parametreleri");
            double delta = p.SEVDELTA, ratio = p.SEVHALFRATIO;
            int type = Math.Max(0, Math.Min(4, p.SEVTYPE));
            dlg.GetFloat("Tarama aralığı:", ref delta, NETUtils.SettingsNET.SylarelSensibilityType.sens100);
            dlg.GetFloat("Kısa çizgi oranı:", ref ratio, NETUtils.SettingsNET.SylarelSensibilityType.sens100);
            dlg.GetCombo("Tip:", ref type, string.Join("|", TypeNames));
            if (dlg.ShowModal() && delta > 0 && ratio > 0 && ratio <= 1) { p.SEVDELTA = delta; p.SEVHALFRATIO = ratio; p.SEVTYPE = type; }
            if (string.IsNullOrEmpty(p.SEVLAYERNAME)) p.SEVLAYERNAME = "Şev";
            return p;
        }
    }
}
