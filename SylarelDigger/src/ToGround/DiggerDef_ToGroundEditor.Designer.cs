namespace Sylarel.Digger.ToGround
{
    partial class DiggerDef_ToGroundEditor
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        System.ComponentModel.IContainer components = null;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiggerDef_ToGroundEditor));
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem5 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem6 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem7 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem8 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip4 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem9 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem10 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip5 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem11 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem12 = new DevExpress.Utils.ToolTipItem();
            this.splitContainerControlMain = new DevExpress.XtraEditors.SplitContainerControl();
            this.groupControlListbox = new DevExpress.XtraEditors.GroupControl();
            this.listBoxDef = new DevExpress.XtraEditors.ListBoxControl();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsNewSubItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsNewSubItemMulti = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.tsPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.panelDisp = new DevExpress.XtraEditors.PanelControl();
            this.pictureBoxLock = new System.Windows.Forms.PictureBox();
            this.lblPrevPlat = new DevExpress.XtraEditors.LabelControl();
            this.lblPrevFill = new DevExpress.XtraEditors.LabelControl();
            this.labelControlSetDefault = new DevExpress.XtraEditors.LabelControl();
            this.lblPrevCut = new DevExpress.XtraEditors.LabelControl();
            this.labelControlLoadDefault = new DevExpress.XtraEditors.LabelControl();
            this.graphDisplayerPanel = new NETUtils.Graph.GraphDisplayerPanel();
            this.panelDef = new DevExpress.XtraEditors.PanelControl();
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
            this.panelControlMain = new DevExpress.XtraEditors.PanelControl();
            this.panelControlApply = new DevExpress.XtraEditors.PanelControl();
            this.cbHelperLines = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelHelperLines = new DevExpress.XtraEditors.LabelControl();
            this.spinSampDist = new DevExpress.XtraEditors.SpinEdit();
            this.labelSampDist = new DevExpress.XtraEditors.LabelControl();
            this.cbPllSt = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelPllSt = new DevExpress.XtraEditors.LabelControl();
            this.labelControlSelectRemove = new DevExpress.XtraEditors.LabelControl();
            this.labelControlSelectAdd = new DevExpress.XtraEditors.LabelControl();
            this.toolTipController = new DevExpress.Utils.ToolTipController(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlMain)).BeginInit();
            this.splitContainerControlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlListbox)).BeginInit();
            this.groupControlListbox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxDef)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelDisp)).BeginInit();
            this.panelDisp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLock)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelDef)).BeginInit();
            this.panelDef.SuspendLayout();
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
            ((System.ComponentModel.ISupportInitialize)(this.panelControlMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlApply)).BeginInit();
            this.panelControlApply.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbHelperLines.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinSampDist.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbPllSt.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainerControlMain
            // 
            resources.ApplyResources(this.splitContainerControlMain, "splitContainerControlMain");
            this.splitContainerControlMain.Name = "splitContainerControlMain";
            this.splitContainerControlMain.Panel1.Controls.Add(this.groupControlListbox);
            resources.ApplyResources(this.splitContainerControlMain.Panel1, "splitContainerControlMain.Panel1");
            this.splitContainerControlMain.Panel2.Controls.Add(this.panelDisp);
            this.splitContainerControlMain.Panel2.Controls.Add(this.panelDef);
            resources.ApplyResources(this.splitContainerControlMain.Panel2, "splitContainerControlMain.Panel2");
            this.splitContainerControlMain.SplitterPosition = 145;
            // 
            // groupControlListbox
            // 
            this.groupControlListbox.Controls.Add(this.listBoxDef);
            resources.ApplyResources(this.groupControlListbox, "groupControlListbox");
            this.groupControlListbox.Name = "groupControlListbox";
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
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsNewSubItem,
            this.tsNewSubItemMulti,
            this.toolStripSeparator1,
            this.tsCopy,
            this.tsPaste,
            this.toolStripSeparator2,
            this.tsDelete});
            this.contextMenuStrip.Name = "contextMenuStrip";
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // tsNewSubItem
            // 
            this.tsNewSubItem.Image = global::Sylarel.Digger.Properties.Resources.plus_green2;
            this.tsNewSubItem.Name = "tsNewSubItem";
            resources.ApplyResources(this.tsNewSubItem, "tsNewSubItem");
            this.tsNewSubItem.Click += new System.EventHandler(this.tsNewSubItem_Click);
            // 
            // tsNewSubItemMulti
            // 
            this.tsNewSubItemMulti.Name = "tsNewSubItemMulti";
            resources.ApplyResources(this.tsNewSubItemMulti, "tsNewSubItemMulti");
            this.tsNewSubItemMulti.Click += new System.EventHandler(this.tsNewSubItemMulti_Click);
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
            // panelDisp
            // 
            this.panelDisp.Controls.Add(this.pictureBoxLock);
            this.panelDisp.Controls.Add(this.lblPrevPlat);
            this.panelDisp.Controls.Add(this.lblPrevFill);
            this.panelDisp.Controls.Add(this.labelControlSetDefault);
            this.panelDisp.Controls.Add(this.lblPrevCut);
            this.panelDisp.Controls.Add(this.labelControlLoadDefault);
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
            resources.ApplyResources(toolTipTitleItem5, "toolTipTitleItem1");
            toolTipItem6.LeftIndent = 6;
            resources.ApplyResources(toolTipItem6, "toolTipItem1");
            superToolTip2.Items.Add(toolTipTitleItem5);
            superToolTip2.Items.Add(toolTipItem6);
            this.toolTipController.SetSuperTip(this.pictureBoxLock, superToolTip2);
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
            // labelControlSetDefault
            // 
            resources.ApplyResources(this.labelControlSetDefault, "labelControlSetDefault");
            this.labelControlSetDefault.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("labelControlSetDefault.Appearance.BackColor")));
            this.labelControlSetDefault.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControlSetDefault.Appearance.Font")));
            this.labelControlSetDefault.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControlSetDefault.Appearance.ForeColor")));
            this.labelControlSetDefault.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelControlSetDefault.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            this.labelControlSetDefault.Name = "labelControlSetDefault";
            this.labelControlSetDefault.Click += new System.EventHandler(this.labelControlSetDefault_Click);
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
            // labelControlLoadDefault
            // 
            resources.ApplyResources(this.labelControlLoadDefault, "labelControlLoadDefault");
            this.labelControlLoadDefault.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("labelControlLoadDefault.Appearance.BackColor")));
            this.labelControlLoadDefault.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControlLoadDefault.Appearance.Font")));
            this.labelControlLoadDefault.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControlLoadDefault.Appearance.ForeColor")));
            this.labelControlLoadDefault.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelControlLoadDefault.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            this.labelControlLoadDefault.Name = "labelControlLoadDefault";
            this.labelControlLoadDefault.Click += new System.EventHandler(this.labelControlLoadDefault_Click);
            // 
            // graphDisplayerPanel
            // 
            resources.ApplyResources(this.graphDisplayerPanel, "graphDisplayerPanel");
            this.graphDisplayerPanel.FitStyle = NETUtils.GUI.Basic.UserControlDockable.eFitStyle.FILL;
            this.graphDisplayerPanel.Name = "graphDisplayerPanel";
            this.graphDisplayerPanel.PrintingHeaderText = "";
            // 
            // panelDef
            // 
            this.panelDef.Controls.Add(this.pictureBoxInfo);
            this.panelDef.Controls.Add(this.xtraTabControl);
            resources.ApplyResources(this.panelDef, "panelDef");
            this.panelDef.Name = "panelDef";
            // 
            // pictureBoxInfo
            // 
            resources.ApplyResources(this.pictureBoxInfo, "pictureBoxInfo");
            this.pictureBoxInfo.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.pictureBoxInfo.Image = global::Sylarel.Digger.Properties.Resources.info;
            this.pictureBoxInfo.Name = "pictureBoxInfo";
            superToolTip3.AllowHtmlText = DevExpress.Utils.DefaultBoolean.True;
            toolTipTitleItem7.Appearance.Image = global::Sylarel.Digger.Properties.Resources.info;
            toolTipTitleItem7.Appearance.Options.UseImage = true;
            toolTipTitleItem7.Image = global::Sylarel.Digger.Properties.Resources.info;
            resources.ApplyResources(toolTipTitleItem7, "toolTipTitleItem2");
            toolTipItem8.LeftIndent = 6;
            resources.ApplyResources(toolTipItem8, "toolTipItem2");
            superToolTip3.Items.Add(toolTipTitleItem7);
            superToolTip3.Items.Add(toolTipItem8);
            this.toolTipController.SetSuperTip(this.pictureBoxInfo, superToolTip3);
            this.pictureBoxInfo.TabStop = false;
            // 
            // xtraTabControl
            // 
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
            // panelControlMain
            // 
            resources.ApplyResources(this.panelControlMain, "panelControlMain");
            this.panelControlMain.Name = "panelControlMain";
            // 
            // panelControlApply
            // 
            this.panelControlApply.Controls.Add(this.cbHelperLines);
            this.panelControlApply.Controls.Add(this.labelHelperLines);
            this.panelControlApply.Controls.Add(this.spinSampDist);
            this.panelControlApply.Controls.Add(this.labelSampDist);
            this.panelControlApply.Controls.Add(this.cbPllSt);
            this.panelControlApply.Controls.Add(this.labelPllSt);
            this.panelControlApply.Controls.Add(this.labelControlSelectRemove);
            this.panelControlApply.Controls.Add(this.labelControlSelectAdd);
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
            resources.ApplyResources(this.labelHelperLines, "labelHelperLines");
            this.labelHelperLines.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelHelperLines.Name = "labelHelperLines";
            // 
            // spinSampDist
            // 
            resources.ApplyResources(this.spinSampDist, "spinSampDist");
            this.spinSampDist.Name = "spinSampDist";
            this.spinSampDist.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            resources.ApplyResources(toolTipTitleItem9, "toolTipTitleItem3");
            toolTipItem10.LeftIndent = 6;
            resources.ApplyResources(toolTipItem10, "toolTipItem3");
            superToolTip4.Items.Add(toolTipTitleItem9);
            superToolTip4.Items.Add(toolTipItem10);
            this.spinSampDist.SuperTip = superToolTip4;
            // 
            // labelSampDist
            // 
            resources.ApplyResources(this.labelSampDist, "labelSampDist");
            this.labelSampDist.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelSampDist.Name = "labelSampDist";
            resources.ApplyResources(toolTipTitleItem11, "toolTipTitleItem4");
            toolTipItem12.LeftIndent = 6;
            resources.ApplyResources(toolTipItem12, "toolTipItem4");
            superToolTip5.Items.Add(toolTipTitleItem11);
            superToolTip5.Items.Add(toolTipItem12);
            this.labelSampDist.SuperTip = superToolTip5;
            // 
            // cbPllSt
            // 
            resources.ApplyResources(this.cbPllSt, "cbPllSt");
            this.cbPllSt.Name = "cbPllSt";
            this.cbPllSt.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbPllSt.Properties.Buttons"))))});
            // 
            // labelPllSt
            // 
            resources.ApplyResources(this.labelPllSt, "labelPllSt");
            this.labelPllSt.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelPllSt.Name = "labelPllSt";
            // 
            // labelControlSelectRemove
            // 
            this.labelControlSelectRemove.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControlSelectRemove.Appearance.Font")));
            this.labelControlSelectRemove.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControlSelectRemove.Appearance.ForeColor")));
            this.labelControlSelectRemove.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelControlSelectRemove.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            resources.ApplyResources(this.labelControlSelectRemove, "labelControlSelectRemove");
            this.labelControlSelectRemove.Name = "labelControlSelectRemove";
            this.labelControlSelectRemove.Click += new System.EventHandler(this.labelControlSelectRemove_Click);
            // 
            // labelControlSelectAdd
            // 
            this.labelControlSelectAdd.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControlSelectAdd.Appearance.Font")));
            this.labelControlSelectAdd.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControlSelectAdd.Appearance.ForeColor")));
            this.labelControlSelectAdd.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelControlSelectAdd.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            resources.ApplyResources(this.labelControlSelectAdd, "labelControlSelectAdd");
            this.labelControlSelectAdd.Name = "labelControlSelectAdd";
            this.labelControlSelectAdd.Click += new System.EventHandler(this.labelControlSelectAdd_Click);
            // 
            // toolTipController
            // 
            this.toolTipController.AutoPopDelay = 50000;
            // 
            // DiggerDef_ToGroundEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainerControlMain);
            this.Controls.Add(this.panelControlMain);
            this.Controls.Add(this.panelControlApply);
            this.Name = "DiggerDef_ToGroundEditor";
            this.Controls.SetChildIndex(this.panelControlApply, 0);
            this.Controls.SetChildIndex(this.panelControlMain, 0);
            this.Controls.SetChildIndex(this.splitContainerControlMain, 0);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlMain)).EndInit();
            this.splitContainerControlMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlListbox)).EndInit();
            this.groupControlListbox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.listBoxDef)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelDisp)).EndInit();
            this.panelDisp.ResumeLayout(false);
            this.panelDisp.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLock)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelDef)).EndInit();
            this.panelDef.ResumeLayout(false);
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
            ((System.ComponentModel.ISupportInitialize)(this.panelControlMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlApply)).EndInit();
            this.panelControlApply.ResumeLayout(false);
            this.panelControlApply.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbHelperLines.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinSampDist.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbPllSt.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        DevExpress.XtraEditors.LabelControl labelControlSelectAdd;
        DevExpress.XtraEditors.LabelControl labelControlSelectRemove;
        DevExpress.XtraEditors.SplitContainerControl splitContainerControlMain;
        DevExpress.XtraEditors.GroupControl groupControlListbox;
        DevExpress.XtraEditors.ListBoxControl listBoxDef;
        DevExpress.XtraEditors.PanelControl panelDef;
        DevExpress.XtraEditors.LabelControl labelControlLoadDefault;
        DevExpress.XtraEditors.LabelControl labelControlSetDefault;
        DevExpress.Utils.ToolTipController toolTipController;
        System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        System.Windows.Forms.ToolStripMenuItem tsNewSubItem;
        System.Windows.Forms.ToolStripMenuItem tsDelete;
        DevExpress.XtraEditors.SpinEdit spinSampDist;
        DevExpress.XtraEditors.LabelControl labelSampDist;
        DevExpress.XtraEditors.ComboBoxEdit cbPllSt;
        DevExpress.XtraEditors.LabelControl labelPllSt;
        
        DevExpress.XtraEditors.PanelControl panelDisp;
        NETUtils.Graph.GraphDisplayerPanel graphDisplayerPanel;
        
        DevExpress.XtraEditors.LabelControl lblPrevCut;
        DevExpress.XtraEditors.LabelControl lblFillLeft;
        DevExpress.XtraEditors.ButtonEdit btnFillLeft;
        DevExpress.XtraEditors.LabelControl lblCutLeft;
        DevExpress.XtraEditors.ButtonEdit btnCutLeft;
        DevExpress.XtraEditors.LabelControl lblPlatLeft;
        DevExpress.XtraEditors.ButtonEdit btnPlatLeft;
        DevExpress.XtraEditors.LabelControl lblPrevFill;
        DevExpress.XtraEditors.LabelControl lblFillRight;
        DevExpress.XtraEditors.ButtonEdit btnFillRight;
        DevExpress.XtraEditors.LabelControl lblCutRight;
        DevExpress.XtraEditors.ButtonEdit btnCutRight;
        DevExpress.XtraEditors.LabelControl lblPlatRight;
        DevExpress.XtraEditors.ButtonEdit btnPlatRight;
        DevExpress.XtraTab.XtraTabControl xtraTabControl;
        DevExpress.XtraTab.XtraTabPage tabLeft;
        DevExpress.XtraTab.XtraTabPage tabRight;
        
        DevExpress.XtraEditors.PanelControl panelControlApply;
        DevExpress.XtraEditors.PanelControl panelControlMain;
        DevExpress.XtraEditors.LabelControl lblPrevPlat;
        System.Windows.Forms.ToolStripMenuItem tsCopy;
        System.Windows.Forms.ToolStripMenuItem tsPaste;
        System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        System.Windows.Forms.PictureBox pictureBoxInfo;
        System.Windows.Forms.PictureBox pictureBoxLock;
        System.Windows.Forms.ToolStripMenuItem tsNewSubItemMulti;
        DevExpress.XtraEditors.ComboBoxEdit cbHelperLines;
        DevExpress.XtraEditors.LabelControl labelHelperLines;
        System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    }
}
