/*
 * Keeps the digger definitions stored with a drawing project and applies them to the active
 * project's terrain model to produce design surfaces, code lines, points and slope hatches.
 * Definitions are serialized as XML strings in _DefXMLs, written to the project property
 * "NCDIGGER" by SaveToNCZ and rebuilt into Defs by ReadFromActiveNCZ. An update run pairs
 * definitions with drawing objects through FindPairs_ofDefs, then _UpdateNCZ_Pairs lets each pair
 * change one shared terrain surface in turn. Each pair's new edges crop the lines gathered from
 * earlier pairs. The run then draws the surfaces, the fill lines before the cut lines, and the
 * slope hatches, with optional 3D import at the end. Undo, progress and layer handling wrap the
 * run, and pressing Esc stops it at several checkpoints.
 */
using MultiLang;
using NETUtils;
using NETUtils.Geometry;
using NETUtils.Geometry.Relative;
using NETUtils.GUI;
using NETUtils.NMathUtils;
using Sylarel.Interop;
using Sylarel.Interop.Extensions.StringLi;
using Sylarel.Interop.NcApi;
using Sylarel.Interop.NMath;
using Netsurf.Interop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using NET = NETUtils.Geometry;
using NcApi = Sylarel.Interop.NcApi;

namespace Sylarel.Digger
{
    /// <summary>
    /// One project's digger state: the project it belongs to (NCZ), the live definitions (Defs) and
    /// the serialized form of those definitions used while loading and saving.
    /// </summary>
    public class DiggerProject
    {
        /// <summary>
        /// Lines whose CODE ends with this suffix are taken out of their groups in __update before
        /// anything is drawn.
        /// </summary>
        internal const string EXTRALINE_SUFFIX = "@EXTRA$";

        /// <summary>
        /// Set only by ReadFromActiveNCZ. SaveToNCZ and IsOnActiveNCZ compare it with the active
        /// project name.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        internal string NCZ { get; private set; }

        /// <summary>
        /// Built from _DefXMLs in OnAfterLoadedFromXML, so it stays null on an instance that was
        /// never loaded that way. FindPairs, FindDef and DeleteDef all rely on it being set.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        internal List<IDiggerDef> Defs { get; private set; }

        /// <summary>
        /// Serialized carrier of the definitions, one XML string per definition. OnBeforeSaveToXML
        /// fills it, and OnAfterLoadedFromXML consumes it and then sets it to null.
        /// </summary>
        public NETUtils.Collections.CollectionBase<string> _DefXMLs { get; set; }
        /// <summary>
        /// Ordinal string equality between the stored project name and the name of the project that
        /// is active now.
        /// </summary>
        public bool IsOnActiveNCZ => NCZ == DiggerManager.NC.Sylarel.GetActiveNCZ();

        /// <summary>
        /// ReadFromActiveNCZ falls back to this constructor when no stored XML can be deserialized.
        /// NCZ and Defs are then set right after.
        /// </summary>
        public DiggerProject() { }
        /// <summary>
        /// Interactive entry point. It asks the user to pick pairs, then asks what to do with them.
        /// The defs argument is not read here.
        /// </summary>
        public void UpdateNCZ_Selected(string dlgCaption, params IDiggerDef[] defs)
        {
            // Updates write into the active project, so the method refuses with a warning when
            // this project is not the active one.
            if (!IsOnActiveNCZ)
            {
                ml.ml_string(91, "Değişikliklerin uygulanabilmesi için, tanımların yapıldığı proje aktif olmalıdır!").NC_Message(Interop.Extensions.StringLi.NC_MessageType.Warning);
                return;
            }

            // Pairs come from the user's selection in the drawing. An empty selection ends the
            // method without any prompt.
            var l = DiggerManager.SelectDiggerPairsFromSylarel(ml.ml_string(92, "Uygulama yapılacak tanımları seçin..."), "", -1).ToArray();

            if (l.Length > 0)
            {
                // The answer is the index of the chosen button, in the order the buttons are
                // passed. 0 and 1 run the update with and without surface creation, 2 does
                // nothing, and 3 opens help.
                int selection = string.Format(ml.ml_string(93, "Seçilen {0} obje için yapılacak işlemi seçiniz."), l.Length.ToString())
                      .NC_GetMessage(ml.ml_string(4, "Yüzey Üret"),
                       ml.ml_string(5, "Çizgileri Üret"),
                       ml.ml_string(6, "İptal"),
                       ml.ml_string(3, "Yardım"));

                switch (selection)
                {
                    case 0:
                        _UpdateNCZ_Pairs(true, l);
                        return;

                    case 1:
                        _UpdateNCZ_Pairs(false, l);
                        return;

                    case 2:
                        break;

                    case 3:
                        SylarelApplication.Current.HelpJump("NCDIGGER", 10);
                        break;
                }
            }
        }

        /// <summary>
        /// Non-interactive variant. It updates only the pairs whose base line lies on a layer
        /// matching layerFilter.
        /// </summary>
        internal NcApi.CommandResult UpdateNCZ_LayerFilter(bool createSurface, string layerFilter)
        {
            var n = DiggerManager.NC;

            List<DiggerPair> l = new List<DiggerPair>();

            // The filter string becomes a pattern object. Each pair's base-line layer name is
            // tested against it.
            var stringPatterns = n.Sylarel.Create_IStringPatternW(layerFilter);

            foreach (var p in FindPairs())
            {
                if (stringPatterns.IsMatches(p.BaseLine.O.LayerName))
                    l.Add(p);
            }


            // When no layer matches, nothing is changed and UnsuccessfulParse is returned.
            if (l.Count == 0)
                return NcApi.CommandResult.UnsuccessfulParse;

            _UpdateNCZ_Pairs(createSurface, l.ToArray());

            return NcApi.CommandResult.Successful;
        }
        /// <summary>
        /// Sorts in place using DiggerPair's default ordering. The sorted items are copied back
        /// into the same array, so the caller's array is reordered.
        /// </summary>
        private static void sortByName(DiggerPair[] pairs)
        {
            var pairsLst = pairs.ToList();
            // List.Sort uses the element type's default comparer. DiggerPair must therefore be
            // comparable, or Sort throws.
            pairsLst.Sort();
            for (int i = 0; i < pairsLst.Count; i++)
            {
                pairs[i] = pairsLst[i];
            }
        }
        /// <summary>
        /// Core update run. The pairs are processed in order against one terrain surface that each
        /// definition changes by ref. Lines and edges are collected across all pairs, and the
        /// results are drawn at the end. Later pairs crop what earlier pairs produced, so the order
        /// of pairs affects the result.
        /// </summary>
        private void _UpdateNCZ_Pairs(bool createSurface, params DiggerPair[] pairs)
        {
            try
            {
                // This sort must come before the loop because the loop order decides which pair's
                // edges crop which pair's lines.
                if (DiggerManager.ProcessSettings.ApplySortStyle == Settings.SortStyle.Name)
                    sortByName(pairs);

                // The progress bar, undo block and layer singleton are disposed in reverse order
                // when the method leaves, including on an early return for Esc or Stop.
                using (var pb = ProgressbarNP.Show_BeginBlock(ml.ml_string(94, "Yüzeyler oluşturuluyor.."), 0, pairs.Length, -1))
                    using (var nc_Undo = DiggerManager.NC.Sylarel.BeginUndoBlock2())
                        using (var nc_Erase = DiggerManager.CreateOrGetLayerIndex_BeginSingleton())
                        {
                            // Removes what earlier update runs drew before anything new is added.
                            DiggerManager.DeleteUpdateNCZLayers();

                            // The run needs a terrain surface with at least one triangle.
                            // Otherwise only the warning in the else branch is shown.
                            NET.NETSurface sur = Surface.DiggerSurfaceManager.GetSurface_OnOpen_ObjNameLayers();
                            if (sur.Triangles.Count > 0)
                            {
                                // The copy keeps the original terrain. The definitions change sur,
                                // while cut/fill classification and the 3D "original" import both
                                // need the ground as it was before.
                                var surCopy = sur.GetCopy();
                                List<List<RelativeCodePolyLine>> lstNewCodes_Fill = new List<List<RelativeCodePolyLine>>(),
                                                              lstNewCodes_Cut = new List<List<RelativeCodePolyLine>>(),
                                                              lstHoles = new List<List<RelativeCodePolyLine>>(),
                                                              lstHoles_Cut = new List<List<RelativeCodePolyLine>>();

                                List<RelativeCodePolyLine> all_NewEdges_Holes = new List<RelativeCodePolyLine>(),
                                                           all_NewEdges = new List<RelativeCodePolyLine>();

                                // Stays double.MaxValue when no pair has a positive sampling
                                // distance. Otherwise it ends up as the smallest positive one, for
                                // example 2.0 and 0.5 give 0.5.
                                double minSamplingDist = double.MaxValue;

                                // Maps a no-data line code to the closed edges of the pairs that
                                // produced it. It is built only when surfaces are created, and
                                // _handleDollarSurfaces relies on that.
                                Dictionary<string, List<RelativeCodePolyLine>> dic_code_edge =

                                    createSurface ? new Dictionary<string, List<RelativeCodePolyLine>>() : null;

                                {
                                    int j;
                                    for (j = 0; j < pairs.Length; j++)
                                    {
                                        // Esc is polled once per pair. Returning here still runs
                                        // the finally block, which regenerates the drawing.
                                        if (Shared.EscPressed) return;

                                        ProgressbarNP.Value++;

                                        var item = pairs[j];
                                        // A zero or negative sampling distance is left out of the
                                        // minimum.
                                        var samplingDist = item.Def.SamplingDist;
                                        if (samplingDist > 0)
                                            minSamplingDist = Math.Min(minSamplingDist, samplingDist);

                                        string update_msg;

                                        // The definition changes sur in place and returns its fill
                                        // and cut code-line groups, no-data (hole) groups, new
                                        // edge lines and hole edges. Only a Successful result adds
                                        // them to the collections.
                                        if (item.Def.UpdateNCZ(ref sur,
                                                     Geom.ToNETPolyLine_Complex(ref item._BaseLine, true),
                                                     out var new_Codes_Fill,
                                                     out var new_Codes_Cut,
                                                     out var new_Codes_NDV,
                                                     out var new_Codes_NDV_Cut,
                                                     out var new_Edges,
                                                     out var new_Edges_Holes,
                                                     out update_msg) == SylarelResult.Successful)


                                        {
                                            // Hole cropping and the code-to-edge map only run when
                                            // this pair produced edges.
                                            if (new_Edges.HasItem())
                                            {
                                                var ls = new List<RelativeCodePolyLine>();
                                                // Only closed, non-null edges take part in the map
                                                // and in hole subtraction.
                                                var rps = getClosedRps(new_Edges);


                                                // Every code on this pair's fill or cut no-data
                                                // lines gets the pair's closed edges added. Two
                                                // pairs with the same code therefore pool their
                                                // edges under one key.
                                                if (dic_code_edge != null && new_Edges.HasItem())
                                                {
                                                    foreach (var newParts in new_Codes_NDV.NullProofItems().Concat(new_Codes_NDV_Cut.NullProofItems()))
                                                        foreach (var c in newParts.Select(a => a.CODE))
                                                        {
                                                            List<RelativeCodePolyLine> e;
                                                            if (!dic_code_edge.ContainsKey(c))
                                                            {
                                                                e = new List<RelativeCodePolyLine>();
                                                                dic_code_edge.Add(c, e);
                                                            }
                                                            else e = dic_code_edge[c];

                                                            e.AddRange(rps);
                                                        }
                                                }

                                                foreach (var newHoleList in lstHoles)
                                                {
                                                    //cropping previously added edges with holes
                                                    ls.Clear();

                                                    foreach (var l in newHoleList)
                                                    {
                                                        // The parts of the hole line outside the closed
                                                        // edges become new lines with the same code and
                                                        // tags. When no outside parts come back, the line is
                                                        // kept unchanged.
                                                        var splits = l.Subtract(rps);

                                                        if (splits != null && splits.Outs_HasItem)
                                                        {
                                                            foreach (var sp in splits.Outs)
                                                            {
                                                                var nl = new RelativeCodePolyLine(sp, l.CODE);
                                                                l.CloneTagsTo(nl);
                                                                ls.Add(nl); //replacing old ones with cropped new ones
                                                            }
                                                        }
                                                        else
                                                            ls.Add(l);
                                                    }
                                                    newHoleList.Clear();
                                                    newHoleList.AddRange(ls);
                                                }
                                            }
                                            // As with the holes, only groups from earlier pairs
                                            // are cropped, because this pair's groups are appended
                                            // after this call.
                                            crop(lstNewCodes_Fill, new_Edges);
                                            crop(lstNewCodes_Cut, new_Edges);

                                            // Each part becomes its own group, so group order
                                            // follows pair order and then part order. slopeHatch
                                            // relies on this order when it pairs each group with
                                            // an earlier one.
                                            foreach (var part in new_Codes_Fill)
                                                lstNewCodes_Fill.Add(Shared.GetEnumerable(part).ToList());

                                            lstHoles.AddRange(new_Codes_NDV);

                                            foreach (var part in new_Codes_Cut)
                                                lstNewCodes_Cut.Add(Shared.GetEnumerable(part).ToList());

                                            lstHoles_Cut.AddRange(new_Codes_NDV_Cut);

                                            // Edges from all pairs are gathered here.
                                            // addSurfaceToSylarel uses them to mark no-data
                                            // triangles.
                                            all_NewEdges.AddRange(new_Edges);
                                            all_NewEdges_Holes.AddRange(new_Edges_Holes);

                                        }
                                        else if (update_msg.NC_GetMessage(ml.ml_string(95, "Devam"), ml.ml_string(96, "Durdur")) == 0)
                                            continue;
                                        else return;
                                    }
                                }

                                // Checked again after the loop, because the last pair may have
                                // been processed after the key was pressed.
                                if (Shared.EscPressed) return;

                                // Collects the indices of every layer drawn on in this run, with
                                // the bool used only as a set marker. It stays null if nothing
                                // creates it, and the 3D step reads it.
                                Dictionary<int, bool> lstLayer = null;
                                {
                                    if (createSurface)
                                    {
                                        List<NETTriangle> sur_Fill, sur_Cut, sur_NoData;

                                        // Classifies the changed surface's triangles against the
                                        // edges and holes and draws them. The fill and cut lists
                                        // it returns are the input for the per-code surfaces
                                        // below.
                                        addSurfaceToSylarel(surCopy, sur, all_NewEdges, all_NewEdges_Holes, out sur_Fill, out sur_Cut, out sur_NoData);

                                        if (sur_Fill.HasItem() || sur_Cut.HasItem())
                                        {
                                            // Deduplicates the helper-line layer filters of all
                                            // pairs, with a null filter turned into a non-null
                                            // value. Each distinct filter then gets one
                                            // handleDollarSurfaces pass.
                                            Dictionary<string, bool> dic_SourceLayerName = new Dictionary<string, bool>();

                                            foreach (var pair in pairs)
                                            {
                                                var lyrName = pair.Def.HelperLinesLayerFiler.NullProof();

                                                if (!dic_SourceLayerName.ContainsKey(lyrName))
                                                    dic_SourceLayerName.Add(lyrName, true);
                                            }

                                            // Every pass gets the same triangles and fill lines,
                                            // and each pass can add layers to lstLayer.
                                            foreach (var lyrName in dic_SourceLayerName.Keys)
                                                handleDollarSurfaces(lyrName, sur_Fill, sur_Cut, getRps(lstNewCodes_Fill), ref lstLayer, minSamplingDist, dic_code_edge);
                                        }
                                    }
                                }

                                // Fill lines go first and are all drawn. The cut pass skips
                                // drawing the groups of start lines, which the fill pass has drawn,
                                // but they still take part in slope hatching.
                                __update(false, lstHoles, lstNewCodes_Fill, sur, ref lstLayer);
                                __update(true, lstHoles_Cut, lstNewCodes_Cut, sur, ref lstLayer);

                                // The 3D import runs only when surfaces were created and the
                                // setting asks for it. Esc is checked before each import step.
                                if (createSurface && DiggerManager.ProcessSettings.Show3D)
                                {
                                    if (Shared.EscPressed) return;

                                    bool dummy1 = true;
                                    {
                                        if (lstLayer.HasItem())
                                            _3D.Digger3DManager.Manager.ImportLayers(ref dummy1, "", lstLayer.Keys.ToArray());
                                    }

                                    if (Shared.EscPressed) return;
                                    // Imports the update layers that exist now, in addition to the
                                    // ones this run recorded.
                                    _3D.Digger3DManager.Manager.ImportLayers(ref dummy1, "", DiggerManager.GetExistingUpdateNCZLayers(false).ToArray());

                                    if (Shared.EscPressed) return;
                                    // The untouched copy of the terrain is imported as a separate
                                    // surface, so the 3D view shows the original ground next to
                                    // the design.
                                    _3D.Digger3DManager.Manager.ImportSurface(ref dummy1, surCopy, ml.ml_string(97, "Zemin (Orj)"), DiggerManager.ProcessSettings.SmoothNormals, Constants.COL_Terrain_3D, 0.65, true, true);

                                    if (Shared.EscPressed) return;
                                    // The pattern wraps the lines-layer prefix in wildcards, so
                                    // every 3D layer whose name contains it is unchecked.
                                    _3D.Digger3DManager.Manager.UnCheck3DLayerIfExists("*" + Constants.LAYERNAMELINES_PREFIX + "*");


                                }
                            }
                            else
                            { //zemin yoksa
                                ml.ml_string(98, "'Uygula' işleminin çalışabilmesi için tabakası açık bir arazi üçgen modeli olmalıdır!").NC_Message(NC_MessageType.Warning);
                            }
                        }
            }
            finally
            {
                // Runs on every exit. A run stopped with Esc regenerates the drawing with argument
                // -1 to refresh the partial output.
                if (Shared.EscPressed)
                    DiggerManager.NC.Sylarel.Regen2(-1);
            }
        }
        /// <summary>
        /// Keeps only non-null closed polylines. Open edges cannot bound an area, and the callers
        /// test areas with IsInside2.
        /// </summary>
        private static NET.Relative.RelativeCodePolyLine[] getClosedRps(List<RelativeCodePolyLine> rps)
        {
            return rps.Where(a => a != null && a.IsClosed).ToArray();
        }
        /// <summary>
        /// Flattens the groups lazily and skips null groups and null items.
        /// </summary>
        private static IEnumerable<RelativeCodePolyLine> getRps(List<List<RelativeCodePolyLine>> lst)
        {
            foreach (var lst1 in lst.NullProof())
                foreach (var rp in lst1.NullProof())
                    yield return rp;
        }
        /// <summary>
        /// Joins the fill and cut triangles into one set and builds the per-code layer name
        /// pattern, prefix plus "_{0}". For example, code "A$" is written to layer prefix + "_A".
        /// </summary>
        private static void handleDollarSurfaces(string helperLinesLayerFilter, List<NETTriangle> sur_Fill, List<NETTriangle> sur_Cut, IEnumerable<RelativeCodePolyLine> rps, ref Dictionary<int, bool> layerToBeAdd, double samplingDist, Dictionary<string, List<RelativeCodePolyLine>> dic_code_edge)
        {

            _handleDollarSurfaces(helperLinesLayerFilter, sur_Fill.NullProof().Concat(sur_Cut.NullProof()), rps, ref layerToBeAdd, Constants.LAYERNAMESURFACE_PREFIX + "_{0}", samplingDist, dic_code_edge);
        }
        /// <summary>
        /// For each closed line whose code contains '$', it writes the surface inside that line to
        /// its own layer. The vertex heights come from the helper lines found for that code, when
        /// there are any.
        /// </summary>
        private static void _handleDollarSurfaces(string helperLinesLayerFilter, IEnumerable<NETTriangle> trs, IEnumerable<RelativeCodePolyLine> rps, ref Dictionary<int, bool> layerToBeAdd, string layerName, double samplingDist, Dictionary<string, List<RelativeCodePolyLine>> dic_code_edge)
        {
            // A fresh surface built from the given triangles. Dividing it below does not change
            // the caller's triangle lists.
            NETSurface sur = new NETSurface(trs);

            // First pass: the surface is split along every matching set of helper lines, densified
            // at samplingDist, so triangle edges follow them before any triangle is copied.
            foreach (var rp in rps)
            {
                if (rp.IsClosed && rp.CODE.Contains('$'))
                {
                    var helperLines = DiggerManager.GetHelperLines(helperLinesLayerFilter, rp.CODE.Replace("$", "")).ToList2(false);
                    if (helperLines.HasItem())
                    {
                        foreach (var hl in helperLines)
                            hl.AddExtraPoints2D(samplingDist);

                        sur.DivideModelByLines(helperLines.GetAllSegments(), false);
                    }
                }
            }

            NETSurface subSur;
            bool added;
            int layerIdx;

            // Splits the surface along all edges recorded per code. Triangle centers then fall
            // cleanly inside or outside each edge. dic_code_edge is never null here because this
            // path only runs when surfaces are created.
            sur.DivideModelByLines(dic_code_edge.Values.GetAllItems(true).GetAllSegments(), false);

            // Second pass: each '$' line gets its layer and its triangles. added and layerIdx are
            // reset for each line.
            foreach (var rpT in rps)
            {
                added = false;
                layerIdx = -1;
                if (rpT.IsClosed && rpT.CODE.Contains('$'))
                {
                    subSur = null;

                    // The layer is created only when the surface has at least one triangle. layerIdx
                    // stays -1 otherwise.
                    foreach (var tr in sur.Triangles)
                    {
                        if (!added)
                        {
                            added = true;

                            if (layerToBeAdd == null)
                                layerToBeAdd = new Dictionary<int, bool>();

                            layerIdx = SylarelApplication.Current.Sylarel.CreateOrGetNCZLayerIndex(
                                layerName.FormatWith(rpT.CODE.Replace("$", "")));


                            if (!layerToBeAdd.ContainsKey(layerIdx))
                                layerToBeAdd.Add(layerIdx, true);
                        }
                        // Inside or outside is decided by the triangle's center only.
                        var center = tr.Center;

                        // A triangle outside the line is still added, unchanged, when it lies
                        // inside any edge recorded for exactly this code. It is not
                        // re-interpolated.
                        if (!rpT.IsInside2(center))
                        {
                            if (dic_code_edge.ContainsKey(rpT.CODE))
                            {
                                foreach (var edg in dic_code_edge[rpT.CODE])
                                {
                                    if (edg.IsInside2(center))
                                    {
                                        tr.Sylarel_AddTriangle(layerIdx);
                                        break;
                                    }
                                }
                            }
                            continue;
                        }

                        // The height model for this line is built only once, when the first
                        // triangle inside it is found.
                        if (subSur == null)
                        {
                            var helperLines = DiggerManager.GetHelperLines(helperLinesLayerFilter, rpT.CODE.Replace("$", "")).ToList2(false);

                            if (helperLines.HasItem())
                            {
                                foreach (var hl in helperLines)
                                    hl.AddExtraPoints2D(samplingDist);

                                // Constrained Delaunay on the helper-line points plus the line's
                                // own points, with both segment sets as constraints. Without
                                // helper lines, a quality mesh of the line alone is used.
                                subSur = NET.Utils.Delaunay.Delaunay2D_LineConstraints(
                                    helperLines.GetAllPoints().Concat(rpT.Points_UniqueRef),
                                    helperLines.GetAllSegments().Concat(rpT.Segments_IEnumerable));
                            }
                            else
                                subSur = rpT.GetSurface2_QualityMesh(false);
                        }



                        // The copy is re-interpolated and added, so the triangle shared by the
                        // surface and the caller's lists keeps its heights.
                        NETTriangle newTr = tr.GetCopy();

                        if (subSur.Triangles.HasItem())
                        {
                            foreach (var pnt in newTr.Points)
                                subSur.InterpolatePoint2(pnt, true);
                        }
                        newTr.Sylarel_AddTriangle(layerIdx);
                    }
                }
            }
        }

        /// <summary>
        /// Draws one set of code-line groups: the extra lines are stripped, each line is cleaned
        /// and drawn on its code's lines layer, points are added optionally, and slope hatching
        /// follows. With excludeFirst set, groups holding a start-code line are not drawn.
        /// </summary>
        private static void __update(bool excludeFirst, List<List<RelativeCodePolyLine>> codeLines, List<List<RelativeCodePolyLine>> detLines, NETSurface sur, ref Dictionary<int, bool> lstLayer)
        {
            if (codeLines.HasItem())
            {
                // Only the outer list is copied. Removing extra lines below changes the inner
                // lists the caller still holds, while dropping emptied groups does not, so the
                // caller's list keeps its groups in step with detLines for slope hatching.
                var codeLines2 = codeLines.ToList();
                // Walks backwards so that RemoveAt does not skip the next element, both within a
                // group and in the outer list.
                for (int i = codeLines2.Count - 1; i >= 0; i--)
                {
                    var item = codeLines2[i];
                    for (int k = item.Count - 1; k >= 0; k--)
                    {
                        // Extra lines come out here, before drawing and before slope hatching.
                        if (item[k].CODE.EndsWith(EXTRALINE_SUFFIX))
                        {
                            item.RemoveAt(k);
                        }
                    }
                    if (item.Count == 0)
                        codeLines2.RemoveAt(i);
                }
                var nc = DiggerManager.NC.Sylarel;

                if (lstLayer == null)
                    lstLayer = new Dictionary<int, bool>();

                bool addPointToo = DiggerManager.ProcessSettings.AddPoints;

                foreach (var items in codeLines2)
                {
                    // Only whole groups are skipped: a group is left out when any of its lines
                    // carries CODE_START, and only on the excludeFirst pass.
                    if (!excludeFirst || !items.Any(a => a.CODE == Constants.CODE_START))
                    {
                        foreach (RelativeCodePolyLine item in items)
                        {
                            // Spikes are removed from the line in place before it is drawn, so the
                            // drawn line and the one used later for hatching are the same.
                            item.CleanSpikes();

                            var detCode = item.CODE;
                            var layerIdx = DiggerManager.GetLinesLayerIndex(detCode);

                            if (!lstLayer.ContainsKey(layerIdx))
                                lstLayer.Add(layerIdx, true);

                            item.Sylarel_AddPolyline2(
                                  layerIdx,
                                  PLineStyle.Create0(
                                      item.IsClosed,
                                      false,
                                      detCode,
                                      "",
                                      detCode));

                            // Each point is named code/position, with the position taken 1-based
                            // from the first match of that point in Points. For example, the
                            // second point of a line coded "A" becomes "A/2".
                            if (addPointToo)
                                foreach (var pnt in item.Points_UniqueRef)
                                {
                                    var pName = detCode + "/" + (item.Points.IndexOf(pnt) + 1);

                                    pnt.Sylarel_AddPoint(pName, pName, layerIdx);
                                }
                        }
                    }
                }

                if (slopeHatch(codeLines, detLines))
                    nc.Regen2(-1);

            }
        }


        /// <summary>
        /// In the Sylarel77 mode a code must equal one of CLCodeCollection exactly,
        /// case-sensitively, with no point-count check. Otherwise the line needs at least two
        /// points and a code starting with one of the two localized prefixes, compared ignoring
        /// case under the current culture.
        /// </summary>
        private static bool slopeHatchApplicable(NET.Relative.RelativeCodePolyLine rp)
        {
            if (Shared.IsSylarel77)
            {
                foreach (string c in DiggerManager.CLCodeCollection)
                {
                    if (rp.CODE.Equals(c))
                        return true;
                }
            }
            else
            {
                if (rp.Points.Count > 1)
                {
                    if (rp.CODE.StartsWith(ml.ml_string(99, "KY"), StringComparison.CurrentCultureIgnoreCase)
                        || rp.CODE.StartsWith(ml.ml_string(100, "KD"), StringComparison.CurrentCultureIgnoreCase))
                        return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Hatches each qualifying line against the nearest line of the closest earlier non-empty
        /// group. Old hatches on the target layer are deleted first, and afterwards the hatches
        /// inside that group's closed detail lines are removed. Returns whether any hatch was
        /// drawn, and reports any exception and returns false.
        /// </summary>
        private static bool slopeHatch(List<List<RelativeCodePolyLine>> codeLines, //soler
                                       List<List<RelativeCodePolyLine>> detLines) //topo altı çizgileri
        {
            try
            {
                var res = false;
                if (DiggerManager.ProcessSettings.SlopeHatchCanBeApplied &&
                    DiggerManager.NETSurfExists)
                {
                    SylarelApplication main = DiggerManager.NC;
                    var shatch = main.Sylarel.CreateSlopeHatch();
                    TSlopeHatchParams shatch_params = DiggerManager.ProcessSettings.SlopeHatchParams.Params;


                    // Starts at 1 because group 0 has no earlier group to hatch against.
                    for (int i = 1; i < codeLines.Count; i++)
                    {
                        var newCurves = codeLines[i];

                        if (newCurves.HasItem())
                        {
                            // k steps back past empty groups to the nearest earlier group that has
                            // items. detLines[k] later uses the same index, so detLines must be
                            // aligned with codeLines.
                            int k = i - 1;

                            var originalCurves = codeLines[k];
                            while (k >= 0 && !originalCurves.HasItem())
                                originalCurves = codeLines[--k];


                            if (originalCurves.HasItem())
                            {
                                foreach (NET.Relative.RelativeCodePolyLine newRp in newCurves)
                                {
                                    if (slopeHatchApplicable(newRp))
                                    {
                                        NET.Relative.RelativeCodePolyLine closestRp = null;

                                        var minDist = double.MaxValue;

                                        // The closest line is the one with the smallest squared 2D
                                        // distance from any of the new line's unique points. Lines
                                        // with fewer than two points are ignored.
                                        foreach (NET.Relative.RelativeCodePolyLine otherRp in originalCurves)
                                        {
                                            if (otherRp != null && otherRp.Points.Count > 1)
                                            {
                                                foreach (var pnt1 in newRp.Points_UniqueRef)
                                                {
                                                    var dd = otherRp.MinDistanceTo2D_Squared(pnt1);

                                                    if (dd < minDist)
                                                    {
                                                        minDist = dd;
                                                        closestRp = otherRp;
                                                    }
                                                }
                                            }
                                        }

                                        // Stays null only when no usable line exists in the
                                        // earlier group.
                                        if (closestRp != null)
                                        {
                                            res = true;
                                            var hatchLayer = DiggerManager.GetHatchLayerName(newRp.CODE); //layer is composed of destination + code

                                            shatch_params.SEVLAYERNAME = hatchLayer;

                                            // Removes hatches already on this layer. Each hatch is
                                            // reduced to the bounding box of P1 and Line.P2 and
                                            // probed at three points in turn.
                                            foreach (var hatchObj in main.Sylarel.GetSylarelObjects_OfLayers(hatchLayer).ToList()) //getting existing hatches & deleting them
                                            {
                                                var r = hatchObj.NcObj.P1;

                                                double minX = Math.Min(r.X, hatchObj.NcObj.Line.P2.X),
                                                       minY = Math.Min(r.Y, hatchObj.NcObj.Line.P2.Y),
                                                       maxX = Math.Max(r.X, hatchObj.NcObj.Line.P2.X),
                                                       maxY = Math.Max(r.Y, hatchObj.NcObj.Line.P2.Y);
                                                double x, y;

                                                // Probe 1 is the box center. For P1 (0,0) and P2
                                                // (10,20) it is (5,10). The 10% probes that follow
                                                // are (1,2) and (9,18).
                                                x = ((minX + maxX) * .5);
                                                y = ((minY + maxY) * .5);

                                                if (newRp.IsInside2(x, y))
                                                    main.Sylarel.DelObject(hatchObj.Index, hatchObj.NcObj);

                                                else
                                                {
                                                    x = minX + ((maxX - minX) * .1);
                                                    y = minY + ((maxY - minY) * .1);
                                                    if (newRp.IsInside2(x, y))
                                                        main.Sylarel.DelObject(hatchObj.Index, hatchObj.NcObj);
                                                    else
                                                    {
                                                        x = maxX - ((maxX - minX) * .1);
                                                        y = maxY - ((maxY - minY) * .1);
                                                        if (newRp.IsInside2(x, y))
                                                            main.Sylarel.DelObject(hatchObj.Index, hatchObj.NcObj);
                                                    }
                                                }
                                            }

                                            // The line whose center is higher goes first in
                                            // Hatch2. For example, centers at Z 12 and 10 put the
                                            // Z 12 line first.
                                            if (closestRp.Center.Z < newRp.Center.Z)
                                                shatch.Hatch2(newRp, closestRp, shatch_params);
                                            else
                                                shatch.Hatch2(closestRp, newRp, shatch_params);



                                            // After hatching, hatches on that layer that fall
                                            // inside closed lines of the detail group hatched
                                            // against are removed with the same three-probe test,
                                            // including the ones just drawn.
                                            foreach (var det in detLines[k])
                                            {
                                                if (det.IsClosed)
                                                {
                                                    foreach (var hatchObj in main.Sylarel.GetSylarelObjects_OfLayers(hatchLayer).ToList()) //getting existing hatches & deleting them
                                                    {
                                                        var r = hatchObj.NcObj.P1;

                                                        double minX = Math.Min(r.X, hatchObj.NcObj.Line.P2.X),
                                                               minY = Math.Min(r.Y, hatchObj.NcObj.Line.P2.Y),
                                                               maxX = Math.Max(r.X, hatchObj.NcObj.Line.P2.X),
                                                               maxY = Math.Max(r.Y, hatchObj.NcObj.Line.P2.Y);
                                                        double x, y;

                                                        x = ((minX + maxX) * .5);
                                                        y = ((minY + maxY) * .5);

                                                        if (det.IsInside2(x, y))
                                                            main.Sylarel.DelObject(hatchObj.Index, hatchObj.NcObj);

                                                        else
                                                        {
                                                            x = minX + ((maxX - minX) * .1);
                                                            y = minY + ((maxY - minY) * .1);
                                                            if (det.IsInside2(x, y))
                                                                main.Sylarel.DelObject(hatchObj.Index, hatchObj.NcObj);
                                                            else
                                                            {
                                                                x = maxX - ((maxX - minX) * .1);
                                                                y = maxY - ((maxY - minY) * .1);
                                                                if (det.IsInside2(x, y))
                                                                    main.Sylarel.DelObject(hatchObj.Index, hatchObj.NcObj);
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                return res;
            }
            catch(Exception exc)
            {
                exc.ShowMessage();
                return false;
            }
        }

        /// <summary>
        /// Replaces, in place, each line of each group that crosses a new edge with the DISJOINT
        /// pieces from PolyOperation. Because the inner lists are cleared and refilled, the
        /// caller's groups change.
        /// </summary>
        private static void crop(List<List<RelativeCodePolyLine>> detLines, List<RelativeCodePolyLine> newEdges)
        {
            //detaylı çizgileri, yeni üretilen çizgilerle kırpar
            if (detLines.HasItem())
            {
                var newCurves = new List<RelativeCodePolyLine>();
                foreach (var detCur in detLines)
                {
                    newCurves.Clear();
                    foreach (var detCurItem in detCur)
                    {
                        bool anyIntsrct = false;

                        foreach (var newCurItem in newEdges)
                        {

                            // Each crossing edge is handled on its own, so a line crossing two
                            // edges adds the pieces from both operations.
                            if (detCurItem.HasIntersectionWithPolyLine(newCurItem))
                            {
                                foreach (var yeniDet in detCurItem.PolyOperation(newCurItem, PolyOperator.DISJOINT, true).Outs)
                                {
                                    var newRp = new RelativeCodePolyLine(yeniDet, detCurItem.CODE);

                                    detCurItem.CloneTagsTo(newRp);
                                    newCurves.Add(newRp);
                                    anyIntsrct = true;
                                }

                            }
                        }

                        // A line that crosses no edge stays as it is.
                        if (!anyIntsrct)
                            newCurves.Add(detCurItem);
                    }

                    // Swapped in after the whole group is processed, so the loop above never
                    // changes the list it is iterating.
                    detCur.Clear();
                    detCur.AddRange(newCurves);

                }
            }
        }
        /// <summary>
        /// Moves every unique point of codeLines[i] onto the nearest 3D point of any usable line in
        /// detLines[i]. codeLines must have at least as many groups as detLines.
        /// </summary>
        private void snapToCropped(List<List<RelativeCodePolyLine>> codeLines, List<List<RelativeCodePolyLine>> detLines)
        {
            // Groups are matched by index, and the loop runs over the count of detLines.
            for (int i = 0; i < detLines.Count; i++)
            {
                foreach (var newRp in codeLines[i])
                {
                    foreach (var p in newRp.Points_UniqueRef)
                    {
                        var minDist = double.MaxValue;
                        var closestPnt = p;
                        foreach (var detRp in detLines[i])
                        {
                            if (detRp.Points.Count > 1)
                            {
                                // Lines with fewer than two points are skipped. When no usable
                                // line exists, the point snaps to itself and stays where it is.
                                var det_ClosestPoint = detRp.GetNearestPoint3D(p);
                                var det_MinDist = det_ClosestPoint.DistanceTo3D_Squared(p);

                                if (det_MinDist < minDist)
                                {
                                    minDist = det_MinDist;
                                    closestPnt = det_ClosestPoint;
                                }
                            }
                        }

                        // Only X, Y and Z are copied onto the existing point object, so other
                        // lines that share the reference move with it.
                        p.SetValues_OnlyXYZ(closestPnt);
                    }

                    // Snapping can make neighboring points coincide, so the duplicates are removed
                    // afterwards.
                    newRp.CleanArbitraryDuplicatedPoints();
                }
            }
        }
        /// <summary>
        /// Splits the changed surface into triangles drawn directly to the Surface_Out layer and
        /// no-data candidates. The candidates are then split into fill, cut and no-data against
        /// sur0 and drawn to their layers. When there are no candidates, all three outputs are
        /// null.
        /// </summary>
        private static void addSurfaceToSylarel(NETSurface sur0, NETSurface sur, List<NETUtils.Geometry.Relative.RelativeCodePolyLine> edges, List<NETUtils.Geometry.Relative.RelativeCodePolyLine> holes, out List<NETTriangle> nc_Fill, out List<NETTriangle> nc_Cut, out List<NETTriangle> nc_NoData)
        {
            List<NETTriangle> tri_NoData = new List<NETTriangle>();

            // Sorts triangles by center before the loop, so they are added in that order.
            sur.SortTriangles_ByCenter();

            NETPoint c;
            bool noData;
            foreach (NETTriangle tri in sur.Triangles)
            {
                c = tri.Center;
                noData = false;

                // A triangle is a candidate when its center lies inside any edge polyline.
                if (edges != null)
                {
                    foreach (NET.Relative.RelativeCodePolyLine rp in edges)
                    {
                        if (rp.IsInside2(c))
                        {
                            noData = true;
                            break;
                        }
                    }
                }

                // A hole containing the center cancels the candidate state, so the triangle is
                // drawn as ordinary surface.
                if (noData && holes != null)
                {
                    foreach (NET.Relative.RelativeCodePolyLine rp in holes)
                    {
                        if (rp.IsInside2(c))
                        {
                            noData = false;
                            break;
                        }
                    }
                }


                // Non-candidates go straight to the Surface_Out layer. Candidates are held back
                // for the cut/fill split.
                if (!noData) //Ortadaki pürüzlü ve eksik hacim kısımlarının düzeltilmesi için
                    tri.Sylarel_AddTriangle(DiggerManager.CreateOrGetLayerIndex(DiggerManager.DiggerLayer.Surface_Out));
                else
                    tri_NoData.Add(tri);
            }



            // The candidates form their own surface and are compared against sur0, the terrain as
            // it was before the run.
            if (tri_NoData.Count > 0)
            {
                findCutFillSurfaces(sur0, new NETSurface(tri_NoData), edges, out nc_Fill, out nc_Cut, out nc_NoData);

                if (nc_Fill.HasItem())
                    new NETSurface(nc_Fill).Sylarel_AddSurface(DiggerManager.CreateOrGetLayerIndex(DiggerManager.DiggerLayer.Surface_Fill));

                if (nc_Cut.HasItem())
                    new NETSurface(nc_Cut).Sylarel_AddSurface(DiggerManager.CreateOrGetLayerIndex(DiggerManager.DiggerLayer.Surface_Cut));

                if (nc_NoData.HasItem())
                    new NETSurface(nc_NoData).Sylarel_AddSurface(DiggerManager.CreateOrGetLayerIndex(DiggerManager.DiggerLayer.Surface_NoData));
            }
            else
            {
                nc_Fill = null;
                nc_Cut = null;
                nc_NoData = null;
            }
        }
        /// <summary>
        /// Splits surInput into fill, cut and no-data triangles by comparing each triangle's center
        /// height with the base surface at the same XY.
        /// </summary>
        private static void findCutFillSurfaces(NETSurface surBase, NETSurface surInput, IEnumerable<NET.Relative.RelativeCodePolyLine> edges, out List<NETTriangle> lst_fill, out List<NETTriangle> lst_cut, out List<NETTriangle> lst_noData)
        {
            lst_fill = new List<NETTriangle>();
            lst_cut = new List<NETTriangle>();
            lst_noData = new List<NETTriangle>();

            // Merges point references that are within Epsilon of each other, so the next split
            // works on shared vertices.
            surInput.CleanDuplicatedPointReferences(NETUtils.Geometry.gConstants.Epsilon);
            // Divides the input along its intersection lines with the base. Each resulting
            // triangle then lies wholly above or wholly below the ground, and a center test is
            // enough.
            surInput.DivideModelByLines(surBase.FindIntersections(surInput, true), false);
            // Removes thin slivers along the edges that the split can leave behind.
            cleanBadTrianglesOnEdge(surInput, edges, NETUtils.Geometry.gConstants.Epsilon);

            double _interp = default(double);
            foreach (var tr in surInput.Triangles)
            {
                // Triangles whose center has no base triangle under it become no-data.
                if (surBase.InterpolateZ_IfTrExists(tr.GetCenterX(), tr.GetCenterY(), ref _interp))
                {
                    // A design above the ground is fill, and anything else, including equal
                    // heights, is cut. For example, ground 100 with a center at 102 is fill, and
                    // ground 100 with a center at 98 is cut.
                    if (_interp < tr.GetCenterZ())
                        lst_fill.Add(tr);
                    else
                        lst_cut.Add(tr);
                }
                else
                    lst_noData.Add(tr);
            }
        }

        /// <summary>
        /// Deletes sliver triangles, those with a minimum angle under 1 degree, when all three
        /// vertices lie within tolerance of one boundary line. Nothing happens when there are no
        /// edges.
        /// </summary>
        private static void cleanBadTrianglesOnEdge(NETSurface sur, IEnumerable<NET.Relative.RelativeCodePolyLine> edges, double edgeTolerance)
        {
            if (edges.HasItem())
            {
                // The surface points are moved to a shifted origin for the geometric tests and
                // moved back before disposal.
                using (NET.Utils.OriginShifter orgShft = new NET.Utils.OriginShifter(sur.Points_UniqueRef, 1e3))
                {
                    orgShft.Forward(sur);
                    // A new list, but the polylines and their points are the caller's. Their
                    // points are shifted and later shifted back, with Update called after each
                    // move.
                    var myBounds = edges.ToList();

                    orgShft.ForwardPnts2(myBounds.GetAllPoints());
                    foreach (var rp in myBounds)
                        rp.Update();

                    // Tolerance for the on-segment test, applied to shifted coordinates.
                    double _tol = .1;
                    foreach (var tr in sur.Triangles)
                    {
                        // Only slivers are tested. A well-shaped triangle lying along an edge
                        // stays.
                        if (tr.GetMinInternalAngle_InDegrees() < 1)
                            foreach (var bound in myBounds)
                            {
                                // All three vertices must lie on segments of the same boundary
                                // line for the triangle to be deleted.
                                if (bound.IsOnAnySegment3D(tr.P1, _tol) &&
                                    bound.IsOnAnySegment3D(tr.P2, _tol) &&
                                    bound.IsOnAnySegment3D(tr.P3, _tol))
                                {
                                    sur.SetDeleted(tr);
                                    break;
                                }
                            }
                    }

                    // Deletion is only marked inside the loop and applied here, so the triangle
                    // collection is not changed while it is being enumerated.
                    sur.Update_trDeleted();
                    sur.CleanTrianglesWithNoArea(NETUtils.Geometry.gConstants.Epsilon);
                    sur.CleanDuplicatedPointReferences();

                    // Must run before disposal and before sur.Update, so later code sees the
                    // original coordinates.
                    orgShft.Back(sur);
                    orgShft.BackPnts2(myBounds.GetAllPoints());
                    foreach (var rp in myBounds)
                        rp.Update();
                }
                sur.Update();
            }
        }

        /// <summary>
        /// Pairs for every definition of this project. It requires Defs to be loaded.
        /// </summary>
        internal IEnumerable<DiggerPair> FindPairs()
        {
            return FindPairs_ofDefs(Defs.ToArray());
        }

        /// <summary>
        /// A lazy iterator: the drawing is searched when the result is enumerated, not when this is
        /// called. Each object is paired with the first definition whose ObjName matches, ignoring
        /// case under the current culture. Objects that match no definition are skipped.
        /// </summary>
        internal static IEnumerable<DiggerPair> FindPairs_ofDefs(params IDiggerDef[] defs)
        {
            {
                // The object names are collected into an array to narrow the drawing search.
                string[] defItems = new string[defs.Length];
                int defCount = 0;
                foreach (var item in defs)
                    defItems[defCount++] = item.ObjName;

                // The search uses the default object-name layers and case settings.
                foreach (var objItem in DiggerManager.NC.Sylarel.FindObjects_ObjName(DiggerManager.DefaultObjNameLayers(false),
                                                                                    DiggerManager.DefaultObjNameCaseSet(),
                                                                                    objNames: defItems))
                {
                    var sylarelObjEx = objItem;
                    // The name is read back from the object itself. The search may return objects
                    // whose name differs from a definition only in case, and the comparison below
                    // allows that.
                    var objName = DiggerManager.GetObjName(ref sylarelObjEx, null);

                    // With duplicate definition names, only the first one gets the pair.
                    foreach (var item in defs)
                        if (item.ObjName.Equals(objName, StringComparison.CurrentCultureIgnoreCase))
                        {
                            yield return new DiggerPair(item, sylarelObjEx);
                            break;
                        }
                }
            }
        }
        /// <summary>
        /// Same name collection as FindPairs_ofDefs. It returns the layer names where matching
        /// objects lie instead of pairs.
        /// </summary>
        internal static IEnumerable<string> FindPairsLayerNames_ofDefs(params IDiggerDef[] defs)
        {
            string[] defItems = new string[defs.Length];
            int defCount = 0;
            foreach (var item in defs)
                defItems[defCount++] = item.ObjName;

            return DiggerManager.NC.Sylarel.FindLayerNames_ObjName(DiggerManager.DefaultObjNameLayers(false),
                                                                   DiggerManager.DefaultObjNameCaseSet(),
                                                                   objNames: defItems);
        }



        // LOAD / SAVE
        protected void OnAfterLoadedFromXML()
        {
            // Defs is always replaced, so it is non-null after loading even when nothing was
            // stored.
            Defs = new List<IDiggerDef>();

            if (_DefXMLs != null)
            {
                foreach (string defXml in _DefXMLs)
                {
                    if (DiggerFactory.TryCreateDef(defXml, this, out var item))
                        Defs.Add(item);
                }
            }
            // Cleared so that stale strings are not mistaken for current data. OnBeforeSaveToXML
            // rebuilds them from Defs before the next save.
            _DefXMLs = null;
        }
        /// <summary>
        /// Loads the project stored on the active drawing project. A missing, blank or unreadable
        /// property yields an empty project bound to that project name.
        /// </summary>
        public static DiggerProject ReadFromActiveNCZ()
        {
            var nczName = DiggerManager.NC.Sylarel.GetActiveNCZ();

            // The same property key that SaveToNCZ writes.
            var xml = DiggerManager.NC.Sylarel.GetPropAsString("NCDIGGER");

            DiggerProject res = null;
            // Blank XML skips deserialization. A failed deserialization leaves res null, and the
            // check below handles it.
            if (!xml.IsNullOrEmpty2(true))
                Shared.TryDeserializeFromXML(xml, out res);

            if (res == null)
                res = new DiggerProject();

            // NCZ is XmlIgnore, so it is set here rather than read from the XML.
            res.NCZ = nczName;
            // Defs is rebuilt from the serialized strings. Without this call Defs would be null
            // and FindPairs would throw.
            res.OnAfterLoadedFromXML();

            return res;
        }
        /// <summary>
        /// Serializes every definition into _DefXMLs. It must run just before serialization,
        /// because Defs itself is not serialized.
        /// </summary>
        protected void OnBeforeSaveToXML()
        {
            _DefXMLs = new NETUtils.Collections.CollectionBase<string>();
            if (Defs != null)
            {
                foreach (var def in Defs)
                {
                    _DefXMLs.Add(def.SaveToXML());
                }
            }
        }

        /// <summary>
        /// Writes this project back into its own drawing project, activating it first if needed.
        /// Returns false when activation fails or the property cannot be set. showErrorMessages
        /// only controls the warnings.
        /// </summary>
        public bool SaveToNCZ(bool showErrorMessages = true)
        {
            // Passing true asks ActivateNCZ to switch. The second check below confirms that the
            // switch happened.
            if (DiggerManager.NC.Sylarel.GetActiveNCZ() != NCZ)
                DiggerManager.NC.Sylarel.ActivateNCZ(NCZ, true); //aktif olmadıysa, aktif hale getirelim

            // Still not active means the project could not be activated, so nothing is written.
            if (DiggerManager.NC.Sylarel.GetActiveNCZ() != NCZ)
            {
                if (showErrorMessages)
                    string.Format(ml.ml_string(101, "{0} projesi bulunamadığı için Excanet için yapılan değişiklikler kaydedilemiyor!"), NCZ).NC_Message(NC_MessageType.Warning);

                return false;
            }

            OnBeforeSaveToXML();

            // The XML holds _DefXMLs, just refreshed, and not Defs, which is XmlIgnore.
            var b = DiggerManager.NC.Sylarel.SetProp("NCDIGGER", Shared.Serialize2XML(this));

            if (!b)
            {
                if (showErrorMessages)
                    ml.ml_string(102, "Excanet değişiklikleri NCZ'ye işlenemedi!").NC_Message(NC_MessageType.Error);
            }

            return b;

        }
        /// <summary>
        /// Returns the first definition whose ObjName matches, ignoring case under the current
        /// culture. Returns null for a null, empty or blank name, or when nothing matches.
        /// </summary>
        internal IDiggerDef FindDef(string objName)
        {
            // Blank names are rejected before Defs is searched.
            if (!objName.IsNullOrEmpty2(true))
            {
                foreach (var def in Defs)
                {
                    if (def.ObjName.NullProof().Equals(objName, StringComparison.CurrentCultureIgnoreCase))
                    {
                        return def;
                    }
                }
            }

            return null;
        }
        /// <summary>
        /// Removes every definition whose name matches, not just the first. Returns whether
        /// anything was removed.
        /// </summary>
        internal bool DeleteDef(string objName)
        {
            bool b = false;

            // Walks backwards so RemoveAt does not shift unvisited items. A null objName matches
            // nothing, because string.Equals with a null value returns false.
            for (int i = Defs.Count - 1; i >= 0; i--)
                if (Defs[i].ObjName.NullProof().Equals(objName, StringComparison.CurrentCultureIgnoreCase))
                {
                    Defs.RemoveAt(i);
                    b = true;
                }

            return b;
        }

    }
}
