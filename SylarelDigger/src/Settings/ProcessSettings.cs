using System.ComponentModel;
using System.Drawing.Design;
using MultiLang;
using NETUtils;
using Sylarel.Digger.SlopeHatch;
using Sylarel.Surface.Volume;
using Sylarel.Workflow.Utils.PropertyGridUtils;

namespace Sylarel.Digger.Settings
{
    /// <summary>
    /// Settings of the Apply process, edited in the property grid; the default is kept in a file
    /// in the settings data folder.
    /// </summary>
    public class ProcessSettings
    {
        static string _default_fn { get { return SettingsNET.defaultDataPath + "\\NCDIGGER_ProcessSettings.xml"; } }

        public SortStyle ApplySortStyle { get; set; } = SortStyle.Selection;

        public bool AddPoints { get; set; }

        public bool Show3D { get; set; }

        public bool SmoothNormals { get; set; } = true;

        public bool SlopeHatchCanBeApplied { get; set; }

        [Editor(typeof(SlopeHatchParametersEditor), typeof(UITypeEditor))]
        public TSlopeHatchParamsWrapper SlopeHatchParams { get; set; } = new TSlopeHatchParamsWrapper();

        public VolReportStyle ReportSt { get; set; }

        /// <summary>
        /// The saved default, or the built-in values when there is none or it cannot be read.
        /// </summary>
        internal static ProcessSettings GetDefault()
        {
            ProcessSettings res;
            if (_default_fn.FileExists() && Shared.TryDeserializeFromFile(_default_fn, out res))
                return res;
            return new ProcessSettings();
        }

        internal void SaveToDefault()
        {
            this.SerializeToFile(_default_fn);
        }

        internal bool Edit(int handle)
        {
            return PropertyEditor.EditObject(this, handle, ml.ml_string(129, "Excanet Ayarları"));
        }
    }
}
