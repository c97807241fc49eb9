/*
 * Draws slope hatching between two polylines the user picks, all inside one undo block. It first
 * gets the hatch interface, then takes parameters from the interface's Edit call, and finally
 * hatches.
 */
namespace Sylarel.Digger.SlopeHatch {
	using MultiLang;
	using Sylarel.Interop;
	using Sylarel.Interop.NcApi;
	using Sylarel.Interop.NMath;
	using Netsurf.Interop;
	using NETUtils;
	using NETUtils.Geometry;
	public static class SlopeHatchManager {
		/// <summary>Şev Çigilerini Oluşturur.
		/// </summary>
		public static void ApplySlopeHatch() {
			ISylarel nc = SylarelApplication.Current.Sylarel;
			using (nc.BeginUndoBlock2()) {
				var sh = NETUtils.Digger_SylarelExtensions.CreateSlopeHatch(SylarelApplication.Current.Sylarel);
				// A null interface means the slope library lookup failed, so an error is shown and
				// nothing is drawn.
				if (sh == null) {
					ml.ml_string(133, "Şev çigilerinin oluşturulabilmesi için NetSurf modülünün yüklü olması gerekmektedir.").NC_Message(Sylarel.Interop.Extensions.StringLi.NC_MessageType.Error);
					return;
				}
				var topLines = nc.SelectNETPolyLines(ml.ml_string(136, "Şev üstü çizgisini seçin..."), 1);
				if (topLines.Count > 0) {
					var bottomLines = nc.SelectNETPolyLines(ml.ml_string(137, "Şev altı çizgisini seçin..."), 1);
					if (bottomLines.Count > 0) {
						// Only the first line of each selection is used, and the main form handle
						// is narrowed to 32 bits for Edit.
						var p = sh.Edit(((System.IntPtr)NETUtils.Shared.SylarelMainFormHandle).ToInt32(), 0);
						sh.Hatch2(topLines[0], bottomLines[0], p);
					}
				}
			}
		}
	}
}
