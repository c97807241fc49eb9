// Stand-in for the host's surface module: surface models from layer filters (own code written from the module's calls).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using NETUtils.Geometry;
using Sylarel.Interop;
using Sylarel.Interop.NcApi;
using Sylarel.Interop.NMath;

namespace Sylarel.Surface.Model
{
    /// <summary>One surface of a model: a layer filter (host layer pattern, e.g. "KP_A+KP_B", "-(KP_A+KP_B)")
    /// over the open layers' triangles, or a constant level "Z=&lt;number&gt;".</summary>
    public class SurfaceModelItem
    {
        public bool Active { get; set; }
        public string Name { get; set; }
        public string Filter { get; set; }
        public SurfaceModelItem(bool active, string name, string filter) { Active = active; Name = name; Filter = filter; }

        public bool IsStaticZ(out double z)
        {
            z = 0;
            var m = Regex.Match(Filter ?? "", @"^\s*Z\s*=\s*(-?[0-9.,]+)\s*$", RegexOptions.IgnoreCase);
            var v = m.Groups[1].Value;
            v = v.Contains(".") ? v.Replace(",", "") : v.Replace(',', '.');
            return m.Success && double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out z);
        }

        /// <summary>The triangles of the open layers the filter takes; a constant level gives a plane over the
        /// drawing's triangles. filters: closed lines whose inside is removed.</summary>
        public NETSurface GetSurface(bool useCache, List<NETPolyLine_Complex> filters)
        {
            var nc = SylarelApplication.Current.Sylarel;
            var all = nc.GetSylarelObjects_OfLayers2("*", true, true, null, CaseSets.Triangles()).ToList();
            var sur = new NETSurface();
            if (IsStaticZ(out var z))
            {
                if (all.Count == 0) return sur;
                var pts = all.SelectMany(o => new[] { o.O.P1, o.O.P2, o.O.P3 }).ToList();
                double x0 = pts.Min(p => p.X), y0 = pts.Min(p => p.Y), x1 = pts.Max(p => p.X), y1 = pts.Max(p => p.Y);
                NETPoint a = new NETPoint(x0, y0, z), b = new NETPoint(x1, y0, z), c = new NETPoint(x1, y1, z), d = new NETPoint(x0, y1, z);
                sur.Triangles.Add(new NETTriangle(a, b, c));
                sur.Triangles.Add(new NETTriangle(a, c, d));
                return sur;
            }
            var pat = new StringPatternW(string.IsNullOrWhiteSpace(Filter) ? "*" : Filter);
            foreach (var o in all)
                if (pat.IsMatches(o.O.LayerName))
                    sur.Triangles.Add(new NETTriangle(pt(o.O.P1), pt(o.O.P2), pt(o.O.P3)));
            if (filters != null && filters.Count > 0) sur.FilterByClosedPLCs(filters);
            return sur;
        }
        static NETPoint pt(Coor c) => new NETPoint(c.X, c.Y, c.Z);
        public override string ToString() => Name + " = " + Filter;
    }

    public class SurfaceModel : List<SurfaceModelItem>
    {
        public const string DefaultTerrainItemName = "Zemin";
        /// <summary>Drawing property holding a saved model, one "name=filter" a line.</summary>
        public const string PropName = "SURFACEMODEL";

        public IEnumerable<SurfaceModelItem> GetItemsByName(string name) =>
            this.Where(i => string.Equals(i.Name, name, StringComparison.CurrentCultureIgnoreCase)).ToList();

        /// <summary>The terrain: every open triangle layer except the ones given.</summary>
        public static SurfaceModelItem FindDefaultTerrainItem(params string[] exceptLayers)
        {
            var ex = (exceptLayers ?? new string[0]).Where(s => !string.IsNullOrEmpty(s)).ToArray();
            return new SurfaceModelItem(true, DefaultTerrainItemName, ex.Length == 0 ? "*" : "-(" + string.Join("+", ex) + ")");
        }

        /// <summary>The drawing's model: the default terrain (except the given layers), then the items saved in the
        /// drawing property SURFACEMODEL (a saved item of the same name replaces it).</summary>
        public static SurfaceModel LoadFromNCZ(params string[] applyLayers)
        {
            var m = new SurfaceModel { FindDefaultTerrainItem(applyLayers) };
            var saved = SylarelApplication.Current.Sylarel.GetPropAsString(PropName) ?? "";
            foreach (var line in saved.Split('\n'))
            {
                int i = line.IndexOf('=');
                if (i <= 0) continue;
                var it = new SurfaceModelItem(true, line.Substring(0, i).Trim(), line.Substring(i + 1).Trim());
                m.RemoveAll(x => string.Equals(x.Name, it.Name, StringComparison.CurrentCultureIgnoreCase));
                m.Add(it);
            }
            return m;
        }
    }
}
