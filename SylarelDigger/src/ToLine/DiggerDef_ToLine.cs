/*
 * Defines an "extend to object" digger operation and applies it to a surface. UpdateNCZ looks up
 * the target polyline named by ToObjName and pairs it with the first outer ring of the base line.
 * It passes both to apply, which joins them into one closed boundary; if both are already closed,
 * it decides which is the outer edge and which is the hole. apply can grade the edge and hole down
 * to the surface with near-vertical cut and fill details, then re-triangulates inside the boundary
 * and merges the patch into the surface passed by ref. The definition saves to XML with a type
 * prefix, and IsEquivalentTo compares the saved settings.
 */
using MultiLang;
using Sylarel.Interop.NMath;
using NETUtils;
using NETUtils.Geometry;
using NETUtils.Geometry.Relative;
using NETUtils.Geometry.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Sylarel.Digger.ToLine
{
    [DebuggerDisplay("ToLine - obj:{ObjName}")]
    public class DiggerDef_ToLine : IDiggerDef
    {
        public bool GradeOut { get; set; }

        public bool GradeIn { get; set; }

        const string XML_PREFIX = "DefToLine|";

        string helperLinesLayerFiler;

        public string HelperLinesLayerFiler
        {
            get { return helperLinesLayerFiler; }
            set { helperLinesLayerFiler = value; }
        }

        public PllStyle PllStyle { get; set; }

        public double SamplingDist { get; set; }

        /// <summary>
        /// Not written to XML; TryCreateFromXML sets it again from the caller's project.
        /// </summary>
        [XmlIgnore]
        public DiggerProject Project { get; set; }
        public DigStyle Style { get; set; }

        [XmlIgnore]
        public string StyleName { get { return Constants.CmdName_ToLine; } }

        public string ObjName { get; set; }

        public string ToObjName { get; set; }

        /// <summary>
        /// Defaults are Smooth_Normal, Area and a sampling distance of 5; GradeOut and GradeIn stay
        /// false here.
        /// </summary>
        public DiggerDef_ToLine()
        {
            PllStyle = PllStyle.Smooth_Normal;
            Style = DigStyle.Area;
            SamplingDist = 5;

        }

        /// <summary>
        /// Enables outward grading only; inward grading stays off.
        /// </summary>
        public DiggerDef_ToLine(DiggerProject prj, string objName, DigStyle st)
            : this()
        {
            GradeOut = true;
            GradeIn = false;
            Style = st;
            Project = prj;
            ObjName = objName;
        }

        static readonly string DEF_CODE = "OBJ_UZAT";

        /// <summary>
        /// Yüzeyi Günceller
        /// </summary>
        public SylarelResult UpdateNCZ(
            ref NETSurface sur, NETPolyLine_Complex baseLine,
            out List<RelativeCodePolyLine> detLines_LeftOut, out List<RelativeCodePolyLine> detLines_RightIn,
            out List<List<RelativeCodePolyLine>> codeLines_LeftOut, out List<List<RelativeCodePolyLine>> codeLines_RightIn,
            out List<RelativeCodePolyLine> edges, out List<RelativeCodePolyLine> holes, out string message)
        {
            // Every out list is created first, so all of them are non-null on every return path,
            // the error returns included.
            detLines_LeftOut = new List<RelativeCodePolyLine>();
            detLines_RightIn = new List<RelativeCodePolyLine>();

            codeLines_LeftOut = new List<List<RelativeCodePolyLine>>();
            codeLines_RightIn = new List<List<RelativeCodePolyLine>>();

            edges = new List<RelativeCodePolyLine>();
            holes = new List<RelativeCodePolyLine>();

            var samplingDist = SamplingDist;

            // If no object has the name ToObjName, the method returns an error that names the
            // command and leaves the surface unchanged.
            var objNCPlane = DiggerManager.FindDiggerLine(ToObjName);
            if (objNCPlane != null)
            {
                var objline = new RelativeCodePolyLine(objNCPlane, DEF_CODE);

                // ESC is checked after the lookup but before any geometry work, so cancelling also
                // leaves the surface untouched.
                if (Shared.EscPressed)
                {
                    message = ml.ml_string(12, "ESC ile sonlandırıldı");
                    return SylarelResult.Error;
                }

                // Only the first outer ring of baseLine is used, tagged with the start code.
                var refLine = new RelativeCodePolyLine(baseLine.Outs.FirstOrDefault(), Constants.CODE_START);

                List<RelativeCodePolyLine> _detLines_LeftOut;
                List<List<RelativeCodePolyLine>> _codeLines_LeftOut;
                RelativeCodePolyLine edge_LeftOut;
                RelativeCodePolyLine hole_LeftOut;

                // Only one side is processed, so the RightIn outputs always come back empty.
                apply(this, refLine, objline, ref sur, samplingDist, out _detLines_LeftOut, out _codeLines_LeftOut, out edge_LeftOut, out hole_LeftOut);

                detLines_LeftOut.AddRange(_detLines_LeftOut);
                codeLines_LeftOut.AddRange(_codeLines_LeftOut);

                if (edge_LeftOut != null)
                    edges.Add(edge_LeftOut);

                if (hole_LeftOut != null)
                    holes.Add(hole_LeftOut);

                message = "";
                return SylarelResult.OK;

            }

            message = string.Format(ml.ml_string(20, "{0} işleminde uzatılacak geometri nesnesi bulunamadı!"), StyleName);

            return SylarelResult.Error;
        }


        void apply(DiggerDef_ToLine def,
                RelativeCodePolyLine pl, RelativeCodePolyLine plTarget,
                ref NETSurface sur, double samplingDist,
                out List<RelativeCodePolyLine> detLines, out List<List<RelativeCodePolyLine>> codeLines, out RelativeCodePolyLine edge, out RelativeCodePolyLine hole)
        {
            hole = null;
            edge = null;

            detLines = new List<RelativeCodePolyLine>();

            // Vertices closer together than 0.1 are removed first. Both lines are then densified
            // to samplingDist; a value of zero or less skips densifying.
            pl.CleanUnnecessaryPoints(0.1);

            if (samplingDist > 0)
            {
                pl.AddExtraPoints2D(samplingDist);
            }

            if (samplingDist > 0)
            {
                plTarget.AddExtraPoints2D(samplingDist);
            }

            // With two closed rings, the one holding more of the other's points is the outer edge.
            // Example: if 20 of plTarget's points lie inside pl and 3 of pl's lie inside plTarget,
            // then 20 > 3, so pl becomes the edge and plTarget the hole. A tie makes plTarget the
            // edge.
            if (pl.IsClosed && plTarget.IsClosed)
            {
                int inCount_pline = 0;
                foreach (var p in pl.Points)
                {
                    if (plTarget.IsInside2_noBBoxControl(p))
                        inCount_pline++;
                }

                int inCount_plTarget = 0;
                foreach (var p in plTarget.Points)
                {
                    if (pl.IsInside2_noBBoxControl(p))
                        inCount_plTarget++;
                }

                if (inCount_plTarget > inCount_pline)
                {
                    edge = pl;
                    hole = plTarget;
                }
                else
                {
                    edge = plTarget;
                    hole = pl;
                }
            }
            else
            {
                // Open case: if plTarget's start is nearer to pl's start (say squared distances 4
                // against 100), plTarget is reversed. The two lines are then joined end to start
                // and closed, and the result takes plTarget's code.
                if (pl.StartPoint.DistanceTo_Squared(plTarget.StartPoint) <
                    pl.StartPoint.DistanceTo_Squared(plTarget.EndPoint))
                    plTarget.Points.Reverse();

                edge = new RelativeCodePolyLine(pl + plTarget, plTarget.CODE);
                edge.SetClosed2();
            }

            // The edge is made counter-clockwise, and the hole is made clockwise further down.
            if (edge.IsClockwise)
                edge.Points.Reverse();

            RelativeCodePolyLine edge2 = null;


            // Grades the edge outward onto the surface with a flat parallel style and the
            // near-vertical cut and fill details; edge2 receives the graded outline. The detail
            // and code lines from this call are replaced further down.
            if (GradeOut)
            {
                List<NETLine> row11, row12;
                bool graded;

                Builder.PlatformBuilder.GradeToSurface(edge, sur, flatSt, vertical_cutHandler, vertical_fillHandler, samplingDist,
                    out detLines, out codeLines, out row11, out row12, out edge2, out graded, null);
            }

            // Inward grading needs both GradeIn and a hole, and a hole exists only in the
            // closed-ring case.
            bool gradeHole = GradeIn && hole != null;
            RelativeCodePolyLine hole2 = null;

            if (gradeHole)
            {
                if (!hole.IsClockwise)
                    hole.Points.Reverse();

                List<NETLine> row11, row12;
                bool graded;

                Builder.PlatformBuilder.GradeToSurface(hole, sur, flatSt, vertical_cutHandler, vertical_fillHandler, samplingDist,
                    out detLines, out codeLines, out row11, out row12, out hole2, out graded, null);
            }

            // The constraint segments come from the edge, its graded outline and each helper line
            // on the filtered layer, densified by SamplingDist. The points come only from the edge
            // and edge2.
            var totalSegs = new List<NETLine>(edge.Segments);
            if (edge2 != null)
                totalSegs.AddRange(edge2.Segments);

            var totalPoints = new List<NETPoint>(edge.Points_UniqueRef);
            if (edge2 != null)
                totalPoints.AddRange(edge2.Points_UniqueRef);

            foreach (var hl in DiggerManager.GetHelperLines(HelperLinesLayerFiler, ""))
            {
                hl.AddExtraPoints2D(SamplingDist);
                totalSegs.AddRange(hl.Segments_IEnumerable);
            }

            // The outputs are rebuilt in the order edge, edge2, hole, hole2, skipping any that are
            // null; each code-line group holds just its own line.
            codeLines = new List<List<RelativeCodePolyLine>>();
            detLines = new List<RelativeCodePolyLine>();
            detLines.Add(edge);
            codeLines.Add(Shared.GetEnumerable(edge).ToList());

            if (edge2 != null)
            {
                detLines.Add(edge2);
                codeLines.Add(Shared.GetEnumerable(edge2).ToList());
            }
            if (hole != null)
            {
                detLines.Add(hole);
                codeLines.Add(Shared.GetEnumerable(hole).ToList());
            }

            if (hole2 != null)
            {
                detLines.Add(hole2);
                codeLines.Add(Shared.GetEnumerable(hole2).ToList());
            }


            // From here on, the graded outlines, when present, replace the originals, so the
            // triangulation boundary and the returned edge and hole are the outermost graded
            // lines.
            if (edge2 != null)
                edge = edge2;

            if (hole2 != null)
                hole = hole2;

            NETSurface tri;
            if (edge != null)
            {
                // Triangulates with the detail lines as constraints, passing the graded hole as a
                // further argument only when inward grading ran.
                tri = Delaunay.Delaunay2D_LineConstraints(totalPoints, totalSegs, detLines.ConvertAll2_IEnumerable<RelativeCodePolyLine, NETPolyLine>(), gradeHole ? Shared.GetEnumerable<NETPolyLine>(hole) : null, "", 0, true);

                if (gradeHole)
                {
                    // Adds the surface triangles that sur.Cut returns for the hole, then
                    // triangulates again with the edge and hole segments as constraints and the
                    // edge as the boundary.
                    tri.Triangles.AddRange(sur.Cut(hole, NETSurface.FilterStyle.XYsurface, "").Triangles);
                    tri = Delaunay.Delaunay2D_LineConstraints(tri.Points_UniqueRef,
                        tri.GetTriangleSegments2().Concat(edge.Segments_IEnumerable.Concat(hole.Segments_IEnumerable)),
                        Shared.GetEnumerable<NETPolyLine>(edge), null, "", 0, true);
                }
                else
                {
                    // Without inward grading, the hole is cleared.
                    hole = null;
                }
                // The old triangles inside the edge are removed before the new patch is merged, so
                // the two do not overlap.
                sur.FilterByClosedPolyLine(edge);
                sur += tri;

            }
        }

        /// <summary>
        /// Every point gets the Flat style.
        /// </summary>
        static NETPolyLine.ParallelStyle flatSt(NETPoint p)
        {
            return NETPolyLine.ParallelStyle.Flat;
        }

        /// <summary>
        /// Built on first use and then reused for every point and level on this instance.
        /// </summary>
        IRelativeDetail _fillDet;
        IRelativeDetail _cutDet;

        /// <summary>
        /// The fill detail mirrors the cut detail: angle text -89D against 89D, with the same
        /// DeltaX and code. Both handlers set isOverloaded to true.
        /// </summary>
        IRelativeDetail vertical_fillHandler(NETPoint pnt, int level, out bool isOverloaded)
        {
            if (_fillDet == null)
            {
                _fillDet = new RelativeDetail_Angle()
                {
                    Angle_Text = "-89D",
                    DeltaX_Text = "1",
                    Code = DEF_CODE
                };
            }

            isOverloaded = true;
            return _fillDet;
        }

        IRelativeDetail vertical_cutHandler(NETPoint pnt, int level, out bool isOverloaded)
        {
            if (_cutDet == null)
            {
                _cutDet = new RelativeDetail_Angle()
                {
                    Angle_Text = "89D",
                    DeltaX_Text = "1",
                    Code = DEF_CODE
                };
            }

            isOverloaded = true;
            return _cutDet;
        }

        /// <summary>
        /// The prefix marks the type so that TryCreateFromXML can recognize the text.
        /// </summary>
        public string SaveToXML()
        {
            return XML_PREFIX + Shared.Serialize2XML(this);
        }


        /// <summary>
        /// The prefix check ignores case; only the first occurrence of the prefix is stripped
        /// before deserializing. On failure def is null, and the project is attached only on
        /// success.
        /// </summary>
        internal static bool TryCreateFromXML(string xml, DiggerProject prj, out IDiggerDef def)
        {
            if (xml.StartsWith(XML_PREFIX, StringComparison.CurrentCultureIgnoreCase) &&
                Shared.TryDeserializeFromXML<DiggerDef_ToLine>(xml.ReplaceFirst(XML_PREFIX, ""), out var _def))
            {
                def = _def;
                _def.Project = prj;

                return true;
            }

            def = null;
            return false;
        }

        /// <summary>
        /// ObjName and ToObjName are compared case-insensitively after NullProof, and
        /// HelperLinesLayerFiler exactly. GradeOut and GradeIn are not compared.
        /// </summary>
        public bool IsEquivalentTo(IDiggerDef def)
        {
            if (def is DiggerDef_ToLine obj)
            {
                if (this.PllStyle != obj.PllStyle) return false;
                if (this.SamplingDist != obj.SamplingDist) return false;
                if (this.Style != obj.Style) return false;
                if (!ObjName.NullProof().Equals(obj.ObjName.NullProof(), StringComparison.CurrentCultureIgnoreCase)) return false;
                if (this.HelperLinesLayerFiler != obj.HelperLinesLayerFiler) return false;
                if (!ToObjName.NullProof().Equals(obj.ToObjName.NullProof(), StringComparison.CurrentCultureIgnoreCase)) return false;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Always builds a fresh definition from prj, objName and st.
        /// </summary>
        public static DiggerDef_ToLine Create(DiggerProject prj, string objName, DigStyle st, IDiggerDef oldDef)
        {
            return new DiggerDef_ToLine(prj, objName, st);


        }

        public override string ToString()
        {
            return $"ObjName:{ObjName} - ToObjName:{ToObjName}";
        }


    }
}
