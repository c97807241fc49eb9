/*
 * Shared dialog frame for digger editors: it builds the bottom panel with help, OK and cancel
 * buttons plus an HTML-enabled info label, and tracks the one editor currently shown. OnShown
 * registers the editor and throws if another is already registered, and OnClosed clears the
 * registration.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NETUtils;
using NETUtils.GUI.Forms;
using Sylarel.Digger.Editor;
using NETUtils.GUI.Dialogs;
using Sylarel.Interop;
using Sylarel.Interop.NMath;
using NETUtils.Highlight;
using Sylarel.Surface;
using NETUtils.GUI.Basic;
using NETUtils.API;

namespace Sylarel.Digger.Editor
{
    public class EditorBase : FormBase
    {
        private IContainer components;
        public DevExpress.XtraEditors.LabelControl lblInfo;
        private ButtonHelp buttonHelp1;
        private ButtonOK buttonOK;
        private ButtonCancel buttonCancel;
        private ButtonPanel buttonPanel;

        /// <summary>
        /// Static slot set on show and cleared on close; it is what limits the application to one
        /// visible editor at a time.
        /// </summary>
        private static EditorBase activeEditor;

        #region InitializeComponent
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditorBase));
            buttonPanel = new ButtonPanel(components);
            buttonHelp1 = new ButtonHelp(components);
            lblInfo = new DevExpress.XtraEditors.LabelControl();
            buttonCancel = new ButtonCancel(components);
            buttonOK = new ButtonOK(components);
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // buttonPanel
            //
            resources.ApplyResources(this.buttonPanel, "buttonPanel");
            this.buttonPanel.Controls.Add(this.buttonHelp1);
            this.buttonPanel.Controls.Add(this.lblInfo);
            this.buttonPanel.Controls.Add(this.buttonCancel);
            this.buttonPanel.Controls.Add(this.buttonOK);
            this.buttonPanel.Name = "buttonPanel";
            //
            // buttonHelp1
            //
            resources.ApplyResources(this.buttonHelp1, "buttonHelp1");
            this.buttonHelp1.Image = global::Sylarel.Digger.Properties.Resources.NC_btn_help_16;
            this.buttonHelp1.Name = "buttonHelp1";
            this.buttonHelp1.UseVisualStyleBackColor = true;
            //
            // lblInfo
            //
            this.lblInfo.AllowHtmlString = true;
            resources.ApplyResources(this.lblInfo, "lblInfo");
            this.lblInfo.Name = "lblInfo";
            //
            // buttonCancel
            //
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Image = global::Sylarel.Digger.Properties.Resources.NC_btn_cancel_16;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            //
            // buttonOK
            //
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Image = global::Sylarel.Digger.Properties.Resources.NC_btn_ok_yes_16;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            //
            // this
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonPanel);
            this.Name = "EditorBase";
            this.Opacity = 1D;
            this.PrintingHeaderText = "EditorBase";
            this.buttonPanel.ResumeLayout(false);
            this.buttonPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        public EditorBase()
        {
            InitializeComponent();
        }

        protected override void OnShown(EventArgs e)
        {
            if (activeEditor != null)
                throw new Exception("EditorBase 2 kere açılmış!");

            activeEditor = this;
            
            base.OnShown(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            activeEditor = null;
            base.OnClosed(e);
        }

        /// <summary>
        /// Returns false after focusing the open editor, or true when no editor is registered.
        /// </summary>
        internal static bool CanShowEditor()
        {
            
            if (activeEditor != null)
            {
                activeEditor.Focus();
                return false;
            }
            return true;
        }
        #endregion
    }

}
