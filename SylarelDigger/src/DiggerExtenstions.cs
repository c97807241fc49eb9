/*
 * Small extension helpers for digger definitions: they test for the area style, map the local
 * parallel style onto the geometry library's parallel style, give an angle tolerance for each
 * parallel style, and narrow a mixed sequence of definitions down to one concrete kind.
 */
using MultiLang;
using Sylarel.Digger.ToLine;
using NETUtils;
using System;
using System.Linq.Expressions;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Sylarel.Digger
{
    public static class DiggerExtenstions
    {
        public static bool IsArea(this IDiggerDef def) => def.Style.IsArea();

        public static bool IsArea(this DigStyle st) => st == DigStyle.Area;

        /// <summary>
        /// Only Flat maps to Flat; every other style, the smoothed ones included, maps to Left.
        /// </summary>
        public static NETUtils.Geometry.NETPolyLine.ParallelStyle ToParallelStyle(this PllStyle st)
        {
            switch (st)
            {
                case PllStyle.Flat:
                    return NETUtils.Geometry.NETPolyLine.ParallelStyle.Flat;

                default:
                    return NETUtils.Geometry.NETPolyLine.ParallelStyle.Left;
            }
        }

        /// <summary>
        /// Flat and Smooth_Normal give 5, Smooth_High gives the smallest value (3) and Smooth_Low
        /// the largest (10); any other style throws.
        /// </summary>
        internal static double GetAngleTolerance(this PllStyle st)
        {
            switch (st)
            {
                case PllStyle.Flat: return 5;
                case PllStyle.Smooth_High: return 3;
                case PllStyle.Smooth_Normal: return 5;
                case PllStyle.Smooth_Low: return 10;
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// The ground-based definitions among the given ones, in their order.
        /// </summary>
        internal static System.Collections.Generic.IEnumerable<ToGround.DiggerDef_ToGround> To_DiggerDef_ToGround(this System.Collections.Generic.IEnumerable<IDiggerDef> defs)
        {
            // Deferred: each type test runs only as the caller enumerates, and a null element
            // fails the `is` test and is skipped.
            foreach (var def in defs)
                if (def is ToGround.DiggerDef_ToGround tg)
                    yield return tg;
        }

        /// <summary>
        /// The point-based definitions among the given ones, in their order.
        /// </summary>
        internal static System.Collections.Generic.IEnumerable<PntBased.DiggerDef_PntBased> To_DiggerDef_PntBased(this System.Collections.Generic.IEnumerable<IDiggerDef> defs)
        {
            foreach (var def in defs)
                if (def is PntBased.DiggerDef_PntBased pb)
                    yield return pb;
        }

    }

}
