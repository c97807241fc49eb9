// Stand-in for the Sylarel CAD host: namespaces the module imports but uses nothing from (temporary, see /work/notes/host.md).
namespace Sylarel.Interop.Topology {} namespace Sylarel.Interop.NTopology {} namespace Sylarel.Interop.Forms.CustomEditors {}
namespace Sylarel.UI.Commands.CommandUI {} namespace Sylarel.UI.Actions {} namespace Sylarel.Drawing {} namespace Sylarel.Drawing.UI {}
namespace Sylarel.Utils {} namespace Sylarel.Interop.NControls {} namespace Sylarel.Interop.ExtendedItems {} namespace Sylarel.Interop.Extensions.NcApi {}
