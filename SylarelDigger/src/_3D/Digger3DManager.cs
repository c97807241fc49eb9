using Sylarel.Surface._3D;

namespace Sylarel.Digger._3D
{
    /// <summary>
    /// The module's single instance of the host's 3D manager; Apply imports its layers and the
    /// original terrain through it.
    /// </summary>
    internal static class Digger3DManager
    {
        internal static Manager3DBase Manager = new Manager3DBase();
    }
}
