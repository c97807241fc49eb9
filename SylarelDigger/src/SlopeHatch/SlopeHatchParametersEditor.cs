/*
 * Supplies a modal property-grid editor for slope hatch parameters. When the grid passes an
 * instance and an editor service, it asks the application for a slope hatch object, runs that
 * object's edit dialog owned by the main form, and returns the result in a new
 * TSlopeHatchParamsWrapper. If no slope hatch object can be created, it shows a bar message and
 * returns the incoming value unchanged.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms.Design;

using MultiLang;
using NETUtils;
using Sylarel.Interop;

using Netsurf.Interop;

namespace Sylarel.Digger.SlopeHatch
{
    internal class SlopeHatchParametersEditor : UITypeEditor
    {
        public SlopeHatchParametersEditor()
        {
        }

        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null)
            {
                return UITypeEditorEditStyle.Modal;
            }

            return base.GetEditStyle(context);
        }

        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context != null && context.Instance != null && provider != null)
            {
                var edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                if (edSvc != null)
                {
                    var sh = SylarelApplication.Current.Sylarel.CreateSlopeHatch();

                    var tParams = new TSlopeHatchParamsWrapper();

                    if (sh != null)
                    {
                        // The main form handle is narrowed to Int32 for the Edit call, and the
                        // returned parameters go into a fresh wrapper, so the grid receives a new
                        // object rather than a changed one.
                        tParams.Params = sh.Edit(((IntPtr)Shared.SylarelMainFormHandle).ToInt32(), 0);
                        return tParams;
                    }

                    ml.ml_string(252, "Bu özelliği kullanmak için Netsurf modülünün yüklü olması gerekmektedir.").NC_Message(Sylarel.Interop.Extensions.StringLi.NC_MessageType.BarMesaj);
                    return value;
                }
            }

            return base.EditValue(context, provider, value);
        }
    }
}
