/*
 * Declares two internal callback signatures, one yielding a relative detail per point and level,
 * one run before a parallel.
 */
using NETUtils.Geometry;
using NETUtils.Geometry.Relative;

namespace Sylarel.Digger.Builder
{
    internal delegate IRelativeDetail DetHandler(NETPoint pnt, int level, out bool isLastDetail);
    internal delegate void OnBeforeGetParallelHandler(NETPolyLine baseLine, int level);
}
