using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>Job 13: the process settings, edited in the host's property editor and kept as the default.</summary>
    public class SettingsTests : IClassFixture<TwoDefinitions>
    {
        readonly TwoDefinitions defs;
        public SettingsTests(TwoDefinitions defs) { this.defs = defs; }

        [Fact]
        public void Settings_OkSavesTheDefault_CancelKeepsIt_AndApplyFollowsIt()
        {
            var h = new HostRunner().Run(defs.Drawing, "set AddPoints=True\nok\n", "11");
            h.Run(defs.Drawing, "set AddPoints=False\ncancel\n", "11");
            Assert.Contains("AddPoints = True", h.Output);
            h.Run(defs.Drawing, "A1\n1\n", "6");
            Assert.Matches(new Regex("^point KPÇİZ_KY name=KY/1 ", RegexOptions.Multiline), h.Drawing);
        }
    }
}
