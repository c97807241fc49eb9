/*
 * A to-ground detail set tied to a digger pair and a segment index, with XML-based cloning, a
 * display name and ordering by pair name and then by segment.
 */
using System;
using NETUtils.Geometry;
using Sylarel.Digger.Builder;
using NETUtils.Geometry.Relative;
using Sylarel.Interop;
using NETUtils;
using Sylarel.Surface;
using Sylarel.Surface.Section;
using NETUtils.Collections;
using System.Xml.Serialization;

namespace Sylarel.Digger.ToGround
{
    public class ToGroundSubDetails : ToGroundDetails, IComparable
    {
        /// <summary>
        /// Parent and Pair are skipped by XML serialization, so Clone returns a copy in which both
        /// are null.
        /// </summary>
        [XmlIgnore]
        internal DiggerDef_ToGround Parent { get; set; }
        [XmlIgnore]
        internal DiggerPair Pair { get; set; }

        public int SegmentIndex { get; set; }

        public ToGroundSubDetails() { }
        public override object Clone()
        {
             return this.NETClone_ByXMLSerialization<ToGroundSubDetails>();
        }

        public override string ToString()
        {
            return MultiLang.ml.ml_string(139, "Tanım: {0} - Segment: {1}").FormatWith(Pair != null ? Pair.Name : "", SegmentIndex);
        }

        /// <summary>
        /// Needs Pair set on both objects. Example: equal pair names with segments 2 and 5 give a
        /// negative result. Any other object type makes this one sort after it.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is ToGroundSubDetails)
            {
                var o = (ToGroundSubDetails)obj;
                var i = this.Pair.Name.CompareTo(o.Pair.Name);

                if (i == 0)
                    i = this.SegmentIndex.CompareTo(o.SegmentIndex);

                return i;
            }

            return 1;
        }
    }
}
