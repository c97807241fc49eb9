/*
 * Builds the offset (parallel) polylines for a platform and its cut/fill grading.
 * BuildPlatformLines adds one level at a time through BuildRelativeLine. For each point of the
 * previous line, a DetHandler supplies the detail at that level. _evalX and _evalZ turn the detail
 * into the horizontal and vertical offset handed to NETPolyLine.ParallelManager.GetParallel. Codes
 * and cut/fill styles are copied from each new point's parallel reference point, and densified
 * points inherit them from the nearest original vertex. GradeToSurface runs the grading and then
 * drops points on the final edge onto the ground surface.
 */
using Sylarel.Interop;
using NETUtils;
using NETUtils.Collections;
using NETUtils.Geometry;
using NETUtils.Geometry.Relative;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Sylarel.Digger.Builder
{
    static partial class PlatformBuilder
    {
       /// <summary>
       /// A null detail leaves the point's code untouched and adds nothing to codes.
       /// </summary>
       static void _setDet(NETPoint pnt, List<string> codes, IRelativeDetail det)
        {            
            if (det != null)
            {
                setCode(pnt, det.Code);
                codes.Add(det.Code);
            }
        }
        internal static CollectionBase<IRelativeDetail> defaultDef;

        /// <summary>
        /// The dictionary caches one detail per point, so the X and Z evaluators of the same point
        /// share a single handler call and the code is recorded once. Any point whose level is not
        /// its last clears allLastDetail1.
        /// </summary>
        static IRelativeDetail _getDet(NETPoint pnt, DetHandler detOnPoint, Dictionary<NETPoint, IRelativeDetail> dic, int level, ref bool allLastDetail1, List<string> codes)
        {
            if (dic.ContainsKey(pnt))
            {
                return dic[pnt];
            }
            var det = detOnPoint(pnt, level, out var isLastDetail);
            dic.Add(pnt, det);
            if (!isLastDetail)
            {
                allLastDetail1 = false;
            }
            _setDet(pnt, codes, det);
            return det;
        }
       /// <summary>
       /// Clears the codes on pl0, offsets it with X/Z values taken from the per-point details,
       /// then gives each new point the code of its reference point and fills any gaps. The out
       /// flags are set in finally, so they carry the state reached even if the offset throws.
       /// </summary>
       static NETPolyLine getPll(NETPolyLine pl0, NETPolyLine.ParallelStyleOnPoint pllStOnPnt, DetHandler detOnPoint, int level, List<string> codes, NETSurface sur, out bool allLastDetail, out bool allSnappedToSur, bool addExtraPointsForSurSnap, OnBeforeGetParallelHandler onBeforeGetParallel)
        {
            bool foundTempLastLine = false;
            var allLastDetail1 = true;
            try
            {
                foreach (var pnt in pl0.Points_UniqueRef)
                {
                    // Codes left over from an earlier pass are cleared before setCode is applied
                    // to the new offset.
                    setCode(pnt, "");
                }
                var dic = new Dictionary<NETPoint, IRelativeDetail>();
                if (onBeforeGetParallel != null)
                {
                    onBeforeGetParallel(pl0, level);
                }                
                var pl1 = NETPolyLine.ParallelManager.GetParallel(pl0,
                    pllStOnPnt,
                    pnt => _evalX(pnt, _getDet(pnt, detOnPoint, dic, level, ref allLastDetail1, codes)),
                    pnt => _evalZ(pnt, _getDet(pnt, detOnPoint, dic, level, ref allLastDetail1, codes)),
                    sur,
                    addExtraPointsForSurSnap,
                    ref foundTempLastLine);
                if (pl1 != null)
                {
                    // New points take the code of the base point they were offset from; points
                    // without a reference are left for fillEmptyCodes.
                    foreach (var pnt in pl1.Points_UniqueRef)
                    {
                        var refPnt = NETPolyLine.ParallelManager.GetParallelRefPoint(pnt);
                        if (refPnt != null)
                        {
                            setCode(pnt, getCode(refPnt));
                        }
                    }
                    fillEmptyCodes(pl1);
                    copySt(pl1, sur, out var _);
                }
                return pl1;
            }
            finally
            {
                allSnappedToSur = foundTempLastLine;
                allLastDetail = allLastDetail1;
            }
        }
        /// <summary>
        /// Follows the chain of parallel reference points back and returns the first code found. It
        /// returns an empty string when the chain ends without one or runs past 10000 steps, which
        /// also stops the loop on a cyclic chain.
        /// </summary>
        static string getRefPointCodeRecursive(NETPoint pnt)
        {
            var parallelRefPoint = NETPolyLine.ParallelManager.GetParallelRefPoint(pnt);
            int count = 0;
            while (parallelRefPoint != null)
            {
                if (codeExists(parallelRefPoint))
                {
                    return getCode(parallelRefPoint);
                }
                parallelRefPoint = NETPolyLine.ParallelManager.GetParallelRefPoint(parallelRefPoint);
                if (++count > 10000)
                {
                    break;
                }
            }
            return "";
        }
     /// <summary>
     /// Offsets baseLine by one level and wraps the result with its most common detail code. It
     /// also returns the reference lines linking old and new points and draws them as temporary
     /// lines. It returns null when no parallel can be built, in which case pllRefLines stay empty.
     /// </summary>
     internal   static RelativeCodePolyLine BuildRelativeLine(NETPolyLine baseLine
            , NETPolyLine.ParallelStyleOnPoint pllStOnPnt
            , int level
            , double samplingDist
            , DetHandler detOnPoint
            , NETSurface sur
            , out bool allLastDetail
            , out bool allSnappedToSur
            , out List<NETLine> pllRefLines
            , out List<NETLine> pllRefLines_extra
            , OnBeforeGetParallelHandler onBeforeGetParallel
            )
        {
            var codes = new List<string>();
            pllRefLines = new List<NETLine>();
            pllRefLines_extra = new List<NETLine>();
            var pll = getPll(baseLine, pllStOnPnt, detOnPoint, level, codes, sur, out allLastDetail, out allSnappedToSur, true, onBeforeGetParallel);
            if (pll != null)
            {
                NETPolyLine.ParallelManager.GetParallelRefLines(pll, baseLine, ref pllRefLines, ref pllRefLines_extra);
                SylarelApplication.Current.Sylarel.DrawTempLines(pllRefLines, Color.Aqua);
                SylarelApplication.Current.Sylarel.DrawTempLines(pllRefLines_extra, Color.Turquoise);
                // When no point produced a coded detail at this level, the codes are taken instead
                // from getLastDet at each base point, skipping null or empty codes.
                if (codes.Count == 0)
                {
                    foreach (var pnt in baseLine.Points_UniqueRef)
                    {
                        var det = getLastDet(pnt, detOnPoint);
                        if (det != null)
                        {
                            if (!NETUtils.SystemExtensions.IsNullOrEmpty2(det.Code))
                            {
                                codes.Add(det.Code);
                            }
                        }
                    }
                }
                if (sur != null)
                {
                    foreach (var pnt in pll.Points_UniqueRef)
                    {
                        // A new point lying within 0.01 of the ground surface needs no cut or
                        // fill. That point and its reference point both lose their cut/fill style.
                        if (sur.InterpolateZ_IfTrExists(pnt, out var z))
                        {
                            if (z.Equivalent(pnt.Z, 1 / 100.0))
                            {
                                if (getCFStyle(pnt) != cfStyle.None)
                                {
                                    setCFStyle(pnt, cfStyle.None);
                                    var rf = NETPolyLine.ParallelManager.GetParallelRefPoint(pnt);
                                    if (rf != null)
                                    {
                                        setCFStyle(rf, cfStyle.None);
                                    }
                                }
                            }
                        }
                    }
                }

                // The line takes the code used most often by its points, or an empty string when
                // none was collected.
                return new RelativeCodePolyLine(pll, codes.Count2() > 0 ? codes.MostCommon() : "");
            }
            return null;

        }
 /// <summary>
 /// Walks the levels upward from 0 until the handler reports the last one. It returns the detail
 /// from the level before that one, which is null when level 0 is already last.
 /// </summary>
 static       IRelativeDetail getLastDet(NETPoint pnt, DetHandler detOnPoint)
        {
            IRelativeDetail lastDet = null;
            for (int level = 0; level < int.MaxValue; level++)
            {
                var det = detOnPoint(pnt, level, out var isLastDetail1);
                if (isLastDetail1)
                {
                    return lastDet;
                }

                lastDet = det;
            }
            throw new Exception();
        }

        /// <summary>
        /// A point with no detail gets no horizontal offset.
        /// </summary>
        static double _evalX(NETPoint pnt, IRelativeDetail det)
        {
            if (det != null)
            {
                return __evalX(pnt, det);
            }
            return 0;

        }
        /// <summary>
        /// Gives the horizontal offset for one point. The LimitZ detail kinds offset only while
        /// LimitZ lies in the travel direction, that is below the point (within 0.01) when going
        /// down or above it when going up; otherwise they give 0. Every other detail uses the X of
        /// its last relative point.
        /// </summary>
        static double __evalX(NETPoint pnt, IRelativeDetail det)
        {
            if (pnt == null)
            {
                if (det == null)
                {
                    return 0;
                }
                return det.GetRelativePoints().Last().X;
            }
            if (!det.IsValid)
            {
                throw new InvalidDetailException();
            }
            // The tolerance works out to 0.01.
            var eps = (6 / 6.0) * 0.01;
            if (det is RelativeDetail_Angle_LimitZ)
            {
                var det2 = (RelativeDetail_Angle_LimitZ)det;
                var dif = det2.LimitZ - pnt.Z;
                var toDown = det2.ToDown;

                if (toDown && dif < eps || (!toDown && dif > -eps))
                {
                    // A slope at an angle runs from the point's Z to LimitZ. For example, Angle 45
                    // and dif −2 going down give (−2)·(−1) / tan(45°) = 2.
                    return dif * (toDown ? -1 : 1) / Math.Tan(Shared.Conv_DegreesToRadians(det2.Angle_InDegrees));
                }
                else
                {
                    return 0;
                }
            }
            else if (det is RelativeDetail_dXdZ_LimitZ)
            {
                var det2 = (RelativeDetail_dXdZ_LimitZ)det;
                var dif = det2.LimitZ - pnt.Z;
                var toDown = det2.ToDown;
                if (toDown && dif < eps || (!toDown && dif > -eps))
                {
                    // The dXdZ limit kind adds its fixed DeltaX whenever the limit lies in the
                    // travel direction.
                    return det2.DeltaX;
                }
                else
                {
                    return 0;
                }
            }
            else if (det is RelativeDetail_Percentage_LimitZ)
            {
                var det2 = (RelativeDetail_Percentage_LimitZ)det;
                var dif = det2.LimitZ - pnt.Z;
                var toDown = det2.ToDown;
                if (toDown && dif < eps || (!toDown && dif > -eps))
                {
                    // The run is the rise divided by the grade. With dif −3 going down and
                    // Percentage 50, this gives −300 / 50 · −1 = 6.
                    return (dif * 100) / det2.Percentage * (toDown ? -1 : 1);
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                if (det == null)
                {
                    return 0;
                }
                return det.GetRelativePoints().Last().X;
            }
        }
        /// <summary>
        /// Gives the vertical offset that pairs with _evalX. For the LimitZ kinds it is the full
        /// rise to LimitZ, or 0 when the limit lies against the travel direction. Other details use
        /// the Y of their last relative point.
        /// </summary>
        static double _evalZ(NETPoint pnt, IRelativeDetail det)
        {
            if (det == null)
            {
                return 0;
            }
            if (pnt == null)
            {
                if (det == null)
                {
                    return 0;
                }
                return det.GetRelativePoints().Last().Y;
            }
            if (!det.IsValid)
            {
                throw new InvalidDetailException();
            }

            var eps = (6 / 6.0) * 0.01;
            if (det is RelativeDetail_Angle_LimitZ)
            {
                var det2 = (RelativeDetail_Angle_LimitZ)det;
                var dif = det2.LimitZ - pnt.Z;
                var toDown = det2.ToDown;

                if (toDown && dif < eps || (!toDown && dif > -eps))
                {

                    return dif;
                }
                else
                {
                    return 0;
                }
            }
            else if (det is RelativeDetail_dXdZ_LimitZ)
            {
                var det2 = (RelativeDetail_dXdZ_LimitZ)det;
                var dif = det2.LimitZ - pnt.Z;
                var toDown = det2.ToDown;
                if (toDown && dif < eps || (!toDown && dif > -eps))
                {
                    return dif;
                }
                else
                {
                    return 0;
                }
            }
            else if (det is RelativeDetail_Percentage_LimitZ)
            {
                var det2 = (RelativeDetail_Percentage_LimitZ)det;
                var dif = det2.LimitZ - pnt.Z;
                var toDown = det2.ToDown;
                if (toDown && dif < eps || (!toDown && dif > -eps))
                {
                    return dif;
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                if (det == null)
                {
                    return 0;
                }
                return det.GetRelativePoints().Last().Y;
            }
        }
        /// <summary>
        /// Densifies pl at samplingDist, measured on a copy taken before densifying. Each new point
        /// with no parallel reference gets the nearer end of the nearest original segment, and a
        /// virtual reference to that vertex's own reference. A point without a cut/fill style
        /// copies the vertex's style when there is no surface, and uses findCFStyle when there is
        /// one.
        /// </summary>
        static void addExtraPoints(NETPolyLine pl, double samplingDist, NETSurface sur)
        {
            var copy = pl.GetCopy();
            // A sampling distance of zero or less skips densifying but still fills missing
            // references and styles.
            if (samplingDist > 0)
            {
                pl.AddExtraPoints2D(samplingDist);
            }
            foreach (var pnt in pl.Points_UniqueRef)
            {
                NETPoint refPoint = null;
                if (NETPolyLine.ParallelManager.GetParallelRefPoint(pnt) == null)
                {
                    var seg = copy.GetNearestSegment2D(pnt);
                    refPoint = seg.Start.DistanceTo_Squared(pnt) < seg.End.DistanceTo_Squared(pnt) ? seg.Start : seg.End;
                    NETPolyLine.ParallelManager.SetParallelRefPoint_Virtual(pnt, NETPolyLine.ParallelManager.GetParallelRefPoint(refPoint));
                }
                if (!hasCFStyle(pnt))
                {
                    if (refPoint == null)
                    {
                        var seg = copy.GetNearestSegment2D(pnt);
                        refPoint = seg.Start.DistanceTo_Squared(pnt) < seg.End.DistanceTo_Squared(pnt) ? seg.Start : seg.End;
                    }
                    if (hasCFStyle(refPoint))
                    {
                        setCFStyle(pnt, sur == null ? getCFStyle(refPoint) : findCFStyle(pnt, sur));
                    }
                }

            }
        }
      /// <summary>
      /// Adds one offset per level until the handler flags the last detail or a level cannot be
      /// offset. Each level builds on
      /// the previous offset, and every result is densified both before and after the offset.
      /// </summary>
      internal  static void BuildPlatformLines(NETPolyLine baseLine,
            NETPolyLine.ParallelStyleOnPoint pllStOnPnt,
            DetHandler detOnPoint,
            double samplingDist,
            out List<RelativeCodePolyLine> platformLines,
            out List<NETLine> pllRefLines,
            out List<NETLine> pllRefLines_extra, OnBeforeGetParallelHandler onBeforeGetParallel)
        {
            platformLines = new List<RelativeCodePolyLine>();
            pllRefLines = new List<NETLine>();
            pllRefLines_extra = new List<NETLine>();
            var pl = baseLine.GetCopy();
            var level = 0;
            var hasDetail1 = hasDetail(pl, level, detOnPoint);
            while (hasDetail1)
            {
                // Esc leaves with the lines built so far, and closing is skipped.
                if (Shared.EscPressed)
                {
                    return;
                }
                addExtraPoints(pl, samplingDist, null);
                var nx = getPll_Plat(samplingDist, pl, pllStOnPnt, level, detOnPoint, out var isLastDetail1, out var reflines1, out var reflines1_extra, onBeforeGetParallel);
                // A level the parallel routine cannot offset ends the platform at the last line built.
                if (nx == null)
                {
                    break;
                }
                level++;
                // The loop stops after the first level whose every point reported its last detail.
                hasDetail1 = !isLastDetail1;
                addExtraPoints(nx, samplingDist, null);
                platformLines.Add(nx);
                pllRefLines.AddRange(reflines1);
                pllRefLines_extra.AddRange(reflines1_extra);
                pl = nx;
            }
            // Offsets of a closed base line are marked closed as well.
            if (baseLine.IsClosed)
            {
                foreach (var pll in platformLines)
                {
                    pll.SetClosed2();
                }
            }
        }
    /// <summary>
    /// Builds one platform level with no surface, so no snapping or style clearing happens, and
    /// discards the snapped flag.
    /// </summary>
    static    RelativeCodePolyLine getPll_Plat(double samplingDist, NETPolyLine pl, NETPolyLine.ParallelStyleOnPoint pllStOnPnt, int level, DetHandler detOnPnt, out bool isLastDetail, out List<NETLine> pllRefLines, out List<NETLine> pllRefLines_extra, OnBeforeGetParallelHandler onBeforeGetParallel)
        {
            return BuildRelativeLine(pl, pllStOnPnt, level, samplingDist, (NETPoint pnt, int level1, out bool isLastDetail1) => detOnPnt(pnt, level1, out isLastDetail1), null, out isLastDetail, out var _,
                out pllRefLines, out pllRefLines_extra, onBeforeGetParallel);
           
        }
        internal static void GradeToSurface(NETPolyLine baseLine,
            NETSurface sur,
            NETPolyLine.ParallelStyleOnPoint pllStOnPnt,
             DetHandler cutDetOnPoint,
             DetHandler fillDetOnPoint,
            double samplingDist, out List<RelativeCodePolyLine> detailLines, out List<List<RelativeCodePolyLine>> codeLines, out List<NETLine> pllRefLines, out List<NETLine> pllRefLines_extra, out RelativeCodePolyLine edge, out bool gradedToSurface, OnBeforeGetParallelHandler onBeforeGetParallel)
        {
            _GradeToSurface(baseLine, sur, pllStOnPnt, cutDetOnPoint, fillDetOnPoint, samplingDist,
                out detailLines, out codeLines,
                out pllRefLines, out pllRefLines_extra, out edge, out gradedToSurface, onBeforeGetParallel);

            // Ground snapping runs only when the grading reached the surface.
            if (gradedToSurface)
            {
                snapToGround(pllRefLines.Concat(pllRefLines_extra), detailLines, codeLines, sur, edge, pllRefLines_extra, samplingDist);
            }
        }
      /// <summary>
      /// Drapes the edge onto the surface by XY. Every vertex of the other code and detail lines,
      /// and every point of the reference lines, that lies within gConstants.Epsilon of the edge in
      /// plan then takes its Z from the surface. The lines therefore meet the edge at ground level.
      /// </summary>
      static   void snapToGround(IEnumerable<NETLine> pllRefLines, List<RelativeCodePolyLine> detailLines, List<List<RelativeCodePolyLine>> codeLines, NETSurface sur, NETPolyLine edge, List<NETLine> refLinesTobeAdded, double samplingDist)
        {
            if (!Shared.EscPressed)
            {
                if (detailLines.HasItem())
                {
                    edge.InterpolateToSurface(sur, NETUtils.Geometry.Manager.PolyLineInterpolateStyle.ByXY);
                    double tol = gConstants.Epsilon;
                    var lines = new List<NETPolyLine>();
                    foreach (var x in codeLines.NullProof())
                    {
                        foreach (var a in (x.NullProof()))
                        {
                            lines.Add(a);
                        }
                    }
                    foreach (var a in detailLines.NullProof())
                    {
                        lines.Add(a);
                    }
                    foreach (var baseLn in lines)
                    {
                        // The edge itself is skipped because it was interpolated above.
                        if (baseLn != edge)
                        {
                            foreach (var pnt in baseLn.Points_UniqueRef)
                            {
                                if (edge.IsOnAnySegment2D_Buffer(pnt, tol))
                                {
                                    sur.InterpolatePoint2(pnt, true);
                                }
                            }
                        }
                    }
                    foreach (var ln in pllRefLines)
                    {
                        foreach (var _pnt in ln.Points_IEnumerable)
                        {
                            if (edge.IsOnAnySegment2D_Buffer(_pnt, tol))
                            {
                                sur.InterpolatePoint2(_pnt, true);
                            }
                        }
                    }
                }
            }
        }
       /// <summary>
       /// Returns true as soon as any handler yields a non-null detail at this level for any point,
       /// and false for a line with no points.
       /// </summary>
       static bool hasDetail(NETPolyLine pl, int level, params DetHandler[] detFuncs)
        {
            foreach (var pnt in pl.Points_UniqueRef)
            {
                foreach (var detFunc in detFuncs)
                {
                    var det = detFunc(pnt, level, out var _);
                    if (det != null)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
  
    
    }
}
