// Stand-in for the Sylarel CAD host: prompts (messages, dialogs, picking, property editor) answered from the answers file (own code written from the module's calls).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using NETUtils.Geometry;
using Sylarel.Interop.NcApi;
using Sylarel.Interop.NMath;
using NETUtils;

namespace Sylarel.Interop
{
    public enum NcCursors { NC_CUR_PNT, NC_CUR_SEL }

    /// <summary>Every prompt takes the next line of the answers file and prints the prompt with the answer used.
    /// No line left = cancel (null).</summary>
    public static class HostPrompt
    {
        static readonly Queue<string> answers = new Queue<string>();
        public static TextWriter Out = Console.Out;
        public static int Left => answers.Count;
        /// <summary>Lines starting with "//" are comments.</summary>
        public static void SetAnswers(IEnumerable<string> lines) { answers.Clear(); foreach (var l in lines) if (!l.TrimStart().StartsWith("//")) answers.Enqueue(l.Trim()); }
        public static void LoadAnswers(string path) => SetAnswers(File.ReadAllLines(path, Encoding.UTF8));
        public static string Ask(string prompt)
        {
            var a = answers.Count > 0 ? answers.Dequeue() : null;
            Out.WriteLine("? " + prompt.Replace("\n", " ") + " => " + (a ?? "(no answer: cancel)"));
            return a;
        }
        /// <summary>Answer: an index or an item's text; -1 on cancel.</summary>
        public static int Choose(string prompt, IList<string> items)
        {
            var a = Ask(prompt + " [" + string.Join("|", items.Select((s, i) => i + ":" + s)) + "]");
            return a == null ? -1 : Index(a, items, prompt);
        }
        internal static int Index(string a, IList<string> items, string prompt)
        {
            for (int i = 0; i < items.Count; i++) if (string.Equals(items[i], a, StringComparison.CurrentCultureIgnoreCase)) return i;
            if (int.TryParse(a, out var n) && n >= 0 && n < items.Count) return n;
            throw new InvalidOperationException($"answer '{a}' does not fit the prompt '{prompt}'");
        }
        internal static bool OkCancel(string prompt)
        {
            var a = Ask(prompt + " (ok|cancel)");
            if (a == null || a.Equals("cancel", StringComparison.OrdinalIgnoreCase)) return false;
            if (a.Equals("ok", StringComparison.OrdinalIgnoreCase)) return true;
            throw new InvalidOperationException($"answer '{a}' is not ok/cancel");
        }
        internal static double Num(string s) => double.Parse(s.Trim(), CultureInfo.InvariantCulture);
        /// <summary>"x,y[,z]" or "x y [z]".</summary>
        internal static Coor Point(string a) { var v = a.Split(new[] { ',', ' ', ';' }, StringSplitOptions.RemoveEmptyEntries).Select(Num).ToArray(); return new Coor(v[0], v[1], v.Length > 2 ? v[2] : 0); }
    }

    /// <summary>The host's input dialog: each field prompt takes an answer line (empty keeps the value), ShowModal takes ok/cancel.</summary>
    public class SylarelDialog
    {
        string caption = "";
        public void SetHelpCode(string module, int code) { }
        public void SetCaption(string s) => caption = s;
        public void SetHeader(string s) => HostPrompt.Out.WriteLine($"  {caption}: {s}");
        public void PutPrompt(string s) => HostPrompt.Out.WriteLine($"  {caption}: {s}");
        public void PutSeperator(int i) { }
        string ask(string field, string cur) => HostPrompt.Ask($"{caption}: {field} (now {cur})");
        public void GetFloat(string field, ref double v, NETUtils.SettingsNET.SylarelSensibilityType sens)
        {
            var a = ask(field, v.ToString(CultureInfo.InvariantCulture));
            if (!string.IsNullOrEmpty(a)) v = HostPrompt.Num(a);
        }
        public void GetString(string field, ref string v)
        {
            var a = ask(field, v);
            if (!string.IsNullOrEmpty(a)) v = a;
        }
        public void GetCombo(string field, ref int index, string items)
        {
            var its = items.Split('|');
            var a = ask(field + " [" + string.Join("|", its.Select((s, i) => i + ":" + s)) + "]", index.ToString());
            if (!string.IsNullOrEmpty(a)) index = HostPrompt.Index(a, its, field);
        }
        public bool ShowModal() => HostPrompt.OkCancel(caption);
    }

    /// <summary>Host picking: a selection answer names objects (object name, or number in the drawing file, "#n" or "n"),
    /// "*" selects everything (the select-all command). Each goes through the kind and layer filter and the acceptor.</summary>
    public static partial class SylarelInteropExtensions
    {
        public delegate SylarelResult AccHandler(ISylarel6BackRef backRef, SylarelObject o, PPLineType p);
        internal static bool SelectAllPending;

        internal static List<SylarelObjectEx> Select(SylarelClass d, string msg, CaseSet cases, AccHandler acc, string layerFilter, string question, int max)
        {
            var res = new List<SylarelObjectEx>();
            var lf = string.IsNullOrWhiteSpace(layerFilter) ? null : new StringPatternW(layerFilter);
            List<SylarelClass.Item> cands;
            bool ok(SylarelClass.Item i) => (cases == null || cases.Has(i.O.Kind)) && d.LayerOf(i.O.Layer) is SylarelLayer l && l.IsOpen && (lf == null || lf.IsMatches(l.Name));
            if (SelectAllPending) { SelectAllPending = false; HostPrompt.Out.WriteLine($"? select: {msg} => * (select all)"); cands = d.Items.Where(ok).ToList(); }
            else
            {
                var a = HostPrompt.Ask("select: " + msg + (max > 0 ? $" (max {max})" : ""));
                if (a == null) return res;
                if (a == "*") { SylarelApplication.Current.FireSelectAll(); cands = d.Items.Where(ok).ToList(); }
                else
                {
                    cands = new List<SylarelClass.Item>();
                    foreach (var t in a.Split(new[] { ' ', ',', ';', '\t' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        var hits = d.Items.Where(i => string.Equals(i.O.ObjName, t, StringComparison.CurrentCultureIgnoreCase)).ToList();
                        if (hits.Count == 0 && int.TryParse(t.TrimStart('#'), out var no) && d.ItemNo(no) is SylarelClass.Item it) hits.Add(it);
                        if (hits.Count == 0) HostPrompt.Out.WriteLine($"  (no object '{t}')");
                        foreach (var h in hits) if (ok(h)) cands.Add(h); else HostPrompt.Out.WriteLine($"  ('{t}' cannot be picked here)");
                    }
                }
            }
            foreach (var it in cands)
            {
                if (!d.Items.Contains(it)) continue;
                var ex = d.ToEx(it, true);
                var p = ex.P ?? SylarelClass.AsPLine(ex.O, null, true);
                var r = acc == null ? SylarelResult.OkSelectionAccepted : acc(ex.BackRef, ex.O, p);
                if (r == SylarelResult.OkSelectionAccepted)
                {
                    ex = d.ToEx(it, true); ex.P = ex.P ?? SylarelClass.AsPLine(ex.O, null, true);
                    res.Add(ex);
                    if (max > 0 && res.Count >= max) break;
                }
                else if (r == SylarelResult.ExitSelection) break;
            }
            if (!string.IsNullOrEmpty(question) && res.Count > 0 && string.Format(question, res.Count).NC_GetMessage2(ButtonType.yes, ButtonType.no) != 0)
                res.Clear();
            return res;
        }
    }
}

namespace Sylarel.Interop.NcApi
{
    public partial class SylarelClass
    {
        public List<SylarelObjectEx> SelectACC(string msg, CaseSet cases, SylarelInteropExtensions.AccHandler acc, string layerFilter, string question)
            => SylarelInteropExtensions.Select(this, msg, cases, acc, layerFilter, question, 0);
        public List<SylarelObjectEx> SelectACC_Count(string msg, int count, CaseSet cases, SylarelInteropExtensions.AccHandler acc)
            => SylarelInteropExtensions.Select(this, msg, cases, acc, null, null, count);
        public List<SylarelObjectEx> Select2_Count(string msg, int count, CaseSet cases) => SelectACC_Count(msg, count, cases, null);
        public List<NETPolyLine> SelectNETPolyLines(string msg, int count) => Select2_Count(msg, count, CaseSets.Lines()).Select(o => o.ToNETPolyLine2(true)).ToList();
        public bool SelectNETPoint(string msg, out NETPoint pnt, NcCursors cur = NcCursors.NC_CUR_PNT, object filter = null)
        {
            var a = HostPrompt.Ask("point: " + msg + " (x,y[,z])");
            pnt = null;
            if (string.IsNullOrEmpty(a)) return false;
            var c = HostPrompt.Point(a);
            pnt = new NETPoint(c.X, c.Y, c.Z);
            return true;
        }
    }
}

namespace Sylarel.Workflow.Utils.PropertyGridUtils
{
    using Sylarel.Interop;

    /// <summary>The host's property editor: prints the properties, then answer lines "set Name=value" ... "ok"/"cancel".</summary>
    public static class PropertyEditor
    {
        public static bool EditObject(object obj, int handle, string caption)
        {
            var props = TypeDescriptor.GetProperties(obj).Cast<PropertyDescriptor>().Where(p => p.IsBrowsable).ToList();
            HostPrompt.Out.WriteLine($"[property editor] {caption}");
            foreach (var p in props) HostPrompt.Out.WriteLine($"  {p.Name} = {p.Converter.ConvertToInvariantString(p.GetValue(obj))}");
            for (;;)
            {
                var a = HostPrompt.Ask(caption + " (set Name=value | edit Name | ok | cancel)");
                if (a == null || a.Equals("cancel", StringComparison.OrdinalIgnoreCase)) return false;
                if (a.Equals("ok", StringComparison.OrdinalIgnoreCase)) return true;
                if (a.StartsWith("edit ", StringComparison.OrdinalIgnoreCase))
                {   // the property's own editor (the "..." button of a grid row)
                    var ep = props.FirstOrDefault(p => p.Name.Equals(a.Substring(5).Trim(), StringComparison.OrdinalIgnoreCase)) ?? throw new InvalidOperationException($"no property '{a.Substring(5)}'");
                    var ed = (System.Drawing.Design.UITypeEditor)ep.GetEditor(typeof(System.Drawing.Design.UITypeEditor)) ?? throw new InvalidOperationException($"'{ep.Name}' has no editor");
                    var old = ep.GetValue(obj);
                    var nv = ed.EditValue(new GridContext { Instance = obj, PropertyDescriptor = ep }, new GridContext(), old);
                    if (!Equals(nv, old)) ep.SetValue(obj, nv);
                    HostPrompt.Out.WriteLine($"  {ep.Name} = {ep.Converter.ConvertToInvariantString(ep.GetValue(obj))}");
                    continue;
                }
                if (!a.StartsWith("set ", StringComparison.OrdinalIgnoreCase) || !a.Contains("=")) throw new InvalidOperationException($"answer '{a}' does not fit the property editor");
                var kv = a.Substring(4).Split(new[] { '=' }, 2);
                var pd = props.FirstOrDefault(p => p.Name.Equals(kv[0].Trim(), StringComparison.OrdinalIgnoreCase) || p.DisplayName == kv[0].Trim())
                    ?? throw new InvalidOperationException($"no property '{kv[0]}'");
                pd.SetValue(obj, pd.Converter.ConvertFromInvariantString(kv[1].Trim()));
            }
        }

        /// <summary>What a grid row hands its editor: the edited object and property, and the dialog service.</summary>
        class GridContext : ITypeDescriptorContext, IServiceProvider, System.Windows.Forms.Design.IWindowsFormsEditorService
        {
            public object Instance { get; set; }
            public PropertyDescriptor PropertyDescriptor { get; set; }
            public IContainer Container => null;
            public object GetService(Type t) => t == typeof(System.Windows.Forms.Design.IWindowsFormsEditorService) ? this : null;
            public bool OnComponentChanging() => true;
            public void OnComponentChanged() { }
            public void CloseDropDown() { }
            /// <summary>
            /// An editor's drop-down control is never shown and this call returns at once, unlike
            /// the WinForms PropertyGrid, whose editor service shows the control under the grid row
            /// and waits until CloseDropDown is called or the drop-down loses focus.
            /// </summary>
            public void DropDownControl(System.Windows.Forms.Control control) { }
            public System.Windows.Forms.DialogResult ShowDialog(System.Windows.Forms.Form dialog) => dialog.ShowDialog();
        }
    }
}

namespace NETUtils
{
    using Sylarel.Interop;

    public enum ButtonType { yes, yesToAll, no, cancel, OK, Cancel, noToAll, retry, ignore, abort }

    public static class NC_MessageExtensions
    {
        public static void NC_Message(this string msg, global::Sylarel.Interop.Extensions.StringLi.NC_MessageType t) => HostPrompt.Out.WriteLine($"[{t}] {msg}");
        /// <summary>Message box with buttons: the answer is the button index or caption; no answer = its cancel button, else -1.</summary>
        public static int NC_GetMessage(this string msg, params string[] buttons)
        {
            int r = HostPrompt.Choose(msg, buttons);
            return r >= 0 ? r : Array.FindIndex(buttons, b => new[] { "iptal", "cancel", "vazgeç" }.Contains((b ?? "").Replace("İ", "i").ToLowerInvariant()));
        }
        public static int NC_GetMessage2(this string msg, params ButtonType[] buttons)
        {
            int r = HostPrompt.Choose(msg, buttons.Select(b => b.ToString()).ToList());
            return r >= 0 ? r : Array.FindIndex(buttons, b => b == ButtonType.cancel || b == ButtonType.Cancel);
        }
    }

}
