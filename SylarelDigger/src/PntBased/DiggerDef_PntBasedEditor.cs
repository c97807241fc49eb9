/*
 * Edits the point-based digger definitions of one or more drawing objects in a single dialog.
 * Every detail of every definition in _defs is flattened into one sorted, multi-select list. The
 * focused detail fills the six platform, cut and fill text boxes and the graph preview, and its
 * parent definition fills the object controls for style, sampling distance and helper layer. Edits
 * flow back through On_GUI2Model to all selected details and their distinct parents. Two flags,
 * _model2GUI_IsActive and _updateListboxSelection_IsActive, stop list, text-box and selection
 * events from re-triggering one another. Points are added, moved, copied, pasted and deleted from
 * the list, and two highlighters mark them in the drawing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using NETUtils;
using NETUtils.Geometry;
using NETUtils.GUI;
using NETUtils.Graph;
using NETUtils.Highlight;
using Sylarel.Digger.Editor;
using Sylarel.Digger.Properties;
using Sylarel.Digger.Utils;
using Sylarel.Interop;
using Sylarel.Interop.Extensions;
using gml = MultiLang.ml;
using NETUtils.GUI.Basic;
using System.ComponentModel;

namespace Sylarel.Digger.PntBased
{
    /// <summary>
    /// No selection is stored in a field: selectedDet, selectedDets, selectedDef and selectedDefs
    /// are worked out from listBoxDef's items each time they are read, so they always follow what
    /// the list shows at that moment.
    /// </summary>
    internal class DiggerDef_PntBasedEditor : DiggerDefEditorBase<DiggerDef_PntBased>
    {
        /// <summary>
        /// Re-entry flag for updateListboxSelection. It is raised inside a try and cleared in
        /// finally, so an exception while filling the boxes cannot leave it stuck and block every
        /// later refresh.
        /// </summary>
        bool _updateListboxSelection_IsActive;
       
        /// <summary>
        /// This editor lists the details of several definitions together, and the members below
        /// loop over _defs rather than working on one definition.
        /// </summary>
        protected override bool MultiDef
        {
            get { return true; }
        }

        /// <summary>
        /// This is a lazy iterator that is evaluated again on every use, so it reflects points
        /// added to or removed from any Dets since the last call. It yields in _defs order and then
        /// Dets order, and On_model2GUI sorts the result before showing it.
        /// </summary>
        IEnumerable<PntBasedDetails> allDets
        {
            get { foreach (var def in _defs) foreach (var sub in def.Dets) yield return sub; }
        }

        /// <summary>
        /// In the multi-select list this is the focused item only. The as-cast gives null when
        /// nothing is selected or when the item is not a PntBasedDetails.
        /// </summary>
        PntBasedDetails selectedDet
        {
            get { return listBoxDef.SelectedItem as PntBasedDetails; }
        }

        /// <summary>
        /// The hard cast requires every selected item to be a PntBasedDetails. That holds once
        /// OnInit has cleared the designer's placeholder items and On_model2GUI has filled the
        /// list.
        /// </summary>
        IEnumerable<PntBasedDetails> selectedDets
        {
            get { foreach (var item in listBoxDef.SelectedItems) yield return (PntBasedDetails)item; }
        }

        /// <summary>
        /// Parent of the focused detail, or null when nothing is selected. Other selected details
        /// may belong to other parents, which selectedDefs covers.
        /// </summary>
        DiggerDef_PntBased selectedDef
        {
            get { return selectedDet?.Parent; }
        }

        /// <summary>
        /// The parent definitions of the selected details, each given once, in order of first
        /// appearance. Duplicates are detected by ObjName, so two definitions that share a name
        /// count as one.
        /// </summary>
        IEnumerable<DiggerDef_PntBased> selectedDefs
        {
            get
            {
                // The dictionary is used only as a set of names that have already been yielded.
                var dic = new Dictionary<string, bool>();
                // Example: selecting three points of object A and then one of B yields A once and
                // then B, even though A's name is met three times.
                foreach (var det in selectedDets)
                {
                    var def = det.Parent;
                    if (!dic.ContainsKey(def.ObjName))
                    {
                        dic.Add(def.ObjName, true);
                        yield return def;
                    }
                }
            }
        }

        /// <summary>
        /// Back colour of the focused row in listBoxDef_DrawItem.
        /// </summary>
        private Color col_selected = NETUtils.Shared.NcIconColor_Sylarel8Blue;
        /// <summary>
        /// The same blue passed through SetBrightness2 with 0.9, used for the other rows of the
        /// focused object so they stand apart from the focused row.
        /// </summary>
        private Color col_selectedObj = NETUtils.Shared.NcIconColor_Sylarel8Blue.SetBrightness2(0.9);

        /// <summary>
        /// Only forwards the caption and definitions to the base editor and sets the help jump. The
        /// controls are built in OnInit, not here.
        /// </summary>
        public DiggerDef_PntBasedEditor(
            string dlgCaption,
            params DiggerDef_PntBased[] defs) :
            base(dlgCaption, defs)
        {
            SetHelpJump(1, "NCDIGGER");
        }

        /// <summary>
        /// Builds the controls and then prepares them. The order matters: InitializeComponent must
        /// run before anything below touches a control.
        /// </summary>
        protected override void OnInit()
        {
            InitializeComponent();

            PrintingHeaderText = Constants.CmdName_ToGround;

            // The designer fills the list with resource strings. They are removed here so that the
            // hard cast in selectedDets only ever meets PntBasedDetails items.
            listBoxDef.Items.Clear();

            // These two handlers are hooked here rather than in the designer. The selection
            // handler drives the whole model-to-GUI refresh, and the draw handler colours rows by
            // object.
            listBoxDef.SelectedIndexChanged += listBoxDef_SelectedIndexChanged;
            listBoxDef.DrawItem += listBoxDef_DrawItem;

            // Prepares the style combo. On_model2GUI and On_GUI2Model convert its item texts to
            // and from PllStyle with cbPllSt_getItemText and cbPllSt_getSt.
            cbPllSt_init(cbPllSt);

            // Text typed into all six definition boxes is forced to upper case, matching the
            // upper-case examples in the info tooltip.
            btnCutLeft.Properties.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            btnCutRight.Properties.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            btnFillLeft.Properties.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            btnFillRight.Properties.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            btnPlatLeft.Properties.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            btnPlatRight.Properties.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;

            // The editor opens on the second tab page (tabRight).
            xtraTabControl.SelectedTabPageIndex = 1;

            // The splitter position is restored from settings, using the designer value as the
            // fallback. OnFree saves it under the same key.
            splitContainerControlMain.SplitterPosition = SettingsNET.GL_GetVariable("DgrDf_PntBased_Splttr", splitContainerControlMain.SplitterPosition);

            // cbHelperLines 
            cbHelperLines.Properties.Items.Clear();
            // Layer names are sorted so the helper-line combo lists them alphabetically.
            var lnames = SylarelApplication.Current.Sylarel.GetLayerNames_Enumerable().ToList();
            // List<string>.Sort uses the default string comparer, so the order follows the current
            // culture's rules.
            lnames.Sort();
            foreach (var ln in lnames)
                cbHelperLines.Properties.Items.Add(ln);

            // The cut and fill labels, including the preview toggles, use the same colours that
            // the tooltip text below embeds through ToHtml.
            lblCutLeft.ForeColor = lblCutRight.ForeColor = lblPrevCut.ForeColor = Constants.COL_Cut;
            lblFillLeft.ForeColor = lblFillRight.ForeColor = lblPrevFill.ForeColor = Constants.COL_Fill;

            // The tooltip built in the designer is reused. Only the text of its title item and
            // body item is replaced with localized strings.
            var ti = toolTipController.GetSuperTip(pictureBoxInfo);
            foreach (var item in ti.Items)
            {
                if (item is DevExpress.Utils.ToolTipTitleItem)
                {
                    var ttt = item as DevExpress.Utils.ToolTipTitleItem;
                    ttt.Text = gml.ml_string(243, "Sabit Platform ve Araziye Uzama Tanımları");
                }
                else if (item is DevExpress.Utils.ToolTipItem)
                {
                    var tt = item as DevExpress.Utils.ToolTipItem;
                    // The localized body is a format string: {0} receives the cut colour and {1}
                    // the fill colour as HTML, so the coloured words match the labels.
                    tt.Text = string.Format(gml.ml_string(247, "<b>Sabit</b>: Araziden etkilenmeden oluşacak platform tanımını ifade eder.\r\n<b><color={0}>Yarma</color>-<color={1}>Dolgu</color></b>: Araziye uzamak için kullanılan tanımlardır. \r\n\r\nTanım metnini elle yazabilirsiniz. Editör yardımı ile yeni tanım tasarlamak veya hazır tanımlardan birini kullanmak için kutuların sağındaki düğmelere basın.\r\n\r\n\r\n<b>Sabit kot</b> tanımları oluşturmak için şu örneklerdeki formatları kullanabilirsiniz:\r\n\r\nZ=200Y@45D,KY  (200 kotuna 45 derece açı ile çık)\r\nZ=100A@50G,KD  (100 kotına 50 grad açı ile in)\r\nZ=200Y,75,KY   (200 kotuna 75m öteleme yaparak çık)\r\nZ=100A%100,KD  (100 kotuna %100 eğimle in)"), Constants.COL_Cut.ToHtml(), Constants.COL_Fill.ToHtml());
                }
            }
        }

        /// <summary>
        /// Runs updateListboxSelection once the form has been shown, filling the boxes and the
        /// preview for whatever item is selected at that time.
        /// </summary>
        protected override void OnInitAfterShown()
        {
            updateListboxSelection();
        }

        /// <summary>
        /// The _model2GUI_IsActive check keeps selection changes made by selectItem, selectItems or
        /// the list rebuild from pushing the model back into the GUI while it is being refreshed.
        /// </summary>
        void listBoxDef_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_model2GUI_IsActive)
            {
                model2GUI(true);
                // The order is model first, then the text boxes and preview, then the drawing
                // highlights. Each step reads the state the previous one left.
                updateListboxSelection();
                OnUpdateHighlight();
            }
        }

        void listBoxDef_DrawItem(object sender, DevExpress.XtraEditors.ListBoxDrawItemEventArgs e)
        {
            // Custom colours are used only when there is more than one object. The selected item
            // gets the strong colour, and the other points of the same object get the lighter
            // shade so it is clear which points belong together.
            if (_defs.CountIsMoreThan(1))
            {
                if (listBoxDef.SelectedItem == e.Item)
                {
                    e.Appearance.BackColor = col_selected;
                    e.Appearance.ForeColor = Color.White;
                }
                else if (((PntBasedDetails)e.Item).Parent.ObjName == selectedDef?.ObjName)
                    e.Appearance.BackColor = col_selectedObj;
            }
        }

        /// <summary>
        /// Selects the detail matching det and returns true only when a match was made the
        /// selection. It returns false when det is null, already focused or not found, or while
        /// another model-to-GUI refresh is running.
        /// </summary>
        bool selectItem(PntBasedDetails det)
        {
            var result = false;

            if (!_model2GUI_IsActive)
            {
                try
                {
                    // The flag is raised before SelectedItem is set so that
                    // listBoxDef_SelectedIndexChanged ignores the change. The full refresh runs
                    // once, after the flag is cleared.
                    _model2GUI_IsActive = true;
                    // When det is already the focused item, nothing is set and result stays false,
                    // so no refresh or highlight update follows.
                    if ((det != null) && (selectedDet != det))
                    {
                        // A match is the same instance or a detail at the same object and point,
                        // so a detail that another list rebuild has replaced is still found.
                        foreach (var sdet in allDets)
                            if ((sdet == det) || det.IsSameObjAndPoint(sdet))
                            {
                                listBoxDef.SelectedItem = sdet;
                                result = true;
                                break;
                            }
                    }
                }
                finally
                {
                    _model2GUI_IsActive = false;
                }

                // The refresh runs after the flag is cleared and only on success, so one real
                // selection change produces exactly one model2GUI and one highlight update.
                if (result)
                {
                    model2GUI();
                    OnUpdateHighlight();
                }
            }

            return result;
        }

        /// <summary>
        /// Applies selectItem's matching rule to many inputs at once and returns true when at least
        /// one input was found.
        /// </summary>
        bool selectItems(IEnumerable<PntBasedDetails> items)
        {
            var result = false;
            if (!_model2GUI_IsActive)
            {
                try
                {
                    _model2GUI_IsActive = true;
                    // Each match is stored in a dictionary so that a detail matched by several
                    // inputs is selected only once.
                    var tmp_dets = new Dictionary<object, bool>();
                    PntBasedDetails tmp_det;
                    foreach (var det in items.NullProof())
                    {
                        tmp_det = null;
                        foreach (var sdet in allDets)
                            if ((sdet == det) || det.IsSameObjAndPoint(sdet))
                            {
                                tmp_det = sdet;
                                break;
                            }
                        // Inputs with no matching detail are skipped without error, and the other
                        // matches still count.
                        if (tmp_det != null)
                        {
                            tmp_dets.AddOrReplace(tmp_det, true);
                            result = true;
                        }
                    }

                    if (result)
                    {
                        // The list is rebuilt before the selection flags are set, so the indices
                        // used by SetSelected refer to the current items.
                        On_model2GUI(selectedDef);
                        // Every row is set explicitly to true or false, so rows selected before
                        // but not matched now are deselected. Example: rows [a, b, c] with matches
                        // {c} give false, false, true.
                        for (var i = 0; i < listBoxDef.ItemCount; i++)
                            listBoxDef.SetSelected(i, tmp_dets.ContainsKey(listBoxDef.Items[i]));
                    }
                }
                finally
                {
                    _model2GUI_IsActive = false;
                }

                if (result)
                {
                    model2GUI();
                    OnUpdateHighlight();
                }
            }
            return result;
        }

        protected override void OnFree()
        {
            // The splitter position is saved before the highlighters are released, so the next
            // editor opens with the same layout.
            SettingsNET.GL_SetVariable("DgrDf_PntBased_Splttr", splitContainerControlMain.SplitterPosition);
            // Disposes both point highlighters. init_hiPnt_ifRequired recreates them if they are
            // needed again.
            free_hiPnt();
        }

        /// <summary>
        /// Supplies _Create as the DiggerManager.createDef factory for new definitions.
        /// </summary>
        protected override DiggerManager.createDef CreateDef
        {
            get { return _Create; }
        }

        /// <summary>
        /// A new definition clones the selected one through an XML round trip, so it starts with
        /// the same settings but is independent of it. If there is no selection, or parsing fails,
        /// the default Create is used.
        /// </summary>
        DiggerDef_PntBased _Create(DiggerProject prj, string objName, DigStyle st, IDiggerDef oldDef)
        {
            var def = selectedDef;
            if (def != null)
            {
                IDiggerDef result;
                // The XML is read back into the project given as prj, so the copy belongs to the
                // project it is created for.
                var success = DiggerDef_PntBased.TryCreateFromXML(def.SaveToXML(), prj, out result);
                if (success)
                {
                    var defres = result as DiggerDef_PntBased;
                    // The clone keeps the source's settings but must carry the target object's
                    // name.
                    defres.ObjName = objName;
                    return defres;
                }
                else
                    return DiggerDef_PntBased.Create(prj, objName, st, oldDef);
            }
            else
                return DiggerDef_PntBased.Create(prj, objName, st, oldDef);
        }

        /// <summary>
        /// Rebuilds the list and then loads the object-level controls. md is used only when nothing
        /// is selected.
        /// </summary>
        protected override void On_model2GUI(DiggerDef_PntBased md)
        {
            // The items are sorted so the list order does not depend on the order of _defs or
            // Dets.
            var items = new List<object>();
            // ToArray takes a snapshot, and Sort uses the default comparer, so PntBasedDetails
            // must implement IComparable or List.Sort throws InvalidOperationException.
            items.AddRange(allDets.ToArray());
            items.Sort();

            // The list is trimmed and then overwritten in place rather than cleared. This keeps
            // the existing entries and avoids emptying the list, which would leave selectedDet
            // null.
            while (listBoxDef.Items.Count > items.Count)
                listBoxDef.Items.RemoveAt(listBoxDef.Items.Count - 1);

            // Example: with 5 rows and 3 items, two rows are removed from the end and rows 0 to 2
            // are overwritten. With 2 rows and 4 items, rows 0 and 1 are overwritten and two rows
            // are added.
            for (int i = 0, j = items.Count; i < j; i++)
                if (listBoxDef.Items.Count <= i)
                    listBoxDef.Items.Add(items[i]);
                else
                    listBoxDef.Items[i] = items[i];

            // selectedDef goes through selectedDet. Both are null when nothing is selected, and the
            // main definition stands in then.
            var def = selectedDef ?? md;

            // The same IsArea test chooses the side mapping in updateListboxSelection,
            // On_GUI2Model and updateDisp. Here it only chooses the tab captions and the copy-menu
            // text.
            bool isArea = def.IsArea();
            // The copy-between-sides menu item is hidden unless IsSylarel77, yet its caption is
            // still set below in both branches.
            if (!NETUtils.Shared.IsSylarel77)
                this.contextMenuStrip.Items["tsCopyBetweenDef"].Visible = false;
            if (!isArea)
            {
                tabLeft.Text = gml.ml_string(14, "Sol");
                tabRight.Text = gml.ml_string(15, "Sağ");
                (this.contextMenuStrip.Items["tsCopyBetweenDef"] as ToolStripMenuItem).Text = string.Format("{0} - {1} Aynı", gml.ml_string(14, "Sol"), gml.ml_string(15, "Sağ"));
            }
            else
            {
                tabLeft.Text = gml.ml_string(16, "İçeri");
                tabRight.Text = gml.ml_string(17, "Dışarı");
                (this.contextMenuStrip.Items["tsCopyBetweenDef"] as ToolStripMenuItem).Text = string.Format("{0} - {1} Aynı", gml.ml_string(16, "İçeri"), gml.ml_string(17, "Dışarı"));
            }
            // Style, sampling distance and helper layer are read from the definition, not from a
            // detail, because they apply to the whole object.
            cbPllSt.SelectedItem = cbPllSt_getItemText(def.PllStyle);
            spinSampDist.Value = (decimal)def.SamplingDist;

            (cbHelperLines.Text) = def.HelperLinesLayerFiler;

            // Runs after the list rebuild so the boxes and preview show whichever detail is
            // focused in the rebuilt list.
            updateListboxSelection();

            // Keeps the lock icon in step with the stored lock setting on every refresh.
            updateDisplayerLockPic();
        }

        /// <summary>
        /// Writes the controls back into the model in two levels: object settings go to each
        /// distinct parent of the selection, and the six definition texts go to every selected
        /// detail.
        /// </summary>
        protected override void On_GUI2Model(DiggerDef_PntBased md)
        {
            //inner things
            foreach (var def in selectedDefs)
            {
                def.SamplingDist = (double)spinSampDist.Value;
                // cbPllSt must have a selected item here, because ToString is called on it
                // directly.
                def.PllStyle = cbPllSt_getSt(cbPllSt.SelectedItem.ToString());
                def.HelperLinesLayerFiler = cbHelperLines.Text;
            }

            // Every selected detail gets the same six texts, so editing with several details
            // selected overwrites their differing values.
            foreach (var det in selectedDets)
            {
                // IsArea is tested per detail, so a selection spanning a line object and an area
                // object gives each detail the side mapping of its own parent.
                var isArea = det.Parent.IsArea();
                if (!isArea)
                {
                    det.Platform_LeftOut = btnPlatLeft.Text;
                    det.Cut_LeftOut = btnCutLeft.Text;
                    det.Fill_LeftOut = btnFillLeft.Text;
                    det.Platform_RightIn = btnPlatRight.Text;
                    det.Cut_RightIn = btnCutRight.Text;
                    det.Fill_RightIn = btnFillRight.Text;
                }
                else
                {
                    // Area objects store their sides swapped: the Left tab edits RightIn and the
                    // Right tab edits LeftOut. This must mirror the mapping in
                    // updateListboxSelection and updateDisp, or values would jump sides on every
                    // round trip.
                    det.Platform_LeftOut = btnPlatRight.Text;
                    det.Cut_LeftOut = btnCutRight.Text;
                    det.Fill_LeftOut = btnFillRight.Text;
                    det.Platform_RightIn = btnPlatLeft.Text;
                    det.Cut_RightIn = btnCutLeft.Text;
                    det.Fill_RightIn = btnFillLeft.Text;
                }
            }

            // The GUI is refreshed after writing, so derived displays such as the list text and
            // the preview pick up the new values.
            model2GUI();
        }

        /// <summary>
        /// Reports which definition box currently has an active editor, checked in a fixed order.
        /// It returns DefType.None when none does. Example: with the caret in btnFillRight the
        /// result is Fill_Right.
        /// </summary>
        DefType getActiveDefs()
        {
            if (btnCutLeft.IsEditorActive)
                return DefType.Cut_Left;
            else if (btnCutRight.IsEditorActive)
                return DefType.Cut_Right;
            else if (btnFillLeft.IsEditorActive)
                return DefType.Fill_Left;
            else if (btnFillRight.IsEditorActive)
                return DefType.Fill_Right;
            else if (btnPlatLeft.IsEditorActive)
                return DefType.Plat_Left;
            else if (btnPlatRight.IsEditorActive)
                return DefType.Plat_Right;
            else
                return DefType.None;
        }

        void updateDisp(PntBasedDetails det, bool zoomExtends, string startPntName, bool isArea)
        {
            // The definition box currently being edited is passed on so the preview can emphasise
            // it, and it is tinted Wheat below.
            var ads = getActiveDefs();
            if (!isArea)
            {
                // Each preview flag blanks both sides of its kind. For example, when previewCut is
                // false, null is passed in both cut slots and only platform and fill are drawn.
                DisplayerUpdater.UpdateDisplayer(
                    graphDisplayerPanel.GraphDisplayer,
                    previewPlat ? det.PlatformDefinition_LeftOut : null,
                    previewPlat ? det.PlatformDefinition_RightIn : null,
                    previewCut ? det.CutDefinition_LeftOut : null,
                    previewCut ? det.CutDefinition_RightIn : null,
                    previewFill ? det.FillDefinition_LeftOut : null,
                    previewFill ? det.FillDefinition_RightIn : null,
                    ads,
                    zoomExtends,
                    startPntName);
            }
            else
            {
                // For area objects the RightIn definitions are passed in the left slots, matching
                // the swapped tab mapping used when reading and writing the text boxes.
                DisplayerUpdater.UpdateDisplayer(
                    graphDisplayerPanel.GraphDisplayer,
                    previewPlat ? det.PlatformDefinition_RightIn : null,
                    previewPlat ? det.PlatformDefinition_LeftOut : null,
                    previewCut ? det.CutDefinition_RightIn : null,
                    previewCut ? det.CutDefinition_LeftOut : null,
                    previewFill ? det.FillDefinition_RightIn : null,
                    previewFill ? det.FillDefinition_LeftOut : null,
                    ads,
                    zoomExtends,
                    startPntName);
            }

            // All six boxes are reset to WhiteSmoke first, so at most one box carries the Wheat
            // tint at a time.
            btnPlatLeft.BackColor = btnCutLeft.BackColor = btnFillLeft.BackColor = btnPlatRight.BackColor = btnCutRight.BackColor = btnFillRight.BackColor = Color.WhiteSmoke;
            var colOpen = Color.Wheat;
            switch (ads)
            {
                case DefType.Cut_Left: btnCutLeft.BackColor = colOpen; break;
                case DefType.Cut_Right: btnCutRight.BackColor = colOpen; break;
                case DefType.Fill_Left: btnFillLeft.BackColor = colOpen; break;
                case DefType.Fill_Right: btnFillRight.BackColor = colOpen; break;
                case DefType.Plat_Left: btnPlatLeft.BackColor = colOpen; break;
                case DefType.Plat_Right: btnPlatRight.BackColor = colOpen; break;
            }

            // The eye icons show the state of each preview flag: open when that kind is drawn,
            // closed when it is hidden.
            lblPrevPlat.Appearance.Image = previewPlat ? img_preview : img_noPreview;
            lblPrevCut.Appearance.Image = previewCut ? img_preview : img_noPreview;
            lblPrevFill.Appearance.Image = previewFill ? img_preview : img_noPreview;
        }



        /// <summary>
        /// Icons for the preview toggles, chosen in updateDisp.
        /// </summary>
        Image img_preview = Resources.eyes_bothOpen;
        Image img_noPreview = Resources.eyes_bothClosed;
        /// <summary>
        /// Preview flags start true on each new editor and are not saved. The three label click
        /// handlers toggle them.
        /// </summary>
        bool previewPlat = true;
        bool previewCut = true;
        bool previewFill = true;

        /// <summary>
        /// Loads the focused detail into the six boxes, the link labels and the preview. It does
        /// not change which list items are selected, and with several items selected only the
        /// focused one is shown.
        /// </summary>
        void updateListboxSelection()
        {
            // The guard stops re-entry: setting the button texts fires btn_TextChanged, which
            // calls this method again.
            if (!_updateListboxSelection_IsActive)
            {
                try
                {
                    _updateListboxSelection_IsActive = true;
                    // When the displayer lock is on, this value is passed as the zoomExtends
                    // argument, so the preview is re-fitted on every refresh.
                    var zoomExtends = displayerLocked;

                    // Only the focused detail is read, even when several rows are selected,
                    // because the boxes can show a single set of texts.
                    var det = selectedDet;
                    if (det != null)
                    {

                        //stil applay
                        var hasExtraStyleObj = false;
                        // Example: objects A and B with sampling distance 5 and C with 10, all the
                        // same style; with A selected, C differs, so the apply-style link is
                        // shown.
                        var def = selectedDef;
                        // The style link is shown only when some other object differs in sampling
                        // distance or line style from the selected one, so applying the style
                        // would change something.
                        foreach (var odef in _defs)
                            if (def != odef)
                                if ((def.SamplingDist != odef.SamplingDist) || (def.PllStyle != odef.PllStyle))
                                {
                                    hasExtraStyleObj = true;
                                    break;
                                }
                        lblLink_ApplyStyleToOtherObjs.Visible = hasExtraStyleObj;

                        //selectors
                        lblLink_SelectAdd.Visible = lblLink_SelectRemove.Visible = true;
                        // Removing an object from the selection is offered only while there is
                        // more than one object.
                        if (_defs.Count > 1)
                        {
                            lblLink_SelectRemove.Enabled = true;
                            lblLink_SelectRemove.ForeColor = NETUtils.Shared.NcIconColor_Sylarel8Blue_Dark;
                        }
                        else
                        {
                            lblLink_SelectRemove.Enabled = false;
                            lblLink_SelectRemove.ForeColor = Color.LightGray;
                        }

                        //button values
                        var isArea = det.Parent.IsArea();
                        if (!isArea)
                        {
                            // Each assignment raises btn_TextChanged. Its own call back into this
                            // method returns at once because of the guard, so the boxes are filled
                            // without recursion.
                            btnPlatLeft.Text = det.Platform_LeftOut;
                            btnCutLeft.Text = det.Cut_LeftOut;
                            btnFillLeft.Text = det.Fill_LeftOut;

                            btnPlatRight.Text = det.Platform_RightIn;
                            btnCutRight.Text = det.Cut_RightIn;
                            btnFillRight.Text = det.Fill_RightIn;
                        }
                        else
                        {
                            // Area objects show LeftOut on the Right tab and RightIn on the Left
                            // tab, the inverse of On_GUI2Model's area branch.
                            btnPlatRight.Text = det.Platform_LeftOut;
                            btnCutRight.Text = det.Cut_LeftOut;
                            btnFillRight.Text = det.Fill_LeftOut;

                            btnPlatLeft.Text = det.Platform_RightIn;
                            btnCutLeft.Text = det.Cut_RightIn;
                            btnFillLeft.Text = det.Fill_RightIn;
                        }

                        // CODE_START is passed as the name of the start point in the preview.
                        updateDisp(det, zoomExtends, Constants.CODE_START, isArea);
                    }
                    else
                    {
                        lblLink_SelectAdd.Visible = lblLink_SelectRemove.Visible = false;

                        // When nothing is selected the boxes are cleared and the preview gets
                        // all-null definitions, so no stale profile stays on screen.
                        btnPlatLeft.Text = btnCutLeft.Text = btnFillLeft.Text = btnPlatRight.Text = btnCutRight.Text = btnFillRight.Text = "";

                        // DefType.None is passed so that no box is emphasised in the empty
                        // preview.
                        DisplayerUpdater.UpdateDisplayer(
                        graphDisplayerPanel.GraphDisplayer,
                         null,
                         null,
                        null,
                        null,
                         null,
                         null,
                         DefType.None,
                         zoomExtends,
                         Constants.CODE_START);
                    }
                }
                finally
                {
                    _updateListboxSelection_IsActive = false;
                }
            }
        }




        /// <summary>
        /// Only the preview changes; the model is not touched. The same holds for the cut and fill
        /// toggles below.
        /// </summary>
        void lblPrevPlat_Click(object sender, EventArgs e)
        {
            previewPlat = !previewPlat;
            updateListboxSelection();
        }

        void lblPrevCut_Click(object sender, EventArgs e)
        {
            previewCut = !previewCut;
            updateListboxSelection();
        }

        void lblPrevFill_Click(object sender, EventArgs e)
        {
            previewFill = !previewFill;
            updateListboxSelection();
        }

        /// <summary>
        /// Supplies the chooser with three lazy lists of definition texts from the project. They
        /// are read from the selected definition's project, or mainDef's when nothing is selected,
        /// and are evaluated only when the chooser enumerates them.
        /// </summary>
        void prjDefs(out IEnumerable<string> prj_platDefs, out IEnumerable<string> prj_cutDefs, out IEnumerable<string> prj_fillDefs)
        {
            var prj = (selectedDef ?? mainDef).Project;
            prj_platDefs = _prj_platDefs(prj);
            prj_cutDefs = _prj_cutDefs(prj);
            prj_fillDefs = _prj_fillDefs(prj);
        }

        /// <summary>
        /// These collect every non-empty definition text in the project for the chooser's
        /// suggestions. FirstDet is read before the loop over Dets, so its values can be yielded
        /// twice, and duplicates are not removed.
        /// </summary>
        IEnumerable<string> _prj_platDefs(DiggerProject prj)
        {
            // The foreach with an explicit type casts each element returned by
            // To_DiggerDef_PntBased to DiggerDef_PntBased.
            foreach (DiggerDef_PntBased def in prj.Defs.To_DiggerDef_PntBased())
            {
                var tmpName = def.FirstDet.Platform_LeftOut;
                if (!tmpName.IsNullOrEmpty2(true))
                    yield return tmpName;
                tmpName = def.FirstDet.Platform_RightIn;
                if (!tmpName.IsNullOrEmpty2(true))
                    yield return tmpName;

                foreach (var dtl in def.Dets)
                {
                    tmpName = dtl.Platform_LeftOut;
                    if (!tmpName.IsNullOrEmpty2(true))
                        yield return tmpName;
                    tmpName = dtl.Platform_RightIn;
                    if (!tmpName.IsNullOrEmpty2(true))
                        yield return tmpName;
                }
            }
        }

        /// <summary>
        /// Same walk as _prj_platDefs, over the cut texts.
        /// </summary>
        IEnumerable<string> _prj_cutDefs(DiggerProject prj)
        {
            foreach (DiggerDef_PntBased def in prj.Defs.To_DiggerDef_PntBased())
            {
                var tmpName = def.FirstDet.Cut_LeftOut;
                if (!tmpName.IsNullOrEmpty2(true))
                    yield return tmpName;
                tmpName = def.FirstDet.Cut_RightIn;
                if (!tmpName.IsNullOrEmpty2(true))
                    yield return tmpName;

                foreach (var dtl in def.Dets)
                {
                    tmpName = dtl.Cut_LeftOut;
                    if (!tmpName.IsNullOrEmpty2(true))
                        yield return tmpName;
                    tmpName = dtl.Cut_RightIn;
                    if (!tmpName.IsNullOrEmpty2(true))
                        yield return tmpName;
                }
            }
        }

        /// <summary>
        /// Same walk as _prj_platDefs, over the fill texts.
        /// </summary>
        IEnumerable<string> _prj_fillDefs(DiggerProject prj)
        {
            foreach (DiggerDef_PntBased def in prj.Defs.To_DiggerDef_PntBased())
            {
                var tmpName = def.FirstDet.Fill_LeftOut;
                if (!tmpName.IsNullOrEmpty2(true))
                    yield return tmpName;
                tmpName = def.FirstDet.Fill_RightIn;
                if (!tmpName.IsNullOrEmpty2(true))
                    yield return tmpName;

                foreach (var dtl in def.Dets)
                {
                    tmpName = dtl.Fill_LeftOut;
                    if (!tmpName.IsNullOrEmpty2(true))
                        yield return tmpName;
                    tmpName = dtl.Fill_RightIn;
                    if (!tmpName.IsNullOrEmpty2(true))
                        yield return tmpName;
                }
            }
        }

        void buttonEditPlatformLeft_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // The designer attaches this handler only to ButtonEdit controls, so the as-cast
            // yields the box that was clicked.
            var txtBox = sender as DevExpress.XtraEditors.ButtonEdit;
            var oldObjText = txtBox.Text;
            string newObjText;
            // The sender is used so the same ButtonEdit receives the chosen text. GUI2Model runs
            // even when the dialog is cancelled, so the model is rewritten from the box as it is.
            if (PD_Chooser.Edit(Handle.ToInt32(), PD_Chooser.PDType.Platform, PD_Chooser.PDSide.Left, oldObjText, out newObjText, prjDefs))
                txtBox.Text = newObjText;

            GUI2Model();
        }

        /// <summary>
        /// Same flow as the left platform handler, with side Right.
        /// </summary>
        void buttonEditPlatformRight_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            var txtBox = sender as DevExpress.XtraEditors.ButtonEdit;
            var oldObjText = txtBox.Text;
            string newObjText;
            if (PD_Chooser.Edit(Handle.ToInt32(), PD_Chooser.PDType.Platform, PD_Chooser.PDSide.Right, oldObjText, out newObjText, prjDefs))
                txtBox.Text = newObjText;

            GUI2Model();
        }

        /// <summary>
        /// Same flow as the platform handlers, with type Cut and side Left.
        /// </summary>
        void buttonEditCutLeft_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            var txtBox = sender as DevExpress.XtraEditors.ButtonEdit;
            var oldObjText = txtBox.Text;
            string newObjText;
            if (PD_Chooser.Edit(Handle.ToInt32(), PD_Chooser.PDType.Cut, PD_Chooser.PDSide.Left, oldObjText, out newObjText, prjDefs))
                txtBox.Text = newObjText;

            GUI2Model();
        }

        /// <summary>
        /// Same flow, with type Cut and side Right.
        /// </summary>
        void buttonEditCutRight_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            var txtBox = sender as DevExpress.XtraEditors.ButtonEdit;
            var oldObjText = txtBox.Text;
            string newObjText;
            if (PD_Chooser.Edit(Handle.ToInt32(), PD_Chooser.PDType.Cut, PD_Chooser.PDSide.Right, oldObjText, out newObjText, prjDefs))
                txtBox.Text = newObjText;

            GUI2Model();
        }

        /// <summary>
        /// Same flow, with type Fill and side Left.
        /// </summary>
        void buttonEditFillLeft_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            var txtBox = sender as DevExpress.XtraEditors.ButtonEdit;
            var oldObjText = txtBox.Text;
            string newObjText;
            if (PD_Chooser.Edit(Handle.ToInt32(), PD_Chooser.PDType.Fill, PD_Chooser.PDSide.Left, oldObjText, out newObjText, prjDefs))
                txtBox.Text = newObjText;

            GUI2Model();
        }

        /// <summary>
        /// Same flow, with type Fill and side Right.
        /// </summary>
        void buttonEditFillRight_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            var txtBox = sender as DevExpress.XtraEditors.ButtonEdit;
            var oldObjText = txtBox.Text;
            string newObjText;
            if (PD_Chooser.Edit(Handle.ToInt32(), PD_Chooser.PDType.Fill, PD_Chooser.PDSide.Right, oldObjText, out newObjText, prjDefs))
                txtBox.Text = newObjText;

            GUI2Model();
        }

        /// <summary>
        /// Every keystroke in a definition box writes to the model and redraws the preview.
        /// </summary>
        void btn_TextChanged(object sender, EventArgs e)
        {
            GUI2Model();
            // When this event comes from updateListboxSelection filling the boxes, this call
            // returns at once because of that method's guard.
            updateListboxSelection();
        }

        void lblSelectAdd_Click(object sender, EventArgs e)
        {
            SelectAdd_Click(true);
        }

        void lblSelectRemove_Click(object sender, EventArgs e)
        {
            SelectRemove_Click();
        }

        private void barButtonItemSetToDefaults_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Stores the focused detail's definitions as defaults. Nothing in the editor changes,
            // so no refresh follows.
            selectedDet.SaveAsDefault();
        }

        private void barButtonItemLoadFromDefaults_ItemClick(object sender, ItemClickEventArgs e)
        {
            // After loading, model2GUI rebuilds the list and boxes so they show the loaded values.
            selectedDet.LoadFromDefault();
            model2GUI();
        }

        void init_hiPnt_ifRequired()
        {
            // The highlighters are created lazily and again after disposal, because OnFree
            // disposes them and the walker calls this before reading their styles.
            if ((hiPnt == null) || hiPnt.Disposed)
            {
                // Two highlighters are built: YellowGreen for ordinary points and Red for selected
                // ones. Both get a black shadow of width 3.
                hiPnt = NETHighlighter.Create(HiStyle.Highlight, Color.YellowGreen,
                    1,
                    HiAttr.TM_PT_ADD | HiAttr.RM_PG_ALL,
                    0, 12, null, 9);
                hiPnt.ShadowWidth = 3;
                hiPnt.ShadowColor = Color.Black;

                hiPntActive = NETHighlighter.Create(HiStyle.Highlight, Color.Red,
                    0,
                    HiAttr.TM_PT_ADD | HiAttr.RM_PG_ALL,
                    0, 10, null, 9);
                hiPntActive.ShadowWidth = 3;
                hiPntActive.ShadowColor = Color.Black;
            }
        }

        /// <summary>
        /// Each highlighter is disposed and set to null, so calling this twice is harmless and
        /// init_hiPnt_ifRequired sees that it must create them again.
        /// </summary>
        void free_hiPnt()
        {
            if (hiPnt != null)
            {
                hiPnt.Dispose();
                hiPnt = null;
            }

            if (hiPntActive != null)
            {
                hiPntActive.Dispose();
                hiPntActive = null;
            }
        }

        /// <summary>
        /// Runs the base highlight update first, then refreshes the object info label, then
        /// rebuilds both point highlight sets from the current selection.
        /// </summary>
        protected override void OnUpdateHighlight()
        {
            base.OnUpdateHighlight();

            // With nothing selected there is no object line, so the object info is cleared.
            var det = selectedDet;
            var name = det?.Parent.ObjName;
            var pl1 = det?.GetPolyLine(false);

            if (pl1 != null)
            {
                // The label shows the object name and the polyline's minimum and maximum Z, each
                // converted to the working length unit.
                lblObjInfo.Text = "<b>{0}</b>   -   {1}: <b>{2}</b> / <b>{3}</b>".FormatWith(name,
                    gml.ml_string(248, "Min, Maks Z"),
                    NETUtils.SystemExtensions.ToString_ConvertToSylarelWorkingUnit(pl1.MinZ, Sylarel.Interop.Extensions.NMath.NcUnitType.AU_LENGTH),
                    NETUtils.SystemExtensions.ToString_ConvertToSylarelWorkingUnit(pl1.MaxZ, Sylarel.Interop.Extensions.NMath.NcUnitType.AU_LENGTH));
            }
            else
                lblObjInfo.Text = "";
            lblInfo.Text = "";

            init_hiPnt_ifRequired();

            // Both sets are reset before refilling, so points from an earlier selection or a
            // deleted detail do not stay highlighted.
            hiPnt.Reset();
            hiPntActive.Reset();

            // Active highlighting is given to the selected points. All other points get the normal
            // highlighter, so no point is drawn by both.
            var usd = new Dictionary<PntBasedDetails, bool>();

            // Example: details a, b and c with b selected: b goes to the red active highlighter,
            // and a and c go to the normal one.
            foreach (var det_ in selectedDets)
            {
                usd.AddOrReplace(det_, true);
                hiPntActive.AddObjects(det_.GetPoint());
            }

            foreach (var det_ in allDets)
                if (!usd.ContainsKey(det_))
                    hiPnt.AddObjects(det_.GetPoint());
        }

        /// <summary>
        /// Lets the user pick a point in the drawing, finds or creates the nearest detail over all
        /// objects, and selects it. VisibleOn in finally runs even when the pick is cancelled or
        /// throws.
        /// </summary>
        void addPoint(bool clickSylarel)
        {
            try
            {
                using (begin_walkerHighlighting())
                {
                    VisibleOff(clickSylarel);

                    var nc = DiggerManager.NC;

                    NETPoint pnt;
                    if (nc.Sylarel.SelectNETPoint(gml.ml_string(249, "Nokta Seçin..."), out pnt, NcCursors.NC_CUR_PNT, null))
                    {
                        // minD starts at double.MaxValue so the first definition's result always
                        // wins the first comparison.
                        double minD = double.MaxValue;
                        DiggerDef_PntBased retDef = null;
                        PntBasedDetails retDet = null;

                        var exists = false;

                        // The cursor size is squared, which suggests the nearest-detail search
                        // compares squared distances. For example, a size of 2 becomes a limit of
                        // 4.
                        var mywalkerSizeH = DiggerManager.GetCursorW(pnt.ToCoor()).GetMaxLen();
                        mywalkerSizeH *= mywalkerSizeH;

                        // Among all objects, the detail closest to the picked point wins.
                        foreach (var def in _defs)
                            if (def != null)
                            {
                                double minD_;
                                bool exists_;
                                // Each definition returns its nearest or new detail within the
                                // squared cursor size, with the squared distance and whether that
                                // detail already existed.
                                var det = def.CreateOrGetNearestDet(pnt.X, pnt.Y, mywalkerSizeH, out minD_, out exists_);
                                // The strict less-than means that on a tie the definition earlier
                                // in _defs keeps the win.
                                if (minD_ < minD)
                                {
                                    exists = exists_;
                                    minD = minD_;
                                    retDef = def;
                                    retDet = det;
                                }
                            }

                        // Nothing happens when the pick is cancelled or no definition returned a
                        // detail.
                        if (retDet != null)
                        {
                            // When exists is false, the selected detail's settings, if one is
                            // selected, are copied into retDet, retDet is added to its parent's
                            // Dets, and the list is rebuilt before selecting it.
                            if (!exists)
                            {
                                selectedDet?.CloneTo(retDet);

                                retDef.Dets.Add(retDet);
                                // The list is rebuilt so the new detail is one of its items before
                                // selectItem looks for it.
                                model2GUI(true);
                            }
                            // This also runs when the picked detail already existed, which simply
                            // moves the selection to it.
                            selectItem(retDet);
                        }
                    }
                }
            }
            finally
            {
                VisibleOn();
            }
        }

        /// <summary>
        /// Moves the focused detail along its own object's path to a picked point. It needs a
        /// selection, and the prompt is not shown without one.
        /// </summary>
        void movePoint(bool clickSylarel)
        {
            try
            {
                using (begin_walkerHighlighting())
                {
                    VisibleOff(clickSylarel);
                    var nc = DiggerManager.NC;

                    NETPoint pnt;
                    if (selectedDet != null && nc.Sylarel.SelectNETPoint(gml.ml_string(250, "Noktanın yeni konumunu belirleyin..."), out pnt, NcCursors.NC_CUR_PNT, null))
                    {
                        // The polyline of the focused detail's own object is used, so a point can
                        // only move within its object.
                        var pl = selectedDet.GetPolyLine(false);

                        // The picked point is snapped onto the object's polyline, so the stored
                        // distance lies on the path.
                        pnt = pl.FindNearestPointOnNearestSegment2D(pnt);

                        double distSQ;
                        bool exists;
                        // The search radius is only the tolerance, to test whether a detail
                        // already sits exactly at the snapped point. The move happens only when
                        // exists is false.
                        selectedDef.CreateOrGetNearestDet(pnt.X, pnt.Y, gConstants.Epsilon, out distSQ, out exists);

                        // If another detail already sits at the snapped point within Epsilon,
                        // nothing changes, so two details never share one position through a move.
                        if (!exists)
                        {
                            // A point is stored as its 2D distance from the start of the polyline,
                            // not as coordinates.
                            selectedDet.DistToStart2D = pl.DistanceFromStart2D(pnt.X, pnt.Y);

                            // The list is rebuilt so it reflects the changed detail.
                            model2GUI(true);
                        }
                    }
                }
            }
            finally
            {
                VisibleOn();
            }
        }


        void applyStyleToOtherObjs()
        {
            var def = selectedDef;
            var hasChanged = false;
            // The selected object's style and sampling distance are copied to every other object
            // in the editor. The refresh runs only when at least one other object exists, and
            // nothing is copied while no object is selected.
            foreach (var odef in _defs)
                if (def != null && def != odef)
                {
                    odef.PllStyle = def.PllStyle;
                    odef.SamplingDist = def.SamplingDist;
                    hasChanged = true;
                }

            if (hasChanged)
                model2GUI();
        }

        /// <summary>
        /// Gives the selected definition's object a new name, free in the project, on the drawing
        /// object and the definition alike, and saves the project so both stay paired.
        /// </summary>
        void renameObj()
        {
            var def = selectedDef;
            Sylarel.Interop.NMath.SylarelObjectEx obj;
            // Returns without a prompt when nothing is selected or the drawing object for the
            // definition's name cannot be found.
            if (def == null || !DiggerManager.TryFindDiggerObject(def.ObjName, out obj))
                return;

            string name = def.ObjName;
            var dlg = new SylarelDialog();
            dlg.SetCaption(this.Text);
            dlg.GetString(lblLink_RenameObj.Text + ":", ref name);
            // The rename happens only when the dialog is confirmed, the name is not empty and the
            // project has no definition by that name.
            if (dlg.ShowModal() && !name.IsNullOrEmpty2(true) && def.Project.FindDef(name) == null)
            {
                // The drawing object is renamed first, then the definition, then its pair is told,
                // and finally the project is saved, so all three carry the new name before the
                // save.
                DiggerManager.SetObjName(ref obj, name);
                def.ObjName = name;
                def.Pair?.ObjNameChanged();
                def.Project.SaveToNCZ();
                model2GUI(true);
            }
        }

        /// <summary>
        /// Callers use this in a using block, so the highlighter styles are restored even when
        /// picking throws.
        /// </summary>
        System.IDisposable begin_walkerHighlighting()
        {
            return new _walkerer(this);
        }

        /// <summary>
        /// This temporarily switches the existing highlighters to a size-based style while a point
        /// is being picked, and restores each one's previous style on Dispose. A highlighter that
        /// was null at construction is left alone in both steps.
        /// </summary>
        class _walkerer : IDisposable
        {
            /// <summary>
            /// The old styles are nullable so that a highlighter missing at construction is
            /// recorded as null and skipped in Dispose.
            /// </summary>
            DiggerDef_PntBasedEditor _owner;
            HiStyle? oldStActive, oldStPnt, oldStActiveOrange;

            public _walkerer(DiggerDef_PntBasedEditor owner)
            {
                _owner = owner;
                // Makes sure hiPnt exists so its style is switched and restored. hiActive and
                // hiActiveOrange are not created here and are handled only if present.
                _owner.init_hiPnt_ifRequired();

                oldStActive = _owner.hiActive == null ? ((HiStyle?)null) : _owner.hiActive.Style;
                oldStPnt = _owner.hiPnt == null ? ((HiStyle?)null) : _owner.hiPnt.Style;
                oldStActiveOrange = _owner.hiActiveOrange == null ? ((HiStyle?)null) : _owner.hiActiveOrange.Style;

                if (oldStActive.HasValue)
                    _owner.hiActive.Style = HiStyle.SizeZ1plus1Obj1;
                if (oldStPnt.HasValue)
                    _owner.hiPnt.Style = HiStyle.SizeZ1plus1Obj1;

                if (oldStActiveOrange.HasValue)
                    _owner.hiActiveOrange.Style = HiStyle.SizeZ1plus1Obj1;
            }

            /// <summary>
            /// Restores each recorded style. Calling it twice writes the same saved values again.
            /// </summary>
            public void Dispose()
            {
                if (oldStActive.HasValue)
                    _owner.hiActive.Style = oldStActive.Value;
                if (oldStPnt.HasValue)
                    _owner.hiPnt.Style = oldStPnt.Value;

                if (oldStActiveOrange.HasValue)
                    _owner.hiActiveOrange.Style = oldStActiveOrange.Value;
            }
        }

        /// <summary>
        /// Does nothing when no row is selected.
        /// </summary>
        void deleteSelectedSubDef()
        {
            if (selectedDets.HasItem())
            {
                // Details are removed from their own parents, so a selection that spans several
                // objects deletes from each of them.
                foreach (var dt in selectedDets)
                    dt.Parent.Dets.Remove(dt);
                // The rebuild drops the removed details from the list.
                model2GUI(true);
            }
        }

        private void tsMovePnt_Click(object sender, EventArgs e)
        {
            movePoint(false);
        }

        private void tsCopy_Click(object sender, EventArgs e)
        {
            copyDef();
        }

        void copyDef()
        {
            // A clone is stored, so later edits to the selected detail do not change what is
            // pasted.
            clipboard = selectedDet;
            if (clipboard != null)
                clipboard = (PntBasedDetails)clipboard.Clone();
        }

        private void tsPaste_Click(object sender, EventArgs e)
        {
            pasteDef();
        }

        void pasteDef()
        {
            if (clipboard != null)
            {
                var det = selectedDet;
                if (det != null)
                {
                    // Paste overwrites the selected detail's settings in place and does not add a
                    // point.
                    clipboard.CloneTo(det);
                    model2GUI(true);
                }
            }
        }

        private void tsDelete_Click(object sender, EventArgs e)
        {
            deleteSelectedSubDef();
        }

        /// <summary>
        /// Paste is enabled only while something has been copied. Delete is always enabled, and
        /// with nothing selected it does nothing.
        /// </summary>
        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            tsPaste.Enabled = (clipboard != null);
            tsDelete.Enabled = true;
        }

        void listBoxDef_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete is tested before Control, so Ctrl+Delete also deletes. Ctrl+N adds a point
            // without the click flag, Ctrl+C copies and Ctrl+V pastes.
            if (e.KeyCode == Keys.Delete)
                deleteSelectedSubDef();
            else if (e.Control)
            {
                if (e.KeyCode == Keys.N)
                    addPoint(false);
                else if (e.KeyCode == Keys.C)
                    copyDef();
                else if (e.KeyCode == Keys.V)
                    pasteDef();
            }
        }

        void btns_Enter(object sender, EventArgs e)
        {
            // Refreshes when a definition box gains focus, so the Wheat tint and preview emphasis
            // follow the box being edited.
            updateListboxSelection();
        }

        void btns_Leave(object sender, EventArgs e)
        {
            updateListboxSelection();
        }

        void checkDecisionTerrain_Click(object sender, EventArgs e)
        {
            // Only refreshes the GUI from the model.
            model2GUI();
        }

        void checkDecisionStaticZ_Click(object sender, EventArgs e)
        {
            model2GUI();
        }

        #region locker
        /// <summary>
        /// -1 means the setting has not been read yet. It is loaded lazily from settings (default 1
        /// = locked), and every change is saved.
        /// </summary>
        int __displayerLocked = -1;
        /// <summary>
        /// Any stored value other than 1 reads as unlocked. Example: a stored 0 gives false, and an
        /// unset setting gives the default 1, so true.
        /// </summary>
        bool _displayerLocked
        {
            get
            {
                if (__displayerLocked < 0)
                    __displayerLocked = SettingsNET.GL_GetVariable("DiggerDispLck", 1);
                return __displayerLocked == 1;
            }

            set
            {
                // The new value is cached and saved at once, so the next editor starts with the
                // same lock state.
                __displayerLocked = value ? 1 : 0;
                SettingsNET.GL_SetVariable("DiggerDispLck", __displayerLocked);
            }
        }

        /// <summary>
        /// The setting is saved and the icon redrawn only when the value actually changes.
        /// </summary>
        bool displayerLocked
        {
            get { return _displayerLocked; }
            set
            {
                if (_displayerLocked != value)
                {
                    _displayerLocked = value;
                    updateDisplayerLockPic();
                }
            }
        }

        private void updateDisplayerLockPic()
        {
            // Reads through the backing property, so the setting is loaded from storage on first
            // use.
            pictureBoxLock.Image = (_displayerLocked ? locked : notlocked);
        }

        /// <summary>
        /// Turning the lock on triggers a refresh so the preview is re-fitted at once.
        /// </summary>
        private void toggleDisplayerLock()
        {
            displayerLocked = !displayerLocked;
            if (displayerLocked)
                model2GUI();
        }

        /// <summary>
        /// Icons for the lock toggle, chosen in updateDisplayerLockPic.
        /// </summary>
        Image locked = global::Sylarel.Digger.Properties.Resources.lockClose;
        Image notlocked = global::Sylarel.Digger.Properties.Resources.lockOpen;

        private void pictureBoxLock_Click(object sender, EventArgs e)
        {
            toggleDisplayerLock();
        }

        #endregion

        void dropDownButtonDefaults_Click(object sender, EventArgs e)
        {
            // A plain click opens the defaults menu, the same menu as the drop-down arrow.
            dropDownButtonDefaults.ShowDropDown();
        }

        private void lblLink_NewPnt_Click(object sender, EventArgs e)
        {
            addPoint(true);
        }

        private void lblLink_RenameObj_Click(object sender, EventArgs e)
        {
            renameObj();
        }

        private void lblLink_ApplyStyleToOtherObjs_Click(object sender, EventArgs e)
        {
            applyStyleToOtherObjs();
        }

        private void cbHelperLines_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Each of these three object controls writes straight to the model on change, through
            // On_GUI2Model, to every selected definition.
            GUI2Model();
        }

        private void cbPllSt_SelectedIndexChanged(object sender, EventArgs e)
        {
            GUI2Model();
        }

        private void spinSampDist_EditValueChanged(object sender, EventArgs e)
        {
            GUI2Model();
        }

        private void tsCopyBetweenDef_Click(object sender, EventArgs e)
        {
            // When both sides already have a value, they are swapped only after the user confirms.
            // Note that the value written to the left box is trimmed while the one written to the
            // right box is not.
            if (!string.IsNullOrEmpty(btnPlatRight.Text.Trim()) && !string.IsNullOrEmpty(btnPlatLeft.Text.Trim()) && NETUtils.Shared.ShowMessage(Sylarel.Interop.SylarelApplication.MainWindow, "Sylarel", "Sabit için mevcut tanımlar var. Değiştirilsin mi?", MessageBoxButtons.OKCancel, MessageBoxEx.MessageBoxExIcon.Question) == System.Windows.Forms.DialogResult.OK)
            {
                var tmp = btnPlatRight.Text.Trim();
                btnPlatRight.Text = btnPlatLeft.Text;
                btnPlatLeft.Text = tmp;
            }
            if (!string.IsNullOrEmpty(btnCutRight.Text.Trim()) && !string.IsNullOrEmpty(btnCutLeft.Text.Trim()) && NETUtils.Shared.ShowMessage(Sylarel.Interop.SylarelApplication.MainWindow, "Sylarel", "Yarma için mevcut tanımlar var. Değiştirilsin mi?", MessageBoxButtons.OKCancel, MessageBoxEx.MessageBoxExIcon.Question) == System.Windows.Forms.DialogResult.OK)
            {
                var tmp = btnCutRight.Text.Trim();
                btnCutRight.Text = btnCutLeft.Text;
                btnCutLeft.Text = tmp;
            }
            if (!string.IsNullOrEmpty(btnFillRight.Text.Trim()) && !string.IsNullOrEmpty(btnFillLeft.Text.Trim()) && NETUtils.Shared.ShowMessage(Sylarel.Interop.SylarelApplication.MainWindow, "Sylarel", "Dolgu için mevcut tanımlar var. Değiştirilsin mi?", MessageBoxButtons.OKCancel, MessageBoxEx.MessageBoxExIcon.Question) == System.Windows.Forms.DialogResult.OK)
            {
                var tmp = btnFillRight.Text.Trim();
                btnFillRight.Text = btnFillLeft.Text;
                btnFillLeft.Text = tmp;
            }

            // If one side is empty and the other is not, the filled side is copied over, so
            // afterwards both sides hold values whenever either side had one.
            if (string.IsNullOrEmpty(btnPlatRight.Text.Trim()) && !string.IsNullOrEmpty(btnPlatLeft.Text.Trim()))
                btnPlatRight.Text = btnPlatLeft.Text;
            if (string.IsNullOrEmpty(btnCutRight.Text.Trim()) && !string.IsNullOrEmpty(btnCutLeft.Text.Trim()))
                btnCutRight.Text = btnCutLeft.Text;
            if (string.IsNullOrEmpty(btnFillRight.Text.Trim()) && !string.IsNullOrEmpty(btnFillLeft.Text.Trim()))
                btnFillRight.Text = btnFillLeft.Text;

            // Example: left cut empty and right cut "X" means the left box becomes "X". If both
            // were filled and the swap was cancelled, both keep their own values and nothing is
            // copied.
            if (!string.IsNullOrEmpty(btnPlatRight.Text.Trim()) && string.IsNullOrEmpty(btnPlatLeft.Text.Trim()))
                btnPlatLeft.Text = btnPlatRight.Text;
            if (!string.IsNullOrEmpty(btnCutRight.Text.Trim()) && string.IsNullOrEmpty(btnCutLeft.Text.Trim()))
                btnCutLeft.Text = btnCutRight.Text;
            if (!string.IsNullOrEmpty(btnFillRight.Text.Trim()) && string.IsNullOrEmpty(btnFillLeft.Text.Trim()))
                btnFillLeft.Text = btnFillRight.Text;
        }

        /// <summary>
        /// Disposes only the designer's component container. The point highlighters are released in
        /// OnFree.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiggerDef_PntBasedEditor));
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem3 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip4 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem4 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem4 = new DevExpress.Utils.ToolTipItem();
            this.splitContainerControlMain = new DevExpress.XtraEditors.SplitContainerControl();
            this.groupControlListbox = new DevExpress.XtraEditors.GroupControl();
            this.listBoxDef = new DevExpress.XtraEditors.ListBoxControl();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsMovePnt = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.tsPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.tsCopyBetweenDef = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.panelAddRemoveObj = new DevExpress.XtraEditors.PanelControl();
            this.lblLink_RenameObj = new DevExpress.XtraEditors.LabelControl();
            this.lblLink_SelectRemove = new DevExpress.XtraEditors.LabelControl();
            this.lblLink_SelectAdd = new DevExpress.XtraEditors.LabelControl();
            this.panelListboxCaption = new DevExpress.XtraEditors.PanelControl();
            this.lblLink_NewPnt = new DevExpress.XtraEditors.LabelControl();
            this.groupControlPnt = new DevExpress.XtraEditors.GroupControl();
            this.panelDisp = new DevExpress.XtraEditors.PanelControl();
            this.pictureBoxLock = new System.Windows.Forms.PictureBox();
            this.lblPrevPlat = new DevExpress.XtraEditors.LabelControl();
            this.lblPrevFill = new DevExpress.XtraEditors.LabelControl();
            this.lblPrevCut = new DevExpress.XtraEditors.LabelControl();
            this.graphDisplayerPanel = new NETUtils.Graph.GraphDisplayerPanel();
            this.panelDef = new DevExpress.XtraEditors.PanelControl();
            this.dropDownButtonDefaults = new DevExpress.XtraEditors.DropDownButton();
            this.popupMenuDefaults = new DevExpress.XtraBars.PopupMenu(this.components);
            this.barButtonItemSetToDefaults = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemLoadFromDefaults = new DevExpress.XtraBars.BarButtonItem();
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.pictureBoxInfo = new System.Windows.Forms.PictureBox();
            this.xtraTabControl = new DevExpress.XtraTab.XtraTabControl();
            this.tabLeft = new DevExpress.XtraTab.XtraTabPage();
            this.lblFillLeft = new DevExpress.XtraEditors.LabelControl();
            this.btnPlatLeft = new DevExpress.XtraEditors.ButtonEdit();
            this.btnFillLeft = new DevExpress.XtraEditors.ButtonEdit();
            this.lblPlatLeft = new DevExpress.XtraEditors.LabelControl();
            this.lblCutLeft = new DevExpress.XtraEditors.LabelControl();
            this.btnCutLeft = new DevExpress.XtraEditors.ButtonEdit();
            this.tabRight = new DevExpress.XtraTab.XtraTabPage();
            this.lblFillRight = new DevExpress.XtraEditors.LabelControl();
            this.btnPlatRight = new DevExpress.XtraEditors.ButtonEdit();
            this.btnFillRight = new DevExpress.XtraEditors.ButtonEdit();
            this.lblPlatRight = new DevExpress.XtraEditors.LabelControl();
            this.lblCutRight = new DevExpress.XtraEditors.LabelControl();
            this.btnCutRight = new DevExpress.XtraEditors.ButtonEdit();
            this.groupControlObj = new DevExpress.XtraEditors.GroupControl();
            this.panelObj = new DevExpress.XtraEditors.PanelControl();
            this.cbHelperLines = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cbPllSt = new DevExpress.XtraEditors.ComboBoxEdit();
            this.spinSampDist = new DevExpress.XtraEditors.SpinEdit();
            this.lblLink_ApplyStyleToOtherObjs = new DevExpress.XtraEditors.LabelControl();
            this.labelSampDist = new DevExpress.XtraEditors.LabelControl();
            this.labelHelperLines = new DevExpress.XtraEditors.LabelControl();
            this.labelPllSt = new DevExpress.XtraEditors.LabelControl();
            this.panelControlObjInfo = new DevExpress.XtraEditors.PanelControl();
            this.lblObjInfo = new DevExpress.XtraEditors.LabelControl();
            this.panelControlMain = new DevExpress.XtraEditors.PanelControl();
            this.toolTipController = new DevExpress.Utils.ToolTipController(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlMain)).BeginInit();
            this.splitContainerControlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlListbox)).BeginInit();
            this.groupControlListbox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxDef)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelAddRemoveObj)).BeginInit();
            this.panelAddRemoveObj.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelListboxCaption)).BeginInit();
            this.panelListboxCaption.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlPnt)).BeginInit();
            this.groupControlPnt.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelDisp)).BeginInit();
            this.panelDisp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLock)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelDef)).BeginInit();
            this.panelDef.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuDefaults)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).BeginInit();
            this.xtraTabControl.SuspendLayout();
            this.tabLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnPlatLeft.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFillLeft.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCutLeft.Properties)).BeginInit();
            this.tabRight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnPlatRight.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFillRight.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCutRight.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlObj)).BeginInit();
            this.groupControlObj.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelObj)).BeginInit();
            this.panelObj.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbHelperLines.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbPllSt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinSampDist.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlObjInfo)).BeginInit();
            this.panelControlObjInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlMain)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainerControlMain
            // 
            resources.ApplyResources(this.splitContainerControlMain, "splitContainerControlMain");
            this.splitContainerControlMain.Name = "splitContainerControlMain";
            // 
            // splitContainerControlMain.Panel1
            // 
            this.splitContainerControlMain.Panel1.Controls.Add(this.groupControlListbox);
            this.splitContainerControlMain.Panel1.Controls.Add(this.panelAddRemoveObj);
            this.splitContainerControlMain.Panel1.Controls.Add(this.panelListboxCaption);
            resources.ApplyResources(this.splitContainerControlMain.Panel1, "splitContainerControlMain.Panel1");
            // 
            // splitContainerControlMain.Panel2
            // 
            this.splitContainerControlMain.Panel2.Controls.Add(this.groupControlPnt);
            this.splitContainerControlMain.Panel2.Controls.Add(this.groupControlObj);
            resources.ApplyResources(this.splitContainerControlMain.Panel2, "splitContainerControlMain.Panel2");
            this.splitContainerControlMain.SplitterPosition = 188;
            // 
            // groupControlListbox
            // 
            this.groupControlListbox.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.groupControlListbox.Controls.Add(this.listBoxDef);
            resources.ApplyResources(this.groupControlListbox, "groupControlListbox");
            this.groupControlListbox.Name = "groupControlListbox";
            this.groupControlListbox.ShowCaption = false;
            // 
            // listBoxDef
            // 
            this.listBoxDef.ContextMenuStrip = this.contextMenuStrip;
            resources.ApplyResources(this.listBoxDef, "listBoxDef");
            this.listBoxDef.Items.AddRange(new object[] {
            resources.GetString("listBoxDef.Items"),
            resources.GetString("listBoxDef.Items1"),
            resources.GetString("listBoxDef.Items2"),
            resources.GetString("listBoxDef.Items3")});
            this.listBoxDef.Name = "listBoxDef";
            this.listBoxDef.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBoxDef.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listBoxDef_KeyDown);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.BackColor = System.Drawing.SystemColors.Control;
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsMovePnt,
            this.toolStripSeparator1,
            this.tsCopy,
            this.tsPaste,
            this.tsCopyBetweenDef,
            this.toolStripSeparator2,
            this.tsDelete});
            this.contextMenuStrip.Name = "contextMenuStrip";
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // tsMovePnt
            // 
            this.tsMovePnt.Image = global::Sylarel.Digger.Properties.Resources.cursor;
            this.tsMovePnt.Name = "tsMovePnt";
            resources.ApplyResources(this.tsMovePnt, "tsMovePnt");
            this.tsMovePnt.Click += new System.EventHandler(this.tsMovePnt_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // tsCopy
            // 
            this.tsCopy.Image = global::Sylarel.Digger.Properties.Resources.CopyHS;
            this.tsCopy.Name = "tsCopy";
            resources.ApplyResources(this.tsCopy, "tsCopy");
            this.tsCopy.Click += new System.EventHandler(this.tsCopy_Click);
            // 
            // tsPaste
            // 
            this.tsPaste.Image = global::Sylarel.Digger.Properties.Resources.PasteHS;
            this.tsPaste.Name = "tsPaste";
            resources.ApplyResources(this.tsPaste, "tsPaste");
            this.tsPaste.Click += new System.EventHandler(this.tsPaste_Click);
            // 
            // tsCopyBetweenDef
            // 
            this.tsCopyBetweenDef.Name = "tsCopyBetweenDef";
            resources.ApplyResources(this.tsCopyBetweenDef, "tsCopyBetweenDef");
            this.tsCopyBetweenDef.Click += new System.EventHandler(this.tsCopyBetweenDef_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // tsDelete
            // 
            this.tsDelete.Image = global::Sylarel.Digger.Properties.Resources.DeleteHS;
            this.tsDelete.Name = "tsDelete";
            resources.ApplyResources(this.tsDelete, "tsDelete");
            this.tsDelete.Click += new System.EventHandler(this.tsDelete_Click);
            // 
            // panelAddRemoveObj
            // 
            this.panelAddRemoveObj.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("panelAddRemoveObj.Appearance.BackColor")));
            this.panelAddRemoveObj.Appearance.Options.UseBackColor = true;
            this.panelAddRemoveObj.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelAddRemoveObj.Controls.Add(this.lblLink_RenameObj);
            this.panelAddRemoveObj.Controls.Add(this.lblLink_SelectRemove);
            this.panelAddRemoveObj.Controls.Add(this.lblLink_SelectAdd);
            resources.ApplyResources(this.panelAddRemoveObj, "panelAddRemoveObj");
            this.panelAddRemoveObj.Name = "panelAddRemoveObj";
            // 
            // lblLink_RenameObj
            // 
            resources.ApplyResources(this.lblLink_RenameObj, "lblLink_RenameObj");
            this.lblLink_RenameObj.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lblLink_RenameObj.Appearance.Font")));
            this.lblLink_RenameObj.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("lblLink_RenameObj.Appearance.ForeColor")));
            this.lblLink_RenameObj.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblLink_RenameObj.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            this.lblLink_RenameObj.Name = "lblLink_RenameObj";
            this.lblLink_RenameObj.Click += new System.EventHandler(this.lblLink_RenameObj_Click);
            // 
            // lblLink_SelectRemove
            // 
            this.lblLink_SelectRemove.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lblLink_SelectRemove.Appearance.Font")));
            this.lblLink_SelectRemove.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("lblLink_SelectRemove.Appearance.ForeColor")));
            this.lblLink_SelectRemove.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblLink_SelectRemove.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            resources.ApplyResources(this.lblLink_SelectRemove, "lblLink_SelectRemove");
            this.lblLink_SelectRemove.Name = "lblLink_SelectRemove";
            this.lblLink_SelectRemove.Click += new System.EventHandler(this.lblSelectRemove_Click);
            // 
            // lblLink_SelectAdd
            // 
            this.lblLink_SelectAdd.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lblLink_SelectAdd.Appearance.Font")));
            this.lblLink_SelectAdd.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("lblLink_SelectAdd.Appearance.ForeColor")));
            this.lblLink_SelectAdd.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblLink_SelectAdd.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            resources.ApplyResources(this.lblLink_SelectAdd, "lblLink_SelectAdd");
            this.lblLink_SelectAdd.Name = "lblLink_SelectAdd";
            this.lblLink_SelectAdd.Click += new System.EventHandler(this.lblSelectAdd_Click);
            // 
            // panelListboxCaption
            // 
            this.panelListboxCaption.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("panelListboxCaption.Appearance.BackColor")));
            this.panelListboxCaption.Appearance.Options.UseBackColor = true;
            this.panelListboxCaption.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelListboxCaption.Controls.Add(this.lblLink_NewPnt);
            resources.ApplyResources(this.panelListboxCaption, "panelListboxCaption");
            this.panelListboxCaption.Name = "panelListboxCaption";
            // 
            // lblLink_NewPnt
            // 
            this.lblLink_NewPnt.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("lblLink_NewPnt.Appearance.BackColor")));
            this.lblLink_NewPnt.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lblLink_NewPnt.Appearance.Font")));
            this.lblLink_NewPnt.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("lblLink_NewPnt.Appearance.ForeColor")));
            this.lblLink_NewPnt.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblLink_NewPnt.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            resources.ApplyResources(this.lblLink_NewPnt, "lblLink_NewPnt");
            this.lblLink_NewPnt.Name = "lblLink_NewPnt";
            this.lblLink_NewPnt.Click += new System.EventHandler(this.lblLink_NewPnt_Click);
            // 
            // groupControlPnt
            // 
            this.groupControlPnt.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("groupControlPnt.Appearance.BackColor")));
            this.groupControlPnt.Appearance.Options.UseBackColor = true;
            this.groupControlPnt.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.groupControlPnt.Controls.Add(this.panelDisp);
            this.groupControlPnt.Controls.Add(this.panelDef);
            resources.ApplyResources(this.groupControlPnt, "groupControlPnt");
            this.groupControlPnt.Name = "groupControlPnt";
            this.groupControlPnt.ShowCaption = false;
            // 
            // panelDisp
            // 
            this.panelDisp.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("panelDisp.Appearance.BackColor")));
            this.panelDisp.Appearance.Options.UseBackColor = true;
            this.panelDisp.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelDisp.Controls.Add(this.pictureBoxLock);
            this.panelDisp.Controls.Add(this.lblPrevPlat);
            this.panelDisp.Controls.Add(this.lblPrevFill);
            this.panelDisp.Controls.Add(this.lblPrevCut);
            this.panelDisp.Controls.Add(this.graphDisplayerPanel);
            resources.ApplyResources(this.panelDisp, "panelDisp");
            this.panelDisp.Name = "panelDisp";
            // 
            // pictureBoxLock
            // 
            resources.ApplyResources(this.pictureBoxLock, "pictureBoxLock");
            this.pictureBoxLock.BackColor = System.Drawing.Color.White;
            this.pictureBoxLock.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBoxLock.Image = global::Sylarel.Digger.Properties.Resources.lockClose;
            this.pictureBoxLock.Name = "pictureBoxLock";
            resources.ApplyResources(toolTipTitleItem1, "toolTipTitleItem1");
            toolTipItem1.LeftIndent = 6;
            resources.ApplyResources(toolTipItem1, "toolTipItem1");
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            this.toolTipController.SetSuperTip(this.pictureBoxLock, superToolTip1);
            this.pictureBoxLock.TabStop = false;
            this.pictureBoxLock.Click += new System.EventHandler(this.pictureBoxLock_Click);
            // 
            // lblPrevPlat
            // 
            this.lblPrevPlat.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("lblPrevPlat.Appearance.BackColor")));
            this.lblPrevPlat.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("lblPrevPlat.Appearance.ForeColor")));
            this.lblPrevPlat.Appearance.Image = global::Sylarel.Digger.Properties.Resources.eyes_bothOpen;
            this.lblPrevPlat.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblPrevPlat.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            resources.ApplyResources(this.lblPrevPlat, "lblPrevPlat");
            this.lblPrevPlat.Name = "lblPrevPlat";
            this.lblPrevPlat.Click += new System.EventHandler(this.lblPrevPlat_Click);
            // 
            // lblPrevFill
            // 
            this.lblPrevFill.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("lblPrevFill.Appearance.BackColor")));
            this.lblPrevFill.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("lblPrevFill.Appearance.ForeColor")));
            this.lblPrevFill.Appearance.Image = global::Sylarel.Digger.Properties.Resources.eyes_bothOpen;
            this.lblPrevFill.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblPrevFill.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            resources.ApplyResources(this.lblPrevFill, "lblPrevFill");
            this.lblPrevFill.Name = "lblPrevFill";
            this.lblPrevFill.Click += new System.EventHandler(this.lblPrevFill_Click);
            // 
            // lblPrevCut
            // 
            this.lblPrevCut.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("lblPrevCut.Appearance.BackColor")));
            this.lblPrevCut.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("lblPrevCut.Appearance.ForeColor")));
            this.lblPrevCut.Appearance.Image = global::Sylarel.Digger.Properties.Resources.eyes_bothOpen;
            this.lblPrevCut.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblPrevCut.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            resources.ApplyResources(this.lblPrevCut, "lblPrevCut");
            this.lblPrevCut.Name = "lblPrevCut";
            this.lblPrevCut.Click += new System.EventHandler(this.lblPrevCut_Click);
            // 
            // graphDisplayerPanel
            // 
            resources.ApplyResources(this.graphDisplayerPanel, "graphDisplayerPanel");
            this.graphDisplayerPanel.FitStyle = NETUtils.GUI.Basic.UserControlDockable.eFitStyle.Fill;
            this.graphDisplayerPanel.Name = "graphDisplayerPanel";
            this.graphDisplayerPanel.PrintingHeaderText = "";
            // 
            // panelDef
            // 
            this.panelDef.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelDef.Controls.Add(this.dropDownButtonDefaults);
            this.panelDef.Controls.Add(this.pictureBoxInfo);
            this.panelDef.Controls.Add(this.xtraTabControl);
            resources.ApplyResources(this.panelDef, "panelDef");
            this.panelDef.Name = "panelDef";
            // 
            // dropDownButtonDefaults
            // 
            this.dropDownButtonDefaults.AllowFocus = false;
            resources.ApplyResources(this.dropDownButtonDefaults, "dropDownButtonDefaults");
            this.dropDownButtonDefaults.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("dropDownButtonDefaults.Appearance.BackColor")));
            this.dropDownButtonDefaults.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("dropDownButtonDefaults.Appearance.ForeColor")));
            this.dropDownButtonDefaults.Appearance.Options.UseBackColor = true;
            this.dropDownButtonDefaults.Appearance.Options.UseForeColor = true;
            this.dropDownButtonDefaults.Appearance.Options.UseTextOptions = true;
            this.dropDownButtonDefaults.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.dropDownButtonDefaults.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.dropDownButtonDefaults.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dropDownButtonDefaults.DropDownControl = this.popupMenuDefaults;
            this.dropDownButtonDefaults.MenuManager = this.barManager;
            this.dropDownButtonDefaults.Name = "dropDownButtonDefaults";
            this.dropDownButtonDefaults.Click += new System.EventHandler(this.dropDownButtonDefaults_Click);
            // 
            // popupMenuDefaults
            // 
            this.popupMenuDefaults.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemSetToDefaults),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemLoadFromDefaults)});
            this.popupMenuDefaults.Manager = this.barManager;
            this.popupMenuDefaults.Name = "popupMenuDefaults";
            // 
            // barButtonItemSetToDefaults
            // 
            resources.ApplyResources(this.barButtonItemSetToDefaults, "barButtonItemSetToDefaults");
            this.barButtonItemSetToDefaults.Id = 0;
            this.barButtonItemSetToDefaults.Name = "barButtonItemSetToDefaults";
            this.barButtonItemSetToDefaults.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemSetToDefaults_ItemClick);
            // 
            // barButtonItemLoadFromDefaults
            // 
            resources.ApplyResources(this.barButtonItemLoadFromDefaults, "barButtonItemLoadFromDefaults");
            this.barButtonItemLoadFromDefaults.Id = 1;
            this.barButtonItemLoadFromDefaults.Name = "barButtonItemLoadFromDefaults";
            this.barButtonItemLoadFromDefaults.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemLoadFromDefaults_ItemClick);
            // 
            // barManager
            // 
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this;
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItemSetToDefaults,
            this.barButtonItemLoadFromDefaults});
            this.barManager.MaxItemId = 2;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            // 
            // pictureBoxInfo
            // 
            resources.ApplyResources(this.pictureBoxInfo, "pictureBoxInfo");
            this.pictureBoxInfo.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.pictureBoxInfo.Image = global::Sylarel.Digger.Properties.Resources.info;
            this.pictureBoxInfo.Name = "pictureBoxInfo";
            superToolTip2.AllowHtmlText = DevExpress.Utils.DefaultBoolean.True;
            toolTipTitleItem2.Appearance.Image = global::Sylarel.Digger.Properties.Resources.info;
            toolTipTitleItem2.Appearance.Options.UseImage = true;
            toolTipTitleItem2.Image = global::Sylarel.Digger.Properties.Resources.info;
            resources.ApplyResources(toolTipTitleItem2, "toolTipTitleItem2");
            toolTipItem2.LeftIndent = 6;
            resources.ApplyResources(toolTipItem2, "toolTipItem2");
            superToolTip2.Items.Add(toolTipTitleItem2);
            superToolTip2.Items.Add(toolTipItem2);
            this.toolTipController.SetSuperTip(this.pictureBoxInfo, superToolTip2);
            this.pictureBoxInfo.TabStop = false;
            // 
            // xtraTabControl
            // 
            this.xtraTabControl.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("xtraTabControl.Appearance.BackColor")));
            this.xtraTabControl.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this.xtraTabControl, "xtraTabControl");
            this.xtraTabControl.Name = "xtraTabControl";
            this.xtraTabControl.SelectedTabPage = this.tabLeft;
            this.xtraTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabLeft,
            this.tabRight});
            // 
            // tabLeft
            // 
            this.tabLeft.Controls.Add(this.lblFillLeft);
            this.tabLeft.Controls.Add(this.btnPlatLeft);
            this.tabLeft.Controls.Add(this.btnFillLeft);
            this.tabLeft.Controls.Add(this.lblPlatLeft);
            this.tabLeft.Controls.Add(this.lblCutLeft);
            this.tabLeft.Controls.Add(this.btnCutLeft);
            this.tabLeft.Image = global::Sylarel.Digger.Properties.Resources.arrow_180_medium;
            this.tabLeft.Name = "tabLeft";
            resources.ApplyResources(this.tabLeft, "tabLeft");
            // 
            // lblFillLeft
            // 
            this.lblFillLeft.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("lblFillLeft.Appearance.ForeColor")));
            resources.ApplyResources(this.lblFillLeft, "lblFillLeft");
            this.lblFillLeft.Name = "lblFillLeft";
            // 
            // btnPlatLeft
            // 
            resources.ApplyResources(this.btnPlatLeft, "btnPlatLeft");
            this.btnPlatLeft.Name = "btnPlatLeft";
            this.btnPlatLeft.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.btnPlatLeft.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditPlatformLeft_ButtonClick);
            this.btnPlatLeft.TextChanged += new System.EventHandler(this.btn_TextChanged);
            this.btnPlatLeft.Enter += new System.EventHandler(this.btns_Enter);
            // 
            // btnFillLeft
            // 
            resources.ApplyResources(this.btnFillLeft, "btnFillLeft");
            this.btnFillLeft.Name = "btnFillLeft";
            this.btnFillLeft.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.btnFillLeft.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditFillLeft_ButtonClick);
            this.btnFillLeft.TextChanged += new System.EventHandler(this.btn_TextChanged);
            this.btnFillLeft.Enter += new System.EventHandler(this.btns_Enter);
            // 
            // lblPlatLeft
            // 
            resources.ApplyResources(this.lblPlatLeft, "lblPlatLeft");
            this.lblPlatLeft.Name = "lblPlatLeft";
            // 
            // lblCutLeft
            // 
            this.lblCutLeft.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("lblCutLeft.Appearance.ForeColor")));
            resources.ApplyResources(this.lblCutLeft, "lblCutLeft");
            this.lblCutLeft.Name = "lblCutLeft";
            // 
            // btnCutLeft
            // 
            resources.ApplyResources(this.btnCutLeft, "btnCutLeft");
            this.btnCutLeft.Name = "btnCutLeft";
            this.btnCutLeft.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.btnCutLeft.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditCutLeft_ButtonClick);
            this.btnCutLeft.TextChanged += new System.EventHandler(this.btn_TextChanged);
            this.btnCutLeft.Enter += new System.EventHandler(this.btns_Enter);
            // 
            // tabRight
            // 
            this.tabRight.Controls.Add(this.lblFillRight);
            this.tabRight.Controls.Add(this.btnPlatRight);
            this.tabRight.Controls.Add(this.btnFillRight);
            this.tabRight.Controls.Add(this.lblPlatRight);
            this.tabRight.Controls.Add(this.lblCutRight);
            this.tabRight.Controls.Add(this.btnCutRight);
            this.tabRight.Image = global::Sylarel.Digger.Properties.Resources.arrow_000_medium;
            this.tabRight.Name = "tabRight";
            resources.ApplyResources(this.tabRight, "tabRight");
            // 
            // lblFillRight
            // 
            this.lblFillRight.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("lblFillRight.Appearance.ForeColor")));
            resources.ApplyResources(this.lblFillRight, "lblFillRight");
            this.lblFillRight.Name = "lblFillRight";
            // 
            // btnPlatRight
            // 
            resources.ApplyResources(this.btnPlatRight, "btnPlatRight");
            this.btnPlatRight.Name = "btnPlatRight";
            this.btnPlatRight.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.btnPlatRight.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditPlatformRight_ButtonClick);
            this.btnPlatRight.TextChanged += new System.EventHandler(this.btn_TextChanged);
            this.btnPlatRight.Enter += new System.EventHandler(this.btns_Enter);
            // 
            // btnFillRight
            // 
            resources.ApplyResources(this.btnFillRight, "btnFillRight");
            this.btnFillRight.Name = "btnFillRight";
            this.btnFillRight.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.btnFillRight.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditFillRight_ButtonClick);
            this.btnFillRight.TextChanged += new System.EventHandler(this.btn_TextChanged);
            this.btnFillRight.Enter += new System.EventHandler(this.btns_Enter);
            // 
            // lblPlatRight
            // 
            resources.ApplyResources(this.lblPlatRight, "lblPlatRight");
            this.lblPlatRight.Name = "lblPlatRight";
            // 
            // lblCutRight
            // 
            this.lblCutRight.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("lblCutRight.Appearance.ForeColor")));
            resources.ApplyResources(this.lblCutRight, "lblCutRight");
            this.lblCutRight.Name = "lblCutRight";
            // 
            // btnCutRight
            // 
            resources.ApplyResources(this.btnCutRight, "btnCutRight");
            this.btnCutRight.Name = "btnCutRight";
            this.btnCutRight.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.btnCutRight.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditCutRight_ButtonClick);
            this.btnCutRight.TextChanged += new System.EventHandler(this.btn_TextChanged);
            this.btnCutRight.Enter += new System.EventHandler(this.btns_Enter);
            // 
            // groupControlObj
            // 
            this.groupControlObj.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("groupControlObj.Appearance.BackColor")));
            this.groupControlObj.Appearance.Options.UseBackColor = true;
            this.groupControlObj.AppearanceCaption.BackColor = ((System.Drawing.Color)(resources.GetObject("groupControlObj.AppearanceCaption.BackColor")));
            this.groupControlObj.AppearanceCaption.BackColor2 = ((System.Drawing.Color)(resources.GetObject("groupControlObj.AppearanceCaption.BackColor2")));
            this.groupControlObj.AppearanceCaption.BorderColor = ((System.Drawing.Color)(resources.GetObject("groupControlObj.AppearanceCaption.BorderColor")));
            this.groupControlObj.AppearanceCaption.Options.UseBackColor = true;
            this.groupControlObj.AppearanceCaption.Options.UseBorderColor = true;
            this.groupControlObj.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.groupControlObj.CaptionImage = global::Sylarel.Digger.Properties.Resources.empty1x16;
            this.groupControlObj.CaptionImagePadding = new System.Windows.Forms.Padding(4);
            this.groupControlObj.CaptionLocation = DevExpress.Utils.Locations.Left;
            this.groupControlObj.Controls.Add(this.panelObj);
            this.groupControlObj.Controls.Add(this.panelControlObjInfo);
            resources.ApplyResources(this.groupControlObj, "groupControlObj");
            this.groupControlObj.Name = "groupControlObj";
            // 
            // panelObj
            // 
            this.panelObj.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("panelObj.Appearance.BackColor")));
            this.panelObj.Appearance.Options.UseBackColor = true;
            this.panelObj.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelObj.Controls.Add(this.cbHelperLines);
            this.panelObj.Controls.Add(this.cbPllSt);
            this.panelObj.Controls.Add(this.spinSampDist);
            this.panelObj.Controls.Add(this.lblLink_ApplyStyleToOtherObjs);
            this.panelObj.Controls.Add(this.labelSampDist);
            this.panelObj.Controls.Add(this.labelHelperLines);
            this.panelObj.Controls.Add(this.labelPllSt);
            resources.ApplyResources(this.panelObj, "panelObj");
            this.panelObj.Name = "panelObj";
            // 
            // cbHelperLines
            // 
            resources.ApplyResources(this.cbHelperLines, "cbHelperLines");
            this.cbHelperLines.Name = "cbHelperLines";
            this.cbHelperLines.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbHelperLines.Properties.Buttons"))))});
            this.cbHelperLines.SelectedIndexChanged += new System.EventHandler(this.cbHelperLines_SelectedIndexChanged);
            // 
            // cbPllSt
            // 
            resources.ApplyResources(this.cbPllSt, "cbPllSt");
            this.cbPllSt.Name = "cbPllSt";
            this.cbPllSt.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbPllSt.Properties.Buttons"))))});
            this.cbPllSt.SelectedIndexChanged += new System.EventHandler(this.cbPllSt_SelectedIndexChanged);
            // 
            // spinSampDist
            // 
            resources.ApplyResources(this.spinSampDist, "spinSampDist");
            this.spinSampDist.Name = "spinSampDist";
            this.spinSampDist.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            resources.ApplyResources(toolTipTitleItem3, "toolTipTitleItem3");
            toolTipItem3.LeftIndent = 6;
            resources.ApplyResources(toolTipItem3, "toolTipItem3");
            superToolTip3.Items.Add(toolTipTitleItem3);
            superToolTip3.Items.Add(toolTipItem3);
            this.spinSampDist.SuperTip = superToolTip3;
            this.spinSampDist.EditValueChanged += new System.EventHandler(this.spinSampDist_EditValueChanged);
            // 
            // lblLink_ApplyStyleToOtherObjs
            // 
            this.lblLink_ApplyStyleToOtherObjs.AllowHtmlString = true;
            resources.ApplyResources(this.lblLink_ApplyStyleToOtherObjs, "lblLink_ApplyStyleToOtherObjs");
            this.lblLink_ApplyStyleToOtherObjs.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lblLink_ApplyStyleToOtherObjs.Appearance.Font")));
            this.lblLink_ApplyStyleToOtherObjs.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("lblLink_ApplyStyleToOtherObjs.Appearance.ForeColor")));
            this.lblLink_ApplyStyleToOtherObjs.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.lblLink_ApplyStyleToOtherObjs.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.lblLink_ApplyStyleToOtherObjs.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.lblLink_ApplyStyleToOtherObjs.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblLink_ApplyStyleToOtherObjs.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            this.lblLink_ApplyStyleToOtherObjs.Name = "lblLink_ApplyStyleToOtherObjs";
            this.lblLink_ApplyStyleToOtherObjs.Click += new System.EventHandler(this.lblLink_ApplyStyleToOtherObjs_Click);
            // 
            // labelSampDist
            // 
            resources.ApplyResources(this.labelSampDist, "labelSampDist");
            this.labelSampDist.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelSampDist.Name = "labelSampDist";
            resources.ApplyResources(toolTipTitleItem4, "toolTipTitleItem4");
            toolTipItem4.LeftIndent = 6;
            resources.ApplyResources(toolTipItem4, "toolTipItem4");
            superToolTip4.Items.Add(toolTipTitleItem4);
            superToolTip4.Items.Add(toolTipItem4);
            this.labelSampDist.SuperTip = superToolTip4;
            // 
            // labelHelperLines
            // 
            this.labelHelperLines.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelHelperLines, "labelHelperLines");
            this.labelHelperLines.Name = "labelHelperLines";
            // 
            // labelPllSt
            // 
            resources.ApplyResources(this.labelPllSt, "labelPllSt");
            this.labelPllSt.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelPllSt.Name = "labelPllSt";
            // 
            // panelControlObjInfo
            // 
            this.panelControlObjInfo.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("panelControlObjInfo.Appearance.BackColor")));
            this.panelControlObjInfo.Appearance.Options.UseBackColor = true;
            this.panelControlObjInfo.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlObjInfo.Controls.Add(this.lblObjInfo);
            resources.ApplyResources(this.panelControlObjInfo, "panelControlObjInfo");
            this.panelControlObjInfo.Name = "panelControlObjInfo";
            // 
            // lblObjInfo
            // 
            this.lblObjInfo.AllowHtmlString = true;
            resources.ApplyResources(this.lblObjInfo, "lblObjInfo");
            this.lblObjInfo.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("lblObjInfo.Appearance.BackColor")));
            this.lblObjInfo.Appearance.BorderColor = ((System.Drawing.Color)(resources.GetObject("lblObjInfo.Appearance.BorderColor")));
            this.lblObjInfo.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lblObjInfo.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.lblObjInfo.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblObjInfo.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            this.lblObjInfo.Name = "lblObjInfo";
            // 
            // panelControlMain
            // 
            resources.ApplyResources(this.panelControlMain, "panelControlMain");
            this.panelControlMain.Name = "panelControlMain";
            // 
            // toolTipController
            // 
            this.toolTipController.AutoPopDelay = 50000;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(236)))), ((int)(((byte)(239)))));
            this.Controls.Add(this.splitContainerControlMain);
            this.Controls.Add(this.panelControlMain);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "DiggerDef_PntBasedEditor";
            this.Controls.SetChildIndex(this.barDockControlTop, 0);
            this.Controls.SetChildIndex(this.barDockControlBottom, 0);
            this.Controls.SetChildIndex(this.barDockControlRight, 0);
            this.Controls.SetChildIndex(this.barDockControlLeft, 0);
            this.Controls.SetChildIndex(this.panelControlMain, 0);
            this.Controls.SetChildIndex(this.splitContainerControlMain, 0);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlMain)).EndInit();
            this.splitContainerControlMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlListbox)).EndInit();
            this.groupControlListbox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.listBoxDef)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelAddRemoveObj)).EndInit();
            this.panelAddRemoveObj.ResumeLayout(false);
            this.panelAddRemoveObj.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelListboxCaption)).EndInit();
            this.panelListboxCaption.ResumeLayout(false);
            this.panelListboxCaption.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlPnt)).EndInit();
            this.groupControlPnt.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelDisp)).EndInit();
            this.panelDisp.ResumeLayout(false);
            this.panelDisp.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLock)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelDef)).EndInit();
            this.panelDef.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuDefaults)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).EndInit();
            this.xtraTabControl.ResumeLayout(false);
            this.tabLeft.ResumeLayout(false);
            this.tabLeft.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnPlatLeft.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFillLeft.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCutLeft.Properties)).EndInit();
            this.tabRight.ResumeLayout(false);
            this.tabRight.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnPlatRight.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFillRight.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCutRight.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlObj)).EndInit();
            this.groupControlObj.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelObj)).EndInit();
            this.panelObj.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cbHelperLines.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbPllSt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinSampDist.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlObjInfo)).EndInit();
            this.panelControlObjInfo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControlMain)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Container for the designer components such as the context menu, popup menu, bar manager
        /// and tooltip controller, disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Highlighter for the points that are not selected, created by init_hiPnt_ifRequired and
        /// released by free_hiPnt.
        /// </summary>
        private NETHighlighter hiPnt;
        /// <summary>
        /// Highlighter for the selected points, with the same lifetime as hiPnt.
        /// </summary>
        private NETHighlighter hiPntActive;
        /// <summary>
        /// Holds a clone made by copyDef for pasteDef. It lives as long as the editor and is only
        /// used within it.
        /// </summary>
        private PntBasedDetails clipboard;

        private DevExpress.XtraEditors.PanelControl panelControlMain;
        DevExpress.XtraEditors.SplitContainerControl splitContainerControlMain;
        private DevExpress.XtraEditors.GroupControl groupControlListbox;
        private DevExpress.XtraEditors.ListBoxControl listBoxDef;
        DevExpress.Utils.ToolTipController toolTipController;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem tsDelete;
        private DevExpress.XtraEditors.SpinEdit spinSampDist;
        private DevExpress.XtraEditors.LabelControl labelSampDist;
        private DevExpress.XtraEditors.ComboBoxEdit cbPllSt;
        private DevExpress.XtraEditors.LabelControl labelPllSt;
        private DevExpress.XtraEditors.PanelControl panelDisp;
        private NETUtils.Graph.GraphDisplayerPanel graphDisplayerPanel;
        private DevExpress.XtraEditors.PanelControl panelDef;
        private DevExpress.XtraEditors.LabelControl lblPrevCut;
        private DevExpress.XtraEditors.LabelControl lblFillLeft;
        private DevExpress.XtraEditors.ButtonEdit btnFillLeft;
        private DevExpress.XtraEditors.LabelControl lblCutLeft;
        private DevExpress.XtraEditors.ButtonEdit btnCutLeft;
        private DevExpress.XtraEditors.LabelControl lblPlatLeft;
        private DevExpress.XtraEditors.ButtonEdit btnPlatLeft;
        private DevExpress.XtraEditors.LabelControl lblPrevFill;
        private DevExpress.XtraEditors.LabelControl lblFillRight;
        private DevExpress.XtraEditors.ButtonEdit btnFillRight;
        private DevExpress.XtraEditors.LabelControl lblCutRight;
        private DevExpress.XtraEditors.ButtonEdit btnCutRight;
        private DevExpress.XtraEditors.LabelControl lblPlatRight;
        private DevExpress.XtraEditors.ButtonEdit btnPlatRight;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl;
        private DevExpress.XtraTab.XtraTabPage tabLeft;
        private DevExpress.XtraTab.XtraTabPage tabRight;
        private DevExpress.XtraEditors.LabelControl lblPrevPlat;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem tsCopy;
        private System.Windows.Forms.ToolStripMenuItem tsPaste;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.PictureBox pictureBoxInfo;
        private DevExpress.XtraEditors.ComboBoxEdit cbHelperLines;
        private DevExpress.XtraEditors.LabelControl labelHelperLines;
        private System.Windows.Forms.PictureBox pictureBoxLock;
        private DevExpress.XtraEditors.DropDownButton dropDownButtonDefaults;
        private DevExpress.XtraBars.PopupMenu popupMenuDefaults;
        private DevExpress.XtraBars.BarButtonItem barButtonItemSetToDefaults;
        private DevExpress.XtraBars.BarButtonItem barButtonItemLoadFromDefaults;
        private DevExpress.XtraBars.BarManager barManager;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraEditors.LabelControl lblLink_SelectRemove;
        private DevExpress.XtraEditors.LabelControl lblLink_SelectAdd;
        private DevExpress.XtraEditors.GroupControl groupControlObj;
        private DevExpress.XtraEditors.PanelControl panelAddRemoveObj;
        private DevExpress.XtraEditors.PanelControl panelObj;
        private DevExpress.XtraEditors.LabelControl lblLink_RenameObj;
        private DevExpress.XtraEditors.LabelControl lblLink_ApplyStyleToOtherObjs;
        private DevExpress.XtraEditors.GroupControl groupControlPnt;
        private DevExpress.XtraEditors.PanelControl panelControlObjInfo;
        private DevExpress.XtraEditors.LabelControl lblLink_NewPnt;
        private DevExpress.XtraEditors.PanelControl panelListboxCaption;
        private DevExpress.XtraEditors.LabelControl lblObjInfo;
        private System.Windows.Forms.ToolStripMenuItem tsMovePnt;
        private System.Windows.Forms.ToolStripMenuItem tsCopyBetweenDef;
    }
}
