// Stand-in for the host maker's NETUtils library: on-screen highlighting (records what is highlighted, draws nothing) (own code written from the module's calls).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace NETUtils.Highlight
{
    public enum HiStyle { pline_jba_jma, HiStyle_DashDot_Aci, Solid, SolidBold, White, EntityColor, Highlight, MultiLine1, MultiObject3, SizeZ1plus1Obj1 }

    [Flags] public enum HiAttr { None = 0, TM_PT_ADD = 1, RM_PG_ALL = 2 }

    public class NETHighlighter : IDisposable
    {
        readonly Action onFree;
        public readonly List<object> Objects = new List<object>();
        public HiStyle Style { get; set; }
        public Color Color { get; set; }
        public bool Disposed { get; private set; }
        public int ShadowWidth { get; set; }
        public Color ShadowColor { get; set; }
        public NETHighlighter(HiStyle st, Action onFree = null) { Style = st; this.onFree = onFree; }
        public static NETHighlighter Create(HiStyle st, Color c) => new NETHighlighter(st) { Color = c };
        public static NETHighlighter Create(HiStyle st, Color c, int width, HiAttr attr, int i1, int size, object o, int i2) => Create(st, c);
        void add(object o) { if (o is IEnumerable e && !(o is string)) foreach (var x in e) add(x); else if (o != null) Objects.Add(o); }
        public void AddObjects(params object[] objs) { foreach (var o in objs) add(o); }
        public void SetObjects(params object[] objs) { Objects.Clear(); AddObjects(objs); }
        public void Reset() => Objects.Clear();
        public void Dispose() { if (Disposed) return; Disposed = true; Objects.Clear(); onFree?.Invoke(); }
    }
}
