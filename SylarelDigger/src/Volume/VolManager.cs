/*
 * Runs the digger's volume calculation through a shared VolManagerBase and lets the user choose
 * the axes to report on. In the Sylarel77 build, CalculateVolume gathers the pair polylines by
 * name. It then hands the base manager the axis picker, the digger surface models, highlighters,
 * layer filters and report settings. The axis picker matches polylines on the axis layer against
 * the selected pairs' base lines. When none match, it asks the user, runs a command with the axis
 * layer current, and tries again.
 */
using System.Collections.Generic;
using System.Linq;
using Sylarel.Surface.Volume;
using Sylarel.Surface;
using Sylarel.Surface.Section;
using Sylarel.Surface._3D;
using Sylarel.Digger._3D;
using NETUtils.Collections;
using NETUtils;
using NETUtils.Geometry;
using Sylarel.Interop;
using NETUtils.Highlight;
using Sylarel.Drawing2D.Kml;
using MultiLang;

namespace Sylarel.Digger.Volume
{
    public class VolManager
    {
        /// <summary>
        /// One shared instance; its only override points the base manager at the digger's Netpro
        /// manager.
        /// </summary>
        internal static readonly VolManagerBase Manager = new _VolManager();

        public static void CalculateVolume(string cmdCaption, bool sectionTable = false)
        {
            // Stays null outside the Sylarel77 build, so the base manager then gets no
            // per-definition cut/fill lines.
            Dictionary<string, NETPolyLine> cutFillDic = null;

            if (Shared.IsSylarel77)
            {
                var project = DiggerProject.ReadFromActiveNCZ();

                var pairs = project.FindPairs().ToList();
                cutFillDic = new Dictionary<string, NETPolyLine>();

                foreach (var item in pairs)
                {
                    // When two pairs share a name, the first pair's polyline is kept.
                    if (cutFillDic.ContainsKey(item.Name)) { continue; }
                    cutFillDic.Add(item.Name, item.Polyline);
                }
            }

            Manager.CalculateVolume(cmdCaption,
                selectAxes,
                12u,
                "NCDIGGER",
                Sylarel.Digger.Surface.DiggerSurfaceManager.GetSurModel(includeOut: false),
                Digger3DManager.Manager,
                Constants.LAYERNAMELINES_PREFIX + "*",
                Constants.LAYERNAMELINES_PREFIX + "*",
                () => DiggerManager.GetNETHighlighter(HighlightType.L3, HiStyle.MultiObject3),
                () => DiggerManager.GetNETHighlighter(HighlightType.L2, HiStyle.MultiObject3),
                Sylarel.Digger.Surface.DiggerSurfaceManager.GetTerrain_ExcludeOut,
                NetproManager.Manager,
                () => DiggerManager.GetLinesLayerIndexes().ToArray(),
                autoStyle: Sylarel.Surface.Section.WAutoStyle.OnlyBasedDepth,
                volReportSt: DiggerManager.ProcessSettings.ReportSt,
                cutFillDic: cutFillDic);

            // The extra volume page is added after the calculation has returned.
            if (Shared.IsSylarel77)
                DiggerManager.AddVolumePage();
        }

        /// <summary>
        /// Adapter for the base manager's axis callback; it supplies no highlighters of its own.
        /// </summary>
        private static List<Axis> selectAxes(out IEnumerable<NETHighlighter> his)
        {
            his = null;
            return SelectAxesFromSylarel(ml.ml_string(145, "Hacim hesabı yapılacak tanımları seçin..."));
        }

        /// <summary>
        /// Uses pairs0 when given, and otherwise asks the user. An axis polyline is kept only if at
        /// least one pair's closed base line intersects it or touches one of its points, and the
        /// axis lists every pair that matched.
        /// </summary>
        internal static List<Axis> SelectAxesFromSylarel(string message, List<PairBase> pairs0 = null)
        {
            var axes = new List<Axis>();
            var pairs = pairs0 ?? DiggerManager.SelectDiggerPairsFromSylarel(message).ConvertAll2<DiggerPair, PairBase>();

            if (pairs.Count > 0)
            {
                // The selected base lines stay highlighted while axes are matched and while the
                // command below runs; the highlighter is disposed when the using block ends.
                using (var his = DiggerManager.GetNETHighlighter(HighlightType.L1, HiStyle.MultiLine1))
                {
                    foreach (var item in pairs) { his.AddObjects(item.BaseLine); }

                    var sylarel = SylarelApplication.Current.Sylarel;
                    int axisLayerIndex = sylarel.CreateOrGetNCZLayerIndex(Constants.LAYERNAME_AXIS, System.Drawing.Color.Green);

                    if (pairs.Count > 0)
                    {
                        var curvePolygons = new List<NETPolyLine>();
                        // Base lines are turned into closed polylines once, and curvePolygons[i]
                        // stays aligned with pairs[i].
                        foreach (var pair in pairs) { curvePolygons.Add(pair.BaseLine.ToNETPolyLine(true)); }

                        foreach (var item in sylarel.GetSylarelObjects(axisLayerIndex).ToNETPolyLine(true))
                        {
                            Axis axis = new Axis(item);
                            for (int i = 0; i < pairs.Count; i++)
                            {
                                var curvePolygon = curvePolygons[i];
                                // Example: if pair A's polygon crosses the axis and pair B's only
                                // touches an axis point, the axis gets both pairs; a pair with
                                // neither is left off.
                                if (curvePolygon.HasIntersectionWithPolyLine(item))
                                {
                                    axis.Pairs.Add(pairs[i]);
                                }
                                else
                                {
                                    foreach (var p in item.Points_UniqueRef)
                                    {
                                        if (curvePolygon.IsTouching2D(p))
                                        {
                                            axis.Pairs.Add(pairs[i]);
                                            break;
                                        }
                                    }
                                }
                            }
                            if (axis.Pairs.Count > 0) { axes.Add(axis); }
                        }
                    }

                    if (axes.Count == 0)
                    {
                        string messageX = ml.ml_string(146, "{0} tabakasında koşulu sağlayan eksen çizgisi bulunamadı!").FormatWith(Constants.LAYERNAME_AXIS);
                        // A result of 0 means the first button was chosen.
                        if (messageX.NC_GetMessage(ml.ml_string(147, "Çiz"), ml.ml_string(6, "İptal")) == 0)
                        {
                            var workingLayerIndex = sylarel.GetLayerManager().CurNumLayer;
                            try
                            {
                                // Makes the axis layer current before running the command, so
                                // anything it adds lands on the layer that the retry searches.
                                sylarel.GetLayerManager().CurNumLayer = axisLayerIndex;
                                SylarelApplication.Current.SylarelCommandEx("EXECUTE_SYLAREL_COMMAND NC32,10013");
                                // Retries with the same pairs, so the user is not asked to select
                                // again. This repeats until an axis matches or the user cancels,
                                // and the finally block restores the working layer even on return.
                                return SelectAxesFromSylarel(message, pairs);

                            }
                            finally
                            {
                                sylarel.GetLayerManager().CurNumLayer = workingLayerIndex;
                            }
                        }
                    }
                }

            }
            return axes;
        }


        class _VolManager : VolManagerBase
        {
            /// <summary>
            /// Makes the base manager use the digger's Netpro manager.
            /// </summary>
            public override NetproManagerBase NetproManager
            {
                get { return Sylarel.Digger.NetproManager.Manager; }
            }
        }
    }


    

}
