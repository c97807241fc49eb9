/*
 * Edits the process settings through item "11" and then applies item "6" with the same runner,
 * checking that the saved values drive the apply.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>The process settings, edited in the host's property editor and kept as the default; Apply follows them (points, 3D import).</summary>
    public class SettingsTests : IClassFixture<TwoDefinitions>
    {
        readonly TwoDefinitions defs;
        public SettingsTests(TwoDefinitions defs) { this.defs = defs; }

        [Fact]
        public void Settings_OkSavesTheDefault_CancelKeepsIt_AndApplyFollowsIt()
        {
            // ok stores AddPoints and Show3D as the default for later runs of this runner.
            var h = new HostRunner().Run(defs.Drawing, "set AddPoints=True\nset Show3D=True\nok\n", "11");
            // cancel drops the change to AddPoints, so the listing still prints True.
            h.Run(defs.Drawing, "set AddPoints=False\ncancel\n", "11");
            Assert.Contains("AddPoints = True", h.Output);
            // With answer 1, AddPoints writes points such as KY/1 and no 3D import is reported.
            h.Run(defs.Drawing, "A1\n1\n", "6");
            Assert.Matches(new Regex("^point KPÇİZ_KY name=KY/1 ", RegexOptions.Multiline), h.Drawing);
            Assert.DoesNotContain("[3D]", h.Output);
            // With answer 0, Show3D reports the import of the ground surface and hides the KPÇİZ
            // layers.
            h.Run(defs.Drawing, "A1\n0\n", "6");
            Assert.Contains("[3D] surface Zemin (Orj)", h.Output);
            Assert.Contains("[3D] uncheck *KPÇİZ_*", h.Output);
        }
    }
}
