// Stand-in for the Sylarel CAD host: the in-memory drawing, its text file and its layer/object API (own code written from the module's calls).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Sylarel.Interop.NMath;

namespace Sylarel.Interop
{
    public interface IStringPattern { bool IsMatches(string s); }

    /// <summary>Layer-name pattern: space-separated parts; a part is globs joined by '+', a leading '-' (optionally
    /// with parentheses) excludes. "*", "KP_*", "a+b", "-(a*+b*)", "* -(12+14+15)".</summary>
    public class StringPatternW : IStringPattern
    {
        readonly List<Regex> inc = new List<Regex>(), exc = new List<Regex>();
        public StringPatternW(string pattern)
        {
            foreach (var part0 in Regex.Split((pattern ?? "").Trim(), @"\s+(?![^(]*\))"))
            {
                if (part0.Length == 0) continue;
                var part = part0; bool neg = part.StartsWith("-");
                if (neg) part = part.Substring(1);
                part = part.Trim('(', ')');
                foreach (var g in part.Split('+'))
                    if (g.Trim().Length > 0)
                        (neg ? exc : inc).Add(new Regex("^" + Regex.Escape(g.Trim()).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant));
            }
        }
        public bool IsMatches(string s) => (inc.Count == 0 && exc.Count > 0 || inc.Any(r => r.IsMatch(s ?? ""))) && !exc.Any(r => r.IsMatch(s ?? ""));
    }
}

namespace Sylarel.Interop.NcApi
{
    /// <summary>The drawing: layers, numbered objects, named string properties, the drawing name and the view window.</summary>
    public partial class SylarelClass
    {
        internal class Item { public SylarelObject O; public PPLineType P; }
        internal readonly List<Item> Items = new List<Item>();
        internal readonly List<SylarelLayer> Layers = new List<SylarelLayer>();
        internal readonly Dictionary<string, string> Props = new Dictionary<string, string>();
        internal int NextNo = 1, CurLayer;
        public string NczName = "drawing";
        public double[] Window = { 0, 0, 100, 100 };
        internal int TempLines, Regens;
        bool windowSet;
        static readonly CultureInfo IC = CultureInfo.InvariantCulture;

        public SylarelClass() { CreateOrGetNCZLayerIndex("0"); }

        #region layers
        internal SylarelLayer FindLayer(string name) => Layers.FirstOrDefault(l => string.Equals(l.Name, name, StringComparison.CurrentCultureIgnoreCase));
        internal SylarelLayer LayerOf(int index) => Layers.FirstOrDefault(l => l.Index == index);
        public int CreateOrGetNCZLayerIndex(string name, Color color = default(Color), bool locked = false, bool open = true) => CreateOrGetNCZLayer(name, color, locked, open, null).Index;
        public SylarelLayer CreateOrGetNCZLayer(string name, Color color, bool locked, bool open, object style)
        {
            var ly = FindLayer(name);
            if (ly != null) return ly;
            int ix = 0;
            while (Layers.Any(l => l.Index == ix)) ix++;
            if (ix > 255) throw new InvalidOperationException("Too many layers");
            ly = new SylarelLayer { Name = name, Color = color.IsEmpty ? Color.White : color, Index = ix, IsOpen = open };
            Layers.Add(ly);
            return ly;
        }
        public SylarelLayerManager LayerManager(NewOne n) => new SylarelLayerManager(this);
        public SylarelLayerManager GetLayerManager() => new SylarelLayerManager(this);
        /// <summary>Deletes the layer and every object on it (layer 0 keeps existing, emptied).</summary>
        public bool DeleteLayer(string name)
        {
            var ly = FindLayer(name);
            if (ly == null) return false;
            Items.RemoveAll(i => i.O.Layer == ly.Index);
            if (ly.Index != 0) Layers.Remove(ly);
            if (CurLayer == ly.Index) CurLayer = 0;
            return true;
        }
        public List<SylarelLayer> FindLayers(string pattern, bool useStar) { var p = new StringPatternW(pattern); return Layers.Where(l => p.IsMatches(l.Name)).ToList(); }
        public List<int> FindNCZLayerIndexes(string pattern, bool useStar) => FindLayers(pattern, useStar).Select(l => l.Index).ToList();
        public IEnumerable<SylarelLayer> GetLayerList() => Layers.ToList();
        public IEnumerable<string> GetLayerNames() => Layers.Select(l => l.Name).ToList();
        public IEnumerable<string> GetLayerNames_Enumerable(LayerQueryStyle st = LayerQueryStyle.All) => GetLayerNames();
        public IEnumerable<int> GetLayerIndexes_Enumerable(LayerQueryStyle st = LayerQueryStyle.All) => Layers.Select(l => l.Index).ToList();
        public int GetActiveLayerIndex() => CurLayer;
        #endregion

        #region objects
        internal SylarelObjectEx ToEx(Item it, bool withBackRef)
        {
            var o = it.O; o.LayerName = LayerOf(o.Layer)?.Name ?? "";
            return new SylarelObjectEx { O = o, P = it.P?.Copy(), BackRef = withBackRef ? new BackRef(this, o.No) : null };
        }
        internal static PPLineType AsPLine(SylarelObject o, PPLineType p, bool is3D)
        {
            if (p != null && o.Kind == ObjKind.PLine) return p.Copy();
            var r = new PPLineType { Is3D = is3D };
            r.Points.Add(o.P1);
            if (o.Kind == ObjKind.Line || o.Kind == ObjKind.Triangle) r.Points.Add(o.P2);
            if (o.Kind == ObjKind.Triangle) { r.Points.Add(o.P3); r.IsClosed = true; }
            return r;
        }
        public SylarelDataReader NewFilter() => new SylarelDataReader(this);
        public ISylarel6BackRef NewBackRef(int no) => new BackRef(this, no);
        internal Item ItemNo(int no) => Items.FirstOrDefault(i => i.O.No == no);

        class BackRef : ISylarel6BackRef
        {
            readonly SylarelClass d; readonly int no;
            public BackRef(SylarelClass d, int no) { this.d = d; this.no = no; }
            public void PutObject(ref SylarelObject o, PPLineType p) => d.Put(no, ref o, p);
        }
        internal void Put(int no, ref SylarelObject o, PPLineType p)
        {
            var it = ItemNo(no);
            if (it == null) return;
            o.No = no;
            if (o.LayerName != null && FindLayer(o.LayerName) is SylarelLayer ly && ly.Index != o.Layer) o.Layer = (byte)ly.Index;
            it.O = o;
            if (p != null && o.Kind == ObjKind.PLine) it.P = p.Copy();
        }
        /// <summary>Adds the object to the drawing and gives back its number.</summary>
        public int AddObjectX(ref SylarelObject o, PPLineType p)
        {
            if (LayerOf(o.Layer) == null) o.Layer = (byte)CurLayer;
            o.No = NextNo++;
            o.LayerName = LayerOf(o.Layer).Name;
            Items.Add(new Item { O = o, P = p?.Copy() });
            return o.No;
        }
        public bool DelObject(int index, SylarelObject o) => Items.RemoveAll(i => i.O.No == (index > 0 ? index : o.No)) > 0;
        /// <summary>Reads the object back from the drawing.</summary>
        public bool GetObject(ref SylarelObject o, PPLineType p)
        {
            var it = ItemNo(o.No);
            if (it == null) return false;
            o = ToEx(it, false).O;
            if (p != null && it.P != null) { p.Points = it.P.Points.ToList(); p.IsClosed = it.P.IsClosed; }
            return true;
        }
        public SylarelObjectEx Create_SylarelObjectEx(SylarelObject o, PPLineType p, ISylarel6BackRef br) => new SylarelObjectEx { O = o, P = p, BackRef = br };
        public SylarelObject MakeText(ref Coor pnt, string text, double height, double angle, int color, int font, char just, int layer)
            => new SylarelObject { Kind = ObjKind.Text, P1 = pnt, Text = text, Height = height, Angle = angle, Color = color, Just = just, Layer = (byte)layer, LayerName = LayerOf(layer)?.Name };
        public SylarelObject MakeText(NETUtils.Geometry.NETPoint p, string text) { var c = new Coor(p.X, p.Y, p.Z); return MakeText(ref c, text, 1, 0, 0, 0, JustSet.jaMiddleCenter.ToChar(), CurLayer); }

        IEnumerable<SylarelObjectEx> objs(Func<SylarelLayer, bool> layer, CaseSet cases)
        {
            foreach (var it in Items.ToList())
                if ((cases == null || cases.Has(it.O.Kind)) && layer(LayerOf(it.O.Layer)))
                    yield return ToEx(it, true);
        }
        public IEnumerable<SylarelObjectEx> GetSylarelObjects(int layerIndex) => objs(l => l.Index == layerIndex, null);
        public IEnumerable<SylarelObjectEx> GetSylarelObjects_OfLayers(string layerFilter) => GetSylarelObjects_OfLayers2(layerFilter, false, false, null, null);
        public IEnumerable<SylarelObjectEx> GetSylarelObjects_OfLayers2(string layerFilter, bool onlyOpen, bool useStar, Func<SylarelObjectEx, bool> acceptor, CaseSet cases)
        {
            var p = new StringPatternW(layerFilter);
            return objs(l => p.IsMatches(l.Name) && (!onlyOpen || l.IsOpen), cases).Where(o => acceptor == null || acceptor(o));
        }
        public IEnumerable<string> GetObjectNames(LayerCaseSet layers, CaseSet cases, bool useStar, string pattern)
        {
            var p = new StringPatternW(pattern);
            return objs(l => layers == null || layers.Takes(l), cases).Select(o => o.O.ObjName).Where(n => !string.IsNullOrEmpty(n) && p.IsMatches(n)).Distinct().ToList();
        }
        /// <summary>The stand-in has no mouse: nothing is under the walker.</summary>
        public object[] GetObjectsUnderWalker2(Coor c, CaseSet cases, bool b1, Func<SylarelObjectEx, bool> acceptor, bool b2, bool b3) => new object[0];
        #endregion

        #region properties, drawing name, view
        public string GetPropAsString(string name) => Props.TryGetValue(name, out var v) ? v : "";
        public bool SetProp(string name, string value) { Props[name] = value ?? ""; return true; }
        public string GetActiveNCZ() => NczName;
        public bool ActivateNCZ(string name, bool b) => string.Equals(name, NczName, StringComparison.CurrentCultureIgnoreCase);
        public WorldRect GetWindow(WindowType t) => new WorldRect { X1 = Window[0], Y1 = Window[1], X2 = Window[2], Y2 = Window[3] };
        public void ZoomTo(NETUtils.Geometry.BoundingBox b) { Window = new[] { b.MinX, b.MinY, b.MaxX, b.MaxY }; Console.WriteLine(FormattableString.Invariant($"[host] zoom {b.MinX:0.###},{b.MinY:0.###} {b.MaxX:0.###},{b.MaxY:0.###}")); }
        public void Regen2(int i = -1) => Regens++;
        public void DrawTempLines(IEnumerable<NETUtils.Geometry.NETLine> lines, Color c) => TempLines += lines?.Count() ?? 0;
        public IDisposable BeginUndoBlock2() => new Block();
        public IDisposable BeginAutoSnapperSuspendBlock(AutoSnapSuspendMode m) => new Block();
        public Color GetAutoSnapperHighlightColor() => Color.Orange;
        public WalkerHolder CWalker { get; } = new WalkerHolder();
        public string UnitConverter_WorkingUnitName() => "m";
        public IStringPattern Create_IStringPatternW(string pattern) => new StringPatternW(pattern);
        /// <summary>The module lets go of the host object: the drawing itself stays.</summary>
        public void DisposeSafely() { }
        internal class Block : IDisposable { public void Dispose() { } }
        #endregion

        #region file
        static string F(double v) => v.ToString("R", IC);
        static string Q(string s) => s.Length == 0 || s.Any(c => char.IsWhiteSpace(c) || c == '"' || c == ':') ? "\"" + s.Replace("\"", "'") + "\"" : s;
        static string C(Coor c, bool z = true) => F(c.X) + "," + F(c.Y) + (z ? "," + F(c.Z) : "");
        static string Esc(string s) => s.Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n");
        static string Unesc(string s) => Regex.Replace(s, @"\\(.)", m => m.Groups[1].Value == "n" ? "\n" : m.Groups[1].Value == "r" ? "\r" : m.Groups[1].Value);
        static List<string> Tok(string s) => Regex.Matches(s, "(?:[^\\s\"]+|\"[^\"]*\")+").Cast<Match>().Select(m => m.Value.Replace("\"", "")).ToList();
        static Coor PC(string s) { var v = s.Split(',').Select(x => double.Parse(x, IC)).ToArray(); return new Coor(v[0], v[1], v.Length > 2 ? v[2] : 0); }
        static Color PCol(string s) => s.StartsWith("#") ? Color.FromArgb(int.Parse(s.Substring(1), NumberStyles.HexNumber) | unchecked((int)0xFF000000)) : Color.FromName(s);
        static readonly string[] KindNames = { "point", "line", "text", "tri", "pline" };

        /// <summary>Reads a drawing file (format: stubs/Sylarel/README.md).</summary>
        public static ISylarel Load(string path)
        {
            var d = new ISylarel { NczName = Path.GetFileNameWithoutExtension(path) };
            int ln = 0;
            foreach (var raw in File.ReadAllLines(path, Encoding.UTF8))
            {
                ln++;
                var line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                try { d.ReadLine(line); }
                catch (Exception e) { throw new FormatException($"{path}:{ln}: {e.Message}: {raw}", e); }
            }
            if (!d.windowSet && d.Items.Count > 0)
            {
                var c = d.Items.SelectMany(i => AsPLine(i.O, i.P, true).Points).ToList();
                d.Window = new[] { c.Min(p => p.X), c.Min(p => p.Y), c.Max(p => p.X), c.Max(p => p.Y) };
            }
            return d;
        }
        void ReadLine(string line)
        {
            var kw = line.Split(new[] { ' ', '\t' }, 2)[0].ToLowerInvariant();
            var rest = line.Substring(kw.Length).Trim();
            switch (kw)
            {
                case "drawing": NczName = Tok(rest)[0]; return;
                case "prop": { var kv = rest.Split(new[] { ' ', '\t' }, 2); Props[kv[0]] = kv.Length > 1 ? Unesc(kv[1]) : ""; return; }
                case "window": Window = Tok(rest).Select(x => double.Parse(x, IC)).ToArray(); windowSet = true; return;
                case "current": CurLayer = CreateOrGetNCZLayerIndex(Tok(rest)[0]); return;
                case "layer":
                    {
                        var t = Tok(rest); var ly = CreateOrGetNCZLayer(t[0], default(Color), false, true, null);
                        foreach (var a in t.Skip(1))
                            if (a == "closed") ly.IsOpen = false;
                            else if (a.StartsWith("color=")) ly.Color = PCol(a.Substring(6));
                            else if (a.StartsWith("width=")) ly.LineWidth = float.Parse(a.Substring(6), IC);
                        return;
                    }
            }
            var parts = rest.Split(new[] { ':' }, 3);
            var head = Tok(parts[0]);
            var o = new SylarelObject { Layer = (byte)CreateOrGetNCZLayerIndex(head[0]) };
            PPLineType p = null;
            var pts = parts.Length > 1 ? Tok(parts[1]).Select(PC).ToList() : new List<Coor>();
            switch (kw)
            {
                case "pline": case "pline2d": o.Kind = ObjKind.PLine; p = new PPLineType { Points = pts, Is3D = kw == "pline" }; break;
                default:
                    int k = Array.IndexOf(KindNames, kw);
                    if (k < 0) throw new FormatException("unknown keyword " + kw);
                    o.Kind = (ObjKind)k;
                    if (pts.Count < new[] { 1, 2, 1, 3 }[k]) throw new FormatException("too few points");
                    o.P1 = pts[0]; if (pts.Count > 1) o.P2 = pts[1]; if (pts.Count > 2) o.P3 = pts[2];
                    break;
            }
            if (o.Kind == ObjKind.Text) { o.Text = parts.Length > 2 ? parts[2].Trim() : ""; o.Height = 1; o.Just = JustSet.jaMiddleCenter.ToChar(); }
            foreach (var a in head.Skip(1))
            {
                var kv = a.Split(new[] { '=' }, 2); var v = kv.Length > 1 ? kv[1] : "";
                switch (kv[0])
                {
                    case "name": o.ObjName = v; break;
                    case "color": o.Color = int.Parse(v, IC); break;
                    case "closed": if (p != null) p.IsClosed = true; break;
                    case "h": o.Height = double.Parse(v, IC); break;
                    case "angle": o.Angle = double.Parse(v, IC); break;
                    default: throw new FormatException("unknown attribute " + a);
                }
            }
            AddObjectX(ref o, p);
        }

        /// <summary>Writes the drawing in the same format Load reads; objects are renumbered 1.. in their order.</summary>
        public void Save(string path)
        {
            var sb = new StringBuilder();
            sb.AppendLine("drawing " + Q(NczName));
            sb.AppendLine("window " + string.Join(" ", Window.Select(F)));
            foreach (var l in Layers.OrderBy(l => l.Index))
                sb.AppendLine($"layer {Q(l.Name)} color=#{l.Color.ToArgb() & 0xFFFFFF:X6}" + (l.IsOpen ? "" : " closed") + (l.LineWidth != 1 ? " width=" + l.LineWidth.ToString(IC) : ""));
            sb.AppendLine("current " + Q(LayerOf(CurLayer)?.Name ?? "0"));
            foreach (var kv in Props) sb.AppendLine($"prop {kv.Key} {Esc(kv.Value)}");
            foreach (var it in Items)
            {
                var o = it.O;
                var kind = o.Kind == ObjKind.PLine ? (it.P.Is3D ? "pline" : "pline2d") : KindNames[(int)o.Kind];
                sb.Append(kind + " " + Q(LayerOf(o.Layer).Name));
                if (!string.IsNullOrEmpty(o.ObjName)) sb.Append(" name=" + Q(o.ObjName));
                if (o.Color != 0) sb.Append(" color=" + o.Color);
                if (o.Kind == ObjKind.PLine && it.P.IsClosed) sb.Append(" closed");
                if (o.Kind == ObjKind.Text) sb.Append(" h=" + F(o.Height) + (o.Angle != 0 ? " angle=" + F(o.Angle) : ""));
                var pts = o.Kind == ObjKind.PLine ? it.P.Points : AsPLine(o, null, true).Points;
                sb.Append(" : " + string.Join(" ", pts.Select(c => C(c, o.Kind != ObjKind.PLine || it.P.Is3D))));
                if (o.Kind == ObjKind.Text) sb.Append(" : " + o.Text);
                sb.AppendLine();
            }
            File.WriteAllText(path, sb.ToString(), new UTF8Encoding(false));
        }

        /// <summary>Per-layer summary: "layer: n kind, ...".</summary>
        public IEnumerable<string> Summary()
        {
            foreach (var l in Layers.OrderBy(l => l.Index))
            {
                var c = Items.Where(i => i.O.Layer == l.Index).GroupBy(i => i.O.Kind == ObjKind.PLine ? (i.P.IsClosed ? "closed pline" : "pline") : KindNames[(int)i.O.Kind])
                    .OrderBy(g => g.Key).Select(g => g.Count() + " " + g.Key);
                yield return $"{l.Name}{(l.IsOpen ? "" : " (closed)")}: {(c.Any() ? string.Join(", ", c) : "empty")}";
            }
        }
        #endregion
    }

    /// <summary>The host object the module talks to (ISylarel is the drawing's interface type).</summary>
    public class ISylarel : SylarelClass { }

    public struct WorldRect { public double X1, Y1, X2, Y2; }

    public interface ISylarelWalker { string Info(ref Coor cNew); void Walk(ref Coor cNew); }
    public class WalkerHolder { public ISylarelWalker Extra { get; private set; } public void SetExtraWalker(ISylarelWalker w) => Extra = w; }
}
