/*
 * Describes one point-based placement plus the ground details it inherits from ToGroundDetails.
 * The position is given by which polyline of the paired base object is meant (PLCIndex) and how
 * far along it the point lies in 2D (DistToStart2D). GetPoint turns these numbers into a point on
 * the pair's cached polylines. GetPolyLine instead picks the polyline at the same index from the
 * parent definition. Parent and Pair are kept out of XML, so they must be set again after
 * deserializing or after Clone, which copies through XML.
 */
using NETUtils;
using NETUtils.Geometry;
using Sylarel.Interop;
using Sylarel.Interop.NMath;
using System;
using System.Xml.Serialization;
using Sylarel.Digger.ToGround;
using NETUtils.Utils;
using NETUtils.Collections;

namespace Sylarel.Digger.PntBased
{
    public class PntBasedDetails : ToGroundDetails, IComparable
    {
        [XmlIgnore]
        internal DiggerDef_PntBased Parent { get; set; }

        [XmlIgnore]
        internal DiggerPair Pair { get; set; }

        internal string PairName_NullProof { get { var p = Pair; if (p == null) return ""; else return p.Name; } }

        public int PLCIndex { get; set; }

        public double DistToStart2D { get; set; }

        #region Ctor
        public PntBasedDetails()
        {
        }

        #endregion

        public override object Clone()
        {
            return this.NETClone_ByXMLSerialization();
        }

        public override string ToString()
        {
            // Shows the pair name and the distance converted to the working unit, followed by that
            // unit's name.
            return "{0} - {1}{2}".FormatWith(PairName_NullProof, DistToStart2D.ToString_ConvertToSylarelWorkingUnit(), SylarelApplication.Current.Sylarel.UnitConverter_WorkingUnitName());
        }

        internal NETPolyLine GetPolyLine(bool clone)
        {
            var i = 0;

            foreach (var pl in this.Parent.GetPLC(false).AllPolyLines)
            {
                // The index counts polylines in enumeration order, and an index past the last
                // polyline returns null.
                if (i++ == this.PLCIndex)
                    return clone ? pl.GetCopy() : pl;
            }
            return null;

        }

        internal NETPoint GetPoint()
        {
            var p = this.Pair;
            if (p == null)
                return null;

            {
                var pos = 0;

                foreach (var pl in p.BaseLine.GetPLC_Cached(true).AllPolyLines.ToList2(true))
                {
                    // The distance is clamped to the line. A value of zero or less gives the start
                    // point and a value past the length gives the end point. For example, a
                    // distance of 12 on a 10-unit line returns the end point and keeps 12 stored.
                    if (pos == this.PLCIndex)
                    {
                        var cnt = pl == null ? 0 : pl.Points.Count;
                        if (cnt == 0)
                            return null;
                        else if (cnt == 1)
                        {
                            // A one-point polyline also resets the stored distance to zero as a
                            // side effect.
                            this.DistToStart2D = 0;
                            return pl.Points[0];
                        }
                        else if (this.DistToStart2D <= 0)
                            return pl.StartPoint;
                        else if (pl.Length2D_IsMoreThan(this.DistToStart2D) == false)
                            return pl.EndPoint;
                        else
                        {
                            bool onPl;
                            return pl.InterpolatePoint2(this.DistToStart2D, false, out onPl);
                        }
                    }
                    pos++;
                }
            }
            return null;

        }

        internal bool IsSameObjAndPoint(PntBasedDetails det)
        {
            if (det != null)
            {
                if (det == this)
                    return true;
                // Distances within gConstants.Epsilon count as equal. Both entries must have a
                // pair, and the pair names must match ignoring case, so two distinct entries
                // without pairs never match.
                if (this.PLCIndex != det.PLCIndex || !this.DistToStart2D.Equivalent(det.DistToStart2D, gConstants.Epsilon))
                    return false;
                if (this.Pair != null && det.Pair != null && this.PairName_NullProof.Equals(det.PairName_NullProof, StringComparison.CurrentCultureIgnoreCase))
                    return true;
                return false;

            }
            return false;
        }
        public int CompareTo(object obj)
        {
            if (obj is PntBasedDetails)
            {
                var d2 = (PntBasedDetails)obj;
                // Entries order by pair name (a missing pair counts as empty), then by index, then
                // by distance. Any object of another type sorts before this one.
                var i = this.PairName_NullProof.CompareTo(d2.PairName_NullProof);
                if (i == 0) i = this.PLCIndex.CompareTo(d2.PLCIndex);
                if (i == 0) i = this.DistToStart2D.CompareTo(d2.DistToStart2D);
                return i;
            }
            return 1;
        }
    }
}
