/*
 * Assembles the platform surface for a base polyline set. Each outer line is built on the left/out
 * side and each inner line, or the outer lines again when there are no inner ones, on the right/in
 * side. _buildPlatform offsets and grades each, and the final lines become edges or holes.
 * Reference lines, edges, helper lines and helper points become triangulation constraints and
 * vertices. Closed inner results are meshed separately to add interior points, points on the
 * platform lines take their height, and getSur triangulates everything.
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
        internal static NETSurface BuildPlatform(DigStyle st,
            string helperLinesLayerFilter,
            NETPolyLine.ParallelStyleOnPoint pllStOnPnt,
            NETPolyLine_Complex plc,
            string plcCode,
            NETSurface sur,
            DetHandler platformDetOnPoint_LeftOut,
            DetHandler platformDetOnPoint_RightIn,
            DetHandler cutDetOnPoint_LeftOut,
            DetHandler cutDetOnPoint_RightIn,
            DetHandler fillDetOnPoint_LeftOut,
            DetHandler fillDetOnPoint_RightIn,
            double samplingDist,            
            out List<RelativeCodePolyLine> detLines_LeftOut,
            out List<RelativeCodePolyLine> detLines_RightIn,

            out List<List<RelativeCodePolyLine>> codeLines_LeftOut,
            out List<List<RelativeCodePolyLine>> codeLines_RightIn,            
            out List<RelativeCodePolyLine> edges,
            out List<RelativeCodePolyLine> holes,
        OnBeforeGetParallelHandler onBeforeGetParallel_forPlatform = null,
        OnBeforeGetParallelHandler onBeforeGetParallel_forCutFill = null)
        {
            edges = new List<RelativeCodePolyLine>();
            holes = new List<RelativeCodePolyLine>();

            detLines_LeftOut = new List<RelativeCodePolyLine>();
            detLines_RightIn = new List<RelativeCodePolyLine>();

            codeLines_LeftOut = new List<List<RelativeCodePolyLine>>();
            codeLines_RightIn = new List<List<RelativeCodePolyLine>>();
            
            // Each base line is recorded as the first detail line and its own code-line group,
            // using plcCode.
            var outs = new List<RelativeCodePolyLine>();
            var ins = new List<RelativeCodePolyLine>();
            foreach (var pl in plc.Outs)
            {
                var rp = new RelativeCodePolyLine(pl, plcCode);
                outs.Add(rp);
                detLines_LeftOut.Add(rp);

                codeLines_LeftOut.Add(new RelativeCodePolyLine[] { rp }.GetEnumerable().ToList());
            }
            foreach (var pl in plc.Ins_HasItem ? plc.Ins : plc.Outs)
            {
                var rp = new RelativeCodePolyLine(pl, plcCode);
                ins.Add(rp);

                detLines_RightIn.Add(rp);
                codeLines_RightIn.Add(new RelativeCodePolyLine[] { rp }.GetEnumerable().ToList());
            }

            List<RelativeCodePolyLine> detLines; 
            List<List<RelativeCodePolyLine>> codeLines;
            List<NETLine> pllRefLines, pllRefLines_extra;
            RelativeCodePolyLine lastLine;
            bool foundTempLastPlatformLine;
            var refLines = new List<NETLine>();
            var refLines_extra = new List<NETLine>();
            RelativeCodePolyLine edge = null;
            {
                foreach (var pl in outs)
                {
                    _buildPlatform(true, 
                        pllStOnPnt, 
                        pl, sur, 
                        platformDetOnPoint_LeftOut,
                        cutDetOnPoint_LeftOut,
                        fillDetOnPoint_LeftOut,
                        samplingDist,
                    out detLines, out codeLines, out pllRefLines, out pllRefLines_extra, out lastLine, out foundTempLastPlatformLine, onBeforeGetParallel_forPlatform, onBeforeGetParallel_forCutFill);

                    if (!detLines.HasItem() && !codeLines.HasItem() && pl.IsClosed && !foundTempLastPlatformLine && st.IsArea())
                    {
                        var otherOut = pl.GetParallel(pl.IsClockwise ? -0.05 : 0.05, 0, NETPolyLine.ParallelStyle.StraightOffset, true);
                        otherOut.InterpolateToSurface(sur, NETUtils.Geometry.Manager.PolyLineInterpolateStyle.ByXY);
                        var otherOutRp = new RelativeCodePolyLine(otherOut, "DIŞ");                        
                        detLines.Add(otherOutRp);
                        codeLines.Add(new RelativeCodePolyLine[] { otherOutRp }.GetEnumerable().ToList());
                        lastLine = otherOutRp;
                        foundTempLastPlatformLine = true;
                    }                    

                    detLines_LeftOut.AddRange(detLines);
                    codeLines_LeftOut.AddRange(codeLines);
                    refLines.AddRange(pllRefLines);
                    refLines_extra.AddRange(pllRefLines_extra);
                    // In area mode every outer result is kept as an edge. Otherwise edge holds the
                    // last line of the most recent outer line, which the inner side joins later.
                    if (st.IsArea())
                    {
                        edges.Add(lastLine);
                    }
                    else
                    {
                        edge = lastLine;
                    }
                }
            }
            {
                var ins_db = new List<RelativeCodePolyLine>();
                foreach (var pl in ins)
                {
                    List<RelativeCodePolyLine> detLines1; List<List<RelativeCodePolyLine>> codeLines1; List<NETLine> pllRefLines1, pllRefLines_extra1;
                    RelativeCodePolyLine lastLine1; bool foundTempLastPlatformLine1;
                    _buildPlatform(false, 
                        pllStOnPnt, 
                        pl, sur, 
                        platformDetOnPoint_RightIn,
                        cutDetOnPoint_RightIn,
                        fillDetOnPoint_RightIn,
                        samplingDist,
                        out detLines1, out codeLines1, out pllRefLines1, out pllRefLines_extra1, out lastLine1, out foundTempLastPlatformLine1, onBeforeGetParallel_forPlatform, onBeforeGetParallel_forCutFill);
                    
                    detLines_RightIn.AddRange(detLines1);
                    codeLines_RightIn.AddRange(codeLines1);
                    refLines.AddRange(pllRefLines1);
                    refLines_extra.AddRange(pllRefLines_extra1);

                    if (lastLine1 != null)
                    {
                        if (st.IsArea())
                        {
                            // An inner result becomes a hole only when its grading reached the
                            // surface and it produced detail lines.
                            if (foundTempLastPlatformLine1 && detLines1.Count > 0)
                            {
                                holes.Add(lastLine1);
                            }
                        }
                        else
                        {
                            if (edge != null)
                            {
                                // Outside area mode, the outer edge's points followed by the inner
                                // last line's points form one closed ring, which becomes the edge.
                                var edge2 = new RelativeCodePolyLine(new NETPolyLine(edge.Points), edge.CODE);
                                if (lastLine1 != null)
                                {
                                    edge2.Points.AddRange(lastLine1.Points);
                                }
                                edge2.SetClosed2();
                                edges.Add(edge2);
                            }
                        }
                        if (lastLine1 != null && lastLine1.IsClosed)
                        {
                            ins_db.Add(lastLine1);
                        }
                    }
                }
                // Edges and holes are cast to plain polylines for the outer and inner
                // triangulation arguments.
                var outs2 = edges.Select(a => (NETPolyLine)a).ToList();
                var ins2 = holes.Select(a => (NETPolyLine)a).ToList();
                var map = new Dictionary<NETLine, bool>();
                foreach (var pl in refLines)
                {
                    var addedSegs = pl.GetAsPolyLine();
                    addedSegs.AddExtraPoints2D(samplingDist);
                    // Every densified segment of the main reference lines becomes a constraint.
                    foreach (var seg in addedSegs.Segments_IEnumerable)
                    {
                        if (!map.ContainsKey(seg))
                        {
                            map.Add(seg, true);
                        }
                    }
                }
                // The buffer works out to 0.1.
                const double extraSegBuffer = (5.0 / 5.0) * 0.1;
                foreach (var pl in refLines_extra)
                {
                    var addedSegs = pl.GetAsPolyLine();
                    addedSegs.AddExtraPoints2D(samplingDist);
                    // An extra reference segment is kept only when one of its ends lies within 0.1
                    // of an edge or a hole.
                    var tst_plls = edges.Concat(holes).ToList();
                    foreach (var seg in addedSegs.Segments_IEnumerable)
                    {
                        if (!map.ContainsKey(seg))
                        {                            
                            foreach (var baseLn in tst_plls)
                            {
                                if (baseLn != null)
                                {
                                    if (baseLn.IsOnAnySegment2D_Buffer(seg.Start, extraSegBuffer) ||
                                        baseLn.IsOnAnySegment2D_Buffer(seg.End, extraSegBuffer))
                                    {
                                        map.Add(seg, true);
                                        break;
                                    }
                                }
                            }                            
                        }
                    }
                }
                // Edges, detail-line segments and the chosen reference segments are filtered
                // against the edges.
                var segs = getSegsForConstraints(edges, detLines_LeftOut.GetAllSegments().Concat(detLines_RightIn.GetAllSegments()).Concat(map.Keys), samplingDist, sur);
                var addedSegs2 = new List<NETLine>();
                foreach (var helpLn in DiggerManager.GetHelperLines(helperLinesLayerFilter))
                {
                    helpLn.AddExtraPoints2D(samplingDist);
                    addedSegs2.AddRange(helpLn.Segments_IEnumerable);
                }
                segs.AddRange(addedSegs2);
                var pnts = segs.GetAllPoints().ToList();
                var helpPnts = DiggerManager.GetHelperPoints(helperLinesLayerFilter).ToList2(false);
                
                if (ins_db.Any())
                {
                    // Each closed inner result is triangulated on its own, with the helper points
                    // and helper segments included. Quality-mesh points inside the ring take their
                    // Z from that local surface and are added as extra vertices.
                    using (NETUtils.Geometry.Utils._customFunc.BeginStyleBlock(NETUtils.Geometry.Utils._customFunc.Style.OffsetStyle2))
                    {
                        foreach (var d in ins_db)
                        {
                            var ring = d.GetCopy();
                            ring.AddExtraPoints2D(samplingDist);
                            var ringSegs = ring.Segments.ToList();
                            ringSegs.AddRange(addedSegs2);
                            var ringSur = NETUtils.Geometry.Utils.Delaunay.Delaunay2D_LineConstraints(ring.Points_UniqueRef.Concat(helpPnts), ringSegs, new NETPolyLine[] { ring }.GetEnumerable(), null, "", 0.0, true);
                            var nPnts = ring.GetSurface2_QualityMesh(false).Points_UniqueRef;
                            foreach (var nPnt in nPnts)
                            {
                                ringSur.InterpolatePoint2(nPnt, true);
                            }
                            pnts.AddRange(nPnts);
                        }
                    }
                }
                {
                    // Any vertex within 0.01 of a base platform segment takes the Z of its
                    // orthogonal projection onto that segment. This keeps the surface on the
                    // platform line's heights.
                    const double platformLineBuffer = (5.0 / 5.0) * 0.01;
                    var orthoFlag = false;
                    foreach (var pnt in pnts.Concat(segs.GetAllPoints()).Concat(outs2.GetAllPoints()).Concat(ins2.GetAllPoints()).Concat(edges.GetAllPoints()).Concat(helpPnts))
                    {
                        var ln = plc.GetNearestSegment2D_Ext(pnt.X, pnt.Y, platformLineBuffer);
                        if (ln != null)
                        {
                            if (ln.IsOn_Segment_Buffer(pnt, platformLineBuffer))
                            {
                                var ortho = ln.GetNearestOrthogonalPoint3D(pnt, ref orthoFlag, gConstants.Epsilon);
                                pnt.Z = ortho.Z;
                            }
                        }
                    }
                    return getSur(pnts, segs, outs2, ins2, edges);
                }
            }            
        }
        /// <summary>
        /// Runs one constrained Delaunay triangulation with the segments plus every edge segment as
        /// constraints. The edge and hole polylines are passed as the outer and inner arguments.
        /// </summary>
        static NETSurface getSur(List<NETPoint> pnts, List<NETLine> constraints, List<NETPolyLine> outs, List<NETPolyLine> ins, List<RelativeCodePolyLine> edges)
        {
            NETSurface sur;
            using (NETUtils.Geometry.Utils._customFunc.BeginStyleBlock(NETUtils.Geometry.Utils._customFunc.Style.OffsetStyle1))
            {
                sur = NETUtils.Geometry.Utils.Delaunay.Delaunay2D_LineConstraints(pnts, constraints.Concat(edges.GetAllSegments()), outs, ins, "", 0.0, true);
            }
            return sur;
        }
        /// <summary>
        /// Picks the segments that become triangulation constraints. A segment with both points on
        /// an edge (3D, tolerance 0.001) is dropped. A segment with one point on an edge is kept,
        /// with that point moved onto the edge and re-heighted from the surface when there is one.
        /// A segment touching no edge is kept once the last edge has been checked. With no edges,
        /// nothing is returned.
        /// </summary>
        static List<NETLine> getSegsForConstraints(List<RelativeCodePolyLine> edges, IEnumerable<NETLine> segs, double samplingDist, NETSurface sur)
        {
            double tol = 1 / 1000.0;
            var map = new Dictionary<NETLine, bool>();
            foreach (var edge1 in edges)
            {
                foreach (var seg1 in segs)
                {
                    // The same segment can be visited once for each edge. The map records the
                    // decision so the segment is not processed again: one that touches no edge is
                    // decided only at the last edge, and a dropped one is recorded as false.
                    if (!map.ContainsKey(seg1))
                    {
                        var foundCount = 0;
                        NETPoint baseline_pnt = null;
                        foreach (var pnt1 in seg1.Points_IEnumerable)
                        {
                            if (edge1.IsOnAnySegment3D(pnt1, tol))
                            {
                                baseline_pnt = pnt1;
                                foundCount++;
                            }
                        }
                        // For example, a segment whose start lies on the edge and whose end lies
                        // away from it has foundCount 1. Its start is pulled exactly onto the edge
                        // before it is kept.
                        if (foundCount < 2)
                        {
                            if (foundCount == 1)
                            {
                                baseline_pnt.SetValues_OnlyXYZ(edge1.FindNearestPointOnNearestSegment3D(baseline_pnt));
                                if (sur != null)
                                {
                                    sur.InterpolatePoint2(baseline_pnt, true);
                                }
                            }
                            else if (edge1 != edges.Last())
                            {
                                continue;
                            }
                            map.Add(seg1, true);
                        }
                        else
                        {
                            map.Add(seg1, false);
                        }
                    }
                }
            }
            return map.Where(a => a.Value).Select(a => a.Key).ToList();
        }
        /// <summary>
        /// Builds one side of one base line. The platform levels come first, then grading to the
        /// surface from the last platform line, or from the base copy when no level was built. All
        /// lines, code groups and reference lines are collected in that order.
        /// </summary>
        static void _buildPlatform(bool toLeft,
            NETPolyLine.ParallelStyleOnPoint pllStOnPnt,
            RelativeCodePolyLine baseLine,
            NETSurface sur,
            DetHandler platformDetOnPoint,
            DetHandler cutDetOnPoint,
            DetHandler fillDetOnPoint,
            double samplingDist,
            out List<RelativeCodePolyLine> detLines,
            out List<List<RelativeCodePolyLine>> codeLines,
            out List<NETLine> reflines,
            out List<NETLine> reflines_extra,
            out RelativeCodePolyLine lastLine,
            out bool gradedToSurface,
            OnBeforeGetParallelHandler onBeforeGetParallel_forPlatform,
            OnBeforeGetParallelHandler onBeforeGetParallel_forCutFill)
        {
            detLines = new List<RelativeCodePolyLine>();
            codeLines = new List<List<RelativeCodePolyLine>>();
            reflines = new List<NETLine>();
            reflines_extra = new List<NETLine>();
            // The left/out side works on a reversed copy, so baseLine itself keeps its point
            // order.
            var pl = baseLine.GetCopy2();
            if (toLeft)
            {
                pl.Points.Reverse();
            }
            BuildPlatformLines(pl, pllStOnPnt, platformDetOnPoint, samplingDist, out var platformLines, out var platRefLines, out var platRefLines_extra, onBeforeGetParallel_forPlatform);
            detLines.AddRange(platformLines);
            foreach (var rp in platformLines)
            {
                codeLines.Add(new RelativeCodePolyLine[] { rp }.GetEnumerable().ToList());
            }
            reflines.AddRange(platRefLines);
            reflines_extra.AddRange(platRefLines_extra);
            {
                var gradeBase = detLines.Count > 0 ? detLines.Last() : pl;
                GradeToSurface(gradeBase, sur, pllStOnPnt, cutDetOnPoint, fillDetOnPoint, samplingDist,
                    out var gradeLines, out var gradeCodeLines, out var gradeRefLines, out var gradeRefLines_extra, out var edge, out gradedToSurface, onBeforeGetParallel_forCutFill);
                detLines.AddRange(gradeLines);
                codeLines.AddRange(gradeCodeLines);
                reflines.AddRange(gradeRefLines);
                reflines_extra.AddRange(gradeRefLines_extra);
                // The result is the grading edge when there is one, otherwise the last detail
                // line, otherwise the base copy.
                lastLine = edge ?? (detLines.Count > 0 ? detLines.Last() : pl);
            }
        }
    }
}
