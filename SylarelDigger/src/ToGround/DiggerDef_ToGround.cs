/*
 * Defines a digger that builds a platform with fill and cut slopes from a line down to a surface.
 * It holds style, smoothing and sampling settings, one main ToGroundDetails and optional
 * sub-details, and passes them to PlatformManager_ToGround, which reshapes the surface.
 * Definitions are stored as prefixed XML, and TryCreateFromXML accepts only text carrying this
 * prefix and reattaches the project, which is not serialized. Create can carry settings over from
 * a point-based definition.
 */
using NETUtils;
using NETUtils.Collections;
using NETUtils.Geometry;
using NETUtils.Geometry.Relative;
using NETUtils.Graph;
using Sylarel.Interop.Extensions.StringLi;
using Sylarel.Interop.NMath;
using NETUtils.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml.Serialization;
using Sylarel.Digger.PntBased;

namespace Sylarel.Digger.ToGround
{
    [DebuggerDisplay("ToGround - obj:{ObjName}")]
    public class DiggerDef_ToGround : Sylarel.Digger.IDiggerDef
    {
        /// <summary>
        /// The prefix tells this definition kind apart from the others in stored text. It is
        /// matched ignoring case and removed before deserializing.
        /// </summary>
        const string XML_PREFIX = "DefToGround|";

        public string HelperLinesLayerFiler { get; set; }

        public PllStyle PllStyle { get; set; }

        public Double SamplingDist { get; set; }

        [XmlIgnore]

        public DiggerProject Project { get; set; }
        public DigStyle Style { get; set; }

        [XmlIgnore]
        public string StyleName
        {
            get { return Constants.CmdName_ToGround_Segment; }
        }

        private ToGroundDetails _MainDef;

        public string ObjName { get; set; }

        public ToGroundDetails MainDef
        {
            get
            {
                // A missing MainDef is filled from the default-definition file, so a new
                // definition starts from the saved default rather than from blank texts.
                if (this._MainDef == null)
                    this._MainDef = ToGroundDetails.CreateDefault();
                return this._MainDef;
            }
            set
            {
                this._MainDef = value;
            }
        }

        private CollectionBase<ToGroundSubDetails> _SubDefs;
        /// <summary>
        /// The starting value of -1 forces the first read of SubDefs to normalise the list.
        /// </summary>
        private int _last__SubDefsCount = -1;
        public CollectionBase<ToGroundSubDetails> SubDefs
        {
            get
            {
                if (this._SubDefs == null)
                    _SubDefs = new CollectionBase<ToGroundSubDetails>();
                // When the count differs from the last normalised count, unowned items get this
                // definition as parent and the project's first pair, which is null if the project
                // has none. The list is then deduplicated by its text, sorted by text and replaced
                // with a new collection. For example, three items where two share the same text
                // become two, and 2 is stored as the count. With an unchanged count, parents are
                // only fixed up.
                if (_last__SubDefsCount != _SubDefs.Count)
                {
                    foreach (var item in _SubDefs)
                    {
                        if (item.Parent != this)
                        {
                            item.Parent = this;
                            item.Pair = this.Project.FindPairs().FirstOrDefault();
                        }
                    }
                    {
                        var new_subDefs = _SubDefs.DistinctBy(d => d.ToString()).ToList();
                        new_subDefs.SortBy_ToString();
                        _SubDefs = new CollectionBase<ToGroundSubDetails>(new_subDefs);
                        _last__SubDefsCount = _SubDefs.Count;
                    }
                }
                else
                    foreach (var item in _SubDefs)
                        if (item.Parent != this)
                            item.Parent = this;
                return this._SubDefs;
            }
            // Assigning a list whose count equals the last normalised count skips deduplication
            // and sorting until the count changes.
            set { this._SubDefs = value; }
        }

        public DiggerDef_ToGround()
        {
            // Defaults used when nothing else is set: smooth normal polyline style, area dig style
            // and a sampling distance of 5.
            this.PllStyle = PllStyle.Smooth_Normal;
            this.Style = Digger.DigStyle.Area;
            this.SamplingDist = 5;
        }

        public DiggerDef_ToGround(DiggerProject prj, string objName, DigStyle st)
            : this()
        {
            this.Style = st;
            this.Project = prj;
            this.ObjName = objName;
        }

        public SylarelResult UpdateNCZ(
            ref NETSurface sur,
            NETPolyLine_Complex plc,
            out List<RelativeCodePolyLine> detLines_LeftOut,
            out List<RelativeCodePolyLine> detLines_RightIn,
            out List<List<RelativeCodePolyLine>> codeLines_LeftOut,
            out List<List<RelativeCodePolyLine>> codeLines_RightIn,
            out List<RelativeCodePolyLine> edges,
            out List<RelativeCodePolyLine> holes,
            out string message)
        {
            // A pending ESC returns Cancel before any work is done, with empty output lists rather
            // than the nulls returned on the error path.
            if (Shared.EscPressed)
            {
                detLines_LeftOut = new List<RelativeCodePolyLine>();
                detLines_RightIn = new List<RelativeCodePolyLine>();
                codeLines_LeftOut = new List<List<RelativeCodePolyLine>>();
                codeLines_RightIn = new List<List<RelativeCodePolyLine>>();
                edges = new List<RelativeCodePolyLine>();
                holes = new List<RelativeCodePolyLine>();
                message = global::MultiLang.ml.ml_string(12, "ESC ile sonlandırıldı");
                return SylarelResult.Cancel;
            }
            try
            {
                // The surface is updated through the ref parameter, starting at CODE_START and
                // sampling the line every SamplingDist units.
                PlatformManager_ToGround.BuildPlatform(this, plc, Constants.CODE_START, ref sur, this.SamplingDist, out detLines_LeftOut, out detLines_RightIn, out codeLines_LeftOut, out codeLines_RightIn, out edges, out holes);
            }
            catch (Builder.InvalidDetailException)
            {
                detLines_LeftOut = null;
                detLines_RightIn = null;
                codeLines_LeftOut = null;
                codeLines_RightIn = null;
                edges = null;
                holes = null;
                // Invalid detail content leaves every output null and fails with the error message.
                message = global::MultiLang.ml.ml_string(13, "Tanım içeriğinde hata olduğu için uygulama yüzeyi oluşturulamadı!");
                return SylarelResult.Error;
            }

            message = "";
            return SylarelResult.OK;
        }

        public string SaveToXML()
        {
            return XML_PREFIX + Shared.Serialize2XML(this);
        }

        internal static bool TryCreateFromXML(string xml, DiggerProject prj, out IDiggerDef def)
        {
            DiggerDef_ToGround d;
            if (xml.StartsWith(XML_PREFIX, StringComparison.CurrentCultureIgnoreCase) &&
                Shared.TryDeserializeFromXML(xml.ReplaceFirst(XML_PREFIX, ""), out d))
            {
                def = d;
                def.Project = prj;
                return true;
            }
            def = null;
            return false;
        }

        public bool IsEquivalentTo(IDiggerDef def)
        {
            var def2 = def as DiggerDef_ToGround;
            if (def2 != null)
            {
                if (this.PllStyle != def2.PllStyle)
                    return false;
                // Sampling distances are compared exactly, so values differing by rounding count
                // as different.
                if (this.SamplingDist != def2.SamplingDist)
                    return false;
                if (this.Style != def2.Style)
                    return false;
                if (this.HelperLinesLayerFiler != def2.HelperLinesLayerFiler)
                    return false;
                // Object name and sub-definitions are not compared; only the main details decide
                // the rest.
                return this.MainDef.IsEquivalentTo(def2.MainDef);

            }
            return false;
        }

        public static DiggerDef_ToGround Create(DiggerProject prj, string objName, DigStyle st, Sylarel.Digger.IDiggerDef oldDef)
        {
            var r = new DiggerDef_ToGround(prj, objName, st);
            if (oldDef is DiggerDef_PntBased)
            {
                var old = (DiggerDef_PntBased)oldDef;
                r.PllStyle = old.PllStyle;
                r.SamplingDist = old.SamplingDist;
                // Only the first point-based detail's ground texts are copied into MainDef, so
                // Dets must hold at least one entry.
                old.Dets[0].CloneTo(r.MainDef);
            }
            return r;
        }

        public override string ToString()
        {
            return this.MainDef.ToString();
        }
    }
}
