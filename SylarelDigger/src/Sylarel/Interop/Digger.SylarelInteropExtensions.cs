/*
 * Provides extension methods that scan the objects a filter reader from a SylarelClass yields and
 * match each object's name against a list of names. Matching is either case-insensitive equality
 * or a wildcard comparison with "*". One method returns the distinct layer names of matching
 * objects. The other returns the matching objects themselves after filling in their P and BackRef.
 * Both are lazy iterators, so the reader is opened on first enumeration and disposed when
 * enumeration finishes or the enumerator is disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sylarel.Interop.NcApi;
using NETUtils;
using Sylarel.Interop.NMath;

namespace Sylarel.Interop
{
    internal static class Digger_SylarelInteropExtensions
    {
        /// <summary>
        /// Yields each layer name at most once, in the order the reader first meets a matching
        /// object on that layer. An empty objNames yields nothing, and an explicit null array
        /// throws on first enumeration, not at the call.
        /// </summary>
        internal static IEnumerable<String> FindLayerNames_ObjName(this SylarelClass sylarel,
            LayerCaseSet layerCases = null, CaseSet objectCases = null, bool useStarSearch = false, params string[] objNames)
        {
            using (SylarelDataReader reader = sylarel.NewFilter())
            {
                // Holds the layers already yielded. It is keyed by the byte layer number, not by
                // the name, so objects "Pipe" and "PIPE" on layer 3 give that layer's name only
                // once.
                Dictionary<byte, bool> dicReturned = new Dictionary<byte, bool>();
                reader.SetLayerCases(layerCases);

                // When no object cases are given, CaseSets.AllOfThem2() is used instead.
                if (objectCases != null)
                    reader.ObjectCases = objectCases;
                else
                    reader.ObjectCases = CaseSets.AllOfThem2();

                // Copies the names once so that each object is compared against the same list.
                var lst = objNames.ToList();
                if (!useStarSearch)
                {
                    while (reader.Next())
                    {
                        var cur = reader.Current;
                        switch (cur.O.ObjName)
                        {
                            // Objects whose name makes IsNullOrEmpty2 true match no case and are
                            // skipped without being compared.
                            case var objName0 when !objName0.IsNullOrEmpty2():
                                foreach (var objName in lst)
                                {
                                    // Uses current-culture, case-insensitive equality, so "pipe"
                                    // matches "PIPE".
                                    if (objName0.Equals(objName, StringComparison.CurrentCultureIgnoreCase))
                                    {
                                        var ly = cur.O.Layer;
                                        if (!dicReturned.ContainsKey(ly))
                                        {
                                            dicReturned.Add(ly, true);
                                            yield return cur.O.LayerName;
                                        }
                                    }
                                }
                                break;
                        }
                    }
                }
                else
                {
                    while (reader.Next())
                    {
                        var cur = reader.Current;
                        switch (cur.O.ObjName)
                        {
                            case var objName0 when !objName0.IsNullOrEmpty2():
                                foreach (var objName in lst)
                                {
                                    // Compares with StarEquivalent, using "*" as the wildcard
                                    // marker within each pattern.
                                    if (objName0.StarEquivalent(objName, StringComparison.CurrentCultureIgnoreCase, "*"))
                                    {
                                        var ly = cur.O.Layer;
                                        if (!dicReturned.ContainsKey(ly))
                                        {
                                            dicReturned.Add(ly, true);
                                            yield return cur.O.LayerName;
                                        }
                                    }
                                }
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Yields each matching object with P and BackRef filled in. The name loop does not stop at
        /// the first match, so an object "AB" searched with "A*" and "*B" is yielded twice.
        /// </summary>
        internal static IEnumerable<SylarelObjectEx> FindObjects_ObjName(this SylarelClass sylarel,
            LayerCaseSet layerCases = null, CaseSet objectCases = null, bool useStarSearch = false, params string[] objNames)
        {
            using (SylarelDataReader reader = sylarel.NewFilter())
            {
                reader.SetLayerCases(layerCases);

                if (objectCases != null)
                    reader.ObjectCases = objectCases;
                else
                    reader.ObjectCases = CaseSets.AllOfThem2();

                var lst = objNames.ToList();
                if (!useStarSearch)
                {
                    while (reader.Next())
                    {
                        var cur = reader.Current;
                        switch (cur.O.ObjName)
                        {
                            case var objName0 when !objName0.IsNullOrEmpty2():
                                foreach (var objName in lst)
                                {
                                    if (objName0.Equals(objName, StringComparison.CurrentCultureIgnoreCase))
                                    {
                                        // Builds P with GetAsPLine2(true) only when it is missing,
                                        // so a value already set is kept.
                                        if (cur.P == null)
                                            cur.P = cur.GetAsPLine2(true);
                                        // Takes reader.Position while the iterator is suspended at
                                        // this object. The reader only moves on when the caller
                                        // asks for the next item, so the back reference points at
                                        // the yielded object.
                                        if (cur.BackRef == null)
                                            cur.BackRef = sylarel.NewBackRef(reader.Position);
                                        yield return cur;
                                    }
                                }
                                break;
                        }
                    }
                }
                else
                {
                    while (reader.Next())
                    {
                        var cur = reader.Current;
                        switch (cur.O.ObjName)
                        {
                            case var objName0 when !objName0.IsNullOrEmpty2():
                                foreach (var objName in lst)
                                {
                                    if (objName0.StarEquivalent(objName, StringComparison.CurrentCultureIgnoreCase, "*"))
                                    {
                                        if (cur.P == null)
                                            cur.P = cur.GetAsPLine2(true);
                                        if (cur.BackRef == null)
                                            cur.BackRef = sylarel.NewBackRef(reader.Position);
                                        yield return cur;
                                    }
                                }
                                break;
                        }
                    }
                }
            }
        }

        internal static string Name(this ISylarelLayer ly) => ly.Name;
        /// <summary>
        /// Narrows the layer index to a byte to match the byte layer keys used in
        /// FindLayerNames_ObjName.
        /// </summary>
        internal static byte GetIndexAsByte(this ISylarelLayer ly) => (byte)ly.GetIndex();
    }
}
