/*
 * Links a digger definition to the drawing object it works on. From that object it derives a
 * display name, a cached 2D polyline and the temporary objects used to highlight it: the object
 * itself, a name label near its middle and, for an open line only, an arrowhead at its last point.
 * The name and polyline are fetched lazily on first read, and ObjNameChanged clears the name so
 * the next read fetches it again. Pairs sort by name.
 */
namespace Sylarel.Digger
{
    using Sylarel.Interop;
    using Sylarel.Interop.NMath;
    using Sylarel.Surface.Section;
    using NETUtils;
    using NETUtils.Geometry;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using NETUtils.Graph;

    internal class DiggerPair : PairBase, IComparable
    {
        internal SylarelObjectEx _BaseLine;

        public IDiggerDef Def { get; private set; }

        public override SylarelObjectEx BaseLine { get => this._BaseLine; }

        private string _Name;
        internal void ObjNameChanged()
        {
            // An empty name counts as stale, so the Name getter looks it up again on its next
            // read.
            _Name = "";
        }
        public override string Name
        {
            get
            {
                if (_Name.IsNullOrEmpty2(false))
                {
                    var t = _BaseLine;
                    // GetObjName takes the base object by ref, so the possibly updated value is
                    // written back to the field.
                    _Name = DiggerManager.GetObjName(ref t);
                    _BaseLine = t;
                }
                return _Name;
            }
        }

        private NETPolyLine _Polyline;

        /// <summary>
        /// Converted once on first read and then reused; nothing here clears the cached polyline.
        /// </summary>
        public override NETPolyLine Polyline { get { if (_Polyline == null) _Polyline = _BaseLine.ToNETPolyLine2(true); return _Polyline; } }


        public DiggerPair(IDiggerDef def, object baseLine_SylarelObjectEx)
        {
            this.Def = def;
            this._BaseLine = (SylarelObjectEx)baseLine_SylarelObjectEx;
        }

        public IEnumerable<SylarelObjectEx> GetHighlightObjects()
        {
            var pl = this.Polyline;
            yield return this._BaseLine;
            yield return getBaselineText(this.Name, pl);
            if (pl.IsClosed == false)
                foreach (var a in getArrow(pl))
                    yield return a;
        }

        public IEnumerable<SylarelObjectEx> getArrow(NETPolyLine pl)
        {
            if (pl != null && pl.Points.Count > 1)
            {
                NETPoint pnt = pl.Points.Last();
                var w = DiggerManager.GetCursorW(pnt.ToCoor()).Width;
                var plLen = pl.Length2D;
                // The arrowhead is drawn only when the line is longer than three cursor widths,
                // and each wing is one width long. For example, with a width of 2 on a 10-unit
                // line, the wing root lies at distance 8 from the start.
                if (plLen > w * 3)
                {
                    bool onPl;
                    var pnt2 = pl.InterpolatePoint2(plLen - w, false, out onPl);
                    if (onPl == true)
                    {
                        // The arrow runs wing root, tip, copy of wing root. Rotating the first and
                        // last segments about the tip by +30 and -30 degrees opens the two wings,
                        // and the copy keeps the two ends as separate points.
                        NETPolyLine arrow = new NETPolyLine(pnt2, pnt, pnt2.GetCopy());
                        arrow.StartLine.Rotate_Zaxis_InDegrees(pnt, 30);
                        arrow.EndLine.Rotate_Zaxis_InDegrees(pnt, -30);
                        yield return arrow.ToSylarelObjectEx3();
                    }
                }
            }
        }
        public static SylarelObjectEx getBaselineText(string name, NETPolyLine pl)
        {
            // A self-crossing line places the label at its Center instead of its 2D centroid.
            var midPnt = pl.IsSelfCrossing2D() ? pl.Center : pl.GetCentroid2D();
            SylarelObjectEx txtO = default(SylarelObjectEx);
            var nc = DiggerManager.NC.Sylarel;
            txtO.O = nc.MakeText(midPnt, name.Trim());
            txtO.O.Color = 1;
            return txtO;
        }
        public int CompareTo(object obj)
        {
            // A null or non-pair argument compares as an empty name, so any pair with a non-empty
            // name sorts after it.
            return this.Name.CompareTo((obj as DiggerPair)?.Name ?? "");
        }

        public override string ToString()
        {
            return "Name: {0} Def: {1}".FormatWith(this.Name, this.Def);
        }
    }
}
