/*
 * Rebuilds a graph displayer's contents from up to six relative definitions (platform, cut and
 * fill on each side) plus a green labelled start marker. Redrawing is frozen while the definitions
 * are cleared and re-added, and unfrozen in a finally block, with an optional zoom to extents
 * afterwards. On each side, the platform's details are chained end to end, and the cut and fill
 * chains both begin where the platform chain ended. Each valid detail becomes a coloured
 * sub-definition holding its polyline and labelled code points. Each invalid detail becomes a red
 * dot at the current chain end.
 */
using System.Collections.Generic;

using NETUtils.Geometry;
using NETUtils.Geometry.Relative;
using NETUtils.Graph;
using NETUtils;

namespace Sylarel.Digger.Utils
{
    static class DisplayerUpdater
    {
        public static void UpdateDisplayer(GraphDisplayer disp, 
            RelativeDefinition plat_left, RelativeDefinition plat_right,
            RelativeDefinition cut_left,     RelativeDefinition cut_right,
            RelativeDefinition fill_left,    RelativeDefinition fill_right,
            DefType activeDefs,
            bool zoomExtends,
            string startName)
        {
            // The finally block unfreezes the display even if building the definitions throws, so
            // it never stays frozen.
            disp.FreezeDisplay = true;
            try
            {
                disp.Definitions.Clear();
                disp.Definitions.Add(getCenterPoint(startName));
                // getDefs yields lazily, so its polylines are built only when AddRange enumerates
                // them. Passing true mirrors the left-side shapes and aligns their code labels
                // Far.
                disp.Definitions.AddRange(getDefs(plat_left, activeDefs.Has(DefType.Plat_Left), cut_left, activeDefs.Has(DefType.Cut_Left), fill_left, activeDefs.Has(DefType.Fill_Left), true, Constants.COL_Platform, Constants.COL_Cut, Constants.COL_Fill));
                disp.Definitions.AddRange(getDefs(plat_right, activeDefs.Has(DefType.Plat_Right), cut_right, activeDefs.Has(DefType.Cut_Right), fill_right, activeDefs.Has(DefType.Fill_Right), false, Constants.COL_Platform, Constants.COL_Cut, Constants.COL_Fill));
                disp.UpdateDisplay();
            }
            finally
            {
                disp.FreezeDisplay = false;
                if (zoomExtends)
                    disp.ZoomExtends();
            }
        }

        static IEnumerable<GraphDefinition> getDefs(RelativeDefinition plat, bool platIsActive, RelativeDefinition cut, bool cutIsActive, RelativeDefinition fill, bool fillIsActive, bool toLeft,
            System.Drawing.Color colPlatform, System.Drawing.Color colCut, System.Drawing.Color colFill)
        {
            // getGDef advances this point by ref to the end of the last valid platform detail. If
            // plat is null, it stays a new default point.
            var platformEdge = new NETPoint();
            if (plat != null)
                yield return getGDef(plat, toLeft, colPlatform, ref platformEdge, platIsActive);

            // Cut and fill each start from their own copy of the platform end point. This keeps
            // fill from continuing where cut ended.
            var lastPnt = platformEdge.GetCopy();
            if (cut != null)
                yield return getGDef(cut, toLeft, colCut, ref lastPnt, cutIsActive);

            lastPnt = platformEdge.GetCopy();
            if (fill != null)
                yield return getGDef(fill, toLeft, colFill, ref lastPnt, fillIsActive);
        }

        static GraphDefinition getCenterPoint(string startName)
        {
            var gd = new GraphDefinition();
            var p = new NETPoint();
            // A scale-independent point with extra radius keeps the start marker the same size at
            // any zoom.
            p.Graph_IsScaleIndependent = true;
            p.Graph_ExtraRadius = 5;

            gd.AddObjectAsNewDetail(p);
            // The start marker is excluded from highlighting, while detail groups can be
            // highlighted.
            gd.CanBeHighlighted = false;
            gd.Color = System.Drawing.Color.Green;

            var lbl = new NETLabel(p, startName);
            lbl.IsScaleIndependent = true;

            lbl.StringFormat.Alignment = System.Drawing.StringAlignment.Center;

            gd.AddObjectAsNewDetail(lbl);

            return gd;
        }

        static GraphDefinition getGDef(RelativeDefinition def,
            bool toLeft,
            System.Drawing.Color col, ref NETPoint lastPnt,
            bool isActive)
        {
            var gd = new GraphDefinition();
            // Only the sub-definitions that addGraph adds for this definition remain.
            gd.SubDefinitions.Clear();
            addGraph(def, toLeft, col, ref gd, ref lastPnt, isActive);
            return gd;
        }

        static void addGraph(RelativeDefinition rd, bool toLeft, System.Drawing.Color col, ref GraphDefinition gd,
           ref NETPoint lastPnt,
            bool isActive)
        {
            // Invalid details do not move lastPnt, so the next valid detail starts from the same
            // point the red marker shows.
            foreach (var detail in rd.Details)
                if (detail.IsValid)
                {
                    var gd_det = new GraphDefinition();
                    gd.SubDefinitions.Add(gd_det);
                    var p = (NETPolyLine)detail.PolyLine.CloneShallow();
                    // Details of the active definitions are drawn thicker: 3 against 1. Their code
                    // points are also larger: 6 against 3.
                    p.Graph_ExtraWidth = isActive ? 3 : 1;

                    // Mirroring happens before the move to lastPnt, so the flip applies to the
                    // detail's own coordinates, not to its placed position.
                    if (toLeft)
                        p.MirrorY();
                    p.Transform(lastPnt);
                    // This end point becomes the start of the next detail in the chain and,
                    // through the ref, is returned to getDefs.
                    lastPnt = (NETPoint)p.EndPoint.CloneShallow();
                    gd_det.AddObjectAsNewDetail(p);
                    // Only points tagged with a detail code get an enlarged dot and a text label
                    // taken from the tag.
                    foreach (var pp in p.Points_UniqueRef)
                        if (pp.Tags.ContainsKey("RelativeDetail_Code"))
                        {
                            var codTxt = (string)pp.Tags["RelativeDetail_Code"];
                            pp.Graph_ExtraRadius = (isActive ? 6 : 3);
                            pp.Graph_IsScaleIndependent = true;
                            var lbl = new NETLabel(pp, codTxt);
                            lbl.IsScaleIndependent = true;

                            if (toLeft)
                                lbl.StringFormat.Alignment = System.Drawing.StringAlignment.Far;

                            gd_det.AddObjectAsNewDetail(pp);
                            gd_det.AddObjectAsNewDetail(lbl);
                        }

                    gd_det.CanBeHighlighted = true;
                    gd_det.Color = col;
                }
                else
                {
                    var gr = new GraphDefinition();
                    gd.SubDefinitions.Add(gr);
                    var p = (NETPoint)lastPnt.CloneShallow();
                    // The error marker is larger than code points (15 or 10) so it stands out at
                    // the failing position.
                    p.Graph_ExtraRadius = isActive ? 15 : 10;
                    p.Graph_IsScaleIndependent = true;
                    gr.AddObjectAsNewDetail(p);
                    gr.CanBeHighlighted = true;
                    gr.Color = System.Drawing.Color.Red;
                }
        }
    }
}
