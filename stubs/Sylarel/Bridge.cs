// Stand-in for the Sylarel CAD host: conversions between the drawing's objects and NETUtils geometry (own code written from the module's calls).
using System.Collections.Generic;
using System.Linq;
using NETUtils.Geometry;
using Sylarel.Interop.NcApi;
using Sylarel.Interop.NMath;

namespace Sylarel.Interop
{
    /// <summary>Polyline attributes for Sylarel_AddPolyline2: closed flag and object name.</summary>
    public class PLineStyle
    {
        public bool IsClosed, Is2D;
        public string ObjName, Description, Code;
        public static PLineStyle Create0(bool closed, bool is2D, string objName, string description, string code)
            => new PLineStyle { IsClosed = closed, Is2D = is2D, ObjName = objName, Description = description, Code = code };
    }

    public static class SylarelGeometryBridge
    {
        static ISylarel D => SylarelApplication.Current.Sylarel;
        public static Coor ToCoor(this NETPoint p) => new Coor(p.X, p.Y, p.Z);
        public static NETPoint ToNETPoint(this Coor c) => new NETPoint(c.X, c.Y, c.Z);
        public static PPLineType ToPPLineType(this IPline pl) => new PPLineType { Points = pl.Points.Select(ToCoor).ToList(), IsClosed = pl.IsClosed };
        public static NETPolyLine ToNETPolyLine(this PPLineType p, bool is3D) => new NETPolyLine(p.Points.Select(c => new NETPoint(c.X, c.Y, is3D ? c.Z : 0)), p.IsClosed);
        public static NETPolyLine ToNETPolyLine2(this SylarelObjectEx o, bool is3D) => (o.P != null && o.O.Kind == ObjKind.PLine ? o.P : o.GetAsPLine2(is3D)).ToNETPolyLine(is3D);
        public static NETPolyLine ToNETPolyLine(this SylarelObjectEx o, bool is3D) => o.ToNETPolyLine2(is3D);
        public static IEnumerable<NETPolyLine> ToNETPolyLine(this IEnumerable<SylarelObjectEx> objs, bool is3D) => objs.Where(o => o.O.Kind == ObjKind.PLine || o.O.Kind == ObjKind.Line).Select(o => o.ToNETPolyLine2(is3D));
        public static NETPolyLine_Complex GetPLC_Cached(this SylarelObjectEx o, bool is3D) => NETUtils.Geom.GetPLC_Cached(ref o, is3D, false);
        public static BoundingBox ToBoundingBox(this WorldRect w) => new BoundingBox(w.X1, w.Y1, double.MinValue, w.X2, w.Y2, double.MaxValue);

        /// <summary>An object not (yet) in the drawing, for highlighting.</summary>
        public static SylarelObjectEx ToSylarelObjectEx3(this NETPolyLine pl) => pl.ToSylarelObjectEx(-1, "", 0);
        public static SylarelObjectEx ToSylarelObjectEx2(this NETLine l, int layer, string objName, string s1, string s2, int color, object o, double d1, double d2)
            => new NETPolyLine(l.Start, l.End).ToSylarelObjectEx(layer, objName, color);
        static SylarelObjectEx ToSylarelObjectEx(this NETPolyLine pl, int layer, string objName, int color)
            => new SylarelObjectEx { O = new SylarelObject { Kind = ObjKind.PLine, Layer = (byte)(layer < 0 ? D.CurLayer : layer), ObjName = objName, Color = color }, P = pl.ToPPLineType() };

        public static int Sylarel_AddPolyline2(this NETPolyLine pl, int layer, PLineStyle st)
        {
            var o = new SylarelObject { Kind = ObjKind.PLine, Layer = (byte)layer, ObjName = st?.ObjName };
            var p = pl.ToPPLineType(); p.IsClosed = st?.IsClosed ?? pl.IsClosed;
            return D.AddObjectX(ref o, p);
        }
        public static int Sylarel_AddPoint(this NETPoint p, string name, string text, int layer)
        {
            var o = new SylarelObject { Kind = ObjKind.Point, Layer = (byte)layer, ObjName = name, Text = text, P1 = p.ToCoor() };
            return D.AddObjectX(ref o, null);
        }
        public static int Sylarel_AddTriangle(this NETTriangle t, int layer)
        {
            var o = new SylarelObject { Kind = ObjKind.Triangle, Layer = (byte)layer, P1 = t.P1.ToCoor(), P2 = t.P2.ToCoor(), P3 = t.P3.ToCoor() };
            return D.AddObjectX(ref o, null);
        }
        public static void Sylarel_AddSurface(this NETSurface s, int layer) { foreach (var t in s.Triangles) t.Sylarel_AddTriangle(layer); }
    }
}

namespace Sylarel.Interop.Extensions.StringLi
{
    public enum NC_MessageType { Information, Warning, Error, BarMesaj }
}

namespace Sylarel.Interop.Extensions.NMath
{
    public enum NcUnitType { AU_LENGTH, AU_AREA, AU_VOLUME, AU_ANGLE }
}

namespace Sylarel.Drawing2D.Kml
{
    /// <summary>Layer display style (the stand-in keeps no KML styling).</summary>
    public class KmlStyle { public bool Absolute; }
    public static class LayerHelper { public static KmlStyle GetAbsoluteKmlStyle() => new KmlStyle { Absolute = true }; }
}
