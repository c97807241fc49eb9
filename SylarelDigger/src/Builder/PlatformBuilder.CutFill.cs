/*
 * Grades a base line down or up to a surface by offsetting it level by level with cut or fill
 * details until its points reach the ground. Each point carries two tags, "cfStyle" and "code",
 * which pass from an offset's source point to the new point through the parallel reference links.
 * _GradeToSurface drives the loop: it densifies the line, offsets it through getPll_CutFill, which
 * calls _getDet_CutFill for each point, and then uses copySt to decide whether another level is
 * needed. For each accepted level, getCodePieces splits the line into runs of equal code, grouped
 * by code, for later drawing.
 */
using NETUtils;
using NETUtils.Geometry;
using NETUtils.Geometry.Relative;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sylarel.Digger.Builder
{
    static partial class PlatformBuilder
    {
        /// <summary>
        /// Stored on points under the "cfStyle" tag. None covers points on the ground, points
        /// outside the surface triangles, and points whose grading has ended.
        /// </summary>
        enum cfStyle
        {
            None = 0,
            Cut = 1,
            Fill = 2,
        }
       /// <summary>
       /// Copies each point's cut or fill state from its source point. surUnreached is true when a
       /// cut point still lies more than 0.1 below the ground, or a fill point more than 0.1 above
       /// it.
       /// </summary>
       static void copySt(NETPolyLine pll, NETSurface sur, out bool surUnreached)
        {
            // A looser tolerance than the 0.001 used when choosing details. For example, a cut
            // point at Z 5.0 under ground at 5.05 counts as reached, but under ground at 5.2 it
            // does not.
            var r10 = 0.1;
            surUnreached = false;
            // With no surface, no state is copied and surUnreached stays false.
            if (sur != null)
            {
                foreach (var pnt in pll.Points_UniqueRef)
                {
                    var pnt2 = NETPolyLine.ParallelManager.GetParallelRefPoint(pnt);
                    var cfSt = getCFStyle(pnt2);
                    setCFStyle(pnt, cfSt);
                    // After one unreached point is found, states are still copied for the
                    // remaining points, but the surface is no longer sampled.
                    if (!surUnreached)
                    {
                        switch (cfSt)
                        {
                            case cfStyle.None:
                                break;
                            case cfStyle.Cut:
                                // Points outside the surface triangles never set the flag.
                                if (sur.InterpolateZ_IfTrExists(pnt, out var surZ))
                                {
                                    if (surZ > pnt.Z + r10)
                                    {
                                        surUnreached = true;
                                    }
                                }
                                break;
                            case cfStyle.Fill:
                                if (sur.InterpolateZ_IfTrExists(pnt, out var surZ2))
                                {
                                    if (surZ2 < pnt.Z - r10)
                                    {
                                        surUnreached = true;
                                    }
                                }
                                break;
                            default:
                                throw new NotImplementedException();
                        }
                    }
                }
            }
        }
       /// <summary>
       /// Returns every accepted offset in detLines and its code runs in codeLines, one group per
       /// level. The last accepted offset is returned as edge. Reference lines of zero length are
       /// dropped.
       /// </summary>
       static     void _GradeToSurface(NETPolyLine baseLine, NETSurface sur, NETPolyLine.ParallelStyleOnPoint pllStOnPnt, DetHandler cutDetOnPoint, DetHandler fillDetOnPoint, double samplingDist,
            out List<RelativeCodePolyLine> detLines, out List<List<RelativeCodePolyLine>> codeLines, out List<NETLine> pllRefLines, out List<NETLine> pllRefLines_extra, out RelativeCodePolyLine edge, out bool gradedToSurface, OnBeforeGetParallelHandler onBeforeGetParallel)
        {
            edge = null;
            var pl = baseLine.GetCopy();
            detLines = new List<RelativeCodePolyLine>();
            pllRefLines = new List<NETLine>();
            pllRefLines_extra = new List<NETLine>();
            codeLines = new List<List<RelativeCodePolyLine>>();
            var level = 0;
            // Without any cut or fill detail at level 0, nothing is graded and the edge stays
            // null.
            gradedToSurface = hasDetail(pl, level, cutDetOnPoint, fillDetOnPoint);
            if (gradedToSurface)
            {
                var finish = false;
                var dic = new Dictionary<string, bool>();
                while (!finish)
                {
                    // Escape returns the lists as built so far, with gradedToSurface already true.
                    if (Shared.EscPressed)
                    {
                        return;
                    }
                    // Assume this is the last pass. Only the unreached check below can ask for
                    // another.
                    finish = true;
                    // Densify before offsetting so the surface is sampled at least every
                    // samplingDist along the line.
                    addExtraPoints(pl, samplingDist, sur);
                    var pl3 = getPll_CutFill(sur, samplingDist, pl, pllStOnPnt, level, cutDetOnPoint, fillDetOnPoint, out var isLastDetail, out var allSnappedToSur, out var refLines, out var refLines_extra, onBeforeGetParallel);
                    // An offset identical to its input means no point moved, so the loop has
                    // converged. A level the parallel routine cannot offset ends it as well.
                    if (pl3 == null || pl.Equivalent3D(pl3))
                    {
                        break;
                    }
                    // Code pieces are taken before the line is closed or fixed, so they follow the
                    // offset as it came from the parallel routine.
                    codeLines.Add(getCodePieces(pl3.GetCopy2(),dic));
                    // level counts accepted offsets. The next pass asks the handlers for the next
                    // detail in each definition.
                    level += 1;
                    if (baseLine.IsClosed)
                    {
                        pl3.SetClosed2();
                    }
                    // The line is closed first, so the fix also covers the closing segment.
                    pl3.FixParallelError();
                    addExtraPoints(pl3, samplingDist, sur);
                    // The loop runs again only if some point is still off the ground and the
                    // parallel routine did not meet the surface.
                    if (!allSnappedToSur)
                    {
                        copySt(pl3, sur, out var surUnreached);
                        if (surUnreached)
                        {
                            finish = false;
                        }
                    }
                    foreach (var rl in refLines)
                    {
                        if (!rl.Length_Squared.IsZero())
                        {
                            pllRefLines.Add(rl);
                        }
                    }
                    foreach (var rl in refLines_extra)
                    {
                        if (!rl.Length_Squared.IsZero())
                        {
                            pllRefLines_extra.Add(rl);
                        }
                    }
                    // A new line identical to the previous one ends the loop, and the code group
                    // added for it is removed.
                    if (detLines.HasItem() && detLines.Last().Equivalent3D(pl3))
                    {
                        // Drops the code group added above for this repeated line, so codeLines
                        // and detLines stay in step.
                        finish = true;
                        codeLines.RemoveLast();
                    }
                    else
                    {
                        detLines.Add(pl3.GetCopy2());
                        pl = pl3;
                        edge = pl3;
                    }
                }
                if (baseLine.IsClosed)
                {
                    foreach (var rp in detLines)
                    {
                        rp.SetClosed2();
                    }
                }

                //Cut fill çakışmasını önlemek için
                    if (codeLines.Count > 1)
                {
                    // Any earlier level piece whose code also appears in the last level gets
                    // "@EXTRA$" appended. The match ignores case. For example, levels coded A,B
                    // then B turn the earlier B into "B@EXTRA$". The last group itself is never
                    // renamed.
                    var last_codeLines = codeLines.Last();
                    for (int k = 0, to = codeLines.Count - 1; k < to; k++)
                    {
                        foreach (var pl1 in codeLines[k])
                        {
                            foreach (var pl2 in last_codeLines)
                            {
                                if (pl2.CODE.Equals2(pl1.CODE, StringComparison.CurrentCultureIgnoreCase))
                                {
                                    pl1.CODE += "@EXTRA$";
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
       /// <summary>
       /// Splits the line into runs of equal code, with a boundary point shared between runs. Each
       /// run is then joined with the others of the same code. Runs with empty codes, or codes
       /// already in addedCodes, are dropped.
       /// </summary>
       static List<RelativeCodePolyLine> getCodePieces(RelativeCodePolyLine pll0, Dictionary<string, bool> addedCodes)
        {
            // Blanks are filled first so that empty points do not split a run into short pieces
            // with no code.
            fillEmptyCodes(pll0);
            if (pll0.Points.Count > 0)
            {
                var dicAdd = new Dictionary<string, List<RelativeCodePolyLine>>();
                var pll = new RelativeCodePolyLine();
                pll.CODE = getCode(pll0.Points.First());
                // A closed line is walked back to its first point, so its last segment is kept.
                foreach (var pnt in pll0.IsClosed ? pll0.Points.Concat(new[] { pll0.Points[0] }) : pll0.Points)
                {
                    var code = getCode(pnt);
                    // At a code change, the point closes the current run and also starts the next
                    // one. For example, codes A,A,B,B give an A run p0,p1,p2 and a B run p2,p3.
                    if (!code.Equals(pll.CODE, StringComparison.CurrentCultureIgnoreCase))
                    {
                        pll.Points.Add(pnt.GetCopy());
                        _addRp(pll, dicAdd, addedCodes);
                        pll = new RelativeCodePolyLine();
                        pll.CODE = code;
                    }
                    pll.Points.Add(pnt);
                }
                // The final run is never ended by a code change, so it is added here.
                _addRp(pll, dicAdd, addedCodes);
                var result = new List<RelativeCodePolyLine>();
                foreach (var key in dicAdd.Keys)
                {
                    var pieces = new List<NETPolyLine>();
                    foreach (var pl2 in dicAdd[key])
                    {
                        pieces.Add(pl2);
                    }


                    // Each group that comes back becomes its own line with the shared code, so one
                    // code may give several lines.
                    var pls = NETPolyLine.LineUpCorrespondingPolylines3D_Groups(pieces);
                    foreach (var pl2 in pls)
                    {
                        result.Add(new RelativeCodePolyLine(pl2, key));
                    }
                }
                return result;
            }
            return new List<RelativeCodePolyLine>();
        }
       /// <summary>
       /// Runs with a single point have no segment and are dropped. Grouping uses the dictionary's
       /// default comparer, which is case-sensitive, so "a" and "A" runs land in separate groups
       /// even though the split ignored case.
       /// </summary>
       static void _addRp(RelativeCodePolyLine rp, Dictionary<string, List<RelativeCodePolyLine>> dicAdd, Dictionary<string, bool> addedCodes)
        {            
            if (rp.Points.Count > 1)
            {
                var code = rp.CODE;
                if (!code.IsNullOrEmpty2())
                {
                    if (!addedCodes.ContainsKey(code))
                    {
                        List<RelativeCodePolyLine> lst;
                        if (!dicAdd.ContainsKey(code))
                        {
                            
                            dicAdd.Add(rp.CODE, lst = new List<RelativeCodePolyLine>());
                        }
                        else
                        {
                            lst = dicAdd[code];
                        }
                        lst.Add(rp);
                    }
                }
            }
        }
      /// <summary>
      /// Runs forward and then backward so that blanks at the start also take the nearest code.
      /// </summary>
      static   void fillEmptyCodes(NETPolyLine rp)
        {
            // The reversal acts on a new list, so the line's point order is untouched. The points
            // are shared, so setCode still writes to the line.
            var lst = rp.Points.ToList();
            _fillEmptyCodes(lst);
            lst.Reverse();
            _fillEmptyCodes(lst);
        }
      static void _fillEmptyCodes(List<NETPoint> lst)
        {
            // last starts empty, so leading blanks are skipped on the forward pass. For example,
            // codes "",A,"",B become "",A,A,B going forward, and A,A,A,B after the backward pass.
            var last = "";
            foreach (var pnt in lst)
            {
                var code = getCode(pnt);
                if (!codeExists(pnt) || code.IsNullOrEmpty2())
                {
                    if (!last.IsNullOrEmpty2())
                    {
                        setCode(pnt, last);
                        // Skipping the update keeps last unchanged, since the point now holds the
                        // same code.
                        continue;
                    }
                }
                if (!code.IsNullOrEmpty2())
                {
                    last = getCode(pnt);
                }
            }
        }

        static RelativeCodePolyLine getPll_CutFill(NETSurface sur, double samplingDist, NETPolyLine pl, NETPolyLine.ParallelStyleOnPoint pllStOnPnt, int level, DetHandler cutDetOnPnt, DetHandler fillDetOnPnt, out bool isLastDetail, out bool allSnappedToSur, out List<NETLine> pllRefLines, out List<NETLine> pllRefLines_extra, OnBeforeGetParallelHandler onBeforeGetParallel)
        {
            // The handler chosen here switches between the cut and fill definitions point by
            // point. The surface is passed on so the parallel routine can stop at the ground.
            return BuildRelativeLine(pl, pllStOnPnt, level, samplingDist, (NETPoint pnt, int level1, out bool isLastDetail1) => _getDet_CutFill(sur, pnt, level1, cutDetOnPnt, fillDetOnPnt, out isLastDetail1)
                , sur, out isLastDetail, out allSnappedToSur, out pllRefLines, out pllRefLines_extra, onBeforeGetParallel);
        }

       /// <summary>
       /// Picks a cut or fill detail from where the point lies relative to the ground. Within 0.001
       /// it counts as on the ground and the sequence ends.
       /// </summary>
       static IRelativeDetail _getDet_CutFill(NETSurface sur, NETPoint pnt, int level, DetHandler cutDetOnPnt, DetHandler fillDetOnPnt, out bool isLastDetail)
        {
            var limitZ = 0.001;
            switch (findCFStyle(pnt, sur, limitZ))
            {
                case cfStyle.Cut:

                    var rf = NETPolyLine.ParallelManager.GetParallelRefPoint(pnt);
                    // When the source point was not in cut, the point has crossed from fill or the
                    // ground. One uncoded detail is used as the last step. A detail ending at or
                    // below 0.001 returns null.
                    if (hasCFStyle(rf) && getCFStyle(rf) != cfStyle.Cut)
                    {
                        isLastDetail = true;
                        // This step is forced to be last, so the level's own isLastDetail is
                        // ignored.
                        var det = cutDetOnPnt(pnt, level, out var _);
                        if (det != null)
                        {
                            // For example, a closing cut detail that ends at Y 0 or −0.5 does not
                            // rise, so no offset is made.
                            if (det.PolyLine.EndPoint.Y <= limitZ)
                            {
                                return null;
                            }
                        }
                        if (det != null)
                        {
                            det.Code = "";
                            // Setting None makes copySt pass None to the next level's points.
                            // Those points then never count as unreached, so the crossing point
                            // stops grading.
                            setCFStyle(pnt, cfStyle.None);
                        }
                        return det;
                    }
                    // Tagging the point as cut lets the next level's offsets detect a switch from
                    // cut to fill.
                    setCFStyle(pnt, cfStyle.Cut);
                    var det2 = cutDetOnPnt(pnt, level, out isLastDetail);


                    if (det2 != null)
                    {
                        // A cut detail with no code takes the code of the same level in
                        // defaultDef, if that level exists.
                        if (string.IsNullOrEmpty(det2.Code) && !isLastDetail)
                        {
                            // defaultDef is a static field shared across calls. For example, level
                            // 2 with three default entries takes defaultDef[2].Code, while a list
                            // of two entries leaves the code empty.
                            if (defaultDef != null && defaultDef.Count > 0)
                            {
                                if (defaultDef.Count > level)
                                {
                                    det2.Code = defaultDef[level].Code;
                                }
                            }
                        }
                    }
                    if (isLastDetail)
                    {
                        if (det2 != null)
                        {
                            // A last cut detail that does not rise cannot reach ground above, so
                            // none is used.
                            if (det2.PolyLine.EndPoint.Y <= 0)
                            {
                                return null;
                            }
                        }
                    }
                    return det2;
                case cfStyle.Fill:

                    var rf2 = NETPolyLine.ParallelManager.GetParallelRefPoint(pnt);
                    // This mirrors the cut case. A closing fill detail must end below −0.001 to be
                    // used.
                    if (hasCFStyle(rf2) && getCFStyle(rf2) != cfStyle.Fill)
                    {
                        isLastDetail = true;
                        var det = fillDetOnPnt(pnt, level, out var _);
                        if (det != null)
                        {
                            if (det.PolyLine.EndPoint.Y >= -limitZ)
                            {
                                return null;
                            }
                        }
                        if (det != null)
                        {
                            det.Code = "";
                            setCFStyle(pnt, cfStyle.None);
                        }
                        return det;
                    }

                    setCFStyle(pnt, cfStyle.Fill);
                    var det3 = fillDetOnPnt(pnt, level, out isLastDetail);
                    if (isLastDetail)
                    {
                        if (det3 != null)
                        {
                            // A last fill detail that does not descend cannot reach ground below,
                            // so none is used.
                            if (det3.PolyLine.EndPoint.Y >= 0)
                            {
                                return null;
                            }
                        }
                    }
                    return det3;
                case cfStyle.None:
                    setCFStyle(pnt, cfStyle.None);
                    // A null detail gives a zero offset in _evalX and _evalZ, so the point stays
                    // where it is.
                    isLastDetail = true;
                    return null;
                default:
                    throw new NotImplementedException();
            }
        }
        static void setCFStyle(this NETPoint pnt, cfStyle st)
        {
            // Any earlier state is replaced, so the latest evaluation wins.
            pnt.Tags.AddOrReplace("cfStyle", st);
        }
        static cfStyle getCFStyle(this NETPoint pnt)
        {
            if (hasCFStyle(pnt))
            {
                return (cfStyle)pnt.Tags["cfStyle"];
            }
            return cfStyle.None;
        }
        static bool hasCFStyle(this NETPoint pnt)
        {
            // A null point reports no state, so getCFStyle on null gives None.
            return pnt != null && pnt.Tags.ContainsKey("cfStyle");
        }
        /// <summary>
        /// Returns Cut when the ground is above the point and Fill when it is below. Outside the
        /// triangles, or within the tolerance, it returns None.
        /// </summary>
        static cfStyle findCFStyle(this NETPoint pnt, NETSurface sur, double zTolerance = 0.01)
        {
            // The default tolerance of 0.01 is used by addExtraPoints, while detail selection
            // passes 0.001. For example, ground at 10.005 over a point at 10 gives None with 0.01
            // but Cut with 0.001.
            if (sur.InterpolateZ_IfTrExists(pnt, out var surZ))
            {
                if (surZ.Equivalent(pnt.Z, zTolerance))
                {
                    return cfStyle.None;
                }
                else if (surZ > pnt.Z)
                {
                    return cfStyle.Cut;
                }
                else
                {
                    return cfStyle.Fill;
                }

            }
            return cfStyle.None;
        }
        static bool codeExists(this NETPoint pnt)
        {
            // This is true even when the stored code is empty, which is why _fillEmptyCodes also
            // checks for an empty value.
            return pnt.Tags.ContainsKey("code");
        }
        static void setCode(this NETPoint pnt, string code)
        {
            pnt.Tags.AddOrReplace("code", code);
        }
        static string getCode(this NETPoint pnt)
        {
            if (pnt.Tags.ContainsKey("code"))
            {
                return (string)pnt.Tags["code"];
            }
            // A point without a code reads as "", the same as an empty code.
            return "";
        }
    }
}
