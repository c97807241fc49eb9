// Stand-in for the host maker's NETUtils library: geometry collection helpers, origin shifter and triangulation style blocks (own code written from the module's calls).
using System;
using System.Collections.Generic;
using System.Linq;

namespace NETUtils.Geometry
{
    public static class GeometryExtensions
    {
        /// <summary>Every point of the segments, each point object once.</summary>
        public static IEnumerable<NETPoint> GetAllPoints(this IEnumerable<NETLine> segs) => segs.NullProof().SelectMany(s => s.Points_IEnumerable).Distinct();
        public static IEnumerable<NETPoint> GetAllPoints(this IEnumerable<NETPolyLine> pls) => pls.NullProof().Where(p => p != null).SelectMany(p => p.Points).Distinct();
        public static IEnumerable<NETLine> GetAllSegments(this IEnumerable<NETPolyLine> pls) => pls.NullProof().Where(p => p != null).SelectMany(p => p.Segments);
    }
}

namespace NETUtils.Geometry.Utils
{
    /// <summary>
    /// Moves points near the origin (by whole multiples of the step) while exact small-number tests run;
    /// Back puts a surface back, Dispose puts back every point still moved.
    /// </summary>
    public sealed class OriginShifter : IDisposable
    {
        readonly double dx, dy;
        readonly HashSet<NETPoint> moved = new HashSet<NETPoint>();
        public OriginShifter(IEnumerable<NETPoint> pnts, double step)
        {
            var b = BoundingBox.Of(pnts.NullProof());
            if (!b.IsEmpty && step > 0)
            {
                if (Math.Abs(b.MinX) > step) dx = Math.Floor(b.MinX / step) * step;
                if (Math.Abs(b.MinY) > step) dy = Math.Floor(b.MinY / step) * step;
            }
        }
        public void ForwardPnts2(IEnumerable<NETPoint> pnts) { foreach (var p in pnts.NullProof()) if (moved.Add(p)) { p.X -= dx; p.Y -= dy; } }
        public void Forward(NETSurface sur) => ForwardPnts2(sur.Points_UniqueRef);
        void back(IEnumerable<NETPoint> pnts) { foreach (var p in pnts.ToList()) if (moved.Remove(p)) { p.X += dx; p.Y += dy; } }
        public void Back(NETSurface sur) => back(sur.Points_UniqueRef);
        public void BackPnts2(IEnumerable<NETPoint> pnts) => back(pnts.NullProof());
        public void Dispose() => back(moved);
    }

    /// <summary>Style blocks the triangulation reads (Current is null outside a block).</summary>
    public static class _customFunc
    {
        public enum Style { OffsetStyle1, OffsetStyle2 }
        [ThreadStatic] static Style? current;
        public static Style? Current => current;
        public static IDisposable BeginStyleBlock(Style st)
        {
            var old = current; current = st;
            return new Shared.ActionDisposable(() => current = old);
        }
    }
}
