/*
 * Builds a point-based platform onto a terrain surface and merges the result back into that
 * surface. BuildPlatform prepares a working copy of the alignment lines. _getSur then hands
 * PlatformBuilder six callbacks that, for any sampled point and level, look up the surrounding
 * definitions through getDets2 and blend them. When the platform surface and its edge and hole
 * lines come back, the terrain is filtered by the edges and holes, the platform surface is added,
 * and the terrain taken from inside each hole is added back. PlatformBuilder.defaultDef is static
 * state shared with the builder: BuildPlatform clears it and the platform left/out callback fills
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NETUtils.Geometry;
using System.Collections;
using Sylarel.Digger.Builder;
using Sylarel.Surface.Section;
using NETUtils.Geometry.Relative;
using NETUtils.Collections;
using NETUtils.Geometry.Manager;
using Sylarel.Digger._3D;
using Sylarel.Surface;
using Sylarel.Interop;
using NETUtils;

namespace Sylarel.Digger.PntBased
{
    static class PlatformManager_PntBased
    {
        /// <summary>
        /// Replaces the caller's surface reference with the merged terrain, platform and hole
        /// surfaces. All six list outputs come straight from PlatformBuilder.BuildPlatform through
        /// _getSur; holes is also read here to restore the terrain inside each hole.
        /// </summary>
        public static void BuildPlatform(DiggerDef_PntBased def, NETPolyLine_Complex plc0, string plcCode, ref NETSurface surface, double samplingDist,
                                out List<RelativeCodePolyLine> detLines_LeftOut,
                                out List<RelativeCodePolyLine> detLines_RightIn,
                                out List<List<RelativeCodePolyLine>> codeLines_LeftOut,
                                out List<List<RelativeCodePolyLine>> codeLines_RightIn,
                                out List<RelativeCodePolyLine> edges,
                                out List<RelativeCodePolyLine> holes)
        {

            // Every parallel-offset computation inside this block uses the angle tolerance from
            // the definition's parallel style; the block covers both the build and the surface
            // merge.
            using (NETPolyLine.ParallelManager.BeginCustomAngleToleranceBlock(def.PllStyle.GetAngleTolerance()))
            {
                // The steps below close and reverse the polylines of plc, while the definition
                // lookups in the callbacks are measured on plc0.
                var plc = plc0.GetCopy();

                var st = def.Style;

                // For area styles every polyline is closed and put in clockwise order. A
                // counter-clockwise outline has its point list reversed, so all area outlines
                // reach the builder with the same winding.
                if (st.IsArea())
                {
                    foreach (var pl in plc.AllPolyLines)
                    {
                        pl.SetClosed2();
                        if (!pl.IsClockwise) { pl.Points.Reverse(); }
                    }
                }

                // Cleared so the platform left/out callback seeds it from this definition; without
                // this step a default from an earlier build would stay in use.
                PlatformBuilder.defaultDef = null;

                // Runs before any filtering, so the builder and the last-detail height both see
                // the unchanged terrain.
                NETSurface sur = _getSur(st, def, plc, plcCode, plc0, surface, samplingDist,
                                                                         out detLines_LeftOut,
                                                                         out detLines_RightIn,
                                                                         out codeLines_LeftOut,
                                                                         out codeLines_RightIn,
                                                                         out edges,
                                                                         out holes);

                NETSurface holeSur = null;

                // Each hole is interpolated onto the surface and a copy is filtered to its
                // outline; the copies of all holes are merged into holeSur.
                if (holes.HasItem())
                {
                    foreach (var item in holes)
                    {
                        // Sets the hole line's heights from the terrain, which at this point is
                        // still unfiltered.
                        item.InterpolateToSurface(surface);
                        var holeSur1 = surface.GetCopy();
                        holeSur1.FilterByClosedPolyLine(item, true, false, NETSurface.FilterStyle.Filter5);
                        // With two holes, holeSur becomes the first filtered copy plus the second;
                        // with no holes it stays null.
                        holeSur = holeSur == null ? holeSur1 : holeSur + holeSur1;
                    }
                
                }


               // Filters the terrain with one complex polyline whose outer lines are the edges and
               // whose inner lines are the holes. This must come after the hole copies above,
               // which are taken from the terrain before this filter.
               surface.FilterByClosedPLCs(Shared.GetEnumerable(new NETPolyLine_Complex(edges.ConvertAll2_IEnumerable<RelativeCodePolyLine, NETPolyLine>().NullProof(),holes.ConvertAll2_IEnumerable<RelativeCodePolyLine, NETPolyLine>().NullProof())),false,true,"");
                
                // The sum is a new surface assigned to the ref parameter, so the caller's variable
                // now holds terrain plus platform.
                surface = surface + sur;

                // Puts back the terrain captured inside the holes; this is skipped when the
                // builder returned no holes.
                if(holeSur != null)
                    surface = surface + holeSur;

            }
        }

        /// <summary>
        /// Calls PlatformBuilder.BuildPlatform with a fixed parallel style and six detail
        /// callbacks. They are passed in the order platform, cut, fill, each with its left/out side
        /// before its right/in side. Every callback finds the definitions before and after the
        /// point's position along the nearest input polyline and blends them by their ratios; the
        /// cut and fill callbacks also pass the last-detail height.
        /// </summary>
        private static NETSurface _getSur(DigStyle st, DiggerDef_PntBased def, NETPolyLine_Complex plc, string plcCode, NETPolyLine_Complex plc0, 
                                          NETSurface surface,
                                          double samplingDist,
                                          out List<RelativeCodePolyLine> detLines_LeftOut,
                                          out List<RelativeCodePolyLine> detLines_RightIn,
                                          out List<List<RelativeCodePolyLine>> codeLines_LeftOut,
                                          out List<List<RelativeCodePolyLine>> codeLines_RightIn,
                                          out List<RelativeCodePolyLine> edges,
                                          out List<RelativeCodePolyLine> holes)
        {
            // Computed once from the input lines and the terrain, then captured by the four cut
            // and fill callbacks, so it is the same for every sampled point.
            double lastDetailHeight = PlatformBuilder.getLastDetailHeight(plc0, surface);
            var pllSt = def.PllStyle.ToParallelStyle();

            // The parallel-style function ignores its point, so every sample gets the same style.
            return PlatformBuilder.BuildPlatform(st, def.HelperLinesLayerFiler, pnt =>
                                                                                pllSt,
                                                                                plc,
                                                                                plcCode,
                                                                                surface,
                                                                                (NETPoint pnt, int level, out bool isLastDetail) =>
                                                                                {
                                                                                    PntBasedDetails before, after;
                                                                                    double beforeRatio, afterRatio;

                                                                                    // Platform left/out side: blends the
                                                                                    // PlatformDefinition_LeftOut of before and after by
                                                                                    // their ratios for this level.
                                                                                    getDets2(def, plc0, pnt, level, out before, out beforeRatio, out after, out afterRatio);

                                                                                    // Seeds the shared default from the first lookup
                                                                                    // that finds a before.CutDefinition_LeftOut, cloned
                                                                                    // so later changes to the definition do not leak
                                                                                    // into it.
                                                                                    if (PlatformBuilder.defaultDef == null && before != null)
                                                                                    {
                                                                                        PlatformBuilder.defaultDef = new CollectionBase<IRelativeDetail>();
                                                                                        // The seed needs only before, so it also happens
                                                                                        // when after is null and the callback returns null
                                                                                        // below.
                                                                                        foreach (var item in before.CutDefinition_LeftOut.Details)
                                                                                        {
                                                                                            PlatformBuilder.defaultDef.Add(item.Clone() as IRelativeDetail);
                                                                                        }
                                                                                    }

                                                                                    // Blending needs both neighbours. When either one is
                                                                                    // missing, the callback reports no detail and
                                                                                    // isLastDetail false.
                                                                                    if (before != null && after != null)
                                                                                        return PlatformBuilder.getDetail_plat2(before.PlatformDefinition_LeftOut, beforeRatio, after.PlatformDefinition_LeftOut, afterRatio, level, out isLastDetail);

                                                                                    isLastDetail = false;
                                                                                    return null;
                                                                                },
                                                                                (NETPoint pnt, int level, out bool isLastDetail) =>
                                                                                {
                                                                                    PntBasedDetails before, after;
                                                                                    double beforeRatio, afterRatio;

                                                                                    // Platform right/in side: same lookup as above, but
                                                                                    // it does not seed the default.
                                                                                    getDets2(def, plc0, pnt, level, out before, out beforeRatio, out after, out afterRatio);
                                                                                    if (before != null && after != null)
                                                                                        return PlatformBuilder.getDetail_plat2(before.PlatformDefinition_RightIn, beforeRatio, after.PlatformDefinition_RightIn, afterRatio, level, out isLastDetail);

                                                                                    isLastDetail = false;
                                                                                    return null;
                                                                                },
                                                                                (NETPoint pnt, int level, out bool isLastDetail) =>
                                                                                {
                                                                                    PntBasedDetails before, after;
                                                                                    double beforeRatio, afterRatio;

                                                                                    // Cut left/out side. The cut and fill callbacks also
                                                                                    // pass lastDetailHeight to getDetail_cutFill2.
                                                                                    getDets2(def, plc0, pnt, level, out before, out beforeRatio, out after, out afterRatio);
                                                                                    if (before != null && after != null)
                                                                                        return PlatformBuilder.getDetail_cutFill2(before.CutDefinition_LeftOut, beforeRatio, after.CutDefinition_LeftOut, afterRatio, level, lastDetailHeight, out isLastDetail);

                                                                                    isLastDetail = false;
                                                                                    return null;
                                                                                },
                                                                                (NETPoint pnt, int level, out bool isLastDetail) =>
                                                                                {
                                                                                    PntBasedDetails before, after;
                                                                                    double beforeRatio, afterRatio;

                                                                                    // Cut right/in side.
                                                                                    getDets2(def, plc0, pnt, level, out before, out beforeRatio, out after, out afterRatio);
                                                                                    if (before != null && after != null)
                                                                                        return PlatformBuilder.getDetail_cutFill2(before.CutDefinition_RightIn, beforeRatio, after.CutDefinition_RightIn, afterRatio, level, lastDetailHeight, out isLastDetail);

                                                                                    isLastDetail = false;
                                                                                    return null;
                                                                                },
                                                                                (NETPoint pnt, int level, out bool isLastDetail) =>
                                                                                {
                                                                                    PntBasedDetails before, after;
                                                                                    double beforeRatio, afterRatio;

                                                                                    // Fill left/out side.
                                                                                    getDets2(def, plc0, pnt, level, out before, out beforeRatio, out after, out afterRatio);

                                                                                    if (before != null && after != null)
                                                                                        return PlatformBuilder.getDetail_cutFill2(before.FillDefinition_LeftOut, beforeRatio, after.FillDefinition_LeftOut, afterRatio, level, lastDetailHeight, out isLastDetail);

                                                                                    isLastDetail = false;
                                                                                    return null;
                                                                                },
                                                                                (NETPoint pnt, int level, out bool isLastDetail) =>
                                                                                {
                                                                                    PntBasedDetails before, after;
                                                                                    double beforeRatio, afterRatio;

                                                                                    // Fill right/in side.
                                                                                    getDets2(def, plc0, pnt, level, out before, out beforeRatio, out after, out afterRatio);
                                                                                    if (before != null && after != null)
                                                                                        return PlatformBuilder.getDetail_cutFill2(before.FillDefinition_RightIn, beforeRatio, after.FillDefinition_RightIn, afterRatio, level, lastDetailHeight, out isLastDetail);

                                                                                    isLastDetail = false;
                                                                                    return null;
                                                                                },
                                                                                samplingDist,
                                                                                out detLines_LeftOut,
                                                                                out detLines_RightIn,
                                                                                out codeLines_LeftOut,
                                                                                out codeLines_RightIn,
                                                                                out edges,
                                                                                out holes);
        }

        /// <summary>
        /// Picks the single definition that weighs most at pnt. The nearest polyline of plc0 in 2D
        /// supplies the index passed to the definition and a station: the distance from that
        /// polyline's start to the point's foot on its nearest segment.
        /// </summary>
        private static PntBasedDetails getDets(DiggerDef_PntBased def, NETPolyLine_Complex plc0, NETPoint pnt, int level)
        {
            NETPolyLine nearestPol = plc0.GetNearestPolyLine2D(pnt);
            int index = plc0.AllPolyLines.IndexOf(nearestPol);

            NETPoint nearP = nearestPol.FindNearestPointOnNearestSegment2D(pnt);
            double dist = nearestPol.DistanceFromStart2D(nearP.X, nearP.Y);

            PntBasedDetails before, after;
            double beforeRatio, afterRatio;

            // The polyline's closed flag and 2D length go along with the station, so the
            // definition can place it between its before and after entries.
            def.FindBeforeAndAfter(index, nearestPol.IsClosed, nearestPol.Length2D, dist, out before, out beforeRatio, out after, out afterRatio);

            // Example: ratios 0.7 and 0.3 return before; equal ratios such as 0.5 and 0.5 return
            // after.
            if (beforeRatio > afterRatio)
                return before;

            return after;
        }

        /// <summary>
        /// Same lookup as getDets, but it returns both neighbours and their ratios and leaves the
        /// blending to the caller. All six callbacks in _getSur use it, so each sampled point
        /// repeats the nearest-polyline search once per side and kind.
        /// </summary>
        private static void getDets2(DiggerDef_PntBased def, NETPolyLine_Complex plc0, NETPoint pnt, int level,
                                                                                  out PntBasedDetails before,
                                                                                  out double beforeRatio,
                                                                                  out PntBasedDetails after,
                                                                                  out double afterRatio)
        {
            NETPolyLine nearestPol = plc0.GetNearestPolyLine2D(pnt);
            int index = plc0.AllPolyLines.IndexOf(nearestPol);

            NETPoint nearP = nearestPol.FindNearestPointOnNearestSegment2D(pnt);
            double dist = nearestPol.DistanceFromStart2D(nearP.X, nearP.Y);

            def.FindBeforeAndAfter(index, nearestPol.IsClosed, nearestPol.Length2D, dist, out before, out beforeRatio, out after, out afterRatio);

        }
    }
}
