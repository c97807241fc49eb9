/*
 * Connects the active drawing's digger definitions to the user's work in the host application.
 * Each command reads a fresh DiggerProject from the active drawing, lets the user pick drawing
 * objects, and opens the editor that matches the definition type. Objects are tied to definitions
 * only by object name. GetObjName gives an unnamed object a free name and writes it back, and
 * every selection callback compares names case-insensitively against the project's definitions.
 * Result layers are built from fixed prefixes, and IsLayerOKForObjName and DefaultObjNameLayers
 * keep them out of the pick. The file also holds the parallel-to-elevation tools and the
 * section/volume settings tab page, and several caches live in static fields shared by all calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MultiLang;
using Sylarel.Interop;
using Sylarel.Interop.NcApi;
using Sylarel.Interop.NMath;
using NETUtils;
using NETUtils.Geometry;
using NETUtils.Graph;
using NETUtils.Highlight;
using NETUtils.SylarelInterop;
using NETUtils.Threading;
using Sylarel.Digger.Settings;
using Sylarel.Digger.ToGround;
using Sylarel.Digger.ToLine;
using Sylarel.Digger.PntBased;
using Sylarel.Digger.Utils;
using Sylarel.Digger.Volume;
using Sylarel.Digger.Section;
using Sylarel.Surface.EditZ;
using Sylarel.Drawing2D.Kml;
using Sylarel.Surface;
using Sylarel.Digger.Editor;
using Sylarel.Surface.Section;
using Sylarel.Surface.Volume;
using Sylarel.Core;
using Sylarel.Interop.Extensions;
using Sylarel.Workflow.Utils.PropertyGridUtils;
using NcApi = Sylarel.Interop.NcApi;
using StringLi = Sylarel.Interop.Extensions.StringLi;
using NMath = Sylarel.Interop.NMath;
using CheckEdit = DevExpress.XtraEditors.CheckEdit;

namespace Sylarel.Digger
{
    /// <summary>
    /// All members are static, so the lazily filled fields below (settings, code list, tab control,
    /// layer-index cache) hold one value per process and keep it across changes of the active
    /// drawing until they are reset.
    /// </summary>
    public static class DiggerManager
    {
        /// <summary>
        /// Passed to the dialogs' SetHelpCode and to EditZManager as the module identifier.
        /// </summary>
        public const string MODULE_NAME = "ELRELIX";

        /// <summary>
        /// Layer that receives the name labels written by AddRemoveSegmentDefinition; that method
        /// deletes and recreates it on every run.
        /// </summary>
        const string defLayer = "KP_TANIM";

        #region Properties

        /// <summary>
        /// Null means not loaded yet; the CLCodeCollection getter fills it on first read.
        /// </summary>
        private static List<object> cLCodeCollection;

        /// <summary>
        /// Reads SylarelApplication.Current on every access, so no application reference is kept
        /// between calls.
        /// </summary>
        internal static SylarelApplication NC
        {
            get { return SylarelApplication.Current; }
        }

        /// <summary>
        /// Joins the default data path, a backslash and the active drawing's file name without its
        /// extension. No extension is added, so a drawing "X.ncz" under data path P gives P\X.
        /// </summary>
        public static String CLFilePath
        {
            get
            {
                String ncz = NC.Sylarel.GetActiveNCZ();

                return String.Format(
                   "{0}{1}{2}",
                   SettingsNET.defaultDataPath,
                   @"\",
                   Shared.GetFileNameWithoutExtension(ncz));
            }
        }
        /// <summary>
        /// Loaded from CLFilePath on the first read after the field is null, one list entry per
        /// text line. A missing file leaves an empty list, which is cached as well. The list is not
        /// reloaded when the active drawing changes; assigning null through the setter makes the
        /// next read load the file again.
        /// </summary>
        public static List<object> CLCodeCollection
        {
            get
            {
                if (cLCodeCollection == null)
                {
                    cLCodeCollection = new List<object>();
                    // With no file the empty list stays in place, so later reads also skip the
                    // disk.
                    if (File.Exists(CLFilePath))
                    {
                        using (StreamReader sr = new StreamReader(CLFilePath))
                        {
                            while (!sr.EndOfStream)
                            {
                                cLCodeCollection.Add(sr.ReadLine());
                            }
                        }
                    }
                }
                return cLCodeCollection;
            }
            set
            {
                cLCodeCollection = value;
            }
        }

        /// <summary>
        /// Three states: 0 means not probed yet, 1 means present and -1 means absent.
        /// </summary>
        static int _NETSurfExists;
        public static bool NETSurfExists
        {
            get
            {
                // The probe runs once per process. A non-null result from CreateSlopeHatch counts
                // as present, and the answer is never rechecked.
                if (_NETSurfExists == 0)
                { _NETSurfExists = NC.Sylarel.CreateSlopeHatch() != null ? 1 : -1; }
                return _NETSurfExists > 0;
            }
        }

        static String _ModuleDllPath;
        /// <summary>
        /// Calls Init first, because Init is what fills _ModuleDllPath; reading the field directly
        /// before Init would give null.
        /// </summary>
        public static string ModuleDllPath
        {
            get
            {
                Init();
                return _ModuleDllPath;
            }
        }

      

       

        static ProcessSettings _ProcessSettings;
        /// <summary>
        /// Built once from ProcessSettings.GetDefault; EditProcessSettings edits this same
        /// instance.
        /// </summary>
        internal static ProcessSettings ProcessSettings
        {
            get
            {
                if (_ProcessSettings == null)
                { _ProcessSettings = ProcessSettings.GetDefault(); }
                return _ProcessSettings;
            }
        }

        static SlopeHatchSetting hatchSetting;
        /// <summary>
        /// Created with its default constructor on first use. ShowSlopeHatchCodes passes this same
        /// instance to the property editor every time.
        /// </summary>
        public static SlopeHatchSetting HatchSetting
        {
            get
            {
                if (hatchSetting == null)
                { hatchSetting = new SlopeHatchSetting(); }
                return hatchSetting;
            }
        }

        #endregion


        #region public utility methods

        /// <summary>
        /// Opens the settings editor owned by the main window and saves the settings as the new
        /// default only when the editor returns true. The return value tells the caller whether
        /// anything was accepted.
        /// </summary>
        public static bool EditProcessSettings()
        {
            if (ProcessSettings.Edit(Shared.SylarelMainFormHandle.ToInt32()))
            {
                ProcessSettings.SaveToDefault();
                return true;
            }
            return false;
        }

        public static void ShowSlopeHatchCodes()
        {
            // The main form handle makes the property editor a child of the host window.
            PropertyEditor.EditObject(HatchSetting, SylarelApplication.MainForm.Handle.ToInt32(), "Şev Tarama Ayarları");
        }

        /// <summary>
        /// Rebuilds the label layer and writes one text label per definition pair, placed at its
        /// polyline. Old labels go away with the deleted layer, so running the command twice does
        /// not stack labels.
        /// </summary>
        public static void AddRemoveSegmentDefinition()
        {
            //Varsayılan layer oluşturuluyor.
            DeleteLayer(defLayer); //önceden varsa sil

            // The returned index is the layer every label below is placed on.
            int index_DefLayer = NC.Sylarel.LayerManager(default(NcApi.NewOne)).CreateLayer(defLayer, Color.Black, (int)AttribSet.Default, true);


            // Pairs join each definition to its drawing polyline; with no pairs the new layer
            // stays empty.
            var prj = DiggerProject.ReadFromActiveNCZ();
            List<DiggerPair> pairs = prj.FindPairs().ToList();

            if (pairs.Count != 0)
            {
                foreach (var item in pairs)
                {
                    // The 2D centroid of a self-crossing outline is not a well-defined interior
                    // point, so those polylines use Center instead.
                    NETPoint p = item.Polyline.IsSelfCrossing2D()
                        ? item.Polyline.Center
                        : item.Polyline.GetCentroid2D();

                    SylarelObjectEx no = new SylarelObjectEx();
                    NMath.Coor pnt = new NMath.Coor(p.X, p.Y);
                    // The label text is the trimmed definition name, justified middle-center on
                    // the label layer.
                    no.O = NC.Sylarel.MakeText(ref pnt, item.Name.Trim(), 4, 0, 5, 0,
                                                NMath.JustSet.jaMiddleCenter.ToChar(), index_DefLayer);

                    // MakeText only builds the object; AddObjectX puts it into the drawing.
                    NC.Sylarel.AddObjectX(ref no.O, no.Poly);
                }
            }
        }
          #endregion
        #region get helper lines

        /// <summary>
        /// Lazy iterator, so nothing runs until the caller enumerates it. With a code, the filter
        /// becomes the one layer found by _getCodeLayerName. If that search finds nothing, or no
        /// filter was given, it yields nothing.
        /// </summary>
        internal static IEnumerable<NETPoint> GetHelperPoints(string helperLines_layerFilter, string code = "")
        {
            if (!code.IsNullOrEmpty2(true)) { helperLines_layerFilter = _getCodeLayerName(helperLines_layerFilter, code); }
            if (helperLines_layerFilter.IsNullOrEmpty2(true)) yield break;
            foreach (SylarelObjectEx item in NC.Sylarel.GetSylarelObjects_OfLayers2(helperLines_layerFilter, false, false, null, CaseSets.AllOfThem2()))
            {
                SylarelObjectEx no = item;
                // Yields every coordinate of every object of any kind on the matching layers,
                // converted to NETPoint.
                foreach (var pnt in Geom.GetCoordinates(ref no, true))
                {
                    yield return pnt.ToNETPoint();
                }
            }

        }
        /// <summary>
        /// Same layer lookup as GetHelperPoints, but only line-type objects are read. Complex
        /// polylines are split, so one drawing object can yield several NETPolyLine values.
        /// </summary>
        internal static IEnumerable<NETPolyLine> GetHelperLines(string helperLines_layerFilter, string code = "")
        {
            if (!code.IsNullOrEmpty2(true)) { helperLines_layerFilter = _getCodeLayerName(helperLines_layerFilter, code); }
            if (helperLines_layerFilter.IsNullOrEmpty2(true)) yield break;
            foreach (SylarelObjectEx item in NC.Sylarel.GetSylarelObjects_OfLayers2(helperLines_layerFilter, false, false, null, CaseSets.Lines()))
            {
                SylarelObjectEx no = item;
                foreach (var item1 in Geom.ToNETPolyLine_Complex(ref no, true).AllPolyLines)
                {
                    yield return item1;
                }

            }
        }

        /// <summary>
        /// Returns the first layer, in GetLayerNames order, whose raw name contains the prefix and
        /// whose name without "_" and "$" ends with the upper-cased code. Example: prefix "HL" and
        /// code "a_1" give "A1", and layer "HL_$A_1" becomes "HLA1", which matches. Only the code
        /// is upper-cased, so "hl_a1" ("hla1") does not match. Returns "" when no layer fits.
        /// </summary>
        private static string _getCodeLayerName(string prefix, string code)
        {
            code = code.Replace("_", "").Replace("$", "").ToUpper();
            foreach (string item in NC.Sylarel.GetLayerNames())
            {
                if (item.Contains(prefix))
                {
                    string curCode = item.Replace("_", "").Replace("$", "");
                    if (curCode.EndsWith(code))
                    {
                        return item;
                    }
                }
            }
            return ("");
        }


        #endregion
        #region Highlight
        internal static NETHighlighter GetNETHighlighter(HighlightType t, HiStyle st = HiStyle.pline_jba_jma)
        {
            return HighlightManager.GetHighlighter(t, st, () =>
                {
                    NcApi.ISylarel sylarel = SylarelApplication.Current.Sylarel;
                    if (sylarel.FindLayers("KP_*", true).Count == 0)
                    {
                        DeleteLayer("@KP");
                    }
                    if (sylarel.FindLayers(Constants.LAYERNAMELINES_PREFIX + "*", true).Count == 0)
                    {
                        DeleteLayer(Constants.LAYERNAMELINES_GROUP);
                    }
                    if (sylarel.FindLayers(Constants.LAYERNAMEHATCH_PREFIX + "*", true).Count == 0)
                    {
                        DeleteLayer(Constants.LAYERNAMEHATCH_GROUP);
                    }
                });
        }


        #endregion

        #region Layers

        /// <summary>
        /// Never deletes the axis layer; every other name goes straight to the host.
        /// </summary>
        internal static void DeleteLayer(string name)
        {


            if (!name.Equals(Constants.LAYERNAME_AXIS))
            {
                NC.Sylarel.DeleteLayer(name);
            }
        }
        internal static string GetLayerName(DiggerLayer ly)
        {
            NC.Sylarel.CreateOrGetNCZLayerIndex("@KP", Color.White, false, true);
            switch (ly)
            {
                case DiggerLayer.Surface_Cut: return Constants.LAYERNAMESURFACE_PREFIX + "_" + ml.ml_string(111, ("YARMA"));
                case DiggerLayer.Surface_Fill: return Constants.LAYERNAMESURFACE_PREFIX + "_" + ml.ml_string(112, ("DOLGU"));
                case DiggerLayer.Surface_Out: return Constants.LAYERNAMESURFACE_PREFIX + "_" + ml.ml_string(222, ("DIŞ"));
                case DiggerLayer.Surface_NoData: return Constants.LAYERNAMESURFACE_PREFIX + "_" + ml.ml_string(223, ("VERİ_YOK"));
            }
            throw new ArgumentOutOfRangeException("ly");
        }
        /// <summary>
        /// Colors come from Constants and match GetLayerName case for case; the two switches must
        /// be kept in step.
        /// </summary>
        internal static Color GetLayerColor(DiggerLayer ly)
        {
            switch (ly)
            {
                case DiggerLayer.Surface_Cut: return Constants.COL_Cut;
                case DiggerLayer.Surface_Fill: return Constants.COL_Fill;
                case DiggerLayer.Surface_Out: return Constants.COL_Out;
                case DiggerLayer.Surface_NoData: return Constants.COL_NoData;
            }
            throw new ArgumentOutOfRangeException("ly");
        }

        /// <summary>
        /// Makes sure the hatch group layer exists. Unlike the surface names, the code is appended
        /// straight to the prefix with no "_".
        /// </summary>
        internal static string GetHatchLayerName(string code)
        {
            NC.Sylarel.CreateOrGetNCZLayerIndex(Constants.LAYERNAMEHATCH_GROUP, Color.White, false, true);
            return Constants.LAYERNAMEHATCH_PREFIX + code;
        }
        /// <summary>
        /// Creates or fetches the lines layer for a code with the absolute KML style. The width is
        /// set again on every call, 4 for CODE_START and 2 for any other code, so a width changed
        /// by hand is overwritten.
        /// </summary>
        internal static int GetLinesLayerIndex(string code)
        {
            NC.Sylarel.CreateOrGetNCZLayerIndex(Constants.LAYERNAMELINES_GROUP, Color.White, false, true);
            string name = Constants.LAYERNAMELINES_PREFIX + code;
            var styl = LayerHelper.GetAbsoluteKmlStyle();
            var ly = NC.Sylarel.CreateOrGetNCZLayer(name, Constants.COL_Lines, false, true, styl);
            ly.UpdateLineWidth(new LinearValue(LinearUnit.Unitless, code == Constants.CODE_START ? 4f : 2f));
            return ly.GetIndex();
        }
        /// <summary>
        /// Lazy; yields the names of existing layers that match the surface prefix followed by "*".
        /// </summary>
        internal static IEnumerable<string> GetExistingSurfaceLayers()
        {
            foreach (var item in NC.Sylarel.FindLayers(Constants.LAYERNAMESURFACE_PREFIX + "*", true))
            {
                yield return item.Name;

            }
        }
        /// <summary>
        /// Same as GetExistingSurfaceLayers for the lines prefix.
        /// </summary>
        internal static IEnumerable<string> GetExistingLinesLayers()
        {
            foreach (var item in NC.Sylarel.FindLayers(Constants.LAYERNAMELINES_PREFIX + "*", true))
            {
                yield return item.Name;
            }
        }
        internal static List<Int32> GetLinesLayerIndexes()
        {
            return NC.Sylarel.FindNCZLayerIndexes(Constants.LAYERNAMELINES_PREFIX + "*", true);

        }

        /// <summary>
        /// Deletes every module layer under a wait cursor and regenerates the view only when
        /// needed. The name list is copied with ToList first, so layers are not deleted while the
        /// host layer list is still being enumerated.
        /// </summary>
        internal static void DeleteUpdateNCZLayers()
        {
            using (Shared.CursorWait_BeginBlock())
            {
                var app = NC; bool changedDefaultOne = false;
                var lm = app.Sylarel.GetLayerManager();
                foreach (string item in GetUpdateNCZLayers(true).ToList())
                {
                    // A regen is flagged only when a deleted layer does not start with "@", has an
                    // index above 0 and is open. Deleting only group or closed layers skips the
                    // redraw.
                    if (!changedDefaultOne && !item.StartsWith("@") && lm.IndexOf(item) > 0 && lm.Find(item).IsOpen)
                    {
                        changedDefaultOne = true;
                    }
                    DiggerManager.DeleteLayer(item);
                }
                if (changedDefaultOne)
                {
                    app.Sylarel.Regen2();
                }
            }
        }

        internal static IEnumerable<string> GetUpdateNCZLayers(bool includeHatch)
        {
            yield return "@KP";
            foreach (string ly in GetExistingSurfaceLayers())
            {
                yield return ly;
            }
            foreach (string ly in GetExistingLinesLayers())
            {
                yield return ly;
            }
            yield return Constants.LAYERNAMELINES_GROUP;
            if (includeHatch) { yield return Constants.LAYERNAMEHATCH_GROUP; }

            // The second pass also catches hatch layers, which have no FindLayers pass above.
            foreach (var name in NC.Sylarel.GetLayerNames_Enumerable())
            {
                if (name.StartsWith(Constants.LAYERNAMELINES_PREFIX) ||
                    (includeHatch && name.StartsWith(Constants.LAYERNAMEHATCH_PREFIX)))
                {
                    yield return name;
                }
            }
        }

        /// <summary>
        /// Walks the host layers once, so each existing layer's index comes out at most once, even
        /// though the name list has repeats.
        /// </summary>
        internal static IEnumerable<int> GetExistingUpdateNCZLayers(bool includeHatch)
        {
            var lst = GetUpdateNCZLayers(includeHatch).ToList();

            foreach (var ly in NC.Sylarel.GetLayerList())
            {
                string name = ly.Name;

                if (lst.Contains(name))
                {
                    yield return ly.GetIndex();
                }
                else if (name.Equals("@KP"))
                {
                    yield return ly.GetIndex();
                }
                else if (name.Equals(Constants.LAYERNAMELINES_GROUP))
                {
                    yield return ly.GetIndex();
                }
                else if (includeHatch && name.Equals(Constants.LAYERNAMEHATCH_GROUP))
                {
                    yield return ly.GetIndex();
                }
            }
        }


        /// <summary>
        /// Scope object for the layer-index cache. The constructor turns the cache on with an empty
        /// dictionary; Dispose turns it off and also drops the tab-page control, so the next
        /// AddUserControl read builds a new one. A scope opened inside another replaces the outer
        /// dictionary, and disposing either one clears the cache for both.
        /// </summary>
        class disposer : IDisposable
        {
            public disposer()
            {
                dicLayer = new Dictionary<DiggerLayer, int>();
            }
            public void Dispose()
            {
                dicLayer = null;
                addUserControl = null;
            }
        }
        /// <summary>
        /// Use in a using block around many CreateOrGetLayerIndex calls so each surface layer is
        /// looked up only once.
        /// </summary>
        internal static IDisposable CreateOrGetLayerIndex_BeginSingleton()
        {
            return new disposer();
        }
        internal enum DiggerLayer
        {
            Surface_Cut, Surface_Fill, Surface_Out, Surface_NoData
        }
        static Dictionary<DiggerLayer, int> dicLayer;
        /// <summary>
        /// With a cache scope open, the first call for a kind asks the host and stores the index,
        /// and later calls return the stored value. Outside a scope every call asks the host. A
        /// layer deleted inside the scope leaves its cached index in place.
        /// </summary>
        internal static int CreateOrGetLayerIndex(DiggerLayer ly)
        {

            if (dicLayer != null)
            {
                if (dicLayer.ContainsKey(ly)) { return dicLayer[ly]; }
                var retval = _CreateOrGetLayerIndex(ly);
                dicLayer.Add(ly, retval);
                return retval;
            }
            return _CreateOrGetLayerIndex(ly);
        }
        /// <summary>
        /// Each case gets or creates the layer by its localized name and matching color.
        /// </summary>
        private static int _CreateOrGetLayerIndex(DiggerLayer ly)
        {
            switch (ly)
            {
                case DiggerLayer.Surface_Cut: return NC.Sylarel.CreateOrGetNCZLayerIndex(GetLayerName(DiggerLayer.Surface_Cut), GetLayerColor(DiggerLayer.Surface_Cut), false, true);
                case DiggerLayer.Surface_Fill: return NC.Sylarel.CreateOrGetNCZLayerIndex(GetLayerName(DiggerLayer.Surface_Fill), GetLayerColor(DiggerLayer.Surface_Fill), false, true);
                case DiggerLayer.Surface_Out: return NC.Sylarel.CreateOrGetNCZLayerIndex(GetLayerName(DiggerLayer.Surface_Out), GetLayerColor(DiggerLayer.Surface_Out), false, true);
                case DiggerLayer.Surface_NoData: return NC.Sylarel.CreateOrGetNCZLayerIndex(GetLayerName(DiggerLayer.Surface_NoData), GetLayerColor(DiggerLayer.Surface_NoData), false, true);
            }
            throw new ArgumentOutOfRangeException("ly");
        }


        #endregion
        #region Base

        /// <summary>
        /// Set before the work runs, so a failing step is not retried and a nested call returns at
        /// once.
        /// </summary>
        static bool _inited;
        /// <summary>
        /// One-time setup. The assembly resolver is installed before anything else loads module
        /// assemblies, then the module folder is taken from the executing assembly and the volume
        /// manager is started.
        /// </summary>
        public static void Init()
        {
            if (!_inited)
            {
                _inited = true;
                AssemblyResolver.Init();
                _ModuleDllPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                
                Volume.VolManager.Manager.Init();
            }
        }
        /// <summary>
        /// Only releases the host object; the static caches are left as they are.
        /// </summary>
        public static void Free()
        {
            NC.Sylarel.DisposeSafely();
        }

        /// <summary>
        /// Reads the definitions fresh from the active drawing and updates the drawing for the
        /// layers that match layerFilter.
        /// </summary>
        public static CommandResult Apply(bool createSurface, string layerFilter)
        {
            DiggerProject prj = DiggerProject.ReadFromActiveNCZ();
            return prj.UpdateNCZ_LayerFilter(createSurface, layerFilter);
        }

        /// <summary>
        /// Re-entrancy guard for ApplySelected.
        /// </summary>
        static bool _Apply_IsActive;
        /// <summary>
        /// While one run is active, a second call returns silently. The finally block clears the
        /// flag even when the update throws, so a failed run does not block later ones.
        /// </summary>
        public static void ApplySelected(string dlgCaption)
        {
            if (!_Apply_IsActive)
            {
                try
                {
                    _Apply_IsActive = true;
                    DiggerProject prj = DiggerProject.ReadFromActiveNCZ();
                    prj.UpdateNCZ_Selected(dlgCaption);
                }
                finally
                {
                    _Apply_IsActive = false;
                }
            }
        }

        #endregion

        #region Editor methods

        /// <summary>
        /// Lets the user pick one defined object and opens the editor for its definition and, if
        /// the user agrees, for every equivalent definition. With no definitions it only shows a
        /// message.
        /// </summary>
        public static void EditDef(string dlgCaption)
        {
            DiggerProject prj = DiggerProject.ReadFromActiveNCZ();
            List<DiggerPair> pairs = prj.FindPairs().ToList();
            if (pairs.Count == 0)
            {
                ml.ml_string(53, ("Projede hiç Excanet tanımı bulunmamaktadır!")).NC_Message(StringLi.NC_MessageType.Information);
                return;
            }

            List<SylarelObjectEx> lst;
            // All defined objects are highlighted while the user picks, and the highlight ends
            // when the block is left, before the editor opens.
            using (NETHighlighter hi = GetNETHighlighter(HighlightType.Brownie))
            {
                foreach (var item in pairs)
                {
                    hi.AddObjects(item.GetHighlightObjects().ToArray());
                }
                string msg = ml.ml_string(54, ("Tanım seçin..."));
                const int maxCount = 1;
                // The callback accepts only objects whose name matches a definition. Any other
                // object is NotDecided and is not taken, but GetObjName may still have written a
                // new free name into it.
                lst = SelectObjs_Count(msg, maxCount,
                    delegate(NcApi.ISylarel6BackRef backRef0, SylarelObject o0, PPLineType p0)
                    {
                        string objName = GetObjName(ref o0, backRef0, p0, prj);
                        foreach (var item in pairs)
                        {
                            if (item.Def.ObjName.Equals(objName, StringComparison.CurrentCultureIgnoreCase))
                            {
                                return NMath.SylarelResult.OkSelectionAccepted;
                            }
                        }

                        return NMath.SylarelResult.NotDecided;
                    });
            }
            if (lst.Count == 1)
            {
                var item = lst[0];
                // The name is read again from the returned object; the ref call can rename it, and
                // the updated copy is stored back into the list.
                IDiggerDef def = prj.FindDef(GetObjName(ref item, prj));
                lst[0]= item;
                // The editor receives every definition that IsEquivalentTo accepts against the
                // picked one, so one edit can change them all.
                if (def is DiggerDef_ToGround)
                {
                    DiggerDef_ToGround def0 = (DiggerDef_ToGround)def;
                    List<DiggerDef_ToGround> defs = new List<DiggerDef_ToGround>();
                    foreach (DiggerPair pair in prj.FindPairs())
                    {
                        if (pair.Def.IsEquivalentTo(def0))
                        {
                            defs.Add((DiggerDef_ToGround)pair.Def);
                        }
                    }
                    if (defs.Count > 0)
                    {
                        // May cut the list down to just the picked definition.
                        askForMultiEdit(def0, defs);
                        var edtr = new DiggerDef_ToGroundEditor(dlgCaption, defs.ToArray());
                        edtr.Show(Shared.SylarelMainFormWindow);
                    }
                }
                else if (def is DiggerDef_ToLine)
                {
                    DiggerDef_ToLine def0 = (DiggerDef_ToLine)def;
                    List<DiggerDef_ToLine> defs = new List<DiggerDef_ToLine>();
                    foreach (DiggerPair pair in prj.FindPairs())
                    {
                        if (pair.Def.IsEquivalentTo(def0))
                        {
                            defs.Add((DiggerDef_ToLine)pair.Def);
                        }
                    }
                    if (defs.Count > 0)
                    {
                        askForMultiEdit(def0, defs);
                        var edtr = new DiggerDef_ToLineEditor(dlgCaption, defs.ToArray());
                        edtr.Show_WithSylarelMainFormHandle();
                    }
                }
                else
                {
                    // Definition types other than ToGround and ToLine cannot be edited here.
                    throw new NotSupportedException();
                }
            }
        }

        /// <summary>
        /// Only asks when more than one definition shares the settings. Their objects are
        /// highlighted while the question is shown. Answer 1 (the second button) keeps only def0,
        /// and any other answer keeps all of them. The list is changed in place, so the caller's
        /// editor sees the result.
        /// </summary>
        private static void askForMultiEdit<T>(T def0, List<T> defs) where T : IDiggerDef
        {
            if (defs.Count > 1)
            {
                using (NETHighlighter hi = GetNETHighlighter(HighlightType.Select, default(HiStyle)))
                {
                    foreach (var def in defs)
                    {
                        // Definitions whose object cannot be found are simply not highlighted.
                        SylarelObjectEx tmp;
                        if (TryFindDiggerObject(def.ObjName, out tmp))
                        {
                            hi.AddObjects(tmp);
                        }
                    }
                    string m = ml.ml_string(55, ("Seçtiğiniz tanımın aynısı {0} nesnede kullanılmış. Hangileri değiştirilsin?"));

                    if (string.Format(m, defs.Count.ToString()).NC_GetMessage(ml.ml_string(56, ("Hepsi")), ml.ml_string(57, ("Seçtiğim"))) == 1)
                    {
                        defs.Clear();
                        defs.Add(def0);
                    }
                }
            }
        }

        /// <summary>
        /// Lets the user toggle defined objects on and off, then deletes the definitions of those
        /// still on and saves the project once. Nothing is saved when nothing remains selected.
        /// </summary>
        public static void DeleteDef()
        {
            DiggerProject prj = DiggerProject.ReadFromActiveNCZ();
            List<DiggerPair> pairs = prj.FindPairs().ToList();
            if (pairs.Count == 0)
            {
                ml.ml_string(53, ("Projede hiç Excanet tanımı bulunmamaktadır!")).NC_Message(StringLi.NC_MessageType.Information);
                return;
            }

            List<SylarelObjectEx> ress;
            List<string> selectedNames = new List<string>();
            using (NETHighlighter hiSelect = GetNETHighlighter(HighlightType.Select))
            using (NETHighlighter hiCurrent = GetNETHighlighter(HighlightType.Brownie))
            {
                foreach (var item in pairs)
                {
                    hiCurrent.AddObjects(item.GetHighlightObjects().ToArray());
                }
                string msg = ml.ml_string(58, ("Silinecek tanımları seçin..."));
                string selectionQuestion = (ml.ml_string(59, ("Seçilen {0} tanım silinsin mi?")));
                // Selection is limited to the layers that hold a defined object name.
                ress = SelectObjs(msg, selectionQuestion, GetExistingObjLayerNamesFilter(),
                delegate(NcApi.ISylarel6BackRef backRef0, SylarelObject o0, PPLineType p0)
                {
                    if (IsLayerOKForObjName(o0.LayerName))
                    {
                        string objName = GetObjName(ref o0, backRef0, p0, prj);
                        foreach (var item in pairs)
                        {
                            if (item.Def.ObjName.Equals(objName, StringComparison.CurrentCultureIgnoreCase))
                            {
                                // A second pick of the same name turns it off again.
                                if (!selectedNames.Contains(objName)) { selectedNames.Add(objName); }
                                else { selectedNames.Remove(objName); }

                                hiSelect.Reset();
                                // The select highlight is rebuilt from the whole name list after
                                // each toggle, so a deselected object loses its highlight.
                                foreach (var item1 in selectedNames) { hiSelect.AddObjects(NC.Sylarel.FindObjects_ObjName(Digger.DiggerManager.DefaultObjNameLayers(false), Digger.DiggerManager.DefaultObjNameCaseSet(), false, item1).ToArray()); }

                                return NMath.SylarelResult.OkSelectionAccepted;
                            }
                        }
                        return NMath.SylarelResult.NotDecided;
                    }
                    return NMath.SylarelResult.NotDecided;
                }
                );
            }
            // Only the objects returned by the selection whose names are still toggled on are
            // deleted, so a definition picked a second time to deselect it stays.
            ress.RemoveAll(a => { var tmp = a; return !selectedNames.Contains(GetObjName(ref tmp)); });
            // Cleared only after the filter above has used it.
            selectedNames.Clear();

            if (ress.Count > 0)
            {
                foreach (var item in ress)
                {
                    var tmp = item;
                    // The project is saved only after all deletions are done.
                    prj.DeleteDef(GetObjName(ref tmp));
                }
                prj.SaveToNCZ(true);
            }
        }

        /// <summary>
        /// Needs EditorBase.CanShowEditor; highlights the existing ToGround definitions, lets the
        /// user pick several objects, and opens one editor for all of them. Nothing opens when the
        /// pick is stopped or empty.
        /// </summary>
        public static void Define_DigToGround_WithGUI(string dlgCaption)
        {
            if (EditorBase.CanShowEditor())
            {
                List<DiggerDef_ToGround> defs = null;
                using (NETHighlighter hi = GetNETHighlighter(HighlightType.Brownie))
                {
                    var prj = DiggerProject.ReadFromActiveNCZ();
                    List<SylarelObjectEx> lst = new List<SylarelObjectEx>();
                    foreach (var item in prj.FindPairs())
                    {
                        if (item.Def is DiggerDef_ToGround)
                        {
                            lst.AddRange(item.GetHighlightObjects());
                        }
                    }
                    hi.AddObjects(lst.ToArray());
                    // Several objects may be picked, and the user is asked before existing
                    // definitions with different settings are taken over.
                    defs = SelectDefs_New<DiggerDef_ToGround>(DiggerDef_ToGround.Create, true, false);
                }
                if (defs != null && defs.Count > 0)
                {
                    var edtr = new DiggerDef_ToGroundEditor(dlgCaption, defs.ToArray());
                    edtr.Show_WithSylarelMainFormHandle();
                }
            }
        }
        /// <summary>
        /// Same flow as the ToGround command, but only one object can be picked.
        /// </summary>
        public static void Define_DigToLine_WithGUI(string dlgCaption)
        {
            if (EditorBase.CanShowEditor())
            {
                List<DiggerDef_ToLine> defs = null;
                using (NETHighlighter hi = GetNETHighlighter(HighlightType.Brownie))
                {
                    var prj = DiggerProject.ReadFromActiveNCZ();
                    var prs = prj.FindPairs().ToList();
                    foreach (var item in prs)
                    {
                        if (item.Def is DiggerDef_ToLine)
                        {
                            hi.AddObjects(item.GetHighlightObjects().ToArray());

                        }
                    }
                    defs = SelectDefs_New<DiggerDef_ToLine>(DiggerDef_ToLine.Create, multi: false, acceptSameTypesWithoutAsking: false);
               
                }
                if (defs != null && defs.Count > 0)
                {
                    var edtr = new DiggerDef_ToLineEditor(dlgCaption, defs.ToArray());
                    edtr.Show_WithSylarelMainFormHandle();
                }
            }
        }

        /// <summary>
        /// Same flow again, with several picks and no question when an object already has a
        /// point-based definition.
        /// </summary>
        public static void Define_DigPntBased_WithGUI(string dlgCaption)
        {
            if (EditorBase.CanShowEditor())
            {
                List<DiggerDef_PntBased> defs = null;
                using (NETHighlighter hi = GetNETHighlighter(HighlightType.Brownie))
                {
                    var prj = DiggerProject.ReadFromActiveNCZ();
                    List<SylarelObjectEx> lst = new List<SylarelObjectEx>();
                    foreach (var item in prj.FindPairs())
                    {
                        if (item.Def is DiggerDef_PntBased)
                        {
                            lst.AddRange(item.GetHighlightObjects());
                        }
                    }
                    hi.AddObjects(lst.ToArray());
                    defs = SelectDefs_New<DiggerDef_PntBased>(DiggerDef_PntBased.Create,
                    acceptSameTypesWithoutAsking: true, multi: true);
                }
                if (defs != null && defs.Count > 0)
                {
                    var edtr = new DiggerDef_PntBasedEditor(dlgCaption, defs.ToArray());
                    edtr.Show_WithSylarelMainFormHandle();
                }
            }
        }

        /// <summary>
        /// Factory for a new definition. oldDef is the definition being replaced, or null when the
        /// object had none.
        /// </summary>
        internal delegate IDiggerDef createDef(DiggerProject prj, string objName, DigStyle st, IDiggerDef oldDef);
        /// <summary>
        /// Two-step pick: selectFirstDef takes one object and fixes open or closed, then, for
        /// multi, selectDefs adds more of the same kind. dicSelected holds the names accepted in
        /// this run. Definitions whose name was toggled off are dropped at the end, and a stop
        /// clears the whole result. New definitions are added to this project instance, which is
        /// not saved here.
        /// </summary>
        internal static List<T> SelectDefs_New<T>(createDef createFunc, bool multi, bool acceptSameTypesWithoutAsking) where T : IDiggerDef
        {
            List<T> list = new List<T>();
            using (NETHighlighter hi = GetNETHighlighter(HighlightType.Select))
            {
                bool hiFirst = true;

                Dictionary<string, bool> dicSelected = new Dictionary<string, bool>();

                DiggerProject prj = DiggerProject.ReadFromActiveNCZ();


                bool changeAll = false;
                bool stopped = false;
                bool isClosed;
                T def;
                // The first pick decides isClosed and gives defFirst, which later picks are
                // compared against.
                if (selectFirstDef(prj, hi, ref hiFirst, createFunc, dicSelected, ref changeAll, ref stopped, out isClosed, out def, acceptSameTypesWithoutAsking))
                {
                    list.Add(def);
                    if (multi)
                    {
                        // Pending window messages are processed before the second selection
                        // starts.
                        NETUtils.Shared.DoEvents();
                        list.AddRange(selectDefs<T>(prj, hi, ref hiFirst, dicSelected, def, createFunc, isClosed, ref changeAll, ref stopped,
                        multi, acceptSameTypesWithoutAsking)
                            );
                    }
                }

                // Runs backwards so RemoveAt does not shift items that are still to be checked.
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    if (!dicSelected.ContainsKey(list[i].ObjName))
                    { list.RemoveAt(i); }
                }
                if (stopped)
                {
                    list.Clear();
                }
            }
            return list;
        }
        /// <summary>
        /// Like SelectDefs_New but without a first pick or reference definition, so the "different
        /// settings" question never comes up. dicExclude is used as the selected-name set: its
        /// names count as already picked, and picking one of them again after the time window below
        /// removes it from the caller's dictionary.
        /// </summary>
        internal static List<T> SelectDefs_Add<T>(createDef createFunc, bool isClosed, Dictionary<string, bool> dicExclude, bool multi, bool acceptSameTypesWithoutAsking, string msg = "", string selectionQuestion = "") where T : IDiggerDef
        {
            List<T> list = new List<T>();
            using (NETHighlighter hi = GetNETHighlighter(HighlightType.Select))
            {
                bool hiFirst = true;

                DiggerProject prj = DiggerProject.ReadFromActiveNCZ();


                bool changeAll = false;
                bool stopped = false;

                list.AddRange(selectDefs<T>(prj, hi, ref hiFirst, dicExclude, default(T), createFunc, isClosed,
                ref changeAll, ref stopped, multi, acceptSameTypesWithoutAsking,
                msg, selectionQuestion));

                if (stopped)
                {
                    list.Clear();
                }


            }
            return list;
        }
        /// <summary>
        /// The rebuild goes through DelayedSingleCall keyed on the highlighter with a 500 ms delay.
        /// It reads dicSelected when it runs, not when it is scheduled.
        /// </summary>
        private static void _updateHi(NETHighlighter hi, Dictionary<string, bool> dicSelected)
        {
            NETUtils.Threading.Utils.DelayedSingleCall(hi, () => __updateHi(hi, dicSelected), 500, true);
        }
        /// <summary>
        /// Any failure while rebuilding clears the highlight instead of passing the exception to
        /// the selection loop.
        /// </summary>
        private static void __updateHi(NETHighlighter hi, Dictionary<string, bool> dicSelected)
        {
            try
            {
                hi.Reset();
                foreach (var item in dicSelected.Keys)
                {
                    hi.AddObjects(
                        NC.Sylarel.FindObjects_ObjName(
                        DefaultObjNameLayers(false), DefaultObjNameCaseSet(), false, item).ToArray());
                }
            }
            catch (Exception)
            {
                hi.Reset();
            }
        }
        /// <summary>
        /// Multi-pick loop. Each accepted object adds a definition, and a later pick of an accepted
        /// name removes it again. ref parameters cannot be used inside a lambda, so changeAll and
        /// stopped are copied into locals and written back after the selection ends.
        /// </summary>
        private static List<T> selectDefs<T>(DiggerProject prj, NETHighlighter hi, ref bool hiFirst, Dictionary<string, bool> dicSelected, T defFirst, createDef createFunc, bool isClosed, ref bool changeAll, ref bool stopped, bool multi, bool acceptSameTypesWithoutAsking,
        string msg="", string selectionQuestion="")
            where T : IDiggerDef
        {
            List<T> retval = new List<T>();
            using (WalkerFactory.BeginSelectWalkerBlock())
            {
                if (!stopped)
                {
                    bool changeAll1 = changeAll;
                    bool stopped1 = stopped;
                    // Restarted in the finally block after every callback, so it measures the time
                    // since the previous callback.
                    Stopwatch sw = Stopwatch.StartNew();
                   


                    Sylarel.Interop.SylarelInteropExtensions.AccHandler acc = (backRef0, o0, p0) =>
                    {
                        try
                        {
                            if (IsLayerOKForObjName(o0.LayerName))
                            {
                                // Once a prompt has stopped the run, any further hit ends the
                                // selection.
                                if (stopped1) { return SylarelResult.ExitSelection; }

                                // Within 1000 ms of the previous callback a hit is not read as a
                                // toggle-off. It goes to controlledGet, which returns NotDecided
                                // for names already picked. Example: A is picked at 0 s and
                                // reported again at 0.3 s, so it stays selected; a pick of A at 5
                                // s removes it.
                                bool skipProcess = sw.ElapsedMilliseconds < 1000;
                                string objName = GetObjName(ref o0, backRef0, p0, prj);
                                // The name, possibly just assigned, is stored on the callback's
                                // copy of the object.
                                o0.ObjName = objName;
                                if (skipProcess || !dicSelected.ContainsKey(objName))
                                {
                                    T curr;
                                    var retval0 = controlledGet(prj, ref objName, backRef0, ref o0, p0, dicSelected, isClosed,
                                        ref changeAll1, ref stopped1, defFirst, createFunc, out curr, acceptSameTypesWithoutAsking);
                                    if (retval0 == SylarelResult.OkSelectionAccepted)
                                    {
                                        retval.Add(curr);
                                        _updateHi(hi, dicSelected);
                                    }

                                    return retval0;
                                }
                                else
                                {
                                    // Iterates a copy, because the same list is changed inside the
                                    // loop.
                                    foreach (var item in retval.ToList().Where((a) => a.ObjName == objName)) { retval.Remove(item); }
                                    dicSelected.Remove(objName);
                                    _updateHi(hi, dicSelected);
                                    return SylarelResult.NotDecided;
                                }

                            }
                            return SylarelResult.NotDecided;
                        }
                        finally
                        {
                            sw = Stopwatch.StartNew();
                        }
                    };

                    // The default prompt asks for areas or lines depending on what the first pick
                    // was.
                    msg = msg.IsNullOrEmpty2(true) ?
                        string.Format(ml.ml_string(60, ("{0} seçin...")), isClosed ? ml.ml_string(61, ("Alanları")) : ml.ml_string(62, ("Çizgileri"))) :
                       msg;
                    // A single pick uses the count-limited selection. A multi pick uses SelectObjs
                    // with an empty filter, which becomes the module-layer exclusion filter. An
                    // empty selection result throws away everything collected.
                    if (!multi)
                    {
                        if (SelectObjs_Count(msg, 1, acc).Count == 0)
                        {
                            retval.Clear();
                        }
                    }
                    else if (SelectObjs(msg, selectionQuestion, "", acc).Count == 0)
                    {
                        retval.Clear();
                    }

                    // Written back so the caller sees a stop or a "yes to all" given during this
                    // selection.
                    changeAll = changeAll1;
                    stopped = stopped1;
                }

            }



            return retval;
        }

        

        /// <summary>
        /// Takes exactly one object with the default acceptor, which refuses module layers. It
        /// decides isClosed from that object and passes it through controlledGet. Returns false,
        /// with isClosed false and no definition, when nothing is picked or the pick is not
        /// accepted.
        /// </summary>
        private static bool selectFirstDef<T>(DiggerProject prj, NETHighlighter hi, ref bool hiFirst, createDef createFunc, Dictionary<string, bool> dicSelected, ref bool changeAll, ref bool stopped, out bool isClosed, out  T selected, bool acceptSameTypesWithoutAsking) where T : IDiggerDef
        {
            using (WalkerFactory.BeginSelectWalkerBlock())
            {
                string selMsg = ml.ml_string(63, ("Çizgi veya alan seçin..."));
                const int maxCount = 1;

                var lst = SelectObjs_Count(selMsg, maxCount);

                if (lst.Count == 1)
                {
                    var item0 = lst[0];
                    // Every later pick in the run must match this open or closed state;
                    // controlledGet refuses the others.
                    isClosed = (Boolean)item0.P.IsClosed;

                    string objName = GetObjName(ref item0,  prj);
                    // The first call replaces whatever the highlighter held; later calls add to
                    // it.
                    if (hiFirst)
                    {
                        hiFirst = false;
                        hi.SetObjects(NC.Sylarel.FindObjects_ObjName(
                            DefaultObjNameLayers(false), DefaultObjNameCaseSet(), false, objName).ToArray());
                    }
                    else
                    {
                        hi.AddObjects(NC.Sylarel.FindObjects_ObjName(
                            DefaultObjNameLayers(false), DefaultObjNameCaseSet(), false, objName).ToArray());
                    }

                    SylarelObject ncObj = item0.O;
                    if (controlledGet(prj, ref objName, item0.BackRef, ref ncObj, item0.P, dicSelected, isClosed,
                        ref changeAll, ref stopped, default(T), createFunc, out selected, acceptSameTypesWithoutAsking) ==
                        SylarelResult.OkSelectionAccepted)
                    {
                        return true;
                    }


                }
                isClosed = false;
                selected = default(T);
                return false;

            }

        }
        /// <summary>
        /// Decides whether one picked object is accepted and which definition it gets. It may
        /// create, replace or reuse a definition in prj.Defs, and each accepted name is added to
        /// dicSelected so it is not taken twice. ExitSelection is returned once stopped is set,
        /// including when it is set here.
        /// </summary>
        private static SylarelResult controlledGet<T>(DiggerProject prj, ref string objName, NcApi.ISylarel6BackRef backRef, ref SylarelObject ncObj, PPLineType pp, Dictionary<string, bool> dicSelected, bool isClosed,
        ref bool changeAll, ref bool stopped, T defFirst, createDef createFunc, out T def, bool acceptSameTypesWithoutAsking)
            where T : IDiggerDef
        {
            var st = (isClosed ? DigStyle.Area : DigStyle.Line);
            if (stopped) { def = default(T); return SylarelResult.ExitSelection; }
            // Objects with the wrong open or closed state and names already picked are skipped
            // without any question.
            if ((Boolean)pp.IsClosed != isClosed || dicSelected.ContainsKey(objName)) { def = default(T); return SylarelResult.NotDecided; }

            IDiggerDef item = prj.FindDef(objName);
            // If the object has no definition yet, a new one is created with DigStyle.Area for
            // areas or Line for lines. The name is read again first, so an unnamed object gets a
            // free name written back to it.
            if (item == null)
            {
                objName = GetObjName(ref ncObj, backRef, pp, prj);
                // The factory gets null as oldDef here, because there was no definition.
                def = (T)createFunc(prj, objName, st, item); prj.Defs.Add(def);
                dicSelected.Add(objName, false);
                return SylarelResult.OkSelectionAccepted;
            }
            if (item.GetType() != typeof(T))
            {
                if (!changeAll)
                {
                    string msg = string.Format(ml.ml_string(64, ("Seçilen {0} bir '{1}' tanımı yapılmış. Değiştirmek istiyor musunuz?")), isClosed ? ml.ml_string(65, ("alana")) : ml.ml_string(66, ("çizgiye")), item.StyleName);
                    // Button result indices: 1 (yes to all) replaces and also sets changeAll, so later
                    // conflicts are replaced without asking. 0 (yes) replaces only this definition, 2
                    // skips the object, and any other value stops the whole selection.
                    int ret0 = msg.NC_GetMessage2(ButtonType.yes, ButtonType.yesToAll, ButtonType.no, ButtonType.cancel);

                    if (ret0 == 1)
                    {
                        changeAll = true;
                        prj.Defs.Remove(item);
                        // The old definition is passed to the factory so the new one can be built
                        // from it.
                        def = (T)createFunc(prj, objName, st, item); prj.Defs.Add(def);
                        dicSelected.Add(objName, false); return SylarelResult.OkSelectionAccepted;
                    }
                    else if (ret0 == 0)
                    {
                        prj.Defs.Remove(item);
                        def = (T)createFunc(prj, objName, st, item); prj.Defs.Add(def);
                        dicSelected.Add(objName, false); return SylarelResult.OkSelectionAccepted;
                    }
                    else if (ret0 == 2)
                    {
                        def = default(T);
                        return SylarelResult.NotDecided;
                    }
                    else
                    {
                        def = default(T);
                        stopped = true;
                        return SylarelResult.ExitSelection;
                    }
                }
                // Once changeAll is set, a definition of a different type is replaced without a
                // prompt.
                prj.Defs.Remove(item);
                def = (T)createFunc(prj, objName, st, item); prj.Defs.Add(def);
                dicSelected.Add(objName, false);
                return SylarelResult.OkSelectionAccepted;


            }
            // Same-type case. The existing definition is reused unless a first definition exists,
            // differs from it and neither acceptSameTypesWithoutAsking nor changeAll is set.
            // Example: defFirst has one slope and this object's definition another, so the user is
            // asked, and yes creates a new definition from the old one.
            def = (T)item; if (!acceptSameTypesWithoutAsking && !changeAll && defFirst != null && !defFirst.IsEquivalentTo(def))
            {
                const string Msg = ("Seçilen {0} farklı bir '{1}' tanımı yapılmış. Değiştirmek istiyor musunuz?");
                var m = String.Format(ml.ml_string(67, (Msg)), isClosed ? ml.ml_string(65, ("alana")) : ml.ml_string(66, ("çizgiye")), item.StyleName);
                int ret0 = m.NC_GetMessage2(ButtonType.yes, ButtonType.yesToAll, ButtonType.no, ButtonType.cancel);
                if (ret0 == 1)
                {
                    changeAll = true;
                    prj.Defs.Remove(item);
                    def = (T)createFunc(prj, objName, st, item);
                    prj.Defs.Add(def);
                    dicSelected.Add(objName, false);
                    return SylarelResult.OkSelectionAccepted;
                }
                else if (ret0 == 0)
                {
                    prj.Defs.Remove(item);
                    def = (T)createFunc(prj, objName, st, item);
                    prj.Defs.Add(def);
                    dicSelected.Add(objName, false);
                    return SylarelResult.OkSelectionAccepted;
                }
                else if (ret0 == 2)
                {
                    def = default(T);
                    return SylarelResult.NotDecided;
                }
                else
                {
                    def = default(T);
                    stopped = true;
                    return SylarelResult.ExitSelection;
                }
            }
            else
            {
                // Reused as it is; only the name is marked as picked.
                dicSelected.Add(objName, false); return SylarelResult.OkSelectionAccepted;
            }
        }
        #endregion

        #region Selection

        /// <summary>
        /// Toggle-pick restricted to the names in dicSelectFrom and to the layers holding them,
        /// joined with "+". Returns the names still toggled on, or an empty list when the selection
        /// returned nothing.
        /// </summary>
        internal static List<string> SelectFrom(string msg, string selectionQuestion, Dictionary<string, bool> dicSelectFrom)
        {
            using (NETHighlighter hi = GetNETHighlighter(HighlightType.Select))
            {
                List<string> retval = new List<string>();

                if (SelectObjs(msg,
              selectionQuestion, GetObjLayerNames(dicSelectFrom.Keys).CombineItems2("+"),
             delegate(NcApi.ISylarel6BackRef backRef0, SylarelObject o0, PPLineType p0)
             {
                 if (IsLayerOKForObjName(o0.LayerName))
                 {
                     // Called without a project, so naming an unnamed object makes GetFreeObjName
                     // read the project again.
                     string curName = GetObjName(ref o0, backRef0, p0);
                     if (dicSelectFrom.ContainsKey(curName))
                     {
                         if (!retval.Contains(curName)) { retval.Add(curName); }
                         else { retval.Remove(curName); }

                         hi.Reset();
                         foreach (var name in retval) { hi.AddObjects(NC.Sylarel.FindObjects_ObjName(Digger.DiggerManager.DefaultObjNameLayers(false), Digger.DiggerManager.DefaultObjNameCaseSet(), false, name).ToArray()); }
                         return SylarelResult.OkSelectionAccepted;
                     }
                     return SylarelResult.NotDecided;
                 }
                 return SylarelResult.NotDecided;
             }
             ).Count == 0)
                {
                    retval.Clear();
                }
                return retval;
            }
        }


        /// <summary>
        /// One-shot switch: when true, the first callback of SelectDiggerPairsFromSylarel takes all
        /// pairs at once. It is reset to false in that method's finally block, even after an error.
        /// </summary>
        public static bool useSelectAll { get; set; }

        /// <summary>
        /// Returns the picked pairs. Empty pairs means every pair in the project; with none at all,
        /// a message is shown and an empty list is returned. A maxSelectCount of zero or less
        /// allows unlimited toggling on the defined-object layers; a positive value uses a
        /// count-limited pick with no layer filter.
        /// </summary>
        internal static List<DiggerPair> SelectDiggerPairsFromSylarel(string message, string selectionQuestion = "", int maxSelectCount = -1, params DiggerPair[] pairs)
        {

                List<DiggerPair> retval = new List<DiggerPair>();
                try
                {

                    DiggerProject prj = DiggerProject.ReadFromActiveNCZ();
                    if (pairs == null || pairs.Length == 0) { pairs = prj.FindPairs().ToArray(); }
                    if (pairs.Length == 0) { ml.ml_string(68, ("Excanet tanımı bulunamadı!")).NC_Message(StringLi.NC_MessageType.Information); }
                    else
                    {
                        List<SylarelObjectEx> lst;
                        using (NETHighlighter hiSelect = GetNETHighlighter(HighlightType.Select))
                        using (NETHighlighter hiCurrent = GetNETHighlighter(HighlightType.Brownie))
                        {
                            List<SylarelObjectEx> lstAdd=new List<SylarelObjectEx>();
                            foreach (var item in pairs)
                            {

                                lstAdd.AddRange(item.GetHighlightObjects());
                            }
                            hiCurrent.AddObjects(lstAdd.ToArray());

                            SylarelInteropExtensions.AccHandler acc = delegate(NcApi.ISylarel6BackRef backRef0, SylarelObject o0, PPLineType p0)
                                        {
                                            if (useSelectAll)
                                            {
                                                // Adds all pairs only while the result does not
                                                // already hold that many, so repeated callbacks do
                                                // not add them again.
                                                if (retval.Count != pairs.Count())
                                                {
                                                    hiSelect.AddObjects(lstAdd);
                                                    retval.AddRange(pairs);
                                                }
                                                return SylarelResult.OkSelectionAccepted;
                                            }
                                            if (IsLayerOKForObjName(o0.LayerName))
                                            {
                                                string objName = GetObjName(ref o0, backRef0, p0, prj);
                                                foreach (var item in pairs)
                                                {
                                                    if (item.Def.ObjName.Equals(objName, StringComparison.CurrentCultureIgnoreCase))
                                                    {
                                                        if (!retval.Contains(item))
                                                        {
                                                            hiSelect.AddObjects(NC.Sylarel.Create_SylarelObjectEx(o0, p0, backRef0));
                                                            // Open polylines also get their direction arrow
                                                            // highlighted.
                                                            if (!item.Polyline.IsClosed) { hiSelect.AddObjects(item.getArrow(item.Polyline)); }
                                                            retval.Add(item);

                                                            return SylarelResult.OkSelectionAccepted;
                                                        }
                                                        else
                                                        {
                                                            // On deselect the highlight is rebuilt from the
                                                            // remaining pairs, and the callback falls through to
                                                            // NotDecided.
                                                            hiSelect.Reset();
                                                            retval.Remove(item);
                                                            foreach (var item1 in retval)
                                                            {
                                                                hiSelect.AddObjects(NC.Sylarel.FindObjects_ObjName(Digger.DiggerManager.DefaultObjNameLayers(false), Digger.DiggerManager.DefaultObjNameCaseSet(), false, item1.Def.ObjName).ToArray());
                                                                if (!item1.Polyline.IsClosed) { hiSelect.AddObjects(item1.getArrow(item1.Polyline)); }
                                                            }
                                                        }
                                                    }
                                                }

                                                return SylarelResult.NotDecided;
                                            }
                                            return SylarelResult.NotDecided;
                                        };
                            lst = maxSelectCount <= 0 ? SelectObjs(message, selectionQuestion, GetExistingObjLayerNamesFilter(), acc) : SelectObjs_Count(message, maxSelectCount,acc);
                            // An empty selection result discards whatever the callback collected.
                            if (lst.Count == 0) retval.Clear();

                        }
                    }
                }
                finally
                {
                    useSelectAll = false;
                }
                return retval;
            }

        /// <summary>
        /// Layer filter string, joined with "+", made of the layers that hold a defined object's
        /// name.
        /// </summary>
        internal static String GetExistingObjLayerNamesFilter()
        {
            return GetObjLayerNames(GetExistingObjNames()).CombineItems2("+");
        }


        
        internal static IEnumerable<string> GetObjLayerNames(IEnumerable<string> objNames)
        {
            return NC.Sylarel.FindLayerNames_ObjName(DefaultObjNameLayers(false), DefaultObjNameCaseSet(), false, objNames.ToArray());
        }
        /// <summary>
        /// Names of all defined objects in the active drawing's project, with repeats removed.
        /// </summary>
        internal static List<string> GetExistingObjNames()
        {
            List<string> retval = new List<string>();

            foreach (var item in DiggerProject.ReadFromActiveNCZ().FindPairs())
            {
                retval.Add(item.Def.ObjName);
            }
            retval.RemoveDuplicated(true);
            return retval;
        }

        /// <summary>
        /// A blank or "*" filter is replaced with an exclusion of the "KP_", lines and hatch
        /// prefixes; with prefixes L and H it becomes "-(KP_*+L*+H*)". Module layers are therefore
        /// never offered, and the acceptor also refuses them by name.
        /// </summary>
        internal static List<SylarelObjectEx> SelectObjs(string message, string selectionQuestion, string layerNameFilter, SylarelInteropExtensions.AccHandler acc = null)
        {

            if (acc == null) { acc = defaultSelectObjAcc; }

            if (layerNameFilter.IsNullOrEmpty2(true) || layerNameFilter.Trim().Equals("*", StringComparison.InvariantCultureIgnoreCase))
            {
                layerNameFilter = string.Format(
                    "-({0}*+{1}*+{2}*)", "KP_", Constants.LAYERNAMELINES_PREFIX, Constants.LAYERNAMEHATCH_PREFIX);
            }
            return NC.Sylarel.SelectACC(message, CaseSets.Lines(), acc, layerNameFilter, selectionQuestion);
        }
        /// <summary>
        /// No layer filter here, so the default acceptor alone keeps module layers out.
        /// </summary>
        internal static List<SylarelObjectEx> SelectObjs_Count(string message, int count, SylarelInteropExtensions.AccHandler acc = null)
        {
            if (acc == null) { acc = defaultSelectObjAcc; }

            return NC.Sylarel.SelectACC_Count(message, count, CaseSets.Lines(), acc);
        }
        /// <summary>
        /// Accepts any object not on a module layer; used when the caller passes no acceptor.
        /// </summary>
        private static SylarelResult defaultSelectObjAcc(NcApi.ISylarel6BackRef backRef0, SylarelObject o0, PPLineType p0)
        {
            if (!IsLayerOKForObjName(o0.LayerName)) return SylarelResult.NotDecided;
            return SylarelResult.OkSelectionAccepted;
        }

        #endregion
        #region Util for Digger

        /// <summary>
        /// Same layer test as IsLayerOKForObjName, applied to an object.
        /// </summary>
        internal static Boolean ObjAcceptor(SylarelObjectEx obj)
        {
            return IsLayerOKForObjName(obj.O.LayerName);
        }


        /// <summary>
        /// Starts from candidate, or "KP_1" when candidate is blank, and calls Rename until the
        /// name is used neither by a drawing object matching "KP_*" nor by a project definition.
        /// Comparisons ignore case, so "kp_1" counts as taken. The project is read from the drawing
        /// only once, and only when a name passes the drawing check.
        /// </summary>
        internal static string GetFreeObjName(DiggerProject prj = null, string candidate = "",
            LayerCaseSet layerCases = null, CaseSet objectCases = null)
        {
            List<string> lst = new List<string>();
            foreach (string item in NC.Sylarel.GetObjectNames(
                                             null, null, true,
                                             "KP_*"))
            {
                lst.Add(item);
            }
            string retval = !candidate.IsNullOrEmpty_Trim() ? candidate : "KP_1";
            bool exists = true;
            while (exists)
            {
                exists = false;
                foreach (var item in lst)
                {
                    if (retval.Equals(item, StringComparison.CurrentCultureIgnoreCase))
                    { exists = true; }
                }
                if (!exists)
                {
                    if (prj == null) { prj = DiggerProject.ReadFromActiveNCZ(); }

                    foreach (var item in prj.Defs)
                    {
                        if (retval.Equals(item.ObjName, StringComparison.CurrentCultureIgnoreCase))
                        {
                            exists = true;
                        }
                    }
                }
                if (exists)
                {
                    retval = retval.Rename();
                }
            }

            return retval;
        }


        /// <summary>
        /// Without a back reference only the in-memory object gets the name; with one it is also
        /// written to the drawing.
        /// </summary>
        internal static void SetObjName(ref NMath.SylarelObjectEx obj, string objName)
        {
            obj.O.ObjName = objName;
            if (obj.BackRef != null)
            {
                obj.BackRef.PutObject(ref obj.O, obj.P);
            }
        }
        /// <summary>
        /// Reading a blank or whitespace name assigns a free name and writes it back, so a plain
        /// read can change the drawing.
        /// </summary>
        internal static string GetObjName(ref SylarelObjectEx obj, DiggerProject prj = null)
        {
            string retval = obj.O.ObjName;
            if (retval.IsNullOrEmpty_Trim())
            {
                retval = (DiggerManager.GetFreeObjName(prj));
                SetObjName(ref obj, retval);
            }
            return retval;
        }


        internal static void SetObjName(ref SylarelObject o, NcApi.ISylarel6BackRef br, PPLineType pp, string objName)
        {
            o.ObjName = objName;
            if (br != null)
            {
                br.PutObject(ref o, pp);
            }
        }
        /// <summary>
        /// Same lazy naming as the SylarelObjectEx overload, written back through the selection
        /// back reference when one is given.
        /// </summary>
        internal static string GetObjName(ref SylarelObject o, NcApi.ISylarel6BackRef br, PPLineType pp, DiggerProject prj = null)
        {
            string retval = o.ObjName;
            if (retval.IsNullOrEmpty_Trim())
            {
                retval = DiggerManager.GetFreeObjName(prj);
                SetObjName(ref o, br, pp, retval);
            }
            return retval;
        }

        /// <summary>
        /// Name lookups search line-type objects only.
        /// </summary>
        internal static CaseSet DefaultObjNameCaseSet()
        {
            return CaseSets.Lines();
        }
        /// <summary>
        /// Starts from all layers, removes the closed ones and then the module layers. includeHatch
        /// also removes the hatch layers, so with false hatch layers are still searched, although
        /// IsLayerOKForObjName always refuses them.
        /// </summary>
        internal static LayerCaseSet DefaultObjNameLayers(bool includeHatch)
        {
            var retval = Core.CaseOf<LayerCaseSet, LayerCaseSetValue, ushort>.AllOfThem();
            retval.ExcludeClosedLayers();
            foreach (var item in _getDefaultObjNameLayers(includeHatch))
            {
                retval.Exclude(item);
            }

            return retval;
        }
        /// <summary>
        /// Yields the byte index of each "KP_" or lines layer, plus hatch layers when asked, for
        /// the exclusion above.
        /// </summary>
        private static IEnumerable<byte> _getDefaultObjNameLayers(bool includeHatch)
        {
            foreach (var item1 in NC.Sylarel.GetLayerList())
            {
                if (item1.Name().StartsWith("KP_") ||
                     item1.Name().StartsWith(Constants.LAYERNAMELINES_PREFIX) ||
                    (includeHatch && item1.Name().StartsWith(Constants.LAYERNAMEHATCH_PREFIX)))
                {
                    yield return item1.GetIndexAsByte();
                }
            }
        }


        /// <summary>
        /// Refuses the "KP_", lines and hatch prefixes. StartsWith(string) compares
        /// case-sensitively under the current culture, so a lower-case "kp_" layer passes.
        /// </summary>
        internal static bool IsLayerOKForObjName(string layerName)
        {

            if (layerName.StartsWith("KP_")
              || layerName.StartsWith(Constants.LAYERNAMELINES_PREFIX)
              || layerName.StartsWith(Constants.LAYERNAMEHATCH_PREFIX))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the first object found with that name; on failure obj is a new empty
        /// SylarelObjectEx and false is returned.
        /// </summary>
        internal static Boolean TryFindDiggerObject(string objName, out SylarelObjectEx obj)
        {
            List<SylarelObjectEx> lst = NC.Sylarel.FindObjects_ObjName(DefaultObjNameLayers(false), DefaultObjNameCaseSet(), false, objName).ToList();
            if (lst.Count > 0)
            {
                obj = lst[0];
                return true;
            }
            obj = new SylarelObjectEx();
            return false;
        }
        /// <summary>
        /// Returns null when no object has that name.
        /// </summary>
        internal static NETPolyLine FindDiggerLine(string objName)
        {
            SylarelObjectEx oex;
            if (TryFindDiggerObject(objName, out oex))
            {
                return Geom.ToNETPolyLine(ref oex, true);
            }
            return null;
        }
        #endregion
        /// <summary>
        /// Only the first selected object is used, and the whole operation sits in one undo block.
        /// </summary>
        public static void ParallelLimitZ(string dlgCaption)
        {
            var app = SylarelApplication.Current.Sylarel;
            using (SylarelApplication.Current.Sylarel.BeginUndoBlock2())
            {
                foreach (var item in app.Select2_Count(ml.ml_string(69, ("Alan veya çizgi seçin...")), 1, CaseSets.Lines()))
                {
                    var oex = item;
                    _ParallelLimitZ(dlgCaption, Geom.ToNETPolyLine(ref oex, true), oex.O.Layer);
                    break;
                }
            }
        }
        /// <summary>
        /// Asks for a target elevation and a slope percent, then adds a parallel of the polyline
        /// that runs toward that elevation. Inputs are kept in global variables as next time's
        /// defaults; the slope default is 10000.0 / 100 = 100. Retry answers reopen the dialog by
        /// calling this method again.
        /// </summary>
        static void _ParallelLimitZ(string dlgCaption, NETPolyLine pl, Int32 layerNum)
        {
            SylarelDialog dlg = new SylarelDialog();
            dlg.SetHelpCode(MODULE_NAME, 6);
            dlg.SetCaption(dlgCaption);

            dlg.SetHeader(ml.ml_string(70, ("Sabit şev açısıyla kota uzatın.")));

            dlg.PutPrompt(string.Format(
                ml.ml_string(71, ("Seçilen {0} - Min Z:{1}, Maks Z:{2}")),
                pl.IsClosed ? ml.ml_string(72, ("Alan")) : ml.ml_string(73, ("Çizgi")),
                pl.MinZ.ConvertToString(SettingsNET.SylarelSensibilityType.sens100),
                pl.MaxZ.ConvertToString(SettingsNET.SylarelSensibilityType.sens100))
                );
            dlg.PutSeperator(0);

            double limitZ = SettingsNET.GL_GetVariable<double>
            ("DG_LimitZ", 0.0);
            dlg.GetFloat(ml.ml_string(74, ("Kot"))+":", ref limitZ, SettingsNET.SylarelSensibilityType.sens100);

            double slopePercent = SettingsNET.GL_GetVariable<double>(
            "DG_Angle", 10000.0 / 100);
            dlg.GetFloat(ml.ml_string(75, ("Şev Eğim Yüzdesi (%)"))+":", ref slopePercent,
                SettingsNET.SylarelSensibilityType.sens10000);

            int cornerStyle =
            SettingsNET.GL_GetVariable<int>("DG_PllSt", 1); dlg.GetCombo(ml.ml_string(76, ("Köşeler"))+":", ref cornerStyle, ml.ml_string(77, ("Düz|Yuvarlak")));

            int direction =
                SettingsNET.GL_GetVariable<int>("DG_PllDir", 0);
            dlg.GetCombo(ml.ml_string(79, ("Doğrultu"))+":", ref direction, ml.ml_string(80, ("Yukarı|Aşağı")));

            int side = SettingsNET.GL_GetVariable<int>("DG_PllSide", 0); dlg.GetCombo(ml.ml_string(81, ("Yön"))+":", ref side, pl.IsClosed ? ml.ml_string(82, ("Dış|İç")) : ml.ml_string(83, ("Sol|Sağ")));

            if (dlg.ShowModal())
            {
                // Values are stored before they are checked, so a retry shows the last input.
                SettingsNET.GL_SetVariable("DG_LimitZ", limitZ);
                SettingsNET.GL_SetVariable("DG_Angle", slopePercent);
                SettingsNET.GL_SetVariable("DG_PllSt", cornerStyle);
                SettingsNET.GL_SetVariable("DG_PllDir", direction);
                SettingsNET.GL_SetVariable("DG_PllSide", side);

                if (slopePercent > 0)
                {
                    // toDown is true when the second option of the direction combo is chosen.
                    bool toDown = direction == 1;

                    int ret0 = -1;
                    // Going up needs limitZ at or above MinZ, and going down needs it at or below
                    // MaxZ. Example: a line with Z from 100 to 120 cannot go up to 95. Answer 0
                    // (the first button) reopens the dialog and any other answer ends the command.
                    if (!toDown && limitZ < pl.MinZ)
                    {
                        ret0 = string.Format(ml.ml_string(84, ("Seçilen {0} minimum kot değerinden daha küçük bi kot değerine, yukarı doğrultusunda bir uzatma yapılamaz!")), pl.IsClosed ? ml.ml_string(85, ("alanın")) : ml.ml_string(86, ("çizginin"))).NC_GetMessage(ml.ml_string(87, ("Tekrar")), ml.ml_string(6, ("İptal")));
                    }
                    else if (toDown && limitZ > pl.MaxZ)
                    {
                        ret0 = string.Format(ml.ml_string(88, ("Seçilen {0} maksimum kot değerinden daha büyük bi kot değerine, aşağı doğrultusunda bir uzatma yapılamaz!")), pl.IsClosed ? ml.ml_string(85, ("alanın")) : ml.ml_string(86, ("çizginin"))).NC_GetMessage(ml.ml_string(87, ("Tekrar")), ml.ml_string(6, ("İptal")));
                    }
                    // -1 means neither check fired.
                    if (ret0 < 0)
                    {
                        // The percent is divided by 100 before conversion, so 100 % becomes a
                        // slope of 1.
                        double cutAngle =
                            Shared.Conv_RadiansToDegrees(Shared.Conv_SlopeToRadians(slopePercent / 100));

                        // The polyline is made clockwise first, so the left/right and
                        // outside/inside choice (side == 0 for the first option) always means
                        // the same side.
                        if (!pl.IsClockwise)
                        {
                            pl.SetDirection(true);
                        }

                        // Corner choice 0 gives APPROX and any other value RPOUND.
                        var pll = NETPolyLine.ParallelManager.GetParallel_LimitZ_angle(
                                pl, toDown, side == 0,
                                cornerStyle == 0 ? NETPolyLine.ParallelStyle.APPROX : NETPolyLine.ParallelStyle.RPOUND, limitZ, cutAngle);

                        var sylaRel = SylarelApplication.Current.Sylarel;
                        NcApi.ISylarel sylarel1 = sylaRel;
                        // The result goes to the active layer, not to the source object's layer;
                        // layerNum is only passed along on retries.
                        pll.Sylarel_AddPolyline2(sylarel1.GetActiveLayerIndex(), null);
                        // The view is widened only when the result does not already fit in the
                        // current window in 2D.
                        BoundingBox win = sylaRel.GetWindow(WindowType.windowSize0).ToBoundingBox();
                        if (!win.Contains2D((pll.BoundingBox3D)))
                        {
                            win.Add(pll.BoundingBox3D);
                            sylaRel.ZoomTo(win);
                        }
                    }
                    else if (ret0 == 0)
                    {
                        _ParallelLimitZ(dlgCaption, pl, layerNum);
                        return;
                    }
                }

                else if (ml.ml_string(89, ("Şev Eğim Yüzdesi değeri 0'dan büyük olmalıdır!")).NC_GetMessage(ml.ml_string(87, ("Tekrar")), ml.ml_string(6, ("İptal"))) == 0)
                {
                    _ParallelLimitZ(dlgCaption, pl, layerNum);
                    return;
                }
            }
        }
        /// <summary>
        /// Same flow as ParallelLimitZ, but for the offset variant.
        /// </summary>
        public static void ParallelParallelDx(string dlgCaption)
        {
            using (SylarelApplication.Current.Sylarel.BeginUndoBlock2())
            {
                var app = SylarelApplication.Current.Sylarel;
                foreach (var item in app.Select2_Count(ml.ml_string(69, ("Alan veya çizgi seçin...")), 1, CaseSets.Lines()))
                {
                    var oex = item;
                    _ParallelParallelDx(dlgCaption, Geom.ToNETPolyLine(ref oex, true), oex.O.Layer);
                    break;
                }
                return;
            }
        }
        /// <summary>
        /// Like _ParallelLimitZ but with a horizontal offset dX (default 10, zero allowed) instead
        /// of a slope, so there is no check above zero. The side default here is 1, while the slope
        /// tool uses 0, although both share the same stored variable.
        /// </summary>
        static void _ParallelParallelDx(string dlgCaption, NETPolyLine pl, Int32 layerNum)
        {
            SylarelDialog dlg = new SylarelDialog();
            dlg.SetHelpCode(MODULE_NAME, 7);
            dlg.SetCaption(dlgCaption);

            dlg.SetHeader(ml.ml_string(70, ("Sabit şev açısıyla kota uzatın.")));

            dlg.PutPrompt(string.Format(ml.ml_string(71, ("Seçilen {0} - Min Z:{1}, Maks Z:{2}")),
                pl.IsClosed ? ml.ml_string(72, ("Alan")) : ml.ml_string(73, ("Çizgi")),
                pl.MinZ.ConvertToString(SettingsNET.SylarelSensibilityType.sens100),
                pl.MaxZ.ConvertToString(SettingsNET.SylarelSensibilityType.sens100)));
            dlg.PutSeperator(0);

            double limitZ = SettingsNET.GL_GetVariable<double>("DG_LimitZ", 0.0);
            dlg.GetFloat(ml.ml_string(74, ("Kot"))+":", ref limitZ, SettingsNET.SylarelSensibilityType.sens100);

            double dX = SettingsNET.GL_GetVariable<double>("DG_dX", 10);
            dlg.GetFloat(ml.ml_string(90, ("Öteleme"))+":", ref dX,
                SettingsNET.SylarelSensibilityType.sens1 | SettingsNET.SylarelSensibilityType.zero_allowed);

            int cornerStyle = SettingsNET.GL_GetVariable<int>("DG_PllSt", 1);
            dlg.GetCombo(ml.ml_string(76, ("Köşeler"))+":", ref cornerStyle, ml.ml_string(77, ("Düz|Yuvarlak")));

            int direction = SettingsNET.GL_GetVariable<int>("DG_PllDir", 0);
            dlg.GetCombo(ml.ml_string(79, ("Doğrultu"))+":", ref direction, ml.ml_string(80, ("Yukarı|Aşağı")));

            int side = SettingsNET.GL_GetVariable<int>("DG_PllSide", 1);
            dlg.GetCombo(ml.ml_string(81, ("Yön"))+":", ref side, pl.IsClosed ? ml.ml_string(82, ("Dış|İç")) : ml.ml_string(83, ("Sol|Sağ")));

            if (dlg.ShowModal())
            {
                SettingsNET.GL_SetVariable("DG_LimitZ", limitZ);
                SettingsNET.GL_SetVariable("DG_dX", dX);
                SettingsNET.GL_SetVariable("DG_PllSt", cornerStyle);
                SettingsNET.GL_SetVariable("DG_PllDir", direction);
                SettingsNET.GL_SetVariable("DG_PllSide", side);

                // Uses the same direction encoding as _ParallelLimitZ.
                bool toDown = direction == 1;

                int ret0 = -1;
                if (!toDown && limitZ < pl.MinZ)
                {
                    ret0 = string.Format(ml.ml_string(84, ("Seçilen {0} minimum kot değerinden daha küçük bi kot değerine, yukarı doğrultusunda bir uzatma yapılamaz!")),
                        pl.IsClosed ? ml.ml_string(85, ("alanın")) : ml.ml_string(86, ("çizginin"))).NC_GetMessage(ml.ml_string(87, ("Tekrar")), ml.ml_string(6, ("İptal")));
                }
                else if (toDown && limitZ > pl.MaxZ)
                {

                    ret0 = string.Format(ml.ml_string(88, ("Seçilen {0} maksimum kot değerinden daha büyük bi kot değerine, aşağı doğrultusunda bir uzatma yapılamaz!")), pl.IsClosed ? ml.ml_string(85, ("alanın")) : ml.ml_string(86, ("çizginin"))).NC_GetMessage(ml.ml_string(87, ("Tekrar")), ml.ml_string(6, ("İptal")));
                }

                if (ret0 < 0)
                {
                    // Same clockwise step as in _ParallelLimitZ, so the side choice means the same
                    // side in both tools.
                    if (!pl.IsClockwise)
                    {
                        pl.SetDirection(true);
                    }

                    var pll =
                        NETPolyLine.ParallelManager.GetParallel_LimitZ_dX(
                            pl, toDown, side == 0,
                            cornerStyle == 0
                                ? NETPolyLine.ParallelStyle.APPROX
                                : NETPolyLine.ParallelStyle.RPOUND,
                            limitZ, dX);
                    
                    var sylarel = SylarelApplication.Current.Sylarel;
                    NcApi.ISylarel sylarel1 = sylarel;
                    // Added on the active layer, and the view is widened as in _ParallelLimitZ.
                    pll.Sylarel_AddPolyline2(sylarel1.GetActiveLayerIndex(), null);
                    BoundingBox win = sylarel.GetWindow(WindowType.windowSize0).ToBoundingBox();
                    if (!win.Contains2D((pll.BoundingBox3D)))
                    {
                        win.Add(pll.BoundingBox3D);
                        sylarel.ZoomTo(win);
                    }
                }
                else if (ret0 == 0)
                {
                    _ParallelParallelDx(dlgCaption, pl, layerNum);
                    return;
                }
            }
        }

        public static void EditZWithGUI(string caption)
        {
            // Passes the caption and the module name through to EditZManager.
            EditZManager.EditZWithGUI(caption, 5u, DiggerManager.MODULE_NAME);
        }

        /// <summary>
        /// The caption is not used; this clears the module layers.
        /// </summary>
        public static void ClearLayers(string caption)
        {
             DeleteUpdateNCZLayers();
        }

        #region Addtional codes for TableSection
       
        /// <summary>
        /// Fills a WorldType for the given cursor position through the host's BuildRegion.
        /// </summary>
        internal static WorldType GetCursorW(Sylarel.Interop.NMath.Coor cursorPos)
        {
            WorldType w = new WorldType();
            NC.BuildRegion(cursorPos, ref w);
            return w;
        }
       
        /// <summary>
        /// Created on first read of AddUserControl; disposer.Dispose sets it back to null.
        /// </summary>
        static SylarelTabePageControl addUserControl;
        public static SylarelTabePageControl AddUserControl 
        {
            get 
            {
                if (addUserControl == null)
                {
                    addUserControl = new SylarelTabePageControl();
                }

                return addUserControl;
            }
        }                  
                

        /// <summary>
        /// Used both as the tab page name and as the key for finding the page again in the
        /// activation handler.
        /// </summary>
        static string tName
        {
            get
            {
                return "SectionTable";
            }
        }
        static string tabCaption
        {
            get
            {
                return ml.ml_string(129, ("Excanet Ayarları"));
            }
        }
        /// <summary>
        /// Copied into SectionParams when the package list button is clicked.
        /// </summary>
        public static string FileName { get; set; }
        /// <summary>
        /// Adds the settings tab to the volume control. The controls are added only when
        /// AddNewTabPage returns a page and SectionParams exists. The activation handler keeps the
        /// page's enabled state in step with the current parameters.
        /// </summary>
        public static void AddVolumePage()
        {
            TabPage tabPageSectionTable = AddUserControl.AddNewTabPage(tName, tabCaption);
            if (tabPageSectionTable != null)
            {
                UserControl UCtrl_SectionWidth = GetTabPageControls(UCtrlSectionWidthParams.OprType.Volume);
                if (UCtrl_SectionWidth != null)
                {
                    tabPageSectionTable.Controls.Add(UCtrl_SectionWidth);
                    AddUserControl.AddTabPageOnVolumeControl(tabPageSectionTable, DockStyle.Top);

                    AddUserControl.ActivedTabPage += new SylarelTabePageControl.ActiveTabPage_EventHandler(AddUserControl_ActivedTabPage);           
                }
            }
        }
        /// <summary>
        /// Same as AddVolumePage, but the page is placed on the section control.
        /// </summary>
        public static void AddSectionTabPage()
        {
            TabPage tabPageSectionTable = AddUserControl.AddNewTabPage(tName, tabCaption);
            if (tabPageSectionTable != null)
            {
                UserControl UCtrl_SectionWidth = GetTabPageControls(UCtrlSectionWidthParams.OprType.Section);
                if (UCtrl_SectionWidth != null)
                {
                    tabPageSectionTable.Controls.Add(UCtrl_SectionWidth);
                    AddUserControl.AddTabPageOnSectionControl(tabPageSectionTable, DockStyle.Top);

                    AddUserControl.ActivedTabPage += new SylarelTabePageControl.ActiveTabPage_EventHandler(AddUserControl_ActivedTabPage);
               
                }
            }
        }

        /// <summary>
        /// Runs on tab activation, only for this module's page. The page is disabled for
        /// DigFillCalc volume calculations. Otherwise the two limit check boxes are usable only
        /// when WAuto is Declear.
        /// </summary>
        static void AddUserControl_ActivedTabPage(TabControl SettingTab)
        {
            if (SettingTab.SelectedTab.Name.Equals(tName))
            {
                TabPage tabPageSectionTable = SettingTab.TabPages[tName];
                Control[] ctrlMaxSectionLine = tabPageSectionTable.Controls.Find("chkMaxSectionLine", true);
                Control[] ctrlSectionLimit = tabPageSectionTable.Controls.Find("chkSectionLimit", true);

                // Nothing changes unless both check boxes are found by name on the page.
                if (ctrlMaxSectionLine != null && ctrlMaxSectionLine.Length > 0 && ctrlSectionLimit != null && ctrlSectionLimit.Length > 0)
                {
                    if (AddUserControl.volParams != null && AddUserControl.volParams.Style == Sylarel.Surface.Volume.VolCalcStyle.DigFillCalc)
                    {
                        tabPageSectionTable.Enabled = false;
                    }
                    else
                    {
                        tabPageSectionTable.Enabled = true;
                        // Unchecking a box raises its CheckStateChanged handler, which writes
                        // false into SectionParams, so a non-Declear mode also clears those two
                        // settings.
                        if (AddUserControl.SectionParams.WAuto == Sylarel.Surface.Section.WAutoStyle.Declear)
                        {
                            ((CheckEdit)ctrlMaxSectionLine[0]).Enabled = true;
                            ((CheckEdit)ctrlSectionLimit[0]).Enabled = true;
                        }
                        else
                        {
                            ((CheckEdit)ctrlMaxSectionLine[0]).Checked = false;
                            ((CheckEdit)ctrlMaxSectionLine[0]).Enabled = false;

                            ((CheckEdit)ctrlSectionLimit[0]).Checked = false;
                            ((CheckEdit)ctrlSectionLimit[0]).Enabled = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when there are no section parameters. Otherwise it builds the settings
        /// control and connects its check boxes and button to the handlers below, which write
        /// straight into AddUserControl.SectionParams.
        /// </summary>
        private static UserControl GetTabPageControls(UCtrlSectionWidthParams.OprType oType)
        {
            SecParams secParam = AddUserControl.SectionParams;

            if (secParam != null) 
            {
                UCtrlSectionWidthParams UCtrl_SectionWidth = new UCtrlSectionWidthParams(oType, secParam);


                UCtrl_SectionWidth.Dock = DockStyle.Top;
                UCtrl_SectionWidth.cmdPackageList.Click += new EventHandler(cmdPackageList_Click);

                UCtrl_SectionWidth.chkMaxSectionLine.CheckStateChanged += new EventHandler(chkMaxSectionLine_CheckStateChanged);
                UCtrl_SectionWidth.chkSectionLimit.CheckStateChanged += new EventHandler(chkSectionLimit_CheckStateChanged);
                UCtrl_SectionWidth.chkCalcDiffVolume.CheckedChanged += new EventHandler(chkCalcDiffVolume_CheckedChanged);

                return UCtrl_SectionWidth;
            }
            return null;
        }

        /// <summary>
        /// Mirrors the check box into calcDiffVolume.
        /// </summary>
        static void chkCalcDiffVolume_CheckedChanged(object sender, EventArgs e)
        {
            AddUserControl.SectionParams.calcDiffVolume = ((CheckEdit)sender).Checked;
        }

        /// <summary>
        /// Mirrors the check box into SectionLimit.
        /// </summary>
        static void chkSectionLimit_CheckStateChanged(object sender, EventArgs e)
        {
            AddUserControl.SectionParams.SectionLimit = ((CheckEdit)sender).Checked;
        }

        /// <summary>
        /// Mirrors the check box into SectionLine.
        /// </summary>
        static void chkMaxSectionLine_CheckStateChanged(object sender, EventArgs e)
        {
            AddUserControl.SectionParams.SectionLine = ((CheckEdit)sender).Checked;
        }

        /// <summary>
        /// Copies the static FileName into the section parameters when they exist; the file name is
        /// not changed otherwise.
        /// </summary>
        static void cmdPackageList_Click(object sender, EventArgs e)
        {
            if (AddUserControl.SectionParams != null)
            {
                AddUserControl.SectionParams.FileName = FileName;
            }           
        }

        #endregion

    }
}
