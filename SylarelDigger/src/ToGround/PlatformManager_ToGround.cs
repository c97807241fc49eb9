/*
 * Builds a platform from a polyline and merges it into a ground surface. BuildPlatform tags every
 * segment with the main definition. For a single polyline with sub-definitions, it also tags the
 * chosen segments and splits them and their neighbours near their ends. It then orients area
 * outlines and calls _getSur, which hands the work to PlatformBuilder.BuildPlatform with callbacks
 * that look up the parallel style (getSt) and the details (getDets) per sampled point from the
 * tagged plc0. Finally the original surface is filtered by the resulting edges and holes and
 * combined with the new surface.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Sylarel.Digger.Builder;
using NETUtils;
using NETUtils.Geometry;
using NETUtils.Geometry.Manager;
using NETUtils.Geometry.Relative;
using Sylarel.Interop.Extensions;

namespace Sylarel.Digger.ToGround
{
    internal static class PlatformManager_ToGround
    {
        public static void BuildPlatform(DiggerDef_ToGround def, NETPolyLine_Complex plc0, string plcCode, ref NETSurface surface, double samplingDist,
            out List<RelativeCodePolyLine> detLines_LeftOut,
            out List<RelativeCodePolyLine> detLines_RightIn,
            out List<List<RelativeCodePolyLine>> codeLines_LeftOut,
            out List<List<RelativeCodePolyLine>> codeLines_RightIn,
            out List<RelativeCodePolyLine> edges,
            out List<RelativeCodePolyLine> holes)
        {
            //PArallel Edit...
            using (NETPolyLine.ParallelManager.BeginCustomAngleToleranceBlock(def.PllStyle.GetAngleTolerance()))
            {
                #region "Line Detail..."

                // Every segment starts with the main definition as its tag, and getDets later
                // casts these tags to ToGroundDetails.
                foreach (var item in plc0.AllPolyLines)
                    foreach (var item0 in item.Segments)
                        item0.Tag = def.MainDef;


                if (plc0.AllPolyLines.Count() == 1 && def.SubDefs.Count > 0)//Split Linestring operation
                {
                    var item = plc0.AllPolyLines.First();
                    foreach (var item0 in def.SubDefs)
                    {
                        item.Segments[item0.SegmentIndex].Tag = item0;
                    }

                    var nitem = item.GetCopy();

                    var splitPnts = new List<NETPoint>();
                    // Split points sit sampleDist from the ends of the sub-defined segment and of
                    // its neighbours, capped at a quarter of the segment's length. For
                    // samplingDist 1 and a segment of length 1.2, sampleDist is 0.5 and iDist is
                    // min(0.5, 0.3) = 0.3, which gives points at 0.3 and 0.9. A samplingDist of
                    // 0.1 gives max(0.05, 0.1) = 0.1.
                    var sampleDist = Math.Max(samplingDist * 0.5, 0.1);

                    foreach (var item0 in def.SubDefs)//Add newLevel points...
                    {
                        var seg = nitem.Segments[item0.SegmentIndex];
                        var l = seg.Length;
                        var iDist = Math.Min(sampleDist, l / 4);
                        var pnt = seg.InterpolatePoint2D(iDist); pnt.Tag = item0; splitPnts.Add(pnt);
                        pnt = seg.InterpolatePoint2D(l - iDist); pnt.Tag = item0; splitPnts.Add(pnt);

                        // Each neighbouring segment gets one point, on the end that touches the
                        // sub-defined segment, so a short piece forms next to the shared vertex.
                        var pseg = nitem.GetPreviousSegment(seg);
                        if (pseg != null)
                        {
                            var lp = pseg.Length;
                            var ipDist = Math.Min(sampleDist, lp / 4);
                            pnt = pseg.InterpolatePoint2D(lp - ipDist); pnt.Tag = pseg.Tag; splitPnts.Add(pnt);
                        }

                        var nseg = nitem.GetNextSegment(seg);
                        if (nseg != null)
                        {
                            var ln = nseg.Length;
                            var inDist = Math.Min(sampleDist, ln / 4);
                            pnt = nseg.InterpolatePoint2D(inDist); pnt.Tag = nseg.Tag; splitPnts.Add(pnt);
                        }
                    }

                    foreach (var item0 in splitPnts)
                        nitem.AddPointIntoNearestSegment2D(item0);

                    // Each piece of the split copy takes the tag of the original segment nearest
                    // to its centre, so a piece keeps the definition of the segment it was cut
                    // from.
                    foreach (var item0 in nitem.Segments)
                        item0.Tag = item.GetNearestSegment2D(item0.Center).Tag;

                    // plc0 now refers to the split copy, so the lookups in getSt and getDets
                    // search these shorter tagged segments.
                    plc0 = new NETPolyLine_Complex(new[] { nitem }, null); //yeni itemi set ediyorum...
                }



                var plc = plc0.GetCopy();

                var st = def.Style;
                if (st.IsArea())
                {
                    foreach (var item0 in plc.AllPolyLines)
                    {
                        // Area styles need closed, clockwise outlines, so counter-clockwise
                        // polylines have their point order reversed on this copy, leaving plc0 as
                        // it was for the lookups.
                        item0.SetClosed2();
                        if (!item0.IsClockwise) item0.Points.Reverse();
                    }
                }

                var sur = _getSur(st, def, plc, plcCode, plc0, surface, samplingDist,
                    out detLines_LeftOut,
                    out detLines_RightIn,
                    out codeLines_LeftOut,
                    out codeLines_RightIn, out edges, out holes);


                // Each hole's surface copy is taken before the filter below trims surface, so the
                // ground inside the holes can be added back afterwards.
                NETSurface surHole = null;
                if (holes.HasItem())
                {
                    // The clipped surfaces of all holes are merged into surHole.
                    foreach (var item in holes)
                    {
                        item.InterpolateToSurface(surface, PolyLineInterpolateStyle.NetsurfProof);
                        var surHole1 = surface.GetCopy();
                        surHole1.FilterByClosedPolyLine(item, true, false, NETSurface.FilterStyle.Inner, NETSurface.SearchType.Distance);
                        surHole = surHole == null ? surHole1 : surHole + surHole1;
                    }
                }

                // The surface is filtered by the edges and holes the builder produced. Then the
                // built platform surface is added, followed by the saved hole surfaces.
                surface.FilterByClosedPLCs(Shared.GetEnumerable(new NETPolyLine_Complex(edges.NullProof().ConvertAll2_IEnumerable<RelativeCodePolyLine, NETPolyLine>(), holes.NullProof().ConvertAll2_IEnumerable<RelativeCodePolyLine, NETPolyLine>())));
                surface = surface + sur;
                if (surHole != null) surface = surface + surHole;

                #endregion
            }
        }

        private static NETSurface _getSur(DigStyle st, DiggerDef_ToGround def, NETPolyLine_Complex plc, string plcCode, NETPolyLine_Complex plc0, NETSurface surface, double samplingDist,
            out List<RelativeCodePolyLine> detLines_LeftOut,
            out List<RelativeCodePolyLine> detLines_RightIn,
            out List<List<RelativeCodePolyLine>> codeLines_LeftOut,
            out List<List<RelativeCodePolyLine>> codeLines_RightIn,
            out List<RelativeCodePolyLine> edges,
            out List<RelativeCodePolyLine> holes)
        {
            // The last detail height is read once, from plc0 and the incoming surface, and is
            // captured by the cut and fill callbacks below.
            double lastDetailHeight = PlatformBuilder.getLastDetailHeight(plc0, surface);

            // Six callbacks resolve details per sampled point and level: platform, cut and fill,
            // each for the left/out and right/in side, and all of them go through getDets on plc0.
            return PlatformBuilder.BuildPlatform(st, def.HelperLinesLayerFiler, pnt => getSt(plc0, pnt, def.PllStyle.ToParallelStyle()), plc, plcCode, surface,

                               //Details of Plc1 (created)...
                               (NETPoint pnt, int level, out bool isLastDetail) => PlatformBuilder.getDetail_plat(getDets(plc0, pnt).PlatformDefinition_LeftOut, level, out isLastDetail),
                               (NETPoint pnt, int level, out bool isLastDetail) => PlatformBuilder.getDetail_plat(getDets(plc0, pnt).PlatformDefinition_RightIn, level, out isLastDetail),

                               (NETPoint pnt, int level, out bool isLastDetail) => PlatformBuilder.getDetail_cutFill(getDets(plc0, pnt).CutDefinition_LeftOut, level, lastDetailHeight, out isLastDetail),
                               (NETPoint pnt, int level, out bool isLastDetail) => PlatformBuilder.getDetail_cutFill(getDets(plc0, pnt).CutDefinition_RightIn, level, lastDetailHeight, out isLastDetail),

                               (NETPoint pnt, int level, out bool isLastDetail) => PlatformBuilder.getDetail_cutFill(getDets(plc0, pnt).FillDefinition_LeftOut, level, lastDetailHeight, out isLastDetail),
                               (NETPoint pnt, int level, out bool isLastDetail) => PlatformBuilder.getDetail_cutFill(getDets(plc0, pnt).FillDefinition_RightIn, level, lastDetailHeight, out isLastDetail),

                               samplingDist,
                               out detLines_LeftOut,
                               out detLines_RightIn,
                               out codeLines_LeftOut,
                               out codeLines_RightIn, out edges, out holes);
        }

        /// <summary>
        /// Returns Outer when either of the two segments nearest pnt carries sub-definition
        /// details; otherwise it returns the default parallel style.
        /// </summary>
        private static NETPolyLine.ParallelStyle getSt(NETPolyLine_Complex plc,
                                                       NETPoint pnt,
                                                       NETPolyLine.ParallelStyle defaultSt)
        {
            var lst = new List<NETLine>();

            foreach (var item in plc.AllPolyLines)
            {
                var lr = new List<NETLine>();
                // The search tolerance is a tenth of the shortest segment but never below
                // gConstants.Epsilon; for example, a shortest segment of 0.5 gives 0.05.
                item.Segments_RTree.GetIntersected_ByIncrementing2(lr, pnt.X, pnt.Y, pnt.X, pnt.Y, Math.Max(item.MinSegmentLength2D / 10, gConstants.Epsilon), false);
                if (lr.Any()) lst.AddRange(lr);
            }

            sortSegs(lst, pnt.X, pnt.Y);

            for (var i = 0; i < 2; i++)
                if (i < lst.Count && lst[i].Tag is ToGroundSubDetails)
                    return NETPolyLine.ParallelStyle.Outer;

            return defaultSt;
        }

        private static void sortSegs(List<NETLine> lst, double x, double y)
        {
            lst.Sort((a, b) =>
            {
                return a.GetMinimumDistanceToPoint_AsSegment2D_Squared(x, y).CompareTo(b.GetMinimumDistanceToPoint_AsSegment2D_Squared(x, y));
            });
        }

        /// <summary>
        /// Picks the definition for pnt from the segments nearest to it, and when two are found,
        /// decides which side of their shared vertex the point lies on.
        /// </summary>
        private static ToGroundDetails getDets(NETPolyLine_Complex plc,
            NETPoint pnt)
        {
            NETLine sgt = null;
            NETLine sgt2 = null;

            var lst = new List<NETLine>();
            foreach (var item in plc.AllPolyLines)
            {
                var lr = new List<NETLine>();
                item.Segments_RTree.GetIntersected_ByIncrementing2(lr, pnt.X, pnt.Y, pnt.X, pnt.Y, Math.Max(item.MinSegmentLength2D / 10, gConstants.Epsilon), false);
                if (lr.Any()) lst.AddRange(lr);
            }

            var sgt1 = (NETLine)null;
            var sgt01 = (NETLine)null;
            sortSegs(lst, pnt.X, pnt.Y);

            if (lst.Count > 1)
            {
                sgt1 = lst[0];
                sgt01 = lst[1];
            }
            else if (lst.Count == 1)
            {
                sgt1 = lst[0];
            }


            if (sgt01 != null)
            {
                // Endpoints are tagged with their own segment, so after lining up, the start and
                // end tags of the result show which original segment lies at each end.
                sgt1.Start.Tag = sgt1;
                sgt1.End.Tag = sgt1;

                sgt01.Start.Tag = sgt01;
                sgt01.End.Tag = sgt01;

                var linedUp = NETPolyLine.LineUpCorrespondingSegments2D_Groups(new[] { sgt1, sgt01 })[0];
                // nLen is the length of the first lined-up segment, so it marks the junction. For
                // nLen 10, dL is 0.1, and the two sample points lie at 9.9 and 10.1.
                var nLen = linedUp.Segments[0].Length;
                var dL = nLen / 100;

                var pntBefore = linedUp.InterpolatePoint2(nLen - dL, false, out var exist);
                var pntAfter = linedUp.InterpolatePoint2(nLen + dL, false, out exist);

                // A negative f means pnt is closer to the sample before the junction, so the
                // start-side segment is chosen. When IsZero2 holds for f with 0.1, the other
                // segment is kept as sgt2.
                var f = pnt.DistanceTo_Squared(pntBefore) - pnt.DistanceTo_Squared(pntAfter);

                if (f < 0)
                {
                    sgt = (NETLine)linedUp.StartPoint.Tag;
                    if (f.IsZero2(0.1)) sgt2 = (NETLine)linedUp.EndPoint.Tag;
                }
                else
                {
                    sgt = (NETLine)linedUp.EndPoint.Tag;
                    if (f.IsZero2(0.1)) sgt2 = (NETLine)linedUp.StartPoint.Tag;
                }
            }
            else
            {
                sgt = sgt1;
            }


            // When the chosen segment carries sub-definition details and a near-tie partner
            // exists, the partner's details are returned instead.
            if (sgt2 != null && sgt.Tag is ToGroundSubDetails)
            {

                return (ToGroundDetails)sgt2.Tag;
            }

            return (ToGroundDetails)sgt.Tag;
        }
    }
}
