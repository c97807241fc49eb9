// Stand-in for the host maker's NETUtils library: the host-side members of Shared (main window, messages, Esc, cursor) (own code written from the module's calls).
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Sylarel.Interop;

namespace NETUtils
{
    public static partial class Shared
    {
        /// <summary>The 7.7 host variant (hostrun --v77).</summary>
        public static bool IsSylarel77 { get; set; }
        public static IntPtr SylarelMainFormHandle => SylarelApplication.MainForm.Handle;
        public static IWin32Window SylarelMainFormWindow => SylarelApplication.MainForm;
        public static bool DesignMode => false;
        /// <summary>Esc cannot be pressed in the stand-in.</summary>
        public static bool EscPressed => false;
        public static void DoEvents() => Application.DoEvents();
        public static IDisposable CursorWait_BeginBlock() { var c = Cursor.Current; Cursor.Current = Cursors.WaitCursor; return new Restore(() => Cursor.Current = c); }
        class Restore : IDisposable { readonly Action a; public Restore(Action a) { this.a = a; } public void Dispose() => a(); }
        public static void ShowMessage(this Exception e) => HostPrompt.Out.WriteLine(Environment.GetEnvironmentVariable("SYLAREL_TRACE") == null ? $"[error] {e.GetType().Name}: {e.Message}" : "[error] " + e);
        /// <summary>Message box: the answer is the button (OK, Cancel, Yes, No ...) or its index.</summary>
        public static DialogResult ShowMessage(IWin32Window owner, string caption, string text, MessageBoxButtons buttons, MessageBoxEx.MessageBoxExIcon icon)
        {
            var rs = new[] { "OK", "OK,Cancel", "Abort,Retry,Ignore", "Yes,No,Cancel", "Yes,No", "Retry,Cancel" }[(int)buttons].Split(',');
            int i = HostPrompt.Choose(caption + ": " + text, rs);
            return i < 0 ? (rs.Contains("Cancel") ? DialogResult.Cancel : rs.Contains("No") ? DialogResult.No : DialogResult.None) : (DialogResult)Enum.Parse(typeof(DialogResult), rs[i]);
        }
        public static Color NcIconColor_DarkBlue => Color.FromArgb(0, 51, 102);
        public static Color NcIconColor_Sylarel8Blue => Color.FromArgb(41, 128, 185);
        public static Color NcIconColor_Sylarel8Blue_Dark => Color.FromArgb(21, 67, 96);
    }

    public static class MessageBoxEx { public enum MessageBoxExIcon { None, Information, Question, Warning, Error } }
}
