/*
 * Rebuilds a stored digger definition from its XML text. The text is offered to each definition
 * kind's parser in turn, and the first one that accepts it supplies the result.
 */
using Sylarel.Digger.PntBased;
using Sylarel.Digger.ToGround;
using Sylarel.Digger.ToLine;
using NETUtils;
using NETUtils.Geometry;
using Sylarel.Interop;
using Sylarel.Interop.NcApi;
using Sylarel.Interop.NMath;
using NETUtils.Highlight;
using NETUtils.Threading;
using NETUtils.Utils;

namespace Sylarel.Digger
{
    internal static class DiggerFactory
    {
        /// <summary>
        /// Parsers are tried in this order: point-based, to-ground, then to-line. The first success
        /// wins, and false means no parser recognised the text.
        /// </summary>
        internal static bool TryCreateDef(string xml, DiggerProject diggerProject, out IDiggerDef def)
        {
            if (DiggerDef_PntBased.TryCreateFromXML(xml, diggerProject, out def))
                return true;

            if (DiggerDef_ToGround.TryCreateFromXML(xml, diggerProject, out def))
                return true;

            if (DiggerDef_ToLine.TryCreateFromXML(xml, diggerProject, out def))
                return true;

            return false;
        }
    }
}
