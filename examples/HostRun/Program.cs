// The host's part: hands the module to the Sylarel stand-in, which loads the drawing and drives it (stubs/Sylarel/Host.cs).
static class Program
{
    [System.STAThread]
    static int Main(string[] args) => Sylarel.Interop.Modules.SylarelHost.Run(args, () => new Sylarel.Modules.MainModule());
}
