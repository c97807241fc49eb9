/*
 * Chooses the relative detail that each offset level should use. It takes the detail either
 * directly from one RelativeDefinition or as a ratio-weighted blend of two. The cut/fill picker
 * does not return the stored last detail as is. It swaps that detail for a dXdZ detail stretched
 * to a height measured from the ground surface by getLastDetailHeight. The platform picker ignores
 * that height. getDetail2 does the blending and can call either per-definition picker through the
 * getDetailHandler signature.
 */
using Sylarel.Interop;
using NETUtils;
using NETUtils.Geometry;
using NETUtils.Geometry.Relative;
using System.Linq;

namespace Sylarel.Digger.Builder
{
    static partial class PlatformBuilder
    {
        /// <summary>
        /// Common signature that lets getDetail2 call either per-definition picker;
        /// lastDetailHeight matters only to the cut/fill picker.
        /// </summary>
        delegate IRelativeDetail getDetailHandler(RelativeDefinition def, int level, double lastDetailHeight, out bool isLastDetail);

       internal static IRelativeDetail getDetail_plat(RelativeDefinition def, int level, out bool isLastDetail)
        {
            // The level counts as last at or past the final index. With three details, levels 2
            // and up are last, and with none even level 0 is.
            isLastDetail = def.Details.Count2() - 1 <= level;
            return def.Details.GetItem(level);
        }
        static IRelativeDetail getDetail_plat_0(RelativeDefinition def, int level, double lastDetailHeight, out bool isLastDetail)
        {
            // Adapter that drops lastDetailHeight so the platform picker fits getDetailHandler.
            return getDetail_plat(def, level, out isLastDetail);
        }
        internal static IRelativeDetail getDetail_plat2(RelativeDefinition def1, double ratio1, RelativeDefinition def2, double ratio2, int level, out bool isLastDetail)
        {
            // 0.0 is passed as the height because getDetail_plat_0 never reads it.
            return getDetail2(def1, ratio1, def2, ratio2, level, 0.0, out isLastDetail, getDetail_plat_0);
        }
        internal static IRelativeDetail getDetail_cutFill(RelativeDefinition def, int level, double lastDetailHeight, out bool isLastDetail)
        {
            var dets = def.Details;
            isLastDetail = dets.Count2() - 1 <= level;
            // Every level before the last returns its stored detail unchanged.
            if (!isLastDetail)
            {
                return dets[level];
            }
            // A double compares unequal to itself only when it is NaN, which getLastDetailHeight
            // returns when no base point lies over the surface.
            if (lastDetailHeight == lastDetailHeight)
            {
                if (dets.HasItem() && dets.Last().IsValid)
                {
                    var det2 = dets.Last();
                    var lastPntToCalc = det2.PolyLine.EndPoint;
                    var dXdZDet2 = new RelativeDetail_dXdZ();
                    // The end point's slope is kept and stretched to the given height. For
                    // example, end (3, −2) with height 10 gives sgn −1, deltaZ −10 and deltaX −10
                    // / −2 · 3 = 15. A flat end (Y = 0) gives deltaZ 0, and deltaX takes the
                    // height instead.
                    var sgn = System.Math.Sign(lastPntToCalc.Y);
                    var deltaZ = sgn * lastDetailHeight;
                    var deltaX = deltaZ != 0 ? deltaZ / lastPntToCalc.Y * lastPntToCalc.X : lastDetailHeight;
                    dXdZDet2.DeltaZ_Text = deltaZ.ConvertToString();
                    dXdZDet2.DeltaX_Text = deltaX.ConvertToString();
                    dXdZDet2.Code = det2.Code;                    
                    return dXdZDet2;
                }
            }
            // This is reached when the height is NaN or the last detail is missing or invalid.
            return dets.Last2();
        }
        internal static IRelativeDetail getDetail_cutFill2(RelativeDefinition def1, double ratio1, RelativeDefinition def2, double ratio2, int level, double lastDetailHeight, out bool isLastDetail)
        {
            return getDetail2(def1, ratio1, def2, ratio2, level, lastDetailHeight, out isLastDetail, getDetail_cutFill);
        }
       static IRelativeDetail getDetail2(RelativeDefinition def1, double ratio1, RelativeDefinition def2, double ratio2, int level, double lastDetailHeight, out bool isLastDetail, getDetailHandler func)
        {
            // A ratio of exactly 1 gives the whole share to one definition, and the other picker
            // is not called.
            if (ratio1 == 1)
            {
                return func(def1, level, lastDetailHeight, out isLastDetail);
            }
            if (ratio2 == 1)
            {
                return func(def2, level, lastDetailHeight, out isLastDetail);
            }
            var det1 = func(def1, level, lastDetailHeight, out var isLastDetail1);
            var det2 = func(def2, level, lastDetailHeight, out var isLastDetail2);
            // The blend counts as last only when both definitions have reached their last detail.
            isLastDetail = isLastDetail1 && isLastDetail2;
            if (det1 == null)
            {
                return det2;
            }
            if (det2 == null)
            {
                return det1;
            }
            // The end points are blended by weight. With ratios 0.25 and 0.75 and ends (4, −2) and
            // (8, −4), the result is (1, −0.5) + (6, −3) = (7, −3.5).
            var lastPntToCalc1 = det1.PolyLine.EndPoint * ratio1;
            var lastPntToCalc2 = det2.PolyLine.EndPoint * ratio2;
            var lastPntToCalc = lastPntToCalc1 + lastPntToCalc2;
            var det = new RelativeDetail_dXdZ();
            var deltaZ = lastPntToCalc.Y;
            var deltaX = lastPntToCalc.X;
            det.DeltaZ_Text = deltaZ.ConvertToString();
            det.DeltaX_Text = deltaX.ConvertToString();
            // Ties go to det2's code.
            det.Code = ratio1 > ratio2 ? det1.Code : det2.Code;
            return det;
        }

        /// <summary>
        /// Returns twice the largest vertical gap between the base points and the ground, with a
        /// floor of 1. A largest gap of 0.4 is raised to 1 and gives 2, and a gap of 3 gives 6. The
        /// result is NaN when no point lies over a triangle.
        /// </summary>
        internal static double getLastDetailHeight(NETPolyLine_Complex baseLine, NETSurface sur)
        {
            var maxZDiff = double.MinValue;
            var trExists = false;
            foreach (var pnt in baseLine.GetAllPoints_UniqueRef())
            {
                checkPnt(pnt, sur, ref trExists, ref maxZDiff);
            }
            if (trExists)
            {
                if (maxZDiff < 1)
                {
                    maxZDiff = 1;
                }
                return maxZDiff * 2;
            }
            return double.NaN;
        }
         static void checkPnt(NETPoint pnt, NETSurface sur, ref bool trExists, ref double maxZDiff)
        {
            double z = default;
            // trFound is filled in by InterpolateZ through ref, so only points over a triangle
            // raise maxZDiff or set trExists.
            var trFound = true;
            bool dVal = default;
            sur.InterpolateZ(pnt.X, pnt.Y, ref z, ref trFound, ref dVal);
            if (trFound)
            {
                maxZDiff = System.Math.Max(System.Math.Abs(z - pnt.Z), maxZDiff);
                trExists = true;
            }
        }

    }
}
