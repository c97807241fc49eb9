// Stand-in for the Sylarel CAD host: the application, its main window, events, ribbon and typed commands (own code written from the module's calls).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Sylarel.Interop.Misc;
using Sylarel.Interop.Modules;
using Sylarel.Interop.NcApi;
using Sylarel.Interop.NcApiX;
using Sylarel.Interop.NMath;

namespace Sylarel.Interop
{
    /// <summary>
    /// A static current application stands in for the host and holds a drawing interface, an event
    /// manager, a ribbon and the list of registered commands; the module reaches all of them
    /// through it. An interface request returns the ribbon directly. Otherwise it gives null for a
    /// hidden name, or else scans the loaded assemblies for the first public class with a
    /// parameterless constructor that implements the interface, caching that instance, or null, per
    /// type. Questions go through a prompt. Each event record is marshalled into unmanaged memory,
    /// which is freed after every matching callback has run.
    /// </summary>
    public class SylarelApplication
    {
        public static SylarelApplication Current { get; set; } = new SylarelApplication();
        static Form mainForm;
        /// <summary>The host's main window: a real Form that owns the module's windows.</summary>
        public static Form MainForm => mainForm != null && !mainForm.IsDisposed ? mainForm : (mainForm = new Form { Text = "Sylarel (stand-in)", StartPosition = FormStartPosition.Manual, Location = new Point(0, 0), Size = new Size(800, 600) });
        public static Form MainWindow => MainForm;

        public ISylarel Sylarel { get; set; } = new ISylarel();
        public EventManagerHolder EventManager { get; } = new EventManagerHolder();
        internal readonly RibbonManager Ribbon = new RibbonManager();
        internal readonly List<SylarelModuleCommand> Commands = new List<SylarelModuleCommand>();
        internal readonly HashSet<string> Hidden = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<Type, object> interfaces = new Dictionary<Type, object>();

        /// <summary>The host's own interfaces, then the first public class implementing T in the loaded assemblies
        /// (an installed library); null when absent or hidden (--without).</summary>
        public T GetInterfaceByName<T>() where T : class
        {
            if (typeof(T) == typeof(ISylarelRibbonManager)) return Ribbon as T;
            if (Hidden.Contains(typeof(T).Name)) return null;
            if (!interfaces.TryGetValue(typeof(T), out var o))
            {
                var t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch { return new Type[0]; } })
                    .FirstOrDefault(x => x.IsPublic && x.IsClass && !x.IsAbstract && typeof(T).IsAssignableFrom(x) && x.GetConstructor(Type.EmptyTypes) != null);
                interfaces[typeof(T)] = o = t == null ? null : Activator.CreateInstance(t);
            }
            return o as T;
        }
        public void HelpJump(string module, int code) => HostPrompt.Out.WriteLine($"[help] {module} {code}");
        public PPLineType NewPoly() => new PPLineType();
        /// <summary>Cursor region: a fiftieth of the view window around the point.</summary>
        public void BuildRegion(Coor c, ref WorldType w)
        {
            var win = Sylarel.Window;
            w.Width = Math.Abs(win[2] - win[0]) / 50; w.Height = Math.Abs(win[3] - win[1]) / 50;
        }
        /// <summary>Picks a point (answer "x,y"); the smallest closed polyline around it is the area.</summary>
        public bool GetClosedArea(string msg, PPLineType line)
        {
            var a = HostPrompt.Ask("area point: " + msg + " (x,y)");
            if (string.IsNullOrEmpty(a)) return false;
            var c = HostPrompt.Point(a);
            var hit = Sylarel.Items.Where(i => i.O.Kind == ObjKind.PLine && i.P.IsClosed && Inside(i.P.Points, c)).OrderBy(i => Math.Abs(Area(i.P.Points))).FirstOrDefault();
            if (hit == null) return false;
            line.Points = hit.P.Points.ToList(); line.IsClosed = true; line.Is3D = hit.P.Is3D;
            return true;
        }
        static bool Inside(List<Coor> p, Coor c)
        {
            bool r = false;
            for (int i = 0, j = p.Count - 1; i < p.Count; j = i++)
                if ((p[i].Y > c.Y) != (p[j].Y > c.Y) && c.X < (p[j].X - p[i].X) * (c.Y - p[i].Y) / (p[j].Y - p[i].Y) + p[i].X) r = !r;
            return r;
        }
        static double Area(List<Coor> p) { double s = 0; for (int i = 0, j = p.Count - 1; i < p.Count; j = i++) s += (p[j].X + p[i].X) * (p[j].Y - p[i].Y); return s / 2; }

        /// <summary>Host commands: 10013 (draw a polyline on the current layer; answer "x,y,z x,y,z ... [closed]").</summary>
        public bool SylarelCommandEx(string cmd)
        {
            if (!cmd.Contains("10013")) { HostPrompt.Out.WriteLine("[host] command ignored: " + cmd); return false; }
            var a = HostPrompt.Ask("draw polyline (x,y,z x,y,z ... [closed])");
            if (string.IsNullOrEmpty(a)) return false;
            var t = a.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            var p = new PPLineType { IsClosed = t.Remove("closed"), Points = t.Select(HostPrompt.Point).ToList() };
            var o = new SylarelObject { Kind = ObjKind.PLine, Layer = (byte)Sylarel.CurLayer };
            Sylarel.AddObjectX(ref o, p);
            return true;
        }

        /// <summary>The host's select-all command (NC32_SEC 17): fires NEVT_SELECTALL with its command record.</summary>
        public void FireSelectAll() => EventManager.ComObject.Fire(SylarelEventType.NEVT_SELECTALL.GetName(), new TNCEventCommandRecord { CommandNo = 17, ModuleName = "NC32_SEC" });
    }

    public class EventManagerHolder { public SylarelEventManager ComObject { get; } = new SylarelEventManager(); }

    public class SylarelEventManager
    {
        readonly List<KeyValuePair<string, INCEventCallback>> cbs = new List<KeyValuePair<string, INCEventCallback>>();
        public void RegisterEventCallback(string name, INCEventCallback cb, int flags) => cbs.Add(new KeyValuePair<string, INCEventCallback>(name, cb));
        /// <summary>Calls every callback registered for the event with the record marshalled behind an IntPtr.</summary>
        public int Fire<T>(string name, T record) where T : struct
        {
            IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(T)));
            int n = 0;
            try
            {
                Marshal.StructureToPtr(record, p, false);
                foreach (var kv in cbs.Where(k => k.Key == name).ToList())
                {
                    n++;
                    if (kv.Value is INCEventCallbackEx ex) ex.OnEventEx(name, true, p, 0, null); else kv.Value.OnEvent(name, true, p, 0);
                }
            }
            finally { Marshal.DestroyStructure(p, typeof(T)); Marshal.FreeHGlobal(p); }
            HostPrompt.Out.WriteLine($"[event] {name} -> {n} callback(s)");
            return n;
        }
    }

    public static class SylarelInteropNcApiExtensions
    {
        public static void SetMenuState(ISylarel nc, string module, string id, bool enabled)
        {
            foreach (var it in SylarelApplication.Current.Ribbon.Items.Where(i => i.Module == module && i.Id == id)) it.Enabled = enabled;
        }
    }
}

namespace Sylarel.Interop.Misc
{
    public interface IInterface { }
    public class IInterfaceListSafecall : List<IInterface>, IInterface { }
}

namespace Sylarel.Interop.NcApiX
{
    public struct DelphiString
    {
        readonly string s;
        public DelphiString(string s) { this.s = s; }
        public static implicit operator DelphiString(string s) => new DelphiString(s);
        public static implicit operator string(DelphiString d) => d.s;
        public override string ToString() => s ?? "";
    }
    public struct DelphiBool
    {
        readonly bool b;
        public DelphiBool(bool b) { this.b = b; }
        public static implicit operator DelphiBool(bool b) => new DelphiBool(b);
        public static implicit operator bool(DelphiBool d) => d.b;
    }
    public enum SylarelEventType { NEVT_SELECTALL, NEVT_MODULESCLOSING }
    public static class SylarelEventTypeExtensions { public static string GetName(this SylarelEventType t) => t.ToString(); }
    public interface INCEventCallback { bool OnEvent(DelphiString name, DelphiBool before, IntPtr param, int handle); }
    public interface INCEventCallbackEx { bool OnEventEx(DelphiString name, DelphiBool before, IntPtr param, int handle, IInterface specificObject); }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct TNCEventCommandRecord
    {
        public int CommandNo;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)] public string ModuleName;
    }
}

namespace Sylarel.Interop.Modules
{
    public interface ISylarelOnCommand { SylarelResult Execute(string shortModuleName, int commandId); }

    public interface ISylarelRibbonManager
    {
        IInterfaceListSafecall GetRIBAsGUIDetailsList(string path, string module, string filter, uint dllInstance, ISylarelOnCommand handler);
        void RegisterMenu(IInterfaceListSafecall items, ISylarelOnCommand handler);
    }

    public class RibbonItem : IInterface
    {
        public string Module, Id, Caption;
        public bool Enabled = true;
        public ISylarelOnCommand Handler;
    }

    /// <summary>Reads a ribbon file: one item per line "id|caption" (UTF-8; blank lines and lines starting with '#' skipped).
    /// The filter (same syntax as layer patterns) picks the ids.</summary>
    public class RibbonManager : ISylarelRibbonManager
    {
        internal readonly List<RibbonItem> Items = new List<RibbonItem>();
        public IInterfaceListSafecall GetRIBAsGUIDetailsList(string path, string module, string filter, uint dllInstance, ISylarelOnCommand handler)
        {
            if (!File.Exists(path)) path = path.Replace('\\', Path.DirectorySeparatorChar);
            var pat = new StringPatternW(filter);
            var r = new IInterfaceListSafecall();
            foreach (var l in File.ReadAllLines(path, System.Text.Encoding.UTF8).Select(x => x.Trim()).Where(x => x.Length > 0 && !x.StartsWith("#")))
            {
                var kv = l.Split(new[] { '|' }, 2);
                if (pat.IsMatches(kv[0].Trim())) r.Add(new RibbonItem { Module = module, Id = kv[0].Trim(), Caption = kv.Length > 1 ? kv[1].Trim() : "", Handler = handler });
            }
            return r;
        }
        public void RegisterMenu(IInterfaceListSafecall items, ISylarelOnCommand handler)
        {
            foreach (RibbonItem it in items) { it.Handler = handler; Items.Add(it); }
        }
    }

    public class TModuleInfo
    {
        public string Name, Description, Author;
        public Version Version;
        public DateTime Date;
    }
    public class SylarelEventArgs : EventArgs { }
    public class ModuleInitEventArgs : SylarelEventArgs { }
    public class RegisterSylarelEventEventArgs : SylarelEventArgs { }
    public class RegisterMenuItemEventArgs : SylarelEventArgs { }
    public class RegisterCommandEventArgs : SylarelEventArgs
    {
        public void Register(SylarelModuleCommand cmd) { cmd.RegisterArguments(); SylarelApplication.Current.Commands.Add(cmd); }
    }
    public class SylarelCommandEventArgs : SylarelEventArgs { public string CommandText { get; internal set; } }

    /// <summary>A typed command a module registers (the command line runs it by name).</summary>
    public abstract class SylarelModuleCommand
    {
        public abstract string Name { get; }
        protected abstract void OnRegisterArguments();
        protected abstract CommandResult OnExecute(SylarelCommandEventArgs e);
        internal void RegisterArguments() => OnRegisterArguments();
        internal CommandResult Execute(string text) => OnExecute(new SylarelCommandEventArgs { CommandText = text });
    }

    /// <summary>Base of a module the host loads; the host drives its lifecycle.</summary>
    public abstract class SylarelModule
    {
        public string Author => "Sylarel";
        protected virtual TModuleInfo OnCreate(ModuleInitEventArgs e) => new TModuleInfo();
        protected virtual void OnRegisterCommands(RegisterCommandEventArgs e) { }
        protected virtual void OnRegisterEvents(RegisterSylarelEventEventArgs e) { }
        protected virtual void OnRegisterMenuItems(RegisterMenuItemEventArgs e) { }
        protected virtual bool OnAfterModulesLoaded(SylarelEventArgs e) => true;
        protected virtual bool OnClose() => true;
        internal TModuleInfo Create() => OnCreate(new ModuleInitEventArgs());
        internal void RegisterCommands() => OnRegisterCommands(new RegisterCommandEventArgs());
        internal void RegisterEvents() => OnRegisterEvents(new RegisterSylarelEventEventArgs());
        internal void RegisterMenuItems() => OnRegisterMenuItems(new RegisterMenuItemEventArgs());
        internal bool AfterModulesLoaded() => OnAfterModulesLoaded(new SylarelEventArgs());
        internal bool Close() => OnClose();
    }
}
