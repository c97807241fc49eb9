// Stand-in for the Sylarel CAD host: the host's run of a module (load, lifecycle, ribbon/typed/event steps, window answering) (own code written from the module's calls).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CommandManager.SylarelKomutSatiri.SylarelCommandParserFactory;
using Sylarel.Interop.NcApi;
using Sylarel.Interop.NMath;

namespace Sylarel.Interop.Modules
{
    /// <summary>hostrun DRAWING [--answers FILE] [--out FILE] [--v77] [--without INTERFACE] STEP...</summary>
    public static class SylarelHost
    {
        static readonly HashSet<Form> answering = new HashSet<Form>();
        static bool failed;
        static System.IO.TextWriter Out => HostPrompt.Out;

        public static int Run(string[] args, Func<SylarelModule> create)
        {
            string drawing = null, answers = null, outFile = null;
            var steps = new List<string>();
            var app = SylarelApplication.Current = new SylarelApplication();
            SylarelInteropExtensions.SelectAllPending = failed = false;
            for (int i = 0; i < args.Length; i++)
                switch (args[i])
                {
                    case "--answers": answers = args[++i]; break;
                    case "--out": outFile = args[++i]; break;
                    case "--v77": NETUtils.Shared.IsSylarel77 = true; break;
                    case "--without": app.Hidden.Add(args[++i]); break;
                    default: if (drawing == null) drawing = args[i]; else steps.Add(args[i]); break;
                }
            if (drawing == null) { Console.Error.WriteLine("usage: hostrun DRAWING [--answers FILE] [--out FILE] [--v77] [--without INTERFACE] STEP..."); return 2; }
            app.Sylarel = SylarelClass.Load(drawing);
            if (answers != null) HostPrompt.LoadAnswers(answers);
            var main = SylarelApplication.MainForm;
            main.Show();
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) => { var f = OpenForms().LastOrDefault(x => x.Modal && x.Visible && !answering.Contains(x)); if (f != null) AnswerForm(f); };
            timer.Start();
            Pump(100);
            int rc = 0;
            var m = create();
            var info = m.Create();
            Out.WriteLine($"[module] {info.Name} \"{info.Description}\" {info.Version} ({drawing}, {(NETUtils.Shared.IsSylarel77 ? "7.7" : "8")} host)");
            m.RegisterCommands(); m.RegisterEvents(); m.RegisterMenuItems(); m.AfterModulesLoaded();
            foreach (var st in steps)
            {
                Out.WriteLine("== step " + st);
                try { RunStep(st); }
                catch (Exception e) { Out.WriteLine($"[exception] {e}"); rc = 1; }
                Settle();
            }
            m.Close();
            if (outFile != null) { app.Sylarel.Save(outFile); Out.WriteLine("== drawing written to " + outFile); }
            Out.WriteLine("== ribbon");
            foreach (var it in app.Ribbon.Items) Out.WriteLine($"  {it.Id} {it.Caption} [{(it.Enabled ? "enabled" : "disabled")}]");
            Out.WriteLine("== layers");
            foreach (var l in app.Sylarel.Summary()) Out.WriteLine("  " + l);
            if (HostPrompt.Left > 0) Out.WriteLine($"== {HostPrompt.Left} answer line(s) not used");
            timer.Stop();
            main.Close();
            return failed ? 1 : rc;
        }

        /// <summary>A ribbon id (through the module's ISylarelOnCommand), "call Ns.Type.Method [text]" (a public static method), "selectall" (the host's select-all command:
        /// event callbacks, then the next selection takes every object), or a typed command line.</summary>
        public static void RunStep(string step)
        {
            var app = SylarelApplication.Current;
            if (step.Equals("selectall", StringComparison.OrdinalIgnoreCase))
            {
                app.FireSelectAll();
                SylarelInteropExtensions.SelectAllPending = true;
            }
            else if (step.StartsWith("call ", StringComparison.OrdinalIgnoreCase))
            {   // another module calling a public static method of a loaded assembly: "call Ns.Type.Method [text argument]"
                var w = step.Substring(5).Trim().Split(new[] { ' ' }, 2);
                int dot = w[0].LastIndexOf('.');
                var t = AppDomain.CurrentDomain.GetAssemblies().Select(x => x.GetType(w[0].Substring(0, dot))).FirstOrDefault(x => x != null) ?? throw new InvalidOperationException("no type " + w[0].Substring(0, dot));
                var mi = t.GetMethods(BindingFlags.Public | BindingFlags.Static).First(x => x.Name == w[0].Substring(dot + 1) && x.GetParameters().Length == w.Length - 1);
                Out.WriteLine($"[call] {w[0]} -> {mi.Invoke(null, w.Skip(1).ToArray<object>()) ?? "done"}");
            }
            else if (int.TryParse(step, out var id))
            {
                var it = app.Ribbon.Items.FirstOrDefault(i => i.Id == step);
                if (it == null) Out.WriteLine($"[ribbon] no item {step}");
                else if (!it.Enabled) Out.WriteLine($"[ribbon] {step} {it.Caption}: disabled");
                else { var r = it.Handler.Execute(it.Module, id); Out.WriteLine($"[ribbon] {step} {it.Caption} -> {(r == SylarelResult.OK ? "ok" : r.ToString())}"); }
            }
            else
            {
                if (!SylarelCommandParser.GetSylarelCommandParser().TryParse(step, out var lit, out var a)) { Out.WriteLine($"[command] unknown: {step}"); return; }
                var cmd = app.Commands.FirstOrDefault(c => c.Name.Equals(lit, StringComparison.OrdinalIgnoreCase));
                if (cmd == null) { Out.WriteLine($"[command] no command registered for {lit}"); return; }
                Out.WriteLine($"[command] {lit} " + string.Join(" ", a.Select(kv => kv.Key + "=" + kv.Value)));
                Out.WriteLine($"[command] {lit} -> {cmd.Execute(step.Trim())}");
            }
        }

        static List<Form> OpenForms() => Application.OpenForms.Cast<Form>().Where(f => f != SylarelApplication.MainForm && !f.IsDisposed).ToList();

        public static void Pump(int ms)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            do { Application.DoEvents(); Thread.Sleep(10); } while (DateTime.Now < end);
        }

        /// <summary>Answers the open windows until none is left; a hidden window gets 10 s to come back.</summary>
        public static void Settle()
        {
            var deadline = DateTime.Now.AddSeconds(10);
            for (;;)
            {
                Pump(200);
                var forms = OpenForms();
                if (forms.Count == 0) return;
                var f = forms.LastOrDefault(x => x.Visible && !answering.Contains(x));
                if (f != null) { AnswerForm(f); deadline = DateTime.Now.AddSeconds(10); }
                else if (DateTime.Now > deadline) { Out.WriteLine("[host] closing hidden window(s)"); forms.ForEach(x => x.Close()); }
            }
        }

        /// <summary>A window takes answer lines: "set NAME=VALUE" (control by name), "click NAME", then "ok" or "cancel"
        /// (its OK/Cancel button, else its DialogResult); no line left = cancel.</summary>
        public static void AnswerForm(Form f)
        {
            answering.Add(f);
            try
            {
                while (!f.IsDisposed && f.Visible)
                {
                    var a = HostPrompt.Ask($"window '{f.Text}' (set NAME=VALUE | click NAME | wait MS | run STEP | ok | cancel)");
                    if (a == null || a.Equals("cancel", StringComparison.OrdinalIgnoreCase)) { Press(f, DialogResult.Cancel); break; }
                    if (a.Equals("ok", StringComparison.OrdinalIgnoreCase)) { Press(f, DialogResult.OK); break; }
                    if (a.StartsWith("set ", StringComparison.OrdinalIgnoreCase) && a.Contains("="))
                    {
                        var kv = a.Substring(4).Split(new[] { '=' }, 2);
                        SetValue(Find(f, kv[0].Trim()), kv[1].Trim());
                    }
                    else if (a.StartsWith("click ", StringComparison.OrdinalIgnoreCase)) Click(f, a.Substring(6).Trim());
                    else if (a.StartsWith("wait ", StringComparison.OrdinalIgnoreCase)) Pump(int.Parse(a.Substring(5)));
                    else if (a.StartsWith("run ", StringComparison.OrdinalIgnoreCase)) { Out.WriteLine("== step " + a.Substring(4)); RunStep(a.Substring(4).Trim()); }
                    else throw new InvalidOperationException($"answer '{a}' does not fit a window");
                    Pump(100);
                }
            }
            catch (Exception e) { Out.WriteLine($"[exception] {(e.InnerException ?? e).Message}"); failed = true; if (!f.IsDisposed) Press(f, DialogResult.Cancel); }
            finally { answering.Remove(f); }
        }

        static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
        static Control Find(Form f, string name) => All(f).FirstOrDefault(c => c.Name == name) ?? throw new InvalidOperationException($"window '{f.Text}' has no control '{name}'");

        static void Press(Form f, DialogResult r)
        {
            var b = All(f).OfType<IButtonControl>().FirstOrDefault(x => x.DialogResult == r && ((Control)x).Enabled) ?? (r == DialogResult.OK ? f.AcceptButton : f.CancelButton);
            b?.PerformClick();
            Pump(100);
            if (!f.IsDisposed && f.Visible) { f.DialogResult = r; if (!f.Modal) f.Close(); }
            Pump(50);
        }

        /// <summary>A control by name, else a component field of the form (menu/bar item) by that name: PerformClick().</summary>
        static void Click(Form f, string name)
        {
            var c = All(f).FirstOrDefault(x => x.Name == name);
            if (c == null)
            {
                for (var t = f.GetType(); t != null; t = t.BaseType)
                    if (t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.GetValue(f) is object o && o.GetType().GetMethod("PerformClick", Type.EmptyTypes) is MethodInfo m) { m.Invoke(o, null); return; }
                Find(f, name);
            }
            if (c is IButtonControl b) b.PerformClick();
            else typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { EventArgs.Empty });
        }

        /// <summary>A list box selects the items given by index or text (a|b), check boxes take Checked, else Value/EditValue when the control has one, else Text.</summary>
        static void SetValue(Control c, string v)
        {
            if (c is ListBox lb)
            {
                var ix = v.Split('|').Select(t => int.TryParse(t, out var i) ? i : lb.FindStringExact(t)).ToList();
                lb.SelectedIndex = ix[0]; // as a click: this item alone
                foreach (var i in ix.Skip(1)) lb.SetSelected(i, true);
                return;
            }
            foreach (var n in new[] { "Checked", "Value", "EditValue" })
            {
                var p = c.GetType().GetProperty(n, BindingFlags.Instance | BindingFlags.Public);
                if (p == null || !p.CanWrite) continue;
                var t = p.PropertyType == typeof(object) ? typeof(string) : Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                p.SetValue(c, System.ComponentModel.TypeDescriptor.GetConverter(t).ConvertFromInvariantString(v));
                return;
            }
            c.Text = v;
        }
    }
}
