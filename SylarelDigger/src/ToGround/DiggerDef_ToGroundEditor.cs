/*
 * Edits one or more DiggerDef_ToGround definitions together. A list box shows the main definition
 * first, followed by the sorted per-segment sub-definitions of every edited definition. Selecting
 * an entry copies its six platform, cut and fill texts into the left and right button edits,
 * swapping the sides for area definitions, and redraws the graph preview. Edits travel back
 * through On_GUI2Model, which writes either into every edited main definition or into each
 * selected sub, then calls model2GUI again. Two reentry flags, _model2GUI_IsActive and
 * _updateListboxSelection_IsActive, stop selection and text events raised by these refreshes from
 * recursing. Sub-definitions are created by picking a point or a closed area in the drawing, and
 * their segments are highlighted through hiSeg; the splitter width and the preview lock persist
 * through SettingsNET.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MultiLang;
using Sylarel.Interop;
using Sylarel.Interop.NMath;
using Sylarel.Surface;
using Sylarel.Surface.Enums;
using NETUtils;
using NETUtils.Geometry;
using NETUtils.Graph;
using NETUtils.Highlight;
using NETUtils.Utils;
using Sylarel.Digger.Editor;
using Sylarel.Digger.Utils;

namespace Sylarel.Digger.ToGround
{
    internal partial class DiggerDef_ToGroundEditor : DiggerDefEditorBase<DiggerDef_ToGround>
    {
        /// <summary>
        /// Reentry guard for updateListboxSelection. Assigning a button's Text inside that method
        /// fires btn_TextChanged, which calls updateListboxSelection again; while this flag is
        /// true, that nested call returns immediately.
        /// </summary>
        bool _updateListboxSelection_IsActive = false;

        /// <summary>
        /// Highlighter for the drawing segments of the selected sub-definitions.
        /// init_hiSeg_ifRequired creates it lazily, and free_hiSeg releases it when no sub item is
        /// selected, when no segment resolves, or in OnFree.
        /// </summary>
        NETHighlighter hiSeg;

        /// <summary>
        /// Tells the base editor that several definitions are edited at once, so _defs can hold
        /// more than one DiggerDef_ToGround.
        /// </summary>
        protected override bool MultiDef { get { return true; } }

        /// <summary>
        /// Flattens the SubDefs of every definition in _defs, in _defs order. Because it is an
        /// iterator, each enumeration reads the current SubDefs contents rather than a snapshot.
        /// </summary>
        IEnumerable<ToGroundSubDetails> subDefs
        {
            get
            {
                foreach (var def in _defs)
                    foreach (var sub in def.SubDefs)
                        yield return sub;
            }
        }

        /// <summary>
        /// Filled by copyDef with a Clone of the selected details, so later edits to the source do
        /// not change what pasteDef writes. It stays null until the first copy, and
        /// contextMenuStrip_Opening disables Paste while it is null.
        /// </summary>
        ToGroundDetails clipboard;
        /// <summary>
        /// Eye icons for the three preview toggle labels; updateDisp chooses between them from
        /// previewPlat, previewCut and previewFill.
        /// </summary>
        System.Drawing.Image img_preview = Properties.Resources.eyes_bothOpen;
        System.Drawing.Image img_noPreview = Properties.Resources.eyes_bothClosed;

        /// <summary>
        /// Preview toggles for the platform, cut and fill groups. When one is false, updateDisp
        /// passes null for both sides of that group, so the group is not drawn. The lblPrev*_Click
        /// handlers flip them.
        /// </summary>
        bool previewPlat = true;
        bool previewCut = true;
        bool previewFill = true;

        /// <summary>
        /// Cached lock state: -1 means not yet read, 1 means locked, 0 means unlocked. The first
        /// read of _displayerLocked fills it from the "DiggerDispLck" setting.
        /// </summary>
        int __displayerLocked = -1;
        /// <summary>
        /// Icons for pictureBoxLock, chosen by updateDisplayerLockPic from the lock state.
        /// </summary>
        System.Drawing.Image locked = Properties.Resources.lockClose;
        System.Drawing.Image notlocked = Properties.Resources.lockOpen;

        /// <summary>
        /// Kind of list box selection reported by st: the main DiggerDef_ToGround, a
        /// ToGroundSubDetails, or None for no selection or any other object.
        /// </summary>
        enum selectedItemType
        {
            None,
            MainItem,
            SubItem
        }

        public DiggerDef_ToGroundEditor(string dlgCaption, params DiggerDef_ToGround[] defs)
            : base(dlgCaption, defs)
        {
            SetHelpJump(1, "NCDIGGER");
        }
        /// <summary>
        /// Builds the controls, then clears the placeholder items the designer loaded into
        /// listBoxDef. The selection handler is attached only after Clear, so clearing does not
        /// invoke it.
        /// </summary>
        protected override void OnInit()
        {
            InitializeComponent();

            PrintingHeaderText = Constants.CmdName_ToGround_Segment;

            listBoxDef.Items.Clear();
            listBoxDef.SelectedIndexChanged += listBoxDef_SelectedIndexChanged;

            cbPllSt_init(cbPllSt);

            // Converts typed characters in all six definition boxes to upper case, so hand-entered
            // text matches the case of the other definitions.
            btnCutLeft.Properties.CharacterCasing = CharacterCasing.Upper;
            btnCutRight.Properties.CharacterCasing = CharacterCasing.Upper;
            btnFillLeft.Properties.CharacterCasing = CharacterCasing.Upper;
            btnFillRight.Properties.CharacterCasing = CharacterCasing.Upper;
            btnPlatLeft.Properties.CharacterCasing = CharacterCasing.Upper;
            btnPlatRight.Properties.CharacterCasing = CharacterCasing.Upper;


            // Index 1 is tabRight in the designer's tab order, so the editor opens on the second
            // tab.
            xtraTabControl.SelectedTabPageIndex = 1;

            // Restores the splitter width that OnFree saved under "DgrDf_TGrnd_Splttr". It falls
            // back to 150 when nothing has been stored yet.
            splitContainerControlMain.SplitterPosition = NETUtils.SettingsNET.GL_GetVariable<int>("DgrDf_TGrnd_Splttr", 150);

            // Fills the helper-lines combo with every layer name, sorted with List.Sort's default
            // string comparison. On_model2GUI and On_GUI2Model read and write the combo's Text, so
            // a filter not in the list can also be typed.
            cbHelperLines.Properties.Items.Clear();
            List<string> layers = SylarelApplication.Current.Sylarel.GetLayerNames_Enumerable(LayerQueryStyle.NCLAYER_ALL).ToList();
            layers.Sort();
            foreach (string layer in layers)
                cbHelperLines.Properties.Items.Add(layer);

            // Gives the cut and fill labels on both tabs, and their preview toggles, the same
            // colors the info tooltip inserts as HTML, so the label colors match the tooltip text.
            lblCutLeft.ForeColor = lblCutRight.ForeColor = lblPrevCut.ForeColor = Constants.COL_Cut;
            lblFillLeft.ForeColor = lblFillRight.ForeColor = lblPrevFill.ForeColor = Constants.COL_Fill;

            // Rewrites the info picture's super tooltip at runtime. The title item gets one text;
            // the body gets a text formatted with the cut and fill colors as HTML, which the
            // designer allowed through AllowHtmlText. The title check comes first, and the else-if
            // keeps the title item from also taking the body branch.
            DevExpress.Utils.SuperToolTip infoTip = toolTipController.GetSuperTip(pictureBoxInfo);
            foreach (object tipItem in infoTip.Items)
            {
                if (tipItem is DevExpress.Utils.ToolTipTitleItem)
                    ((DevExpress.Utils.ToolTipTitleItem)tipItem).Text = ml.ml_string(243, "Sabit Platform ve Araziye Uzama Tanımları");
                else if (tipItem is DevExpress.Utils.ToolTipItem)
                    ((DevExpress.Utils.ToolTipItem)tipItem).Text = string.Format(ml.ml_string(247, "<b>Sabit</b>: Araziden etkilenmeden oluşacak platform tanımını ifade eder.\r\n<b><color={0}>Yarma</color>-<color={1}>Dolgu</color></b>: Araziye uzamak için kullanılan tanımlardır. \r\n\r\nTanım metnini elle yazabilirsiniz. Editör yardımı ile yeni tanım tasarlamak veya hazır tanımlardan birini kullanmak için kutuların sağındaki düğmelere basın.\r\n\r\n\r\n<b>Sabit kot</b> tanımları oluşturmak için şu örneklerdeki formatları kullanabilirsiniz:\r\n\r\nZ=200Y@45D,KY  (200 kotuna 45 derece açı ile çık)\r\nZ=100A@50G,KD  (100 kotına 50 grad açı ile in)\r\nZ=200Y,75,KY   (200 kotuna 75m öteleme yaparak çık)\r\nZ=100A%100,KD  (100 kotuna %100 eğimle in)"), Constants.COL_Cut.ToHtml(), Constants.COL_Fill.ToHtml());
            }
        }

        /// <summary>
        /// Runs once the form is visible: fills the buttons from the current selection and draws
        /// the preview with zoom extents.
        /// </summary>
        protected override void OnInitAfterShown()
        {
            updateListboxSelection(true);
        }
        /// <summary>
        /// Acts only on user-driven changes, because selectItem and selectItems set
        /// _model2GUI_IsActive around their own selection changes. mainDefValue_Changed runs first
        /// so the following model2GUI(true), which reloads the combo, spin and helper text from the
        /// model, does not discard values typed into them.
        /// </summary>
        void listBoxDef_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_model2GUI_IsActive)
            {
                mainDefValue_Changed();
                model2GUI(true);
                updateListboxSelection(true);
                OnUpdateHighlight();
            }
        }


        /// <summary>
        /// Classifies listBoxDef.SelectedItem by its runtime type. With several rows selected, only
        /// SelectedItem decides. On_GUI2Model, updateListboxSelection, OnUpdateHighlight,
        /// deleteSelectedSubDef and the context menu all branch on this value.
        /// </summary>
        selectedItemType st
        {
            get
            {
                if (listBoxDef.SelectedItem is DiggerDef_ToGround)
                    return selectedItemType.MainItem;

                if (listBoxDef.SelectedItem is ToGroundSubDetails)
                    return selectedItemType.SubItem;

                return selectedItemType.None;
            }
        }
        /// <summary>
        /// Returns the editable details of the selection: the MainDef of a main item, or the sub
        /// itself, since a ToGroundSubDetails is used as a ToGroundDetails. Returns null when
        /// nothing is selected. Copy, paste, load default and set default all work on this object.
        /// </summary>
        ToGroundDetails getSelectedDef()
        {
            object item = listBoxDef.SelectedItem;
            if (item is DiggerDef_ToGround)
                return ((DiggerDef_ToGround)item).MainDef;
            if (item is ToGroundSubDetails)
                return (ToGroundSubDetails)item;
            return null;
        }
        /// <summary>
        /// Direct cast: it throws InvalidCastException when a sub item is selected and returns null
        /// when nothing is selected, so call it only when st is MainItem.
        /// </summary>
        DiggerDef_ToGround getSelected_Main()
        {
            return (DiggerDef_ToGround)listBoxDef.SelectedItem;
        }
        /// <summary>
        /// The selected sub items. The main item, if it is selected as well, is left out.
        /// </summary>
        IEnumerable<ToGroundSubDetails> getSelected_Subs()
        {
            // OfType also drops null entries, so callers get only actual sub-definition rows.
            foreach (var item in listBoxDef.SelectedItems.OfType<ToGroundSubDetails>())
                yield return item;
        }

        /// <summary>
        /// Selects item in the list without triggering the selection handler and returns true if a
        /// row was selected. It returns false when item is null, already selected, has no matching
        /// row, or when a model2GUI pass is already running.
        /// </summary>
        bool selectItem(object item)
        {
            bool success = false;

            //select yaptımıysam fakat select update etmesin. çünkü bu bir select çağrısıdır. bu durumda işlemlerim bitmeden model2GUI özellikle değerin alınması ile beraber updatelenmiş olan eski (ve yeni bile olsa bir anlamı yok) değerleri basar
            if (!_model2GUI_IsActive)
            {
                // Set while the selection changes so listBoxDef_SelectedIndexChanged does nothing.
                // The finally block clears it even if the selection throws, and the single
                // model2GUI(false) and highlight refresh run only after it is cleared.
                _model2GUI_IsActive = true;
                try
                {
                    if (item != null)
                    {
                        object selectedItem = listBoxDef.SelectedItem;
                        if (selectedItem != item)
                        {
                            selectedItem = listBoxDef.SelectedItem;
                            if (selectedItem != item)
                            {
                                // Any DiggerDef_ToGround maps to row 0, because On_model2GUI
                                // always inserts the main definition first and adds no other main
                                // rows.
                                if (item is DiggerDef_ToGround)
                                {
                                    listBoxDef.SelectedIndex = 0;
                                    success = true;
                                }
                                else if (item is ToGroundSubDetails)
                                {
                                    ToGroundSubDetails new_d = (ToGroundSubDetails)item;
                                    ToGroundSubDetails sel_sub = null;
                                    // A sub matches by reference, or by parent ObjName compared
                                    // case-insensitively plus the same SegmentIndex. So a clone,
                                    // or an instance from before a refresh, still finds its
                                    // current row: a request for parent "l1" segment 2 selects the
                                    // row whose parent is "L1" with segment 2.
                                    foreach (ToGroundSubDetails sub in subDefs)
                                    {
                                        if (sub == new_d || (sub.Parent.ObjName.Equals(new_d.Parent.ObjName, StringComparison.CurrentCultureIgnoreCase) && sub.SegmentIndex == new_d.SegmentIndex))
                                        {
                                            sel_sub = sub;
                                            break;
                                        }
                                    }

                                    if (sel_sub != null)
                                    {
                                        listBoxDef.SelectedItem = sel_sub;
                                        success = true;
                                    }
                                }
                            }
                        }
                    }
                }
                finally { _model2GUI_IsActive = false; }

                if (success)
                {
                    model2GUI(false);
                    OnUpdateHighlight();
                }
            }
            return success;
        }
        /// <summary>
        /// Multi-select counterpart of selectItem. It resolves each requested sub to its current
        /// row with the same reference-or-name-and-segment rule, then sets the selection of every
        /// row in one pass. Rows not requested, including the main item, become unselected.
        /// </summary>
        bool selectItems(IEnumerable<ToGroundSubDetails> items)
        {
            bool success = false;

            //select yaptımıysam fakat select update etmesin. çünkü bu bir select çağrısıdır. bu durumda işlemlerim bitmeden model2GUI özellikle değerin alınması ile beraber updatelenmiş olan eski (ve yeni bile olsa bir anlamı yok) değerleri basar
            if (!_model2GUI_IsActive)
            {
                _model2GUI_IsActive = true;
                try
                {
                    // Used only as a set of the rows to select; the bool value is never read.
                    var sel_sub_dict = new Dictionary<object, bool>();
                    foreach (ToGroundSubDetails new_d in items.NullProof())
                    {
                        ToGroundSubDetails sel_sub = null;
                        foreach (ToGroundSubDetails sub in subDefs)
                        {
                            if (sub == new_d || (sub.Parent.ObjName.Equals(new_d.Parent.ObjName, StringComparison.CurrentCultureIgnoreCase) && sub.SegmentIndex == new_d.SegmentIndex))
                            {
                                sel_sub = sub;
                                break;
                            }
                        }

                        if (sel_sub != null)
                        {
                            sel_sub_dict.AddOrReplace(sel_sub, true);
                            success = true;
                        }
                    }

                    if (success)
                    {
                        // Rebuilds the list rows before selecting, so subs just added to SubDefs
                        // already exist as rows when SetSelected runs over the list.
                        On_model2GUI(mainDef);
                        for (int i = 0; i < listBoxDef.ItemCount; i++)
                            listBoxDef.SetSelected(i, sel_sub_dict.ContainsKey(listBoxDef.Items[i]));
                    }
                }
                finally { _model2GUI_IsActive = false; }

                if (success)
                {
                    model2GUI(false);
                    OnUpdateHighlight();
                }
            }
            return success;
        }

        /// <summary>
        /// Saves the splitter width for the next OnInit and releases the segment highlighter.
        /// </summary>
        protected override void OnFree()
        {
            NETUtils.SettingsNET.GL_SetVariable("DgrDf_TGrnd_Splttr", splitContainerControlMain.SplitterPosition);
            free_hiSeg();
        }
        /// <summary>
        /// Factory the base editor uses to create new definitions of this kind.
        /// </summary>
        protected override DiggerManager.createDef CreateDef
        {
            get { return DiggerDef_ToGround.Create; }
        }
        /// <summary>
        /// Rebuilds the list as md at row 0 followed by all subs, sorted before md is inserted so
        /// the main item stays first. Rows are reused in place: extra trailing rows are removed,
        /// remaining rows are overwritten by index, and missing rows are appended. For example,
        /// with 4 rows and 2 subs, the last row is removed and rows 0 to 2 are overwritten.
        /// </summary>
        protected override void On_model2GUI(DiggerDef_ToGround md)
        {
            List<object> lst = new List<object>();
            lst.AddRange(subDefs.ToArray());
            // List<object>.Sort uses each sub's own comparison, so every sub-definition type
            // placed here must be comparable with the others.
            lst.Sort();
            lst.Insert(0, md); //mainDef

            while (listBoxDef.Items.Count > lst.Count)
                listBoxDef.Items.RemoveAt(listBoxDef.Items.Count - 1);
            for (int i = 0, i_count = lst.Count; i < i_count; i++)
                if (listBoxDef.Items.Count <= i)
                    listBoxDef.Items.Add(lst[i]);
                else
                    listBoxDef.Items[i] = lst[i];

            //AREA control - AREA'ya özel isimlendirme
            bool isArea = md.IsArea();
            // Area definitions use different tab captions. updateListboxSelection, On_GUI2Model
            // and updateDisp all swap sides for areas, so tabLeft then edits the model's RightIn
            // texts and tabRight the LeftOut texts.
            if (!isArea)
            {
                tabLeft.Text = ml.ml_string(14, "Sol");
                tabRight.Text = ml.ml_string(15, "Sağ");
            }
            else
            {
                tabLeft.Text = ml.ml_string(16, "İçeri");
                tabRight.Text = ml.ml_string(17, "Dışarı");
            }


            // Loads the shared apply-panel settings. On_GUI2Model copies them to every edited
            // definition only when the main item is selected.
            cbPllSt.SelectedItem = cbPllSt_getItemText(mainDef.PllStyle);
            spinSampDist.Value = (decimal)md.SamplingDist;
            cbHelperLines.Text = md.HelperLinesLayerFiler;


            // Refreshes the buttons and the preview without changing the zoom, then syncs the lock
            // icon with the stored lock state.
            updateListboxSelection(false);
            updateDisplayerLockPic();
        }
        /// <summary>
        /// Writes the GUI back into the model. Apply-panel values always go into md. For a main
        /// selection, every definition in _defs receives the six texts and md's shared settings.
        /// For a sub selection, each selected sub receives the six texts. For no selection, only md
        /// changes. The final model2GUI(false) redraws with the new values.
        /// </summary>
        protected override void On_GUI2Model(DiggerDef_ToGround md)
        {
            md.SamplingDist = (double)spinSampDist.Value;
            // SelectedItem must be set, because ToString on null throws; On_model2GUI sets it from
            // mainDef.PllStyle.
            md.PllStyle = cbPllSt_getSt(cbPllSt.SelectedItem.ToString());
            md.HelperLinesLayerFiler = cbHelperLines.Text;
            // Taken from md and used for every target below, including subs, to decide whether
            // left and right buttons map to LeftOut or RightIn.
            bool isArea = md.IsArea();

            switch (st)
            {
                case selectedItemType.MainItem:
                    // Every edited definition receives identical texts and settings, so editing
                    // the main item with several definitions open makes all their main values
                    // equal.
                    foreach (DiggerDef_ToGround def in _defs)
                    {
                        if (!isArea)
                        {
                            def.MainDef.Platform_LeftOut = btnPlatLeft.Text;
                            def.MainDef.Cut_LeftOut = btnCutLeft.Text;
                            def.MainDef.Fill_LeftOut = btnFillLeft.Text;
                            def.MainDef.Platform_RightIn = btnPlatRight.Text;
                            def.MainDef.Cut_RightIn = btnCutRight.Text;
                            def.MainDef.Fill_RightIn = btnFillRight.Text;
                        }
                        else
                        {
                            def.MainDef.Platform_LeftOut = btnPlatRight.Text;
                            def.MainDef.Cut_LeftOut = btnCutRight.Text;
                            def.MainDef.Fill_LeftOut = btnFillRight.Text;
                            def.MainDef.Platform_RightIn = btnPlatLeft.Text;
                            def.MainDef.Cut_RightIn = btnCutLeft.Text;
                            def.MainDef.Fill_RightIn = btnFillLeft.Text;
                        }

                        def.Style = md.Style;
                        def.PllStyle = md.PllStyle;
                        def.SamplingDist = md.SamplingDist;
                        def.HelperLinesLayerFiler = md.HelperLinesLayerFiler;
                    }
                    break;
                case selectedItemType.SubItem:
                    // ToList snapshots the selection. The inner loop writes only to selected subs
                    // that are still present in some definition's SubDefs, matched with ==.
                    foreach (ToGroundSubDetails def0 in getSelected_Subs().ToList())
                        foreach (ToGroundSubDetails def in subDefs)
                            if (def0 == def)
                            {
                                if (!isArea)
                                {

                                    def.Platform_LeftOut = btnPlatLeft.Text;
                                    def.Cut_LeftOut = btnCutLeft.Text;
                                    def.Fill_LeftOut = btnFillLeft.Text;
                                    def.Platform_RightIn = btnPlatRight.Text;
                                    def.Cut_RightIn = btnCutRight.Text;
                                    def.Fill_RightIn = btnFillRight.Text;
                                }
                                else
                                {

                                    def.Platform_LeftOut = btnPlatRight.Text;
                                    def.Cut_LeftOut = btnCutRight.Text;
                                    def.Fill_LeftOut = btnFillRight.Text;
                                    def.Platform_RightIn = btnPlatLeft.Text;
                                    def.Cut_RightIn = btnCutLeft.Text;
                                    def.Fill_RightIn = btnFillLeft.Text;
                                }
                            }
                    break;
                case selectedItemType.None:
                    break;
                default:
                    throw new NotImplementedException();
            }
            model2GUI(false);
        }

        /// <summary>
        /// Reports which of the six button edits has an active editor, checked in the fixed order
        /// cut, fill, platform, left before right; it returns DefType.None if none is active. The
        /// Left and Right names refer to the buttons, not to the model sides, which are swapped for
        /// areas.
        /// </summary>
        DefType getActiveDefs()
        {
            if (btnCutLeft.IsEditorActive)
                return DefType.Cut_Left;
            if (btnCutRight.IsEditorActive)
                return DefType.Cut_Right;
            if (btnFillLeft.IsEditorActive)
                return DefType.Fill_Left;
            if (btnFillRight.IsEditorActive)
                return DefType.Fill_Right;
            if (btnPlatLeft.IsEditorActive)
                return DefType.Plat_Left;
            if (btnPlatRight.IsEditorActive)
                return DefType.Plat_Right;

            return DefType.None;
        }

        /// <summary>
        /// Redraws the preview. A hidden group passes null for both of its sides. For area
        /// definitions RightIn is drawn as left and LeftOut as right, mirroring the button swap, so
        /// the picture matches the tab captions.
        /// </summary>
        void updateDisp(ToGroundDetails md, bool zoomExtends, string startPntName,bool isArea)
        {
            // When the preview is locked, every redraw fits the view to the content, whatever the
            // caller asked for.
            if (!zoomExtends && displayerLocked)
                zoomExtends = true;

            var currDef = getActiveDefs();
            if (!isArea)
            {
                DisplayerUpdater.UpdateDisplayer(
                                                     graphDisplayerPanel.GraphDisplayer,
                                                     previewPlat ? md.PlatformDefinition_LeftOut : null,
                                                     previewPlat ? md.PlatformDefinition_RightIn : null,
                                                     previewCut ? md.CutDefinition_LeftOut : null,
                                                     previewCut ? md.CutDefinition_RightIn : null,
                                                     previewFill ? md.FillDefinition_LeftOut : null,
                                                     previewFill ? md.FillDefinition_RightIn : null,
                                                     currDef,
                                                     zoomExtends,
                                                     startPntName
                                                     );
            }
            else
            {
                //isArea ise out'u in ve in' out çiziyoruz
                DisplayerUpdater.UpdateDisplayer(
                                                     graphDisplayerPanel.GraphDisplayer,
                                                     previewPlat ? md.PlatformDefinition_RightIn : null,
                                                     previewPlat ? md.PlatformDefinition_LeftOut : null,
                                                     previewCut ? md.CutDefinition_RightIn : null,
                                                     previewCut ? md.CutDefinition_LeftOut : null,
                                                     previewFill ? md.FillDefinition_RightIn : null,
                                                     previewFill ? md.FillDefinition_LeftOut : null,
                                                     currDef,
                                                     zoomExtends,
                                                     startPntName
                                                     );
            }

            // Resets all six buttons to WhiteSmoke, then marks the active one in Wheat; with
            // DefType.None none of them is marked.
            btnPlatLeft.BackColor = btnCutLeft.BackColor = btnFillLeft.BackColor = btnPlatRight.BackColor = btnCutRight.BackColor = btnFillRight.BackColor = System.Drawing.Color.WhiteSmoke;
            Color selectedBackColor = Color.Wheat;
            switch (currDef)
            {
                case DefType.Cut_Left:
                    btnCutLeft.BackColor = selectedBackColor;
                    break;
                case DefType.Cut_Right:
                    btnCutRight.BackColor = selectedBackColor;
                    break;
                case DefType.Fill_Left:
                    btnFillLeft.BackColor = selectedBackColor;
                    break;
                case DefType.Fill_Right:
                    btnFillRight.BackColor = selectedBackColor;
                    break;
                case DefType.Plat_Left:
                    btnPlatLeft.BackColor = selectedBackColor;
                    break;
                case DefType.Plat_Right:
                    btnPlatRight.BackColor = selectedBackColor;
                    break;
            }


            // Syncs the eye icons with the current preview toggles after each redraw.
            lblPrevPlat.Appearance.Image = previewPlat ? img_preview : img_noPreview;
            lblPrevCut.Appearance.Image = previewCut ? img_preview : img_noPreview;
            lblPrevFill.Appearance.Image = previewFill ? img_preview : img_noPreview;
        }

        /// <summary>
        /// Copies the selected item's texts into the six buttons and redraws the preview. A main
        /// selection enables the apply panel and shows the select add and remove labels. A sub
        /// selection disables them, because those settings are written to all definitions only from
        /// the main branch of On_GUI2Model. No selection clears the texts and draws an empty
        /// preview.
        /// </summary>
        void updateListboxSelection(bool zoomExtends)
        {
            // Each Text assignment below raises btn_TextChanged, which calls this method again.
            // The flag turns that nested call into a no-op, and the finally block resets it even
            // if drawing throws.
            if (!_updateListboxSelection_IsActive)
            {
                _updateListboxSelection_IsActive = true;
                try
                {
                    object item = listBoxDef.SelectedItem;
                    switch (st)
                    {
                        case selectedItemType.MainItem:
                            // Chained assignment: Enabled and both Visible properties all become
                            // true.
                            panelControlApply.Enabled = labelControlSelectAdd.Visible = labelControlSelectRemove.Visible = true;
                            DiggerDef_ToGround mainSt = (DiggerDef_ToGround)item;
                            ToGroundDetails td = mainSt.MainDef;
                            bool isArea = mainSt.IsArea();

                            //AREA control
                            //SOL-SAĞ tanımları
                            if (!isArea)
                            {
                                btnPlatLeft.Text = td.Platform_LeftOut;
                                btnCutLeft.Text = td.Cut_LeftOut;
                                btnFillLeft.Text = td.Fill_LeftOut;
                                btnPlatRight.Text = td.Platform_RightIn;
                                btnCutRight.Text = td.Cut_RightIn;
                                btnFillRight.Text = td.Fill_RightIn;
                            }
                            else
                            {
                                btnPlatRight.Text = td.Platform_LeftOut;
                                btnCutRight.Text = td.Cut_LeftOut;
                                btnFillRight.Text = td.Fill_LeftOut;
                                btnPlatLeft.Text = td.Platform_RightIn;
                                btnCutLeft.Text = td.Cut_RightIn;
                                btnFillLeft.Text = td.Fill_RightIn;
                            }
                            updateDisp(td, zoomExtends, Constants.CODE_START, isArea);
                            break;
                        case selectedItemType.SubItem:
                            panelControlApply.Enabled = labelControlSelectAdd.Visible = labelControlSelectRemove.Visible = false;
                            ToGroundSubDetails ts = (ToGroundSubDetails)item;
                            ToGroundDetails td0 = ts;
                            //AREA control
                            //SOL-SAĞ tanımları
                            isArea = ts.Parent.IsArea();

                            if (!isArea)
                            {
                                btnPlatLeft.Text = td0.Platform_LeftOut;
                                btnCutLeft.Text = td0.Cut_LeftOut;
                                btnFillLeft.Text = td0.Fill_LeftOut;
                                btnPlatRight.Text = td0.Platform_RightIn;
                                btnCutRight.Text = td0.Cut_RightIn;
                                btnFillRight.Text = td0.Fill_RightIn;
                            }
                            else
                            {
                                btnPlatRight.Text = td0.Platform_LeftOut;
                                btnCutRight.Text = td0.Cut_LeftOut;
                                btnFillRight.Text = td0.Fill_LeftOut;
                                btnPlatLeft.Text = td0.Platform_RightIn;
                                btnCutLeft.Text = td0.Cut_RightIn;
                                btnFillLeft.Text = td0.Fill_RightIn;
                            }
                            updateDisp(td0, zoomExtends, Constants.CODE_START, isArea);
                            break;
                        case selectedItemType.None:
                            panelControlApply.Enabled = labelControlSelectAdd.Visible = labelControlSelectRemove.Visible = false;
                            // One chained assignment empties all six boxes, each raising its own
                            // TextChanged, which the reentry flag absorbs.
                            btnPlatLeft.Text =
                            btnCutLeft.Text =
                            btnFillLeft.Text =

                            btnPlatRight.Text =
                            btnCutRight.Text =
                            btnFillRight.Text = "";
                            // Passing null for all six definitions with DefType.None draws an
                            // empty preview.
                            DisplayerUpdater.UpdateDisplayer(graphDisplayerPanel.GraphDisplayer, null, null, null, null, null, null, DefType.None, zoomExtends, Constants.CODE_START);
                            break;
                        default:
                            throw new NotImplementedException();
                    }
                }
                finally { _updateListboxSelection_IsActive = false; }
            }
        }
        /// <summary>
        /// Toggles platform preview visibility and redraws with zoom extents; the cut and fill
        /// handlers below do the same for their groups.
        /// </summary>
        void lblPrevPlat_Click(object sender, EventArgs e)
        {
            previewPlat = !previewPlat;
            updateListboxSelection(true);
        }
        void lblPrevCut_Click(object sender, EventArgs e)
        {
            previewCut = !previewCut;
            updateListboxSelection(true);
        }
        void lblPrevFill_Click(object sender, EventArgs e)
        {
            previewFill = !previewFill;
            updateListboxSelection(true);
        }

        /// <summary>
        /// Collects the non-empty platform, cut and fill texts used anywhere in mainDef's project.
        /// It is passed as a delegate to PD_Chooser.Edit. The three results are iterators, so they
        /// read the project only when enumerated.
        /// </summary>
        void prjDefs(out IEnumerable<string> prj_platDefs, out IEnumerable<string> prj_cutDefs, out IEnumerable<string> prj_fillDefs)
        {
            var prj = mainDef.Project;
            prj_platDefs = _prj_platDefs(prj);
            prj_cutDefs = _prj_cutDefs(prj); ;
            prj_fillDefs = _prj_fillDefs(prj);
        }
        /// <summary>
        /// Per definition, yields main LeftOut, main RightIn, then LeftOut and RightIn of each sub,
        /// skipping values that IsNullOrEmpty2(true) rejects. Duplicates are kept: main "A" and "",
        /// plus a sub with "A" and "B", give "A", "A", "B".
        /// </summary>
        IEnumerable<string> _prj_platDefs(DiggerProject prj)
        {
            foreach (DiggerDef_ToGround def in prj.Defs.To_DiggerDef_ToGround())
            {
                string txt = def.MainDef.Platform_LeftOut;
                if (!txt.IsNullOrEmpty2(true))
                    yield return txt;
                txt = def.MainDef.Platform_RightIn;
                if (!txt.IsNullOrEmpty2(true))
                    yield return txt;
                foreach (var sub in def.SubDefs)
                {
                    txt = sub.Platform_LeftOut;
                    if (!txt.IsNullOrEmpty2(true))
                        yield return txt;
                    txt = sub.Platform_RightIn;
                    if (!txt.IsNullOrEmpty2(true))
                        yield return txt;
                }
            }
        }
        /// <summary>
        /// Same traversal and filtering as _prj_platDefs, applied to the cut texts.
        /// </summary>
        IEnumerable<string> _prj_cutDefs(DiggerProject prj)
        {
            foreach (DiggerDef_ToGround def in prj.Defs.To_DiggerDef_ToGround())
            {
                string txt = def.MainDef.Cut_LeftOut;
                if (!txt.IsNullOrEmpty2(true))
                    yield return txt;
                txt = def.MainDef.Cut_RightIn;
                if (!txt.IsNullOrEmpty2(true))
                    yield return txt;
                foreach (var sub in def.SubDefs)
                {
                    txt = sub.Cut_LeftOut;
                    if (!txt.IsNullOrEmpty2(true))
                        yield return txt;
                    txt = sub.Cut_RightIn;
                    if (!txt.IsNullOrEmpty2(true))
                        yield return txt;
                }
            }
        }
        /// <summary>
        /// Same traversal and filtering as _prj_platDefs, applied to the fill texts.
        /// </summary>
        IEnumerable<string> _prj_fillDefs(DiggerProject prj)
        {
            foreach (DiggerDef_ToGround def in prj.Defs.To_DiggerDef_ToGround())
            {
                string txt = def.MainDef.Fill_LeftOut;
                if (!txt.IsNullOrEmpty2(true))
                    yield return txt;
                txt = def.MainDef.Fill_RightIn;
                if (!txt.IsNullOrEmpty2(true))
                    yield return txt;
                foreach (var sub in def.SubDefs)
                {
                    txt = sub.Fill_LeftOut;
                    if (!txt.IsNullOrEmpty2(true))
                        yield return txt;
                    txt = sub.Fill_RightIn;
                    if (!txt.IsNullOrEmpty2(true))
                        yield return txt;
                }
            }
        }
        /// <summary>
        /// Opens PD_Chooser.Edit for the left platform, starting from the current text and given
        /// prjDefs. On true, the result replaces Text, which fires btn_TextChanged. GUI2Model runs
        /// either way, so a cancelled dialog still stores whatever the box holds. PDSide.Left names
        /// the button, which holds RightIn for area definitions.
        /// </summary>
        void buttonEditPlatformLeft_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            DevExpress.XtraEditors.ButtonEdit btn = (DevExpress.XtraEditors.ButtonEdit)sender;
            string defStr = btn.Text;
            if (PD_Chooser.Edit(Handle.ToInt32(), PD_Chooser.PDType.Platform, PD_Chooser.PDSide.Left, defStr, out defStr, prjDefs))
                btn.Text = defStr;
            GUI2Model();
        }
        /// <summary>
        /// Same flow as the left platform handler, for the right platform button.
        /// </summary>
        void buttonEditPlatformRight_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            DevExpress.XtraEditors.ButtonEdit btn = (DevExpress.XtraEditors.ButtonEdit)sender;
            string defStr = btn.Text;
            if (PD_Chooser.Edit(Handle.ToInt32(), PD_Chooser.PDType.Platform, PD_Chooser.PDSide.Right, defStr, out defStr, prjDefs))
                btn.Text = defStr;
            GUI2Model();
        }
        /// <summary>
        /// Same flow, for the left cut button with PDType.Cut.
        /// </summary>
        void buttonEditCutLeft_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            DevExpress.XtraEditors.ButtonEdit btn = (DevExpress.XtraEditors.ButtonEdit)sender;
            string defStr = btn.Text;
            if (PD_Chooser.Edit(Handle.ToInt32(), PD_Chooser.PDType.Cut, PD_Chooser.PDSide.Left, defStr, out defStr, prjDefs))
                btn.Text = defStr;
            GUI2Model();
        }
        /// <summary>
        /// Same flow, for the right cut button.
        /// </summary>
        void buttonEditCutRight_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            DevExpress.XtraEditors.ButtonEdit btn = (DevExpress.XtraEditors.ButtonEdit)sender;
            string defStr = btn.Text;
            if (PD_Chooser.Edit(Handle.ToInt32(), PD_Chooser.PDType.Cut, PD_Chooser.PDSide.Right, defStr, out defStr, prjDefs))
                btn.Text = defStr;
            GUI2Model();
        }
        /// <summary>
        /// Same flow, for the left fill button with PDType.Fill.
        /// </summary>
        void buttonEditFillLeft_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            DevExpress.XtraEditors.ButtonEdit btn = (DevExpress.XtraEditors.ButtonEdit)sender;
            string defStr = btn.Text;
            if (PD_Chooser.Edit(Handle.ToInt32(), PD_Chooser.PDType.Fill, PD_Chooser.PDSide.Left, defStr, out defStr, prjDefs))
                btn.Text = defStr;
            GUI2Model();
        }
        /// <summary>
        /// Same flow, for the right fill button.
        /// </summary>
        void buttonEditFillRight_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            DevExpress.XtraEditors.ButtonEdit btn = (DevExpress.XtraEditors.ButtonEdit)sender;
            string defStr = btn.Text;
            if (PD_Chooser.Edit(Handle.ToInt32(), PD_Chooser.PDType.Fill, PD_Chooser.PDSide.Right, defStr, out defStr, prjDefs))
                btn.Text = defStr;
            GUI2Model();
        }
        /// <summary>
        /// Every text change, typed or assigned, stores the GUI into the model and then refreshes
        /// the buttons and preview. During updateListboxSelection, the refresh part is skipped by
        /// the reentry flag.
        /// </summary>
        void btn_TextChanged(object sender, EventArgs e)
        {
            GUI2Model();
            updateListboxSelection(false);
        }

        /// <summary>
        /// Stores the apply-panel values into mainDef before SelectAdd_Click runs, so they are not
        /// lost to a later refresh.
        /// </summary>
        void labelControlSelectAdd_Click(object sender, EventArgs e)
        {
            mainDefValue_Changed();
            SelectAdd_Click(false);
        }
        void labelControlSelectRemove_Click(object sender, EventArgs e)
        {
            SelectRemove_Click();
        }
        /// <summary>
        /// Resets the selected details from the stored defaults, then refreshes. With nothing
        /// selected, only the refresh happens.
        /// </summary>
        void labelControlLoadDefault_Click(object sender, EventArgs e)
        {
            ToGroundDetails def = getSelectedDef();
            if (def != null)
                def.LoadFromDefault();
            model2GUI(false);
        }
        /// <summary>
        /// Saves the selected details as the default. The model is unchanged, so no refresh
        /// follows.
        /// </summary>
        void labelControlSetDefault_Click(object sender, EventArgs e)
        {
            ToGroundDetails def = getSelectedDef();
            if (def != null)
                def.SaveAsDefault();
        }


        #region "SubSelect"
        /// <summary>
        /// Creates the highlighter when it is missing or already disposed, so callers can use hiSeg
        /// right after this returns.
        /// </summary>
        void init_hiSeg_ifRequired()
        {
            if (hiSeg == null || hiSeg.Disposed)
                hiSeg = DiggerManager.GetNETHighlighter(HighlightType.Secondary, HiStyle.EntityColor);
        }
        void free_hiSeg()
        {
            if (hiSeg != null)
            {
                hiSeg.Dispose();
                hiSeg = null;
            }
        }
        /// <summary>
        /// Highlights the segments of all selected subs. A sub is skipped when its SegmentIndex is
        /// negative, when its parent's digger line cannot be found, or when the index is past the
        /// line's segment count, such as index 5 on a line that now has 3 segments. A non-sub
        /// selection, or no resolvable segment, frees the highlighter instead.
        /// </summary>
        protected override void OnUpdateHighlight()
        {
            base.OnUpdateHighlight();
            if (st != selectedItemType.SubItem)
            {
                free_hiSeg();
                return;
            }

            List<object> l_objs = new List<object>();
            foreach (ToGroundSubDetails def in getSelected_Subs().ToList())
            {
                if (def != null && def.SegmentIndex >= 0)
                {
                    var diggerLine = DiggerManager.FindDiggerLine(def.Parent.ObjName);
                    if (diggerLine != null)
                    {
                        if (def.SegmentIndex < diggerLine.Segments.Count)
                            l_objs.Add(diggerLine.Segments[def.SegmentIndex].ToSylarelObjectEx2(-1, "", "", "", -1, null, -1d, -1d));
                    }

                }
            }
            if (l_objs.Count == 0)
            {
                free_hiSeg();
                return;
            }

            init_hiSeg_ifRequired();
            hiSeg.SetObjects(l_objs.ToArray());
        }

        /// <summary>
        /// Asks the user for a point and attaches a sub-definition to the nearest segment of
        /// mainDef's line. An existing sub for that parent and segment is reused; otherwise a new
        /// one is cloned from mainDef.MainDef, so it starts with the main texts, and
        /// model2GUI(true) adds its row before selectItem selects it.
        /// </summary>
        void addSubDef()
        {
            try
            {
                // While picking, the existing highlights switch to white, and the editor is hidden
                // with VisibleOff. The using block and the finally block restore both even when
                // the pick is cancelled or throws.
                using (begin_walkerHighlighting())
                {
                    VisibleOff(false);
                    SylarelApplication nc = DiggerManager.NC;
                    NETPoint pnt;
                    if (nc.Sylarel.SelectNETPoint("Kenar veya kenara en yakın noktayı seçiniz.", out pnt))
                    {
                        DiggerPair sel_pair = null;
                        int nearestIndex = -1;
                        foreach (DiggerPair pair in mainDef.Project.FindPairs())
                        {
                            // Pair names are compared with ordinal, case-sensitive Equals here,
                            // while existing subs are matched case-insensitively below.
                            if (pair.Name.Equals(mainDef.ObjName) && pair.Def is DiggerDef_ToGround)
                            {
                                NETPolyLine line = DiggerManager.FindDiggerLine(mainDef.ObjName);
                                NETLine nearestLine = new NETLine();
                                NETPoint projection = line.FindNearestPointOnNearestSegment2D(pnt, ref nearestLine, ref nearestIndex);
                                double distVal = projection.DistanceTo_Squared(pnt);
                                nearestIndex = nearestIndex;
                                sel_pair = pair;
                            }
                        }
                        if (sel_pair != null)
                        {
                            ToGroundSubDetails new_d = null;
                            foreach (ToGroundSubDetails sub in subDefs)
                            {
                                if (sub.Parent.ObjName.Equals(sel_pair.Def.ObjName, StringComparison.CurrentCultureIgnoreCase) && sub.SegmentIndex == nearestIndex)
                                {
                                    new_d = sub;
                                    break;
                                }
                            }

                            if (new_d == null)
                            {
                                new_d = new ToGroundSubDetails();
                                mainDef.MainDef.CloneTo(new_d);
                                new_d.SegmentIndex = nearestIndex;
                                new_d.Parent = (DiggerDef_ToGround)sel_pair.Def;
                                new_d.Pair = sel_pair;
                                new_d.Parent.SubDefs.Add(new_d);

                                model2GUI(true);
                            }
                            selectItem(new_d);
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
        /// Asks the user for a closed area, then collects every segment, of every ToGround pair in
        /// the project, whose start and end both lie inside it. Each such segment gets its existing
        /// sub or a new one cloned from mainDef.MainDef. The finally block restores visibility,
        /// selects all collected subs, and rebuilds the list even if the pick fails.
        /// </summary>
        void addSubDefMulti()
        {
            List<ToGroundSubDetails> newDefs = new List<ToGroundSubDetails>();
            try
            {
                using (begin_walkerHighlighting())
                {
                    VisibleOff(false);
                    SylarelApplication nc = DiggerManager.NC;
                    PPLineType line = nc.NewPoly();
                    if (SylarelApplication.Current.GetClosedArea(ml.ml_string(18, "Kenar Seçin..."), line))
                    {
                        NETPolyLine area = NETPolyLine.ToNETPolyLine(line, true);
                        List<Tuple2<DiggerPair, int>> sel_seg = new List<Tuple2<DiggerPair, int>>();
                        foreach (DiggerPair pair in mainDef.Project.FindPairs())
                        {
                            if (pair.Def is DiggerDef_ToGround)
                            {
                                List<NETLine> lines = DiggerManager.FindDiggerLine(pair.Def.ObjName).Segments;
                                foreach (NETLine segment in lines)
                                    if (area.IsInside2(segment.Start) && area.IsInside2(segment.End))
                                        sel_seg.Add(Tuple2.Create(pair, lines.IndexOf(segment)));
                            }
                        }

                        foreach (Tuple2<DiggerPair, int> src in sel_seg)
                        {
                            DiggerPair sel_pair = src.Item1;
                            int segmentIndex = src.Item2;
                            ToGroundSubDetails new_d = null;
                            foreach (ToGroundSubDetails sub in subDefs)
                            {
                                if (sub.Parent.ObjName.Equals(sel_pair.Def.ObjName, StringComparison.CurrentCultureIgnoreCase) && sub.SegmentIndex == segmentIndex)
                                {
                                    new_d = sub;
                                    break;
                                }
                            }
                            if (new_d == null)
                            {
                                new_d = new ToGroundSubDetails();
                                mainDef.MainDef.CloneTo(new_d);
                                new_d.SegmentIndex = segmentIndex;
                                new_d.Parent = (DiggerDef_ToGround)sel_pair.Def;
                                new_d.Pair = sel_pair;
                                new_d.Parent.SubDefs.Add(new_d);
                            }
                            newDefs.Add(new_d);
                        }
                    }
                }
            }
            finally
            {
                VisibleOn();
                // selectItems rebuilds the rows itself before selecting, so the new subs can be
                // selected before the final model2GUI(true).
                if (newDefs.HasItem())
                    selectItems(newDefs);
                model2GUI(true);
            }
        }


        /// <summary>
        /// Disposable scope used around drawing picks. The constructor ensures hiSeg exists,
        /// records the styles of hiActive, hiSeg and hiActiveOrange (null for any that are
        /// missing), and switches each existing one to White. Dispose restores only the recorded
        /// ones, so the same highlighter objects must still exist when the scope ends.
        /// </summary>
        class _walkerer : IDisposable
        {
            DiggerDef_ToGroundEditor _owner;
            HiStyle? oldStActive;
            HiStyle? oldStSeg;
            HiStyle? oldStActiveOrange;
            public _walkerer(DiggerDef_ToGroundEditor owner)
            {
                _owner = owner;
                _owner.init_hiSeg_ifRequired();
                oldStActive = _owner.hiActive == null ? (HiStyle?)null : _owner.hiActive.Style;
                oldStSeg = _owner.hiSeg == null ? (HiStyle?)null : _owner.hiSeg.Style;
                oldStActiveOrange = _owner.hiActiveOrange == null ? (HiStyle?)null : _owner.hiActiveOrange.Style;
                if (oldStActive != null)
                    _owner.hiActive.Style = HiStyle.White;
                if (oldStSeg != null)
                    _owner.hiSeg.Style = HiStyle.White;
                if (oldStActiveOrange != null)
                    _owner.hiActiveOrange.Style = HiStyle.White;
            }
            public void Dispose()
            {
                if (oldStActive != null)
                    _owner.hiActive.Style = oldStActive.Value;
                if (oldStSeg != null)
                    _owner.hiSeg.Style = oldStSeg.Value;
                if (oldStActiveOrange != null)
                    _owner.hiActiveOrange.Style = oldStActiveOrange.Value;
            }
        }
        IDisposable begin_walkerHighlighting()
        {
            return new _walkerer(this);
        }

        /// <summary>
        /// Deletes the selected subs. For each one, every definition in _defs with the same ObjName
        /// (case-insensitive) loses all subs with the same SegmentIndex; a selected sub with parent
        /// "L1" and segment 3 removes every "L1" sub at segment 3. ToList snapshots make removal
        /// during the loops possible. If anything was removed, the list is rebuilt and the main
        /// item selected.
        /// </summary>
        void deleteSelectedSubDef()
        {
            if (st == selectedItemType.SubItem)
            {
                bool changed = false;
                foreach (ToGroundSubDetails selSub in getSelected_Subs().ToList())
                    foreach (DiggerDef_ToGround def in _defs)
                        if (selSub.Parent.ObjName.Equals(def.ObjName, StringComparison.CurrentCultureIgnoreCase))
                            foreach (ToGroundSubDetails sub in def.SubDefs.ToList())
                                if (sub.SegmentIndex == selSub.SegmentIndex)
                                {
                                    def.SubDefs.Remove(sub);
                                    changed = true;
                                }
                if (changed)
                {
                    model2GUI(true);
                    selectItem(mainDef);
                }
            }
        }
        #endregion

        #region "Sub Select - event handler"
        void tsNewSubItem_Click(object sender, EventArgs e)
        {
            addSubDef();
        }
        void tsNewSubItemMulti_Click(object sender, EventArgs e)
        {
            addSubDefMulti();
        }
        void tsCopy_Click(object sender, EventArgs e)
        {
            copyDef();
        }
        /// <summary>
        /// Stores a clone of the selected details so the clipboard stays independent of later
        /// edits. With nothing selected, the clipboard becomes null and Paste turns disabled.
        /// </summary>
        void copyDef()
        {
            clipboard = getSelectedDef();
            if (clipboard != null)
                clipboard = (ToGroundDetails)clipboard.Clone();
        }
        void tsPaste_Click(object sender, EventArgs e)
        {
            pasteDef();
        }
        /// <summary>
        /// Overwrites the selected details with the clipboard via CloneTo and redraws. The
        /// clipboard itself is kept, so it can be pasted repeatedly, including from a main item
        /// into subs.
        /// </summary>
        void pasteDef()
        {
            if (clipboard != null)
            {
                ToGroundDetails def = getSelectedDef();
                if (def != null)
                {
                    clipboard.CloneTo(def);
                    model2GUI(true);
                }
            }
        }
        void tsDelete_Click(object sender, EventArgs e)
        {
            deleteSelectedSubDef();
        }
        /// <summary>
        /// Paste is enabled only once something has been copied, and Delete only when the current
        /// item is a sub.
        /// </summary>
        void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            tsPaste.Enabled = clipboard != null;
            tsDelete.Enabled = st == selectedItemType.SubItem;
        }
        /// <summary>
        /// Keyboard equivalents of the context menu: Delete removes the selected subs; Ctrl+N adds
        /// a single sub, Ctrl+C copies and Ctrl+V pastes. Adding several subs by area has no
        /// shortcut.
        /// </summary>
        void listBoxDef_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
                deleteSelectedSubDef();
            else if (e.Control)
            {
                if (e.KeyCode == Keys.N)
                    addSubDef();
                else if (e.KeyCode == Keys.C)
                    copyDef();
                else if (e.KeyCode == Keys.V)
                    pasteDef();
            }
        }
        /// <summary>
        /// Focusing a button changes what getActiveDefs returns, so a redraw marks that button in
        /// Wheat and passes it on to the preview.
        /// </summary>
        void btns_Enter(object sender, EventArgs e)
        {
            updateListboxSelection(false);
        }
        void btns_Leave(object sender, EventArgs e)
        {
            updateListboxSelection(false);
        }
        void checkDecisionTerrain_Click(object sender, EventArgs e)
        {
            model2GUI(false);
        }
        void checkDecisionStaticZ_Click(object sender, EventArgs e)
        {
            model2GUI(false);
        }
        #endregion


        #region "DisplayerLock"

        /// <summary>
        /// Lazily loads the lock state from "DiggerDispLck", defaulting to 1, which means locked.
        /// The setter updates the cache and writes the setting immediately.
        /// </summary>
        bool _displayerLocked
        {
            get
            {
                if (__displayerLocked < 0)
                    __displayerLocked = NETUtils.SettingsNET.GL_GetVariable<int>("DiggerDispLck", 1);
                return __displayerLocked == 1;
            }
            set
            {
                __displayerLocked = value ? 1 : 0;
                NETUtils.SettingsNET.GL_SetVariable("DiggerDispLck", __displayerLocked);
            }
        }
        /// <summary>
        /// Updates the lock icon only when the value actually changes.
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

        void updateDisplayerLockPic()
        {
            pictureBoxLock.Image = _displayerLocked ? locked : notlocked;
        }
        /// <summary>
        /// When the lock turns on, model2GUI(false) redraws, and updateDisp then forces zoom
        /// extents because the preview is locked.
        /// </summary>
        void toggleDisplayerLock()
        {
            displayerLocked = !displayerLocked;
            if (displayerLocked)
                model2GUI(false);
        }
        #endregion
        void pictureBoxLock_Click(object sender, EventArgs e)
        {
            toggleDisplayerLock();
        }
        /// <summary>
        /// Copies the apply-panel controls into mainDef. Like On_GUI2Model, it requires a selected
        /// item in cbPllSt.
        /// </summary>
        void mainDefValue_Changed()
        {
            mainDef.HelperLinesLayerFiler = cbHelperLines.Text;
            mainDef.SamplingDist = (double)spinSampDist.Value;
            mainDef.PllStyle = cbPllSt_getSt(cbPllSt.SelectedItem.ToString());
        }
    }
}
