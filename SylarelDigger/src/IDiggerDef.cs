/*
 * Defines the contract for digger definitions. An implementation carries its project, dig and
 * parallel styles and sampling distance. UpdateNCZ builds the surface from a base line and fills
 * left/outer and right/inner detail and code lines, edges and holes. SaveToXML and IsEquivalentTo
 * let a definition be stored as text and compared by its settings.
 */
using System.Collections.Generic;
using NETUtils.Geometry;
using Sylarel.Interop.NMath;
using MultiLang;
using NETUtils.Geometry.Relative;

namespace Sylarel.Digger
{
    public enum DigStyle
    {
        Area = 0,
        Line = 1
    }
    public enum PllStyle
    {
        /// <summary>
        /// Düz
        /// </summary>
        [ml_Description(38, "Düz")]
        Flat = 0,

        /// <summary>
        /// Yuvarlak (Düşük)
        /// </summary>
        [ml_Description(41, "Yuvarlak (Düşük Detay)")]
        Smooth_Low = 1,

        /// <summary>
        /// Yuvarlak (Normal)
        /// </summary>
        [ml_Description(103, "Yuvarlak (Normal)")]
        Smooth_Normal = 2,

        /// <summary>
        /// Yuvarlak (Yüksek)
        /// </summary>
        [ml_Description(40, "Yuvarlak (Yüksek Detay)")]
        Smooth_High = 3,
    }

    public interface IDiggerDef
    {
        DiggerProject Project { get; set; }
        string HelperLinesLayerFiler { get; set; }
        DigStyle Style { get; set; }
        PllStyle PllStyle { get; set; }
        double SamplingDist { get; set; }
        /// <summary>
        /// Read-only and derived by the implementation; the point-based one returns a fixed
        /// command-name constant.
        /// </summary>
        string StyleName { get; }
        string ObjName { get; set; }
        /// <summary>
        /// Zemin yüzeyi modelini elde eder
        /// </summary>
        Sylarel.Interop.NMath.SylarelResult UpdateNCZ(
            ref NETUtils.Geometry.NETSurface sur,
            NETPolyLine_Complex baseLine,
            out List<RelativeCodePolyLine> detLines_LeftOut,
            out List<RelativeCodePolyLine> detLines_RightIn,
            out List<List<RelativeCodePolyLine>> codeLines_LeftOut,
            out List<List<RelativeCodePolyLine>> codeLines_RightIn,
            out List<RelativeCodePolyLine> edges,
            out List<RelativeCodePolyLine> holes,
            out string message);

        /// <summary>
        /// The point-based implementation prepends a type tag that its TryCreateFromXML checks
        /// before deserializing.
        /// </summary>
        string SaveToXML();

        /// <summary>
        /// Compares settings rather than identity; the point-based implementation returns false for
        /// any other implementing type.
        /// </summary>
        bool IsEquivalentTo(IDiggerDef def);
    }
}
