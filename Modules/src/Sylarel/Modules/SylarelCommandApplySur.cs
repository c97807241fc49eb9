/*
 * Defines two command-line commands, DIGGER SURFACE and DIGGER LINES. Each takes the text after
 * its command name as tabakalar and passes it to DiggerManager.Apply, with true for the surface
 * command and false for the lines command.
 */
using System;
using Sylarel.Digger;
using Sylarel.Interop;
using Sylarel.Interop.Modules;
using Sylarel.Interop.NcApi;
using Sylarel.Interop.NMath;
using NETUtils;

namespace Sylarel.Modules
{
    public class SylarelCommandApplySur : SylarelModuleCommand
    {
        public const string CommandParserSyntax = "DIGGER SURFACE <tabakalar:0:string>";

        const string _name = "DIGGER SURFACE";
        public override string Name { get { return _name; } }

        protected override void OnRegisterArguments()
        {
        }

        protected override Interop.NcApi.CommandResult OnExecute(SylarelCommandEventArgs e)
        {
            // Every occurrence of the name is removed and the rest trimmed, so "DIGGER SURFACE A
            // B" gives "A B", and with no arguments the result is empty.
            string tabakalar = e.CommandText.Replace(_name, "").Trim();
            return DiggerManager.Apply(true, tabakalar);
        }
    }

    public class SylarelCommandApplyLines : SylarelModuleCommand
    {
        public const string CommandParserSyntax = "DIGGER LINES <tabakalar:0:string>";

        const string _name = "DIGGER LINES";
        public override string Name { get { return _name; } }

        protected override void OnRegisterArguments()
        {
        }

        protected override CommandResult OnExecute(SylarelCommandEventArgs e)
        {
            string tabakalar = e.CommandText.Replace(_name, "").Trim();
            return DiggerManager.Apply(false, tabakalar);
        }
    }
}
