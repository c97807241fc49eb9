// Stand-in for the host maker's NETUtils library: serialisable list (own code written from the module's calls).
using System.Collections.Generic;

namespace NETUtils.Collections
{
    /// <summary>A plain list that XmlSerializer writes as its items.</summary>
    public class CollectionBase<T> : List<T>
    {
        public CollectionBase() { }
        public CollectionBase(IEnumerable<T> items) : base(items) { }
    }
}
