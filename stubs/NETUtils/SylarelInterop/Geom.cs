// Stand-in for the host maker's NETUtils library: reading drawing objects as NETUtils geometry, terrain models from layers (own code written from the module's calls).
using System.Collections.Generic;
using System.Linq;
using NETUtils.Geometry;
using Sylarel.Interop;
using Sylarel.Interop.NcApi;
using Sylarel.Interop.NMath;

namespace NETUtils
{
    public static class Geom
    {
        public static NETPolyLine ToNETPolyLine(ref SylarelObjectEx o, bool is3D) => o.ToNETPolyLine2(is3D);
        /// <summary>The object as one outer line (closed lines and areas) or one open line.</summary>
        public static NETPolyLine_Complex ToNETPolyLine_Complex(ref SylarelObjectEx o, bool is3D) => new NETPolyLine_Complex(new[] { o.ToNETPolyLine2(is3D) }, null);
        public static IEnumerable<Coor> GetCoordinates(ref SylarelObjectEx o, bool is3D) => o.GetAsPLine2(is3D).Points.ToList();
        static readonly Dictionary<string, NETPolyLine_Complex> cache = new Dictionary<string, NETPolyLine_Complex>();
        /// <summary>Cached by the object's number and geometry; clone gives a copy the caller may change.</summary>
        public static NETPolyLine_Complex GetPLC_Cached(ref SylarelObjectEx o, bool is3D, bool clone)
        {
            var key = o.O.No + "|" + is3D + "|" + string.Join(" ", o.GetAsPLine2(is3D).Points) + o.GetAsPLine2(is3D).IsClosed;
            if (!cache.TryGetValue(key, out var plc)) cache[key] = plc = ToNETPolyLine_Complex(ref o, is3D);
            return clone ? plc.GetCopy() : plc;
        }
    }
}

namespace NETUtils.SylarelInterop
{
    /// <summary>Lets the module's assemblies find their neighbours in the module DLL folder.</summary>
    public static class AssemblyResolver
    {
        static bool done;
        public static void Init()
        {
            if (done) return;
            done = true;
            var dir = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetCallingAssembly().Location);
            System.AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
            {
                var f = System.IO.Path.Combine(dir ?? "", new System.Reflection.AssemblyName(e.Name).Name + ".dll");
                return System.IO.File.Exists(f) ? System.Reflection.Assembly.LoadFrom(f) : null;
            };
        }
    }

    /// <summary>Terrain models: the triangles on the given layers as one NETSurface.</summary>
    public static class SylarelModelHelper
    {
        static ISylarel D => SylarelApplication.Current.Sylarel;
        public static NETSurface GetSylarelModel(int[] layers) => model(D.Items.Where(i => layers.Contains(i.O.Layer) && D.LayerOf(i.O.Layer).IsOpen));
        public static NETSurface GetSylarelModel(LayerCaseSet layers) => model(D.Items.Where(i => layers.Takes(D.LayerOf(i.O.Layer))));
        public static NETSurface GetSylarelModel(List<string> layerNames, bool onlyOpen) => model(D.Items.Where(i => D.LayerOf(i.O.Layer) is SylarelLayer l && layerNames.Any(n => n.Equals(l.Name, System.StringComparison.CurrentCultureIgnoreCase)) && (!onlyOpen || l.IsOpen)));
        static NETSurface model(IEnumerable<SylarelClass.Item> items)
        {
            var pts = new Dictionary<(double, double, double), NETPoint>();
            NETPoint P(Coor c) => pts.TryGetValue((c.X, c.Y, c.Z), out var p) ? p : pts[(c.X, c.Y, c.Z)] = c.ToNETPoint();
            return new NETSurface(items.Where(i => i.O.Kind == ObjKind.Triangle).Select(i => new NETTriangle(P(i.O.P1), P(i.O.P2), P(i.O.P3))).ToList());
        }
    }
}
