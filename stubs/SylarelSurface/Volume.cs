// Stand-in for the host's surface module: volumes along section axes (own code written from the module's calls).
using System;
using System.Collections.Generic;
using System.Linq;
using NETUtils.Geometry;
using NETUtils.Highlight;
using Sylarel.Interop;
using Sylarel.Surface.Model;
using Sylarel.Surface.Section;
using Sylarel.Surface._3D;
using Sylarel.Surface;

namespace Sylarel.Surface.Volume
{
    public enum VolCalcStyle { SectionCalc, DigFillCalc }
    /// <summary>Table: a row per section and totals per axis; Summary: one line per axis.</summary>
    public enum VolReportStyle { Table, Summary }

    public class VolParams
    {
        public VolCalcStyle Style { get; set; } = VolCalcStyle.SectionCalc;
    }

    public abstract class VolManagerBase
    {
        public abstract NetproManagerBase NetproManager { get; }
        public virtual void Init() { }
        /// <summary>Sampling step of the last run (the dialog's default).</summary>
        public double Step { get; set; } = 1;

        /// <summary>Sections every Step along each selected axis; cut and fill areas between the terrain (getTerrain)
        /// and the model's apply item; average-end-area volumes, printed per axis with totals. cutFillDic (name: closed
        /// line) adds the volumes inside each line.</summary>
        public void CalculateVolume(string cmdCaption, axesSelectorHandler selectAxes, uint helpCode, string moduleName,
            SurfaceModel surModel, Manager3DBase manager3D, string lineLayers, string lineLayersHi,
            Func<NETHighlighter> hi1, Func<NETHighlighter> hi2, Func<List<NETPolyLine_Complex>, NETSurface> getTerrain,
            NetproManagerBase netpro, Func<int[]> linesLayerIndexes, WAutoStyle autoStyle = WAutoStyle.OnlyBasedDepth,
            VolReportStyle volReportSt = VolReportStyle.Table, Dictionary<string, NETPolyLine> cutFillDic = null)
        {
            var axes = selectAxes(out var his);
            try
            {
                if (axes == null || axes.Count == 0) return;
                var terrain = getTerrain(null);
                var apply = SurfTools.ApplySurface(surModel);
                if (!SurfTools.CheckSurfaces(terrain, apply)) return;
                double step = Step;
                if (!SurfTools.AskStep(cmdCaption, moduleName, helpCode, axes.Count, ref step)) return;
                Step = step;
                var o = HostPrompt.Out;
                var defs = (cutFillDic ?? new Dictionary<string, NETPolyLine>()).Where(kv => kv.Value != null && kv.Value.IsClosed).ToList();
                var defVol = defs.ToDictionary(kv => kv.Key, kv => new double[2]);
                double tCut = 0, tFill = 0;
                o.WriteLine($"{cmdCaption}: {axes.Count} eksen, kesit aralığı {step:0.###} m");
                for (int a = 0; a < axes.Count; a++)
                {
                    var pts = axes[a].Line.Points;
                    var sts = SurfCalc.Stations(pts, step);
                    double w = SurfCalc.HalfWidth(pts, apply);
                    double aCut = 0, aFill = 0;
                    if (volReportSt == VolReportStyle.Table)
                        o.WriteLine($"Eksen {a + 1}{(axes[a].Pairs.Count > 0 ? " (" + string.Join(", ", axes[a].Pairs.Select(p => p.Name)) + ")" : "")}\n{"İstasyon",-10} {"Yarma m²",10} {"Dolgu m²",10} {"Yarma m³",11} {"Dolgu m³",11}");
                    // areas: {cut, fill, then cut and fill inside each definition line}
                    double[] areas(SurfStation st)
                    {
                        var tp = SurfProfile.Of(terrain, st, w);
                        var ap = SurfProfile.Of(apply, st, w);
                        var r = new double[2 + 2 * defs.Count];
                        tp.CutFill(ap, out r[0], out r[1]);
                        for (int i = 0; i < defs.Count; i++)
                        {
                            var pl = defs[i].Value;
                            tp.CutFill(ap, out r[2 + 2 * i], out r[3 + 2 * i], (off, z) => pl.IsInside2(st.PX(off), st.PY(off)));
                        }
                        return r;
                    }
                    // Between two stations the end areas are taken just inside the interval, so a section lying on
                    // the edge of the design surface does not count for the interval outside it.
                    const double eps = 1e-5;
                    double[] prevIn = null;
                    for (int k = 0; k < sts.Count; k++)
                    {
                        var st = sts[k];
                        var at = areas(st);
                        double vc = 0, vf = 0;
                        if (k > 0)
                        {
                            var back = areas(st.Shift(-eps));
                            double d = st.S - sts[k - 1].S;
                            vc = (prevIn[0] + back[0]) / 2 * d; vf = (prevIn[1] + back[1]) / 2 * d;
                            for (int i = 0; i < defs.Count; i++)
                            {
                                defVol[defs[i].Key][0] += (prevIn[2 + 2 * i] + back[2 + 2 * i]) / 2 * d;
                                defVol[defs[i].Key][1] += (prevIn[3 + 2 * i] + back[3 + 2 * i]) / 2 * d;
                            }
                        }
                        if (k + 1 < sts.Count) prevIn = areas(st.Shift(eps));
                        aCut += vc; aFill += vf;
                        if (volReportSt == VolReportStyle.Table)
                            o.WriteLine($"{SurfCalc.Chainage(st.S),-10} {at[0],10:0.00} {at[1],10:0.00} {vc,11:0.00} {vf,11:0.00}");
                    }
                    o.WriteLine($"Eksen {a + 1} toplam: yarma {aCut:0.00} m³, dolgu {aFill:0.00} m³");
                    tCut += aCut; tFill += aFill;
                }
                foreach (var kv in defVol) o.WriteLine($"Tanım {kv.Key}: yarma {kv.Value[0]:0.00} m³, dolgu {kv.Value[1]:0.00} m³");
                o.WriteLine($"TOPLAM: yarma {tCut:0.00} m³, dolgu {tFill:0.00} m³");
            }
            finally { if (his != null) foreach (var h in his) h?.Dispose(); }
        }
    }
}
