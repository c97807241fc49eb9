/*
 * Edits one DiggerDef_ToLine in a dialog. On_model2GUI copies the definition's sampling distance,
 * helper-line layer text and grade-in and grade-out flags into controls, and On_GUI2Model copies
 * them back. The dialog also shows the Z range of the line named by mainDef.ObjName, refreshed
 * when the model is loaded and each time the dialog is activated. The select label lets the user
 * pick one object, whose name becomes the target, and then redraws the highlights. The base class
 * drives the calls, and OnInit must build the controls before any of them is touched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using NUTILSNET = NETUtils.Shared;
using Sylarel.Interop;
using Sylarel.Interop.NMath;

namespace Sylarel.Digger.ToLine
{
    class DiggerDef_ToLineEditor : Sylarel.Digger.Editor.DiggerDefEditorBase<DiggerDef_ToLine>
    {
        #region DISPOSE
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region INIT CODE
        /// <summary>
        /// Most settings are looked up in the form's resources by key, so a renamed key must also
        /// be renamed in the resources; checkEditGradeIn is stored under the key checkEdit1.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiggerDef_ToLineEditor));
            this.panelControlApply = new DevExpress.XtraEditors.PanelControl();
            this.cbHelperLines = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelHelperLines = new DevExpress.XtraEditors.LabelControl();
            this.lblSelect = new DevExpress.XtraEditors.LabelControl();
            this.spinSampDist = new DevExpress.XtraEditors.SpinEdit();
            this.labelSampDist = new DevExpress.XtraEditors.LabelControl();
            this.grGeomInfo = new DevExpress.XtraEditors.GroupControl();
            this.lblGeomInfo = new DevExpress.XtraEditors.LabelControl();
            this.checkEditGradeOut = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditGradeIn = new DevExpress.XtraEditors.CheckEdit();
            this.labelSeparator = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlApply)).BeginInit();
            this.panelControlApply.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbHelperLines.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinSampDist.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grGeomInfo)).BeginInit();
            this.grGeomInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditGradeOut.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditGradeIn.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // panelControlApply
            // 
            this.panelControlApply.Controls.Add(this.labelSeparator);
            this.panelControlApply.Controls.Add(this.checkEditGradeIn);
            this.panelControlApply.Controls.Add(this.checkEditGradeOut);
            this.panelControlApply.Controls.Add(this.cbHelperLines);
            this.panelControlApply.Controls.Add(this.labelHelperLines);
            this.panelControlApply.Controls.Add(this.lblSelect);
            this.panelControlApply.Controls.Add(this.spinSampDist);
            this.panelControlApply.Controls.Add(this.labelSampDist);
            resources.ApplyResources(this.panelControlApply, "panelControlApply");
            this.panelControlApply.Name = "panelControlApply";
            // 
            // cbHelperLines
            // 
            resources.ApplyResources(this.cbHelperLines, "cbHelperLines");
            this.cbHelperLines.Name = "cbHelperLines";
            this.cbHelperLines.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbHelperLines.Properties.Buttons"))))});
            // 
            // labelHelperLines
            // 
            this.labelHelperLines.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelHelperLines, "labelHelperLines");
            this.labelHelperLines.Name = "labelHelperLines";
            // 
            // lblSelect
            // 
            resources.ApplyResources(this.lblSelect, "lblSelect");
            this.lblSelect.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lblSelect.Appearance.Font")));
            this.lblSelect.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("lblSelect.Appearance.ForeColor")));
            this.lblSelect.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblSelect.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            this.lblSelect.Name = "lblSelect";
            this.lblSelect.Click += new System.EventHandler(this.lblSelect_Click);
            // 
            // spinSampDist
            // 
            resources.ApplyResources(this.spinSampDist, "spinSampDist");
            this.spinSampDist.Name = "spinSampDist";
            this.spinSampDist.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            // 
            // labelSampDist
            // 
            this.labelSampDist.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelSampDist, "labelSampDist");
            this.labelSampDist.Name = "labelSampDist";
            // 
            // grGeomInfo
            // 
            this.grGeomInfo.Controls.Add(this.lblGeomInfo);
            resources.ApplyResources(this.grGeomInfo, "grGeomInfo");
            this.grGeomInfo.Name = "grGeomInfo";
            this.grGeomInfo.ShowCaption = false;
            // 
            // lblGeomInfo
            // 
            this.lblGeomInfo.AllowHtmlString = true;
            resources.ApplyResources(this.lblGeomInfo, "lblGeomInfo");
            this.lblGeomInfo.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.lblGeomInfo.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.lblGeomInfo.Name = "lblGeomInfo";
            // 
            // checkEditGradeOut
            // 
            resources.ApplyResources(this.checkEditGradeOut, "checkEditGradeOut");
            this.checkEditGradeOut.Name = "checkEditGradeOut";
            this.checkEditGradeOut.Properties.AutoWidth = true;
            this.checkEditGradeOut.Properties.Caption = resources.GetString("checkEdit1.Properties.Caption1");
            this.checkEditGradeOut.CheckedChanged += new System.EventHandler(this.checkEditGradeOut_CheckedChanged);
            // 
            // checkEditGradeIn
            // 
            resources.ApplyResources(this.checkEditGradeIn, "checkEdit1");
            this.checkEditGradeIn.Name = "checkEdit1";
            this.checkEditGradeIn.Properties.AutoWidth = true;
            this.checkEditGradeIn.Properties.Caption = resources.GetString("checkEdit1.Properties.Caption");
            this.checkEditGradeIn.CheckedChanged += new System.EventHandler(this.checkEditGradeIn_CheckedChanged);
            // 
            // labelSeparator
            // 
            resources.ApplyResources(this.labelSeparator, "labelSeparator");
            this.labelSeparator.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelSeparator.Name = "labelSeparator";
            // 
            // DiggerDef_ToLineEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelControlApply);
            this.Controls.Add(this.grGeomInfo);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DiggerDef_ToLineEditor";
            this.Controls.SetChildIndex(this.grGeomInfo, 0);
            this.Controls.SetChildIndex(this.panelControlApply, 0);
            ((System.ComponentModel.ISupportInitialize)(this.panelControlApply)).EndInit();
            this.panelControlApply.ResumeLayout(false);
            this.panelControlApply.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbHelperLines.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinSampDist.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grGeomInfo)).EndInit();
            this.grGeomInfo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditGradeOut.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditGradeIn.Properties)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region DESIGNER CONTROLS
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.PanelControl panelControlApply;
        
        private SpinEdit spinSampDist;
        private LabelControl labelSampDist;
        private DevExpress.XtraEditors.GroupControl grGeomInfo;
        private DevExpress.XtraEditors.LabelControl lblGeomInfo;
        private DevExpress.XtraEditors.LabelControl lblSelect;
        private DevExpress.XtraEditors.ComboBoxEdit cbHelperLines;
        private DevExpress.XtraEditors.LabelControl labelHelperLines;
        private System.Windows.Forms.Label labelSeparator;
        private DevExpress.XtraEditors.CheckEdit checkEditGradeIn;
        private DevExpress.XtraEditors.CheckEdit checkEditGradeOut;



        #endregion

        /// <summary>
        /// This editor edits a single definition, so mainDef is the only one on screen even though
        /// the save loop below walks every entry in _defs.
        /// </summary>
        protected override bool MultiDef { get { return false; } }
        public DiggerDef_ToLineEditor(string dlgCaption, params DiggerDef_ToLine[] defs)
            : base(dlgCaption, defs)
        {
            // Layer names are sorted before filling the combo so the helper-line list reads
            // alphabetically; the user can still type a layer name that is not in the list.
            SetHelpJump(2, "NCDIGGER");
            // The combo is cleared first so that only the layers that exist now are offered,
            // sub-layers included.
            cbHelperLines.Properties.Items.Clear();
            var ls = SylarelApplication.Current.Sylarel.GetLayerNames_Enumerable(LayerQueryStyle.WithSubLayers).ToList();
            ls.Sort();
            foreach (var l in ls)
                cbHelperLines.Properties.Items.Add(l);
        }

        /// <summary>
        /// The height range is read again each time the dialog is activated, so it follows edits
        /// made to the line while the dialog was in the background.
        /// </summary>
        void DiggerDef_ToLineEditor_Activated(object sender, EventArgs e)
        {
            updateGeomInfo();
        }

        /// <summary>
        /// The line is looked up by ObjName, not by ToObjName, so the Z range belongs to the
        /// definition's own line and not to the picked target; lblGeomInfo allows HTML, which the
        /// bold tags in the text rely on.
        /// </summary>
        void updateGeomInfo()
        {
            // A missing line is not an error; the label then shows a "geometry not found" message
            // instead of the Z range.
            var findLine = DiggerManager.FindDiggerLine(this.mainDef.ObjName);
            if (findLine != null)
                lblGeomInfo.Text = string.Format(MultiLang.ml.ml_string(21, "<b>Min Z:</b> {0} - <b>Maks Z:</b> {1}"), NUTILSNET.ConvertToString(findLine.MinZ), NUTILSNET.ConvertToString(findLine.MaxZ));
            else
                lblGeomInfo.Text = MultiLang.ml.ml_string(22, "<b>Geometri bulunamadı!</b>");
        }

        protected override void On_model2GUI(DiggerDef_ToLine md)
        {
            // SamplingDist is a double and the spin edit holds a decimal, so a NaN, infinite or
            // out-of-range value throws OverflowException on this cast.
            spinSampDist.Value = (decimal)md.SamplingDist;
            // The combo accepts free text, so a stored layer filter is shown even when it is not
            // one of the listed layer names.
            cbHelperLines.Text = md.HelperLinesLayerFiler;
            checkEditGradeIn.Checked = md.GradeIn;
            checkEditGradeOut.Checked = md.GradeOut;
            updateGeomInfo();
        }
        /// <summary>
        /// The same GUI values go to every definition in _defs, not only to md.
        /// </summary>
        protected override void On_GUI2Model(DiggerDef_ToLine md)
        {
            foreach (var def in this._defs)
            {
                // The decimal is turned back into a double, so a value such as 2.5 comes back
                // unchanged.
                def.SamplingDist = (double)spinSampDist.Value;
                def.HelperLinesLayerFiler = cbHelperLines.Text;
                def.GradeIn = checkEditGradeIn.Checked;
                def.GradeOut = checkEditGradeOut.Checked;
            }
        }

        /// <summary>
        /// The Activated handler is attached only after InitializeComponent, because updateGeomInfo
        /// writes to lblGeomInfo.
        /// </summary>
        protected override void OnInit()
        {
            InitializeComponent();
            this.Activated += new EventHandler(DiggerDef_ToLineEditor_Activated);
        }
        protected override void OnInitAfterShown()
        {
        }
        protected override void OnFree()
        {
        }

        /// <summary>
        /// The factory handed to the base class is the DiggerDef_ToLine.Create method itself, so
        /// new definitions made there are of this editor's type.
        /// </summary>
        protected override DiggerManager.createDef CreateDef { get { return DiggerDef_ToLine.Create; } }

        /// <summary>
        /// Only the first selected object is used, and only it becomes the target object name.
        /// </summary>
        private void lblSelect_Click(object sender, EventArgs e)
        {
            var lst = SelectLines_Click("Uzatılacak objeyi seç...", null, SylarelSelectMode.AcceptSingle);
            // An empty selection leaves ToObjName and the highlights as they were.
            if (lst.Count > 0)
            {
                // The selected item is copied into a local because GetObjName takes it by ref.
                var no = lst[0];
                this.mainDef.ToObjName = DiggerManager.GetObjName(ref no, null);
                nc.GetObject(ref no.O, no.P);
                // The highlight is redrawn at once so that the new target shows in the orange
                // style without waiting for another refresh.
                OnUpdateHighlight();
            }
        }
        /// <summary>
        /// Existing highlight objects are drawn in one style and the target objects named by
        /// ToObjName in the orange style, for every project pair whose Def belongs to this editor.
        /// </summary>
        protected override void OnUpdateHighlight()
        {
            var act = new List<SylarelObjectEx>();
            var act_ot = new List<SylarelObjectEx>();
            // A pair only counts when its Def is one of this editor's definitions, so the pairs of
            // other definitions in the same project are not highlighted.
            foreach(var p in mainDef.Project.FindPairs())
                foreach (var def in this._defs)
                    if (p.Def == def)
                    {
                        act.AddRange(p.GetHighlightObjects());
                        act_ot.AddRange(nc.FindObjects_ObjName(null, null, false, def.ToObjName));
                    }
            // Both highlight sets are rebuilt from scratch on every call, so objects that no
            // longer match drop out.
            hiActive.SetObjects(act.ToArray());
            hiActiveOrange.SetObjects(act_ot.ToArray());
        }

        /// <summary>
        /// Each tick of a grading checkbox writes straight back to the model, without waiting for
        /// the dialog to close.
        /// </summary>
        private void checkEditGradeOut_CheckedChanged(object sender, EventArgs e)
        {
            this.GUI2Model();
        }

        private void checkEditGradeIn_CheckedChanged(object sender, EventArgs e)
        {
            this.GUI2Model();
        }
    }
}
