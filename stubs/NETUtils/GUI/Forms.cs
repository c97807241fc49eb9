// Stand-in for the host's NETUtils library: GUI base form, dialog buttons and small control helpers (own code written from the module's calls).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace NETUtils.GUI.Forms
{
    public delegate void FormBaseEventHandler(FormBase sender);

    /// <summary>
    /// Base of the module's dialogs: when loaded it takes its start size (at least its designed size, kept on
    /// the screen of its owner) and then raises AutoStartSizeEnded; F1 or a ButtonHelp opens its help jump.
    /// </summary>
    public class FormBase : Form
    {
        public FormBase()
        {
            KeyPreview = true;
            StartPosition = FormStartPosition.CenterParent;
        }
        public event FormBaseEventHandler AutoStartSizeEnded;
        public string PrintingHeaderText { get; set; } = "";
        public int HelpJumpId { get; private set; } = -1;
        public string HelpJumpModule { get; private set; }

        public void SetHelpJump(int id, string module) { HelpJumpId = id; HelpJumpModule = module; }
        public void ShowHelp() { if (HelpJumpId >= 0) Sylarel.Interop.SylarelApplication.Current.HelpJump(HelpJumpModule, HelpJumpId); }

        /// <summary>Shows the form modeless, owned by the host's main window.</summary>
        public void Show_WithSylarelMainFormHandle()
        {
            var owner = Control.FromHandle(NETUtils.Shared.SylarelMainFormHandle) as Form;
            if (owner != null && owner != this) Show(owner); else Show();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            var wa = Screen.FromControl(Owner ?? this).WorkingArea;
            var s = new Size(Math.Min(Math.Max(Width, MinimumSize.Width), wa.Width), Math.Min(Math.Max(Height, MinimumSize.Height), wa.Height));
            if (s != Size) Size = s;
            if (StartPosition == FormStartPosition.CenterParent && Owner != null && !Modal)
                Location = new Point(Math.Max(wa.Left, Owner.Left + (Owner.Width - Width) / 2), Math.Max(wa.Top, Owner.Top + (Owner.Height - Height) / 2));
            AutoStartSizeEnded?.Invoke(this);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1 && !e.Handled) { ShowHelp(); e.Handled = true; }
            base.OnKeyDown(e);
        }
    }
}

namespace NETUtils.GUI.Dialogs
{
    /// <summary>The strip at the bottom of a dialog that holds its OK / Cancel / Help buttons.</summary>
    public class ButtonPanel : Panel
    {
        public ButtonPanel() { Dock = DockStyle.Bottom; Height = 40; }
        public ButtonPanel(IContainer container) : this() { container?.Add(this); }
    }

    /// <summary>A dialog button that sets its form's DialogResult and closes it (also when the form was shown modeless).</summary>
    public class DialogButton : Button
    {
        readonly DialogResult result;
        protected DialogButton(DialogResult r) { result = r; DialogResult = r; Size = new Size(90, 26); }
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            var f = FindForm();
            if (f == null || result == DialogResult.None) return;
            f.DialogResult = result;
            if (!f.Modal) f.Close();
        }
    }
    public class ButtonOK : DialogButton
    {
        public ButtonOK() : base(DialogResult.OK) { Text = "OK"; }
        public ButtonOK(IContainer container) : this() { container?.Add(this); }
    }
    public class ButtonCancel : DialogButton
    {
        public ButtonCancel() : base(DialogResult.Cancel) { Text = "Cancel"; }
        public ButtonCancel(IContainer container) : this() { container?.Add(this); }
    }
    public class ButtonHelp : Button
    {
        public ButtonHelp() { Text = "?"; Size = new Size(90, 26); }
        public ButtonHelp(IContainer container) : this() { container?.Add(this); }
        protected override void OnClick(EventArgs e) { base.OnClick(e); (FindForm() as Forms.FormBase)?.ShowHelp(); }
    }
}

namespace NETUtils.GUI.Basic
{
    /// <summary>A user control that can be hosted in a dockable window; FitStyle says how it fills its host.</summary>
    public class UserControlDockable : UserControl
    {
        public enum eFitStyle { None, FILL, Fill = FILL }
        public eFitStyle FitStyle { get; set; }
        public string PrintingHeaderText { get; set; } = "";
    }

    public static class ControlExtensions
    {
        /// <summary>Runs the action on the control's UI thread (posted when called from another thread) while the control still exists; false when it does not.</summary>
        public static bool InvokeIfPossible(this Control control, MethodInvoker action)
        {
            if (control == null || control.IsDisposed || control.Disposing || !control.IsHandleCreated) return false;
            try
            {
                if (control.InvokeRequired) control.BeginInvoke((MethodInvoker)delegate { if (!control.IsDisposed) action(); }); else action();
                return true;
            }
            catch (ObjectDisposedException) { return false; }
            catch (InvalidOperationException) when (control.IsDisposed || !control.IsHandleCreated) { return false; }
        }
    }
}
