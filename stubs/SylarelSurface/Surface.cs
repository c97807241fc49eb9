// Stand-in for the host's surface module: shared colours, surface names, highlighters (own code written from the module's calls).
using System;
using System.Drawing;
using NETUtils.Highlight;

namespace Sylarel.Surface
{
    public enum HighlightType { Select, Selected, Brownie, OutOfLimit, Secondary, DiggerActive, DiggerActiveSub, L1, L2, L3 }

    public static class SurfaceManager
    {
        public const string SurName_Apply = "Uygulama";
        public const string SurName_ZeroZ = "Sabit Kot";
        public static Color COL_Platform => Color.Gray;
        public static Color COL_Cut => Color.Red;
        public static Color COL_Fill => Color.Blue;
        public static Color COL_Terrain_3D => Color.SaddleBrown;
        public static Color COL_Terrain_CrossSection => Color.Green;
        public static Color COL_Apply => Color.Magenta;
        public static Color COL_ZeroZ => Color.Cyan;
        public static Color COL_Lines => Color.Yellow;
    }

    /// <summary>Base of a module's Netpro manager: module identity and the platform-definition file names.</summary>
    public abstract class NetproManagerBase
    {
        public abstract string ModuleDllPath { get; }
        public abstract string ModuleName { get; }
        public abstract string ModuleGUIName { get; }
        /// <summary>The shipped catalogue NETPRO.PD: beside the stand-in's assembly, else in the module's folder.</summary>
        public virtual string PDFileName
        {
            get
            {
                var a = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(NetproManagerBase).Assembly.Location) ?? "", "NETPRO.PD");
                return System.IO.File.Exists(a) ? a : System.IO.Path.Combine(ModuleDllPath ?? "", "NETPRO.PD");
            }
        }
        /// <summary>The module's own catalogue (same format), read when present: &lt;module folder&gt;/&lt;ModuleName&gt;.PD.</summary>
        public virtual string PRJFileName => System.IO.Path.Combine(ModuleDllPath ?? "", ModuleName + ".PD");
    }

    public static class HighlightManager
    {
        /// <summary>A highlighter of the type's colour; onFree runs when it is disposed.</summary>
        public static NETHighlighter GetHighlighter(HighlightType t, HiStyle st, Action onFree)
            => new NETHighlighter(st, onFree) { Color = ColorOf(t) };
        public static Color ColorOf(HighlightType t)
        {
            switch (t)
            {
                case HighlightType.Select: case HighlightType.Selected: case HighlightType.L1: return Color.Yellow;
                case HighlightType.Brownie: return Color.Brown;
                case HighlightType.OutOfLimit: return Color.Red;
                case HighlightType.DiggerActive: case HighlightType.L2: return Color.Orange;
                case HighlightType.DiggerActiveSub: case HighlightType.L3: return Color.OrangeRed;
                default: return Color.Cyan;
            }
        }
    }

    /// <summary>A constant-level surface (used for the zero-Z line of sections).</summary>
    public class SurZeroZItem
    {
        public string Name { get; set; }
        public double ZeroZ { get; set; }
        public SurZeroZItem(string name, double zeroZ) { Name = name; ZeroZ = zeroZ; }
    }
}

namespace Sylarel.Surface.Enums
{
    public enum SurfaceItemKind { Layers, StaticZ }
}
