using System.ComponentModel;
using System.Drawing.Design;
using Sylarel.Digger.SlopeHatch;

namespace Sylarel.Digger.Settings
{
    /// <summary>
    /// The slope-hatch settings of the Sylarel 7.7 host: the hatched codes, kept in the CL file,
    /// and the hatch parameters of the process settings.
    /// </summary>
    public class SlopeHatchSetting
    {
        [Editor(typeof(TSlopeHatchCodeEditor), typeof(UITypeEditor))]
        public TSlopeHatchCodeWrapper Codes { get; set; } = new TSlopeHatchCodeWrapper();

        [Editor(typeof(SlopeHatchParametersEditor), typeof(UITypeEditor))]
        public TSlopeHatchParamsWrapper Params
        {
            get { return DiggerManager.ProcessSettings.SlopeHatchParams; }
            set { if (value != null) DiggerManager.ProcessSettings.SlopeHatchParams = value; }
        }
    }
}
