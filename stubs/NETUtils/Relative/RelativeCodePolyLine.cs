// Stand-in for the host's NETUtils library: a polyline carrying a code (own code written from the module's calls).
using System.Collections.Generic;

namespace NETUtils.Geometry.Relative
{
    /// <summary>A polyline with a detail code. Shares the source line's point objects (their tags carry offset references).</summary>
    public class RelativeCodePolyLine : NETPolyLine
    {
        public string CODE { get; set; } = "";

        public RelativeCodePolyLine() { }
        public RelativeCodePolyLine(NETPolyLine pl, string code) : base(pl == null ? new List<NETPoint>() : pl.Points, pl != null && pl.IsClosed)
        {
            CODE = code ?? "";
            pl?.CloneTagsTo(this);
        }

        /// <summary>Copy with new point objects (tags kept), same code and closing.</summary>
        public RelativeCodePolyLine GetCopy2() => (RelativeCodePolyLine)GetCopy();

        public override string ToString() => CODE + " (" + Points.Count + ")";
    }
}
