namespace Sylarel.Digger.Properties {


	/// <summary>
	///   Yerelleştirilmiş dizeleri aramak gibi işlemler için öntanımlı olarak oluşturulan sınıf.
	/// </summary>
	// Bu sınıf ResGen veya Visual Studio gibi bir araç kullanılarak .ResX dosyasından otomatik olarak oluşturulmuştur.
	// Üye eklemek veya kaldırmak için .ResX dosyasını düzenleyip ResGen'i yeniden çalıştırın ya da
	// Visual Studio projesini yeniden derleyin.
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal class Resources {
		
		private static global::System.Resources.ResourceManager resourceMan;

		private static System.Globalization.CultureInfo resourceCulture;

		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal Resources() {
		}

		/// <summary>
		///   Bu sınıfın kullandığı, önbelleğe alınmış ResourceManager örneğini döndürür.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Sylarel.Digger.Properties.Resources", typeof(Resources).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		
		/// <summary>
		///   Bu sınıfı kullanan tüm kaynak aramaları için geçerli iş parçacığının
		///   CurrentUICulture özelliğini geçersiz kılar.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture {
			get {
				return resourceCulture;
			}
			set {
				resourceCulture = value;
			}
		}

		internal static System.Drawing.Bitmap arrow_000_medium {
			get {
				object obj = ResourceManager.GetObject("arrow_000_medium", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap arrow_180_medium {
			get {
				object obj = ResourceManager.GetObject("arrow_180_medium", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap CopyHS {
			get {
				object obj = ResourceManager.GetObject("CopyHS", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap cur_add {
			get {
				object obj = ResourceManager.GetObject("cur_add", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap cur_remove {
			get {
				object obj = ResourceManager.GetObject("cur_remove", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap cursor {
			get {
				object obj = ResourceManager.GetObject("cursor", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap DeleteHS {
			get {
				object obj = ResourceManager.GetObject("DeleteHS", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap ellipses {
			get {
				object obj = ResourceManager.GetObject("ellipses", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap empty1x16 {
			get {
				object obj = ResourceManager.GetObject("empty1x16", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap eyes_bothClosed {
			get {
				object obj = ResourceManager.GetObject("eyes_bothClosed", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap eyes_bothOpen {
			get {
				object obj = ResourceManager.GetObject("eyes_bothOpen", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap gr0 {
			get {
				object obj = ResourceManager.GetObject("gr0", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap gr1 {
			get {
				object obj = ResourceManager.GetObject("gr1", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap gr2 {
			get {
				object obj = ResourceManager.GetObject("gr2", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap gr3 {
			get {
				object obj = ResourceManager.GetObject("gr3", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap help {
			get {
				object obj = ResourceManager.GetObject("help", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap img1 {
			get {
				object obj = ResourceManager.GetObject("img1", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap img2 {
			get {
				object obj = ResourceManager.GetObject("img2", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap img3 {
			get {
				object obj = ResourceManager.GetObject("img3", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap info {
			get {
				object obj = ResourceManager.GetObject("info", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap lockClose {
			get {
				object obj = ResourceManager.GetObject("lockClose", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap lockOpen {
			get {
				object obj = ResourceManager.GetObject("lockOpen", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap NC_btn_cancel_16 {
			get {
				object obj = ResourceManager.GetObject("NC_btn_cancel_16", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap NC_btn_help_16 {
			get {
				object obj = ResourceManager.GetObject("NC_btn_help_16", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap NC_btn_ok_yes_16 {
			get {
				object obj = ResourceManager.GetObject("NC_btn_ok_yes_16", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static string NCDIGGER_DefaultDef {
			get {
				return ResourceManager.GetString("NCDIGGER_DefaultDef", resourceCulture);
			}
		}
		
		internal static System.Drawing.Bitmap PasteHS {
			get {
				object obj = ResourceManager.GetObject("PasteHS", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap plus_green2 {
			get {
				object obj = ResourceManager.GetObject("plus_green2", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap refresh {
			get {
				object obj = ResourceManager.GetObject("refresh", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap surface_cyan {
			get {
				object obj = ResourceManager.GetObject("surface_cyan", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
	}
}
