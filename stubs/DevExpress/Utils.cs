// Stand-in for DevExpress.Utils (appearance, alignment enums, super tool tips) as thin WinForms code (own code written from the module's calls).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    /// <summary>
    /// Default comes first here, so an unset DefaultBoolean is Default; DevExpress orders the
    /// members True, False, Default, so their numeric values differ.
    /// </summary>
    public enum DefaultBoolean { Default, True, False }
    public enum HorzAlignment { Default, Near, Center, Far }
    public enum VertAlignment { Default, Top, Center, Bottom }
    public enum WordWrap { Default, Wrap, NoWrap }
    public enum Locations { Default, Top, Bottom, Left, Right }

    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseFont { get; set; }
        public bool UseImage { get; set; }
        public bool UseTextOptions { get; set; }
        public bool UseBorderColor { get; set; }
    }

    public class TextOptions
    {
        readonly AppearanceObject owner;
        HorzAlignment h; VertAlignment v; WordWrap w;
        internal TextOptions(AppearanceObject o) { owner = o; }
        public HorzAlignment HAlignment { get => h; set { h = value; owner.Raise(); } }
        public VertAlignment VAlignment { get => v; set { v = value; owner.Raise(); } }
        public WordWrap WordWrap { get => w; set { w = value; owner.Raise(); } }
    }

    /// <summary>Colours, font, image and text layout of a control or item; Changed tells the owner to refresh.</summary>
    public class AppearanceObject
    {
        Color back = Color.Empty, back2 = Color.Empty, fore = Color.Empty, border = Color.Empty;
        Font font; Image image;
        public AppearanceObject() { TextOptions = new TextOptions(this); }
        public event EventHandler Changed;
        internal void Raise() => Changed?.Invoke(this, EventArgs.Empty);
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; }
        public Color BackColor { get => back; set { back = value; Options.UseBackColor = true; Raise(); } }
        public Color BackColor2 { get => back2; set { back2 = value; Raise(); } }
        public Color ForeColor { get => fore; set { fore = value; Options.UseForeColor = true; Raise(); } }
        public Color BorderColor { get => border; set { border = value; Options.UseBorderColor = true; Raise(); } }
        public Font Font { get => font; set { font = value; Options.UseFont = true; Raise(); } }
        public Image Image { get => image; set { image = value; Options.UseImage = true; Raise(); } }

        internal static StringAlignment ToAlign(HorzAlignment a) => a == HorzAlignment.Center ? StringAlignment.Center : a == HorzAlignment.Far ? StringAlignment.Far : StringAlignment.Near;
        internal static StringAlignment ToAlign(VertAlignment a) => a == VertAlignment.Center ? StringAlignment.Center : a == VertAlignment.Bottom ? StringAlignment.Far : StringAlignment.Near;
    }

    public abstract class BaseToolTipItem
    {
        public string Text { get; set; } = "";
        public Image Image { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public int LeftIndent { get; set; }
    }
    public class ToolTipTitleItem : BaseToolTipItem { }
    public class ToolTipItem : BaseToolTipItem { }

    public class ToolTipItemCollection : List<BaseToolTipItem> { }

    public class SuperToolTip
    {
        public ToolTipItemCollection Items { get; } = new ToolTipItemCollection();
        /// <summary>
        /// AllowHtmlText has no effect in this stub: ToString strips the tags whatever its value,
        /// while DevExpress shows the tags as literal text unless HTML is allowed.
        /// </summary>
        public DefaultBoolean AllowHtmlText { get; set; }

        /// <summary>The tip as plain text: the title, a blank line, then the items; HTML tags dropped.</summary>
        public override string ToString()
        {
            var parts = new List<string>();
            foreach (var it in Items)
                if (!string.IsNullOrEmpty(it.Text))
                    parts.Add(HtmlText.Strip(it.Text).Replace("\r\n", "\n").Replace("\n", Environment.NewLine));
            return string.Join(Environment.NewLine + Environment.NewLine, parts);
        }
    }

    /// <summary>Shows super tool tips through a WinForms ToolTip; the text is composed when the mouse enters, so later edits of the items show.</summary>
    public class ToolTipController : Component
    {
        readonly ToolTip tip = new ToolTip();
        readonly Dictionary<Control, SuperToolTip> tips = new Dictionary<Control, SuperToolTip>();
        internal static readonly ToolTipController Default = new ToolTipController();

        public ToolTipController() { AutoPopDelay = 5000; }
        public ToolTipController(IContainer container) : this() { container?.Add(this); }

        public int AutoPopDelay { get => tip.AutoPopDelay; set => tip.AutoPopDelay = Math.Min(value, 32767); }

        /// <summary>
        /// Only the item texts reach the WinForms ToolTip in this stub; item images, appearances
        /// and LeftIndent are not shown, while DevExpress draws them in the tip.
        /// </summary>
        public void SetSuperTip(Control control, SuperToolTip superTip)
        {
            if (control == null) return;
            if (!tips.ContainsKey(control))
                control.MouseEnter += (s, e) => { if (tips.TryGetValue(control, out var st)) tip.SetToolTip(control, st?.ToString()); };
            tips[control] = superTip;
            tip.SetToolTip(control, superTip?.ToString());
        }
        public SuperToolTip GetSuperTip(Control control) => control != null && tips.TryGetValue(control, out var st) ? st : null;

        protected override void Dispose(bool disposing) { if (disposing) tip.Dispose(); base.Dispose(disposing); }
    }

    /// <summary>The small HTML subset DevExpress captions use: &lt;b&gt;, &lt;i&gt;, &lt;u&gt;, &lt;color=..&gt;, &lt;br&gt;.</summary>
    internal static class HtmlText
    {
        /// <summary>
        /// The size and href tags are matched only so that they are removed: neither Strip nor
        /// Parse applies a font size or makes a link, unlike DevExpress HTML text.
        /// </summary>
        static readonly Regex tag = new Regex(@"<(/?)(b|i|u|color|br|size|href)(=[^>]*)?/?>", RegexOptions.IgnoreCase);
        public static string Strip(string s) => s == null ? "" : tag.Replace(s, m => m.Groups[2].Value.ToLowerInvariant() == "br" ? "\n" : "");

        public struct Run { public string Text; public FontStyle Style; public Color Color; public bool NewLine; }

        /// <summary>Splits text into runs of one style; NewLine marks a run that starts a new line.</summary>
        public static List<Run> Parse(string s, bool html, Color fore)
        {
            var runs = new List<Run>();
            var style = FontStyle.Regular; var colors = new Stack<Color>(); colors.Push(fore);
            bool nl = false;
            void add(string t)
            {
                var lines = t.Replace("\r\n", "\n").Split('\n');
                for (int i = 0; i < lines.Length; i++)
                {
                    if (i > 0) nl = true;
                    if (lines[i].Length > 0 || (i > 0 && i == lines.Length - 1))
                    { runs.Add(new Run { Text = lines[i], Style = style, Color = colors.Peek(), NewLine = nl }); nl = false; }
                }
            }
            if (string.IsNullOrEmpty(s)) return runs;
            if (!html) { add(s); return runs; }
            int pos = 0;
            foreach (Match m in tag.Matches(s))
            {
                add(s.Substring(pos, m.Index - pos)); pos = m.Index + m.Length;
                bool close = m.Groups[1].Value == "/"; var name = m.Groups[2].Value.ToLowerInvariant();
                FontStyle fs = name == "b" ? FontStyle.Bold : name == "i" ? FontStyle.Italic : name == "u" ? FontStyle.Underline : FontStyle.Regular;
                if (fs != FontStyle.Regular) style = close ? style & ~fs : style | fs;
                else if (name == "br") nl = true;
                else if (name == "color")
                {
                    if (close) { if (colors.Count > 1) colors.Pop(); }
                    else colors.Push(ParseColor(m.Groups[3].Value.TrimStart('='), colors.Peek()));
                }
            }
            add(s.Substring(pos));
            return runs;
        }

        static Color ParseColor(string v, Color fallback)
        {
            v = v.Trim().Trim('"', '\'');
            try
            {
                var p = v.Split(',');
                if (p.Length >= 3) return p.Length == 4 ? Color.FromArgb(int.Parse(p[0]), int.Parse(p[1]), int.Parse(p[2]), int.Parse(p[3])) : Color.FromArgb(int.Parse(p[0]), int.Parse(p[1]), int.Parse(p[2]));
                if (!v.StartsWith("#") && Regex.IsMatch(v, "^[0-9a-fA-F]{6}$")) v = "#" + v;
                var c = ColorTranslator.FromHtml(v);
                return c.IsEmpty ? fallback : c;
            }
            catch { return fallback; }
        }

        /// <summary>Measures (draw == false) or draws the runs from the top-left of r, wrapping at r.Width when wrap.</summary>
        public static Size Layout(Graphics g, List<Run> runs, Font font, Rectangle r, bool wrap, bool draw, StringAlignment h)
        {
            var lines = new List<List<(Run run, Font f, float w)>>(); var cur = new List<(Run, Font, float)>(); lines.Add(cur);
            float x = 0; var fmt = StringFormat.GenericTypographic; fmt.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
            var fonts = new Dictionary<FontStyle, Font>();
            Font fontOf(FontStyle st) { if (!fonts.TryGetValue(st, out var f)) fonts[st] = f = st == font.Style ? font : new Font(font, font.Style | st); return f; }
            foreach (var run in runs)
            {
                if (run.NewLine) { cur = new List<(Run, Font, float)>(); lines.Add(cur); x = 0; }
                var f = fontOf(run.Style);
                if (wrap && r.Width > 0)
                {
                    foreach (var word in Regex.Split(run.Text, @"(?<=\s)"))
                    {
                        if (word.Length == 0) continue;
                        var ww = g.MeasureString(word, f, int.MaxValue, fmt).Width;
                        if (x > 0 && x + ww > r.Width) { cur = new List<(Run, Font, float)>(); lines.Add(cur); x = 0; }
                        var rr = run; rr.Text = word; cur.Add((rr, f, ww)); x += ww;
                    }
                }
                else { var w = g.MeasureString(run.Text, f, int.MaxValue, fmt).Width; cur.Add((run, f, w)); x += w; }
            }
            float lh = font.GetHeight(g) + 1, y = r.Top, maxW = 0;
            foreach (var line in lines)
            {
                float lw = 0; foreach (var p in line) lw += p.w;
                maxW = Math.Max(maxW, lw);
                float lx = r.Left + (h == StringAlignment.Center ? (r.Width - lw) / 2 : h == StringAlignment.Far ? r.Width - lw : 0);
                if (draw)
                    foreach (var p in line)
                    {
                        using (var b = new SolidBrush(p.run.Color)) g.DrawString(p.run.Text, p.f, b, lx, y, fmt);
                        lx += p.w;
                    }
                y += lh;
            }
            foreach (var f in fonts.Values) if (f != font) f.Dispose();
            return new Size((int)Math.Ceiling(maxW) + 1, (int)Math.Ceiling(lh * lines.Count));
        }
    }
}
