// Stand-in for the host's surface module: the 3D viewer manager, a plain recorder of what was imported (own code written from the module's calls).
using System.Collections.Generic;
using System.Drawing;
using NETUtils.Geometry;

namespace Sylarel.Surface._3D
{
    public class Manager3DBase
    {
        /// <summary>What was handed to the viewer, one line per call, also printed (the viewer itself is not rebuilt).</summary>
        public static readonly List<string> Imported = new List<string>();
        static void record(string what) { Imported.Add(what); Sylarel.Interop.HostPrompt.Out.WriteLine("[3D] " + what); }
        public virtual void ImportLayers(ref bool first, string groupName, params int[] layerIndexes)
        {
            record("layers " + groupName + ":" + string.Join(",", layerIndexes ?? new int[0]));
            first = false;
        }
        public virtual void ImportSurface(ref bool first, NETSurface sur, string name, bool smoothNormals, Color color, double opacity, bool visible, bool lighting)
        {
            record("surface " + name);
            first = false;
        }
        public virtual void UnCheck3DLayerIfExists(string pattern) { record("uncheck " + pattern); }
    }
}
