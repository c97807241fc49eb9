// Stand-in for the host's surface module: section axes and cross sections (own code written from the module's calls).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using NETUtils.Geometry;
using NETUtils.Highlight;
using Sylarel.Interop;
using Sylarel.Interop.NMath;
using Sylarel.Interop.NcApi;
using Sylarel.Interop.Extensions.StringLi;
using NETUtils;
using Sylarel.Surface.Model;
using Sylarel.Surface;

namespace Sylarel.Surface.Section
{
    public enum WAutoStyle { Declear, OnlyBasedDepth, CmndName_RemoveAutoNames }

    public abstract class PairBase
    {
        public abstract SylarelObjectEx BaseLine { get; }
        public abstract string Name { get; }
        public abstract NETPolyLine Polyline { get; }
    }

    public class Axis
    {
        public NETPolyLine Line { get; }
        public List<PairBase> Pairs { get; } = new List<PairBase>();
        public Axis(NETPolyLine line) { Line = line; }
    }

    public delegate List<Axis> axesSelectorHandler(out IEnumerable<NETHighlighter> his);

    public class SecParams
    {
        public WAutoStyle WAuto { get; set; } = WAutoStyle.OnlyBasedDepth;
        public bool calcDiffVolume { get; set; }
        public bool SectionLimit { get; set; }
        public bool SectionLine { get; set; }
        public string FileName { get; set; }
    }

    public static class SectionManager
    {
        /// <summary>Sampling step of the last run (the dialog's default).</summary>
        public static double Step { get; set; } = 5;

        /// <summary>Sections every Step along each selected axis, drawn to the right of the drawing: one column per
        /// axis; in each section the profile of every item of the model (terrain, the datum level as static Z, the
        /// apply surface) on KP_KESİT_&lt;item&gt;, the crossings of the code lines and a caption with the cut and fill
        /// areas on KP_KESİT_YAZI, the section line in plan on KP_KESİT_PLAN.</summary>
        public static void BuildSection(string cmdCaption, axesSelectorHandler axesSelector, Func<NETSurface> getTerrain,
            string lineLayers, string lineLayersHi, uint defTypes, string moduleName, Func<double, SurfaceModel> getSurModel,
            Func<NETHighlighter> hiSelected, Func<NETHighlighter> hiOutOfLimit, Func<List<NETPolyLine_Complex>, NETSurface> getTerrainIncludeOut,
            NetproManagerBase netpro, Func<int[]> linesLayerIndexes, WAutoStyle style)
        {
            var axes = axesSelector(out var his);
            try
            {
                if (axes == null || axes.Count == 0) return;
                var terrain = getTerrain();
                var apply = SurfTools.ApplySurface(getSurModel(0));
                if (!SurfTools.CheckSurfaces(terrain, apply)) return;
                double step = Step;
                if (!SurfTools.AskStep(cmdCaption, moduleName, 0, axes.Count, ref step)) return;
                Step = step;
                var all = terrain.Triangles.Concat(apply.Triangles).SelectMany(t => t.Points).ToList();
                double datum = Math.Floor(all.Min(p => p.Z)) - 1, x0 = all.Max(p => p.X) + 10, yTop = all.Max(p => p.Y);
                var model = getSurModel(datum);
                var surs = model.Select(it => it.IsStaticZ(out var z) ? (NETSurface)null : it.GetSurface(false, null)).ToList();
                var nc = SylarelApplication.Current.Sylarel;
                var prefix = (lineLayers ?? "").TrimEnd('*');
                var codeLines = (linesLayerIndexes?.Invoke() ?? new int[0]).SelectMany(i => nc.GetSylarelObjects(i))
                    .Select(o => new { Code = o.O.LayerName.StartsWith(prefix) ? o.O.LayerName.Substring(prefix.Length) : o.O.LayerName, P = o.GetAsPLine2(true) }).ToList();
                int txt = nc.CreateOrGetNCZLayerIndex("KP_KESİT_YAZI", Color.White), plan = nc.CreateOrGetNCZLayerIndex("KP_KESİT_PLAN", Color.Gray);
                var lys = model.Select(it => nc.CreateOrGetNCZLayerIndex("KP_KESİT_" + it.Name.ToUpper(new CultureInfo("tr-TR")),
                    it.Name == SurfaceModel.DefaultTerrainItemName ? SurfaceManager.COL_Terrain_CrossSection : it.IsStaticZ(out var z) ? SurfaceManager.COL_ZeroZ : SurfaceManager.COL_Apply)).ToList();
                int count = 0;
                double colX = x0;
                using (var hi = hiSelected?.Invoke())
                    for (int a = 0; a < axes.Count; a++)
                    {
                        hi?.AddObjects(axes[a].Line);
                        var pts = axes[a].Line.Points;
                        double w = SurfCalc.HalfWidth(pts, apply), y = yTop, colW = 0;
                        foreach (var st in SurfCalc.Stations(pts, step))
                        {
                            var ap = SurfProfile.Of(apply, st, w);
                            if (ap.IsEmpty) continue;
                            var tp = SurfProfile.Of(terrain, st, w);
                            double m = Math.Max(2, (ap.Max - ap.Min) * 0.2), oMin = ap.Min - m, oMax = ap.Max + m;
                            if (!tp.IsEmpty) { oMin = Math.Max(oMin, tp.Min); oMax = Math.Min(oMax, tp.Max); }
                            oMin = Math.Min(oMin, ap.Min); oMax = Math.Max(oMax, ap.Max);
                            var profs = surs.Select((sur, i) => model[i].IsStaticZ(out var zz) ? SurfProfile.Flat(zz, oMin, oMax) : SurfProfile.Of(sur, st, w)).ToList();
                            double zMax = profs.Where(p => !p.IsEmpty).Max(p => p.MaxZ);
                            double by = y - (zMax - datum) - 1;
                            double X(double o) => colX + o - oMin;
                            double Y(double zv) => by + zv - datum;
                            for (int i = 0; i < profs.Count; i++)
                                foreach (var run in profs[i].Runs(oMin, oMax))
                                    if (run.Count > 1) add(nc, lys[i], ObjKind.PLine, run.Select(q => new Coor(X(q[0]), Y(q[1]), 0)).ToList());
                            add(nc, txt, ObjKind.Line, new List<Coor> { new Coor(X(0), by, 0), new Coor(X(0), Y(zMax) + 0.5, 0) });
                            foreach (var cl in codeLines)
                                foreach (var c in SurfCalc.Crossings(cl.P.Points, cl.P.IsClosed, st, w))
                                    if (c[0] >= oMin && c[0] <= oMax) addText(nc, txt, new Coor(X(c[0]), Y(c[1]) + 0.3, 0), cl.Code, 0.3);
                            tp.CutFill(ap, out var cut, out var fill);
                            addText(nc, txt, new Coor(colX, by - 0.8, 0), $"Eksen {a + 1}  {SurfCalc.Chainage(st.S)}  Yarma: {cut:0.00} m²  Dolgu: {fill:0.00} m²", 0.5);
                            add(nc, plan, ObjKind.Line, new List<Coor> { new Coor(st.PX(oMin), st.PY(oMin), 0), new Coor(st.PX(oMax), st.PY(oMax), 0) });
                            colW = Math.Max(colW, oMax - oMin);
                            y = by - 2;
                            count++;
                        }
                        colX += colW + 10;
                    }
                nc.Regen2();
                $"{count} kesit çizildi (KP_KESİT_*).".NC_Message(NC_MessageType.Information);
            }
            finally { if (his != null) foreach (var h in his) h?.Dispose(); }
        }

        static void add(ISylarel nc, int layer, ObjKind kind, List<Coor> pts)
        {
            var o = new SylarelObject { Kind = kind, Layer = (byte)layer, P1 = pts[0], P2 = pts[pts.Count - 1] };
            nc.AddObjectX(ref o, kind == ObjKind.PLine ? new PPLineType { Points = pts, Is3D = false } : null);
        }
        static void addText(ISylarel nc, int layer, Coor c, string text, double h)
        {
            var o = nc.MakeText(ref c, text, h, 0, 0, 0, JustSet.jaLeftBottom.ToChar(), layer);
            nc.AddObjectX(ref o, null);
        }
    }
}
