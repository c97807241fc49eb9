namespace NETUtils {
	using Sylarel.Interop;
	using Sylarel.Interop.NcApi;
	using Netsurf.Interop;
	using NETUtils.Geometry;
	/// <summary>
	/// Helpers that wrap the slope library so callers get a ready hatch object and parameter block.
	/// </summary>
	internal static class Digger_SylarelExtensions {
		/// <summary>Sylarel nesnesini parametre olarak alan bir extension metod. ISlopeHatch interface'i üzerinden Şev Çigilerinin oluşturulmasını sağlayacak ınterface'i oluşturur.
		/// </summary>
		public static ISlopeHatch CreateSlopeHatch(this ISylarel nc) {
			ISylarelSlopeLib nsl = SylarelApplication.Current.GetInterfaceByName<ISylarelSlopeLib>();
			if (nsl != null)
				return nsl.NewSlopeHatch();
			// Null means the slope library interface is not available; callers must check before
			// use.
			return null;
		}
		/// <summary>Şev Çigilerinin oluşturulabilmesi için yapılacak olan bazı ayarları parametre olarak alan bir yapı oluşturur.
		/// </summary>
		public static TSlopeHatchParams CreateSlopeHatchParams(this ISylarel nc, string layerName = "Şev", int SEVSMOOTH = 2, double SEVDELTA = 2, double SEVHALFRATIO = 0.5, double SEVCENTERDIST = 5, int SEVTYPE = 2) {
			return new TSlopeHatchParams() {
				SEVSMOOTH = SEVSMOOTH,
				SEVDELTA = SEVDELTA,
				SEVHALFRATIO = SEVHALFRATIO,
				SEVCENTERDIST = SEVCENTERDIST,
				SEVLAYERNAME = layerName,
				SEVTYPE = SEVTYPE
			};
		}
		/// <summary>Şev çigilerini oluşturur.
		/// </summary>
		/// <param name="sh">Slope Hatch Interface</param>
		public static void Hatch2(this ISlopeHatch sh, IPline top, IPline bottom, TSlopeHatchParams p) {
			// SetParameters takes the block by ref, so a local copy is passed and the caller's
			// value is never altered.
			TSlopeHatchParams v = p;
			sh.SetParameters(ref v);
			// The type passed to Hatch comes from the parameters, so it always matches what
			// SetParameters received.
			sh.Hatch(top.ToPPLineType(), bottom.ToPPLineType(), p.SEVTYPE, null);
		}
	}
}
