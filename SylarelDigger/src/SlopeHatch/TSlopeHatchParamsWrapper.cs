/*
 * Exposes the fields of a TSlopeHatchParams object as read-write properties that pass straight
 * through to it. It creates that object with default values from the running application and gives
 * a localized name for its SEVTYPE.
 */
using System;
using Netsurf.Interop;
using NETUtils;
using Sylarel.Interop;
using System.Drawing.Design;

using MultiLang;
namespace Sylarel.Digger.SlopeHatch
{
    public class TSlopeHatchParamsWrapper
    {
        /// <summary>
        /// Every property reads and writes this object, so changes made through the wrapper land in
        /// it directly.
        /// </summary>
        internal TSlopeHatchParams Params;
      
        public double SEVCENTERDIST { get { return Params.SEVCENTERDIST; } set { Params.SEVCENTERDIST = value; } }
        public double SEVDELTA { get { return Params.SEVDELTA; } set { Params.SEVDELTA = value; } }
        public double SEVHALFRATIO { get { return Params.SEVHALFRATIO; } set { Params.SEVHALFRATIO = value; } }
        public string SEVLAYERNAME { get { return Params.SEVLAYERNAME; } set { Params.SEVLAYERNAME = value; } }
        public int SEVSMOOTH { get { return Params.SEVSMOOTH; } set { Params.SEVSMOOTH = value; } }
        public int SEVTYPE { get { return Params.SEVTYPE; } set { Params.SEVTYPE = value; } }

        public TSlopeHatchParamsWrapper()
        {
            Params = SylarelApplication.Current.Sylarel.CreateSlopeHatchParams("Şev", 2, 2, 0.5, 5, 2);
        }

        public override string ToString()
        {
            // Types 0 to 4 map to localized labels, each given with a message id and fallback
            // text. Any other value throws, so displaying such a wrapper fails.
            switch (Params.SEVTYPE)
            {
                case 0:
                    return ml.ml_string(140, "Bozuk Şev");
                case 1:
                    return ml.ml_string(141, "Dere İçi");
                case 2:
                    return ml.ml_string(142, "Normal Şev");
                case 3:
                    return ml.ml_string(143, "Tümsek");
                case 4:
                    return ml.ml_string(144, "Tarama Hattını Belirle");

                default:
                    throw new NotImplementedException();
            }
        }

        

    }
}
