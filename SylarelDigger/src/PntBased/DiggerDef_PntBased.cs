/*
 * Holds a point-based digger definition: a list of PntBasedDetails, each pinned to one polyline of
 * the base line's complex polyline by PLCIndex and DistToStart2D, plus style and sampling
 * settings. The Dets getter keeps that list non-empty, parented, deduplicated and sorted.
 * FindBeforeAndAfter reads it to pick the two details that bracket a distance along a polyline,
 * together with linear weights. UpdateNCZ hands the definition to
 * PlatformManager_PntBased.BuildPlatform to produce the surface and lines. CreateOrGetNearestDet
 * turns a picked point into an existing or new detail, and SaveToXML and TryCreateFromXML
 * round-trip the definition through a prefixed XML string.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using NETUtils;
using NETUtils.Collections;
using NETUtils.Geometry;
using NETUtils.Geometry.Relative;
using Sylarel.Digger.Builder;

namespace Sylarel.Digger.PntBased
{
    /// <summary>
    /// "Zemine Oturt" tanımı
    /// </summary>
    [DebuggerDisplay("PntBased - obj:{ObjName}")]
    public class DiggerDef_PntBased : IDiggerDef
    {
        public string HelperLinesLayerFiler { get; set; }
        /// <summary>
        /// Kot çizgilerinin ekranda oluşturulma biçimi
        /// </summary>
        public PllStyle PllStyle { get; set; }
        /// <summary>
        /// Passed unchanged to BuildPlatform in UpdateNCZ; the parameterless constructor sets it to
        /// 5.
        /// </summary>
        public double SamplingDist { get; set; }
        /// <summary>
        /// Prepended by SaveToXML and checked case-insensitively by TryCreateFromXML, so a stored
        /// string identifies its definition type before deserialization is tried.
        /// </summary>
        const string XML_PREFIX = "DefPntBased|";
        /// <summary>
        /// Not serialized, so TryCreateFromXML assigns the caller's project after deserializing.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public DiggerProject Project { get; set; }
        public DigStyle Style { get; set; }
        [System.Xml.Serialization.XmlIgnore]
        public string StyleName { get { return Constants.CmdName_ToGround; } }
        public string ObjName { get; set; }

        DiggerPair _Pair;
        [XmlIgnore]
        internal DiggerPair Pair
        {
            get
            {
                // Looked up on first access and cached; if no pair is found the field stays null
                // and the lookup runs again on the next access.
                if (_Pair == null)
                {
                    _Pair = DiggerProject.FindPairs_ofDefs(this).FirstOrDefault();
                }
                return _Pair;
            }
        }
        /// <summary>
        /// Never throws on an empty list, because the Dets getter adds a default detail whenever
        /// the list is empty.
        /// </summary>
        internal PntBasedDetails FirstDet { get { return Dets.First(); } }
        CollectionBase<PntBasedDetails> _Dets;
        /// <summary>
        /// Count seen at the last normalization pass; -1 forces the pass on the next read of Dets.
        /// </summary>
        int _last__DetailsCount = -1;

        public CollectionBase<PntBasedDetails> Dets
        {
            get
            {
                if (_Dets == null)
                {
                    _Dets = new CollectionBase<PntBasedDetails>();
                }
                // Resetting the counter here makes the pass below run, so the new default detail
                // gets its Parent and Pair.
                if (_Dets.Count == 0)
                {
                    var det = new PntBasedDetails();
                    det.LoadFromDefault();
                    _Dets.Add(det);
                    _last__DetailsCount = -1;
                }
                // The full pass runs only when the count differs from the last normalized count. A
                // change that keeps the count the same takes the else branch, which refreshes only
                // Parent and leaves Pair as it was.
                if (_last__DetailsCount != _Dets.Count)
                {
                    foreach (var det in _Dets)
                    {
                        if (det.Parent != this)
                        {
                            det.Parent = this;
                        }
                        det.Pair = Pair;
                    }
                    // Duplicates are judged by ToString, so two details with the same text
                    // collapse to the last one added (a loaded detail replaces the default one).
                    _Dets = new CollectionBase<PntBasedDetails>(_Dets.AsEnumerable().Reverse().DistinctBy((d) => { return d.ToString(); }));
                    // The count is recorded after deduplication, so a list that shrank here is not
                    // normalized again on the next read.
                    _Dets.Sort();
                    _last__DetailsCount = _Dets.Count;
                }
                else
                {
                    foreach (var det in _Dets)
                    {
                        if (det.Parent != this)
                        {
                            det.Parent = this;
                        }
                    }
                }
                return _Dets;
            }
            // Stores the collection as given; normalization happens on the next get, and only if
            // its count differs from the last recorded one.
            set { _Dets = value; }
        }

        public DiggerDef_PntBased()
        {
            PllStyle = PllStyle.Smooth_Normal;
            Style = DigStyle.Area;
            SamplingDist = 5d;
        }

        /// <summary>
        /// Filters details to the polyline plcIndex and finds the ones just before and at or after
        /// distance, with weights for blending them. With no details, both outputs are null and
        /// both ratios 0. With one detail, both outputs are that detail and both ratios are 1.
        /// </summary>
        internal void FindBeforeAndAfter(int plcIndex, bool pl_isClosed, double pl_length, double distance, out PntBasedDetails before, out double beforeRatio, out PntBasedDetails after, out double afterRatio)
        {
            before = null;
            after = null;
            beforeRatio = 0;
            afterRatio = 0;
            var tmpList = Dets.Where(a => { return a.PLCIndex == plcIndex; }).ToList2(true);
            if (tmpList.Count > 0)
            {
                if (tmpList.Count == 1)
                {
                    before = after = tmpList[0];
                    beforeRatio = afterRatio = 1.0d;
                    return;
                }
                // The scan leaves before as the last detail whose DistToStart2D is below distance
                // and after as the first one at or past it; a detail exactly at distance counts as
                // after.
                tmpList.Sort();
                // On a closed polyline the bracket wraps across the start point, so the span is
                // measured through pl_length.
                if (pl_isClosed)
                {
                    foreach (var det in tmpList)
                    {
                        if (det.DistToStart2D < distance)
                        {
                            before = det;
                        }
                        else
                        {
                            if (after == null)
                            {
                                after = det;
                                break;
                            }
                        }
                    }
                    // Distance lies before the first detail, so the last one is used. Example:
                    // length 100, details at 20 and 80, distance 10 gives span 100-80+20=40,
                    // beforeRatio (20-10)/40=0.25, afterRatio 0.75.
                    if (before == null)
                    {
                        before = tmpList.Last();
                        var tmpLength = pl_length - before.DistToStart2D + after.DistToStart2D;
                        beforeRatio = (after.DistToStart2D - distance) / tmpLength;
                        afterRatio = 1.0d - beforeRatio;
                    }
                    else
                    {
                        // Distance lies past the last detail, so the first one is used. Same
                        // example with distance 90: span 40, afterRatio (90-80)/40=0.25,
                        // beforeRatio 0.75.
                        if (after == null)
                        {
                            after = tmpList[0];
                            var tmpLength = pl_length - before.DistToStart2D + after.DistToStart2D;
                            afterRatio = (distance - before.DistToStart2D) / tmpLength;
                            beforeRatio = 1.0d - afterRatio;
                        }
                        else
                        {
                            // Plain interpolation. Details at 20 and 80 with distance 50 give
                            // afterRatio 30/60=0.5, and the two ratios always sum to 1.
                            afterRatio = (distance - before.DistToStart2D) / (after.DistToStart2D - before.DistToStart2D);
                            beforeRatio = 1.0d - afterRatio;
                        }
                    }
                }
                else
                {
                    // On an open polyline there is no wrap; outside the detailed range the nearest
                    // end detail takes the full weight.
                    foreach (var det in tmpList)
                    {
                        if (det.DistToStart2D < distance)
                        {
                            before = det;
                        }
                        else
                        {
                            if (after == null)
                            {
                                after = det;
                                break;
                            }
                        }
                    }
                    if (before == null)
                    {
                        // A fresh detail fills before with weight 0, so the result comes entirely
                        // from the first detail.
                        before = new PntBasedDetails();
                        afterRatio = 1.0d;
                    }
                    else
                    {
                        if (after == null)
                        {
                            // Likewise a fresh detail with weight 0 fills after, and the last
                            // detail takes the full weight.
                            after = new PntBasedDetails();
                            beforeRatio = 1.0d;
                        }
                        else
                        {
                            afterRatio = (distance - before.DistToStart2D) / (after.DistToStart2D - before.DistToStart2D);
                            beforeRatio = 1.0d - afterRatio;
                        }
                    }
                }
            }
        }
        public DiggerDef_PntBased(DiggerProject prj, string objName, DigStyle st)
            : this()
        {
            Style = st;
            Project = prj;
            ObjName = objName;
        }
        /// <summary>
        /// Success returns empty message and the builder's outputs. ESC returns Error with empty
        /// lists. InvalidDetailException returns Error with null lists, so callers must handle both
        /// shapes. Other exceptions propagate.
        /// </summary>
        public Sylarel.Interop.NMath.SylarelResult UpdateNCZ(
            ref NETSurface sur,
            NETPolyLine_Complex plc,
            out List<RelativeCodePolyLine> detLines_LeftOut,
            out List<RelativeCodePolyLine> detLines_RightIn,
            out List<List<RelativeCodePolyLine>> codeLines_LeftOut,
            out List<List<RelativeCodePolyLine>> codeLines_RightIn,
            out List<RelativeCodePolyLine> edges,
            out List<RelativeCodePolyLine> holes,
            out string message)
        {
            // Checked once, before building starts.
            if (Shared.EscPressed)
            {
                detLines_LeftOut = new List<RelativeCodePolyLine>();
                detLines_RightIn = new List<RelativeCodePolyLine>();
                codeLines_LeftOut = new List<List<RelativeCodePolyLine>>();
                codeLines_RightIn = new List<List<RelativeCodePolyLine>>();
                edges = new List<RelativeCodePolyLine>();
                holes = new List<RelativeCodePolyLine>();
                message = MultiLang.ml.ml_string(12, "ESC ile sonlandırıldı");
                return Sylarel.Interop.NMath.SylarelResult.Error;
            }
            try
            {
                PlatformManager_PntBased.BuildPlatform(this, plc, Constants.CODE_START, ref sur, SamplingDist, out detLines_LeftOut, out detLines_RightIn, out codeLines_LeftOut, out codeLines_RightIn, out edges, out holes);
            }
            catch (Sylarel.Digger.Builder.InvalidDetailException)
            {
                detLines_LeftOut = null;
                detLines_RightIn = null;
                codeLines_LeftOut = null;
                codeLines_RightIn = null;
                edges = null;
                holes = null;
                message = MultiLang.ml.ml_string(13, "Tanım içeriğinde hata olduğu için uygulama yüzeyi oluşturulamadı!");
                return Sylarel.Interop.NMath.SylarelResult.Error;
            }
            message = "";
            return Sylarel.Interop.NMath.SylarelResult.Succes;
        }
        /// <summary>
        /// Reading Dets here can add the default detail and normalize the list as a side effect.
        /// </summary>
        public override string ToString()
        {
            return Dets.ToString();
        }

        public string SaveToXML()
        {
            return XML_PREFIX + Shared.Serialize2XML(this);
        }

        /// <summary>
        /// Succeeds only if the prefix matches, ignoring case, and the rest deserializes.
        /// ReplaceFirst strips the prefix, and on failure def is null.
        /// </summary>
        internal static bool TryCreateFromXML(string xml, DiggerProject prj, out IDiggerDef def)
        {
            DiggerDef_PntBased xdef;
            if (xml.StartsWith(XML_PREFIX, System.StringComparison.CurrentCultureIgnoreCase) &&
                   Shared.TryDeserializeFromXML<DiggerDef_PntBased>(xml.ReplaceFirst(XML_PREFIX, ""), out xdef))
            {
                def = xdef;
                def.Project = prj;
                return true;
            }
            def = null;
            return false;
        }
        /// <summary>
        /// ObjName and Project are not compared, and SamplingDist must match exactly as a double.
        /// </summary>
        public bool IsEquivalentTo(IDiggerDef def)
        {
            var d = def as DiggerDef_PntBased;
            if (d != null)
            {
                if (PllStyle != d.PllStyle) return false;
                if (SamplingDist != d.SamplingDist) return false;
                if (Style != d.Style) return false;
                if (HelperLinesLayerFiler != d.HelperLinesLayerFiler) return false;
                // Both sides go through the Dets getter, so both lists are normalized and sorted
                // before the position-by-position comparison.
                return this.Dets.IsEquivalentTo(d.Dets);
            }
            return false;
        }

        /// <summary>
        /// Only a ToGround definition contributes settings; its main definition is cloned into the
        /// first detail, which exists because the Dets getter creates a default one. Any other
        /// oldDef yields plain defaults.
        /// </summary>
        public static DiggerDef_PntBased Create(DiggerProject prj, string objName, DigStyle st, IDiggerDef oldDef)
        {
            var ret = new DiggerDef_PntBased(prj, objName, st);
            var oldDef0 = oldDef as ToGround.DiggerDef_ToGround;
            if (oldDef0 != null)
            {
                ret.PllStyle = oldDef0.PllStyle;
                ret.SamplingDist = oldDef0.SamplingDist;
                oldDef0.MainDef.CloneTo(ret.Dets[0]);
            }
            return ret;
        }
        /// <summary>
        /// Dereferences Pair, so a pair must exist; clone is passed through to Geom.GetPLC_Cached.
        /// </summary>
        internal NETPolyLine_Complex GetPLC(bool clone)
        {
            var bObj = Pair.BaseLine;
            return Geom.GetPLC_Cached(ref bObj, true, clone);
        }

        /// <summary>
        /// Projects (x, y) onto the nearest polyline, and distSQ reports the squared distance to
        /// that projection. If an existing detail lies within the squared tolerance of the
        /// projected point, the first such detail in Dets order is returned with exists true.
        /// Otherwise a new detail is built but not added to Dets. Returns null without a pair or a
        /// projection.
        /// </summary>
        internal PntBasedDetails CreateOrGetNearestDet(double x, double y, double snapToExistingDistToleranceSQ, out double distSQ, out bool exists)
        {
            distSQ = double.MaxValue;
            exists = false;
            if (Pair != null)
            {
                var plc = GetPLC(false);
                var allPls = plc.AllPolyLines.ToList2(true);
                var pnt0 = new NETPoint(x, y);
                NETPoint nearestPnt = null;
                int nearestPL_Index = -1;
                for (int i = 0; i < allPls.Count; i++)
                {
                    var pl = allPls[i];
                    var tmp = pl.FindNearestPointOnNearestSegment2D(pnt0);
                    if (tmp != null)
                    {
                        // Squared distances keep the same order as true distances, so no square
                        // root is needed to pick the nearest.
                        var tmp_dist2d_Squared = tmp.DistanceTo_Squared(pnt0);
                        if (tmp_dist2d_Squared < distSQ)
                        {
                            distSQ = tmp_dist2d_Squared;
                            nearestPnt = tmp;
                            nearestPL_Index = i;
                        }
                    }
                }
                if (nearestPnt != null)
                {
                    foreach (var det in Dets)
                    {
                        var tmpPnt = det.GetPoint();
                        if (tmpPnt != null)
                        {
                            if (tmpPnt.DistanceTo_Squared(nearestPnt) <= snapToExistingDistToleranceSQ)
                            {
                                exists = true;
                                return det;
                            }
                        }
                    }
                    var ret = new PntBasedDetails();
                    var tmpPl = allPls[nearestPL_Index];
                    // The index follows AllPolyLines order, which FindBeforeAndAfter matches
                    // through PLCIndex.
                    ret.PLCIndex = nearestPL_Index;
                    ret.DistToStart2D = tmpPl.DistanceFromStart2D(nearestPnt.X, nearestPnt.Y);
                    ret.Parent = this;
                    ret.Pair = Pair;
                    return ret;
                }
            }
            return null;
        }
    }


    internal static class PntBasedDetails_Extensions
    {
        /// <summary>
        /// Compares element by element in order: counts must match, and the same details in another
        /// order are not equivalent.
        /// </summary>
        internal static bool IsEquivalentTo(this IEnumerable<PntBasedDetails> dets0, IEnumerable<PntBasedDetails> dets)
        {
            var dets0_List = dets0.ToList2(true);
            var dets_List = dets.ToList2(true);
            if (dets0_List.Count == dets_List.Count)
            {
                for (int i = 0; i < dets_List.Count; i++)
                {
                    if (!dets0_List[i].IsEquivalentTo(dets_List[i]))
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }
    }

}
