// Stand-in for the Sylarel CAD host: drawing records, layer and object filters (own code written from the module's calls).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Sylarel.Interop.NcApi;

namespace Sylarel.Interop
{
    public enum LayerQueryStyle { All, NCLAYER_ALL, WithSubLayers }
}

namespace Sylarel.Interop.NMath
{
    public struct Coor
    {
        public double X, Y, Z;
        public Coor(double x, double y, double z = 0) { X = x; Y = y; Z = z; }
        public override string ToString() => FormattableString.Invariant($"{X},{Y},{Z}");
    }

    public enum ObjKind { Point, Line, Text, Triangle, PLine }

    public struct TLine { public Coor P1, P2; }

    /// <summary>One drawing object as the host hands it out. No is its number in the drawing (0 = not in it).</summary>
    public struct SylarelObject
    {
        public ObjKind Kind;
        public byte Layer;
        public string LayerName, ObjName, Text;
        public int Color, No;
        public Coor P1, P2, P3;
        public double Height, Angle;
        public char Just;
        public TLine Line => new TLine { P1 = P1, P2 = P2 };
    }

    /// <summary>Polyline geometry of an object.</summary>
    public class PPLineType
    {
        public List<Coor> Points = new List<Coor>();
        public bool IsClosed, Is3D = true;
        public int Count => Points.Count;
        public PPLineType Copy() => new PPLineType { Points = Points.ToList(), IsClosed = IsClosed, Is3D = Is3D };
    }

    public struct SylarelObjectEx
    {
        public SylarelObject O;
        public PPLineType P;
        public ISylarel6BackRef BackRef;
        public int Index => O.No;
        public SylarelObject NcObj => O;
        public PPLineType Poly => P;
        public PPLineType GetAsPLine2(bool is3D) => SylarelClass.AsPLine(O, P, is3D);
    }

    public enum SylarelResult { OK, Succes = OK, Successful = OK, nrOk = OK, OkSelectionAccepted, NotDecided, ExitSelection, Error, nrError = Error, Cancel }

    public enum JustSet { jaLeftBottom, jaLeftCenter, jaLeftTop, jaMiddleBottom, jaMiddleCenter, jaMiddleTop, jaRightBottom, jaRightCenter, jaRightTop }

    public static class NMathExtensions
    {
        public static char ToChar(this JustSet j) => (char)('0' + (int)j);
    }

    public struct WorldType
    {
        public double Width, Height;
        public double GetMaxLen() => Math.Max(Width, Height);
    }

    public static class SylarelSelectMode { public const int AcceptSingle = 1; }
}

namespace Sylarel.Interop.NcApi
{
    using Sylarel.Interop.NMath;

    public interface ISylarel6BackRef { void PutObject(ref SylarelObject o, PPLineType p); }

    public enum CommandResult { Successful, UnsuccessfulParse, Failed }
    public struct NewOne { }
    public enum AttribSet { Default }
    public enum WindowType { windowSize0 }
    public enum AutoSnapSuspendMode { SuspendEngine }

    public interface ISylarelLayer
    {
        string Name { get; }
        bool IsOpen { get; }
        int GetIndex();
        void UpdateLineWidth(Sylarel.Core.LinearValue w);
    }

    /// <summary>A drawing layer.</summary>
    public class SylarelLayer : ISylarelLayer
    {
        public string Name { get; set; }
        public Color Color;
        public int Index;
        public bool IsOpen { get; set; } = true;
        public float LineWidth = 1;
        public int GetIndex() => Index;
        public void UpdateLineWidth(Sylarel.Core.LinearValue w) => LineWidth = w.Value;
    }

    public class SylarelLayerManager
    {
        readonly SylarelClass d;
        internal SylarelLayerManager(SylarelClass d) { this.d = d; }
        public int CreateLayer(string name, Color col, int attrib, bool open) => d.CreateOrGetNCZLayerIndex(name, col, false, open);
        public int IndexOf(string name) => Find(name)?.Index ?? -1;
        public SylarelLayer Find(string name) => d.FindLayer(name);
        public int CurNumLayer { get => d.CurLayer; set => d.CurLayer = value; }
    }

    /// <summary>Object kinds a filter or a selection takes.</summary>
    public class CaseSet
    {
        internal HashSet<ObjKind> Kinds = new HashSet<ObjKind>();
        public bool Has(ObjKind k) => Kinds.Contains(k);
    }

    public static class CaseSets
    {
        public static CaseSet AllOfThem2() => new CaseSet { Kinds = new HashSet<ObjKind>((ObjKind[])Enum.GetValues(typeof(ObjKind))) };
        public static CaseSet Lines() => new CaseSet { Kinds = { ObjKind.PLine, ObjKind.Line } };
        public static CaseSet Triangles() => new CaseSet { Kinds = { ObjKind.Triangle } };
    }

    public enum LayerCaseSetValue : ushort { }

    /// <summary>Layers a filter takes: every layer, less the excluded ones (and the closed ones when asked).</summary>
    public class LayerCaseSet : Sylarel.Core.ICaseSet
    {
        internal HashSet<int> Excluded = new HashSet<int>();
        internal HashSet<int> Only;
        internal bool NoClosed;
        public void SetAll() { Excluded.Clear(); Only = null; NoClosed = false; }
        public void Exclude(byte layer) => Excluded.Add(layer);
        public void ExcludeClosedLayers() => NoClosed = true;
        public static LayerCaseSet Of(IEnumerable<int> layers) => new LayerCaseSet { Only = new HashSet<int>(layers) };
        internal bool Takes(SylarelLayer ly) => ly != null && !Excluded.Contains(ly.Index) && (Only == null || Only.Contains(ly.Index)) && (!NoClosed || ly.IsOpen);
    }

    /// <summary>Reads the drawing's objects through a layer and object filter.</summary>
    public class SylarelDataReader : IDisposable
    {
        readonly SylarelClass d;
        readonly List<SylarelClass.Item> items;
        int pos = -1;
        LayerCaseSet layers;
        public CaseSet ObjectCases { get; set; }
        internal SylarelDataReader(SylarelClass d) { this.d = d; items = d.Items.ToList(); }
        public void SetLayerCases(LayerCaseSet l) => layers = l;
        public bool Next()
        {
            while (++pos < items.Count)
            {
                var it = items[pos];
                if (!d.Items.Contains(it)) continue;
                if (ObjectCases != null && !ObjectCases.Has(it.O.Kind)) continue;
                if (layers != null && !layers.Takes(d.LayerOf(it.O.Layer))) continue;
                return true;
            }
            return false;
        }
        public SylarelObjectEx Current => d.ToEx(items[pos], false);
        public int Position => items[pos].O.No;
        public void Dispose() { }
    }
}

namespace Sylarel.Core
{
    public interface ICaseSet { void SetAll(); }

    public static class CaseOf<TSet, TValue, TRaw> where TSet : ICaseSet, new()
    {
        public static TSet AllOfThem() { var s = new TSet(); s.SetAll(); return s; }
    }

    public enum LinearUnit { Unitless, Meter }

    public struct LinearValue
    {
        public LinearUnit Unit;
        public float Value;
        public LinearValue(LinearUnit u, float v) { Unit = u; Value = v; }
    }
}
