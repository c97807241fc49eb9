/*
 * Builds surfaces and surface models for the digger from layer sets. Raw surfaces come from all
 * layers, from the object-name layers, or from named digger layers. Terrain surfaces come from the
 * cut and fill layers, plus the out layer when asked. GetSurModel merges a terrain item,
 * fixed-elevation items and a combined apply item into the model loaded for those layers, then
 * sorts it.
 */
namespace Sylarel.Digger.Surface {
	using Sylarel.Digger.Properties;
	using Sylarel.Interop;
	using Sylarel.Interop.NcApi;
	using Sylarel.Surface;
	using Sylarel.Surface.Model;
	using NETUtils;
	using NETUtils.Geometry;
	using NETUtils.SylarelInterop;
	using System.Collections.Generic;
	using System.Linq;
	internal static class DiggerSurfaceManager {
		#region Yüzey Modeli Oluşturan Metodlar
		internal static NETSurface GetSurface_OnOpen_All() {
			return SylarelModelHelper.GetSylarelModel(DiggerManager.NC.Sylarel.GetLayerIndexes_Enumerable(LayerQueryStyle.All).ToArray());
		}
		internal static NETSurface GetSurface_OnOpen_ObjNameLayers() {
			return SylarelModelHelper.GetSylarelModel(DiggerManager.DefaultObjNameLayers(false));
		}
		internal static NETSurface GetSurface(params DiggerManager.DiggerLayer[] layers) {
			List<string> lrs = new List<string>();
			foreach (var l in layers)
				lrs.Add(DiggerManager.GetLayerName(l));
			return SylarelModelHelper.GetSylarelModel(lrs, false);
		}
		internal static NETSurface GetTerrain_IncludeOut(List<NETPolyLine_Complex> filters) {
			return Sylarel.Surface.Model.SurfaceModel.FindDefaultTerrainItem(GetApplyLayerNames(true).ToArray()).GetSurface(false, filters);
		}
		internal static NETSurface GetTerrain_ExcludeOut(List<NETPolyLine_Complex> filters) {
			return Sylarel.Surface.Model.SurfaceModel.FindDefaultTerrainItem(GetApplyLayerNames(false).ToArray()).GetSurface(false, filters);
		}
		/// <summary>
		/// Yields the cut layer name, then the fill layer name, and then the out layer name only
		/// when includeOut is true.
		/// </summary>
		internal static IEnumerable<string> GetApplyLayerNames(bool includeOut) {
			yield return DiggerManager.GetLayerName(DiggerManager.DiggerLayer.Surface_Cut);
			yield return DiggerManager.GetLayerName(DiggerManager.DiggerLayer.Surface_Fill);
			if (includeOut)
				yield return DiggerManager.GetLayerName(DiggerManager.DiggerLayer.Surface_Out);
		}
		internal static string SurName_Terrain {
			get { return SurfaceModel.DefaultTerrainItemName; }
		}
		internal static string SurName_Apply {
			get { return SurfaceManager.SurName_Apply; }
		}
		internal static string SurName_ZeroZ {
			get { return SurfaceManager.SurName_ZeroZ; }
		}
		/// <summary>
		/// A null arr adds no fixed-elevation items; each given item gets the filter text Z=
		/// followed by its formatted elevation.
		/// </summary>
		internal static SurfaceModel GetSurModel(bool includeOut, params SurZeroZItem[] arr) {
			var mNCZ = new SurfaceModel();
			mNCZ.Add(Sylarel.Surface.Model.SurfaceModel.FindDefaultTerrainItem(GetApplyLayerNames(includeOut).ToArray()));
			if (arr != null) {
				foreach (var v in arr)
					mNCZ.Add(new Sylarel.Surface.Model.SurfaceModelItem(true, v.Name, "Z={0}".FormatWith(v.ZeroZ.ToString2(NETUtils.SettingsNET.SylarelSensibilityType.Sensibility_Minimum_Print))));
			}
			bool found;
			var ls = SystemCollectionsGenericExtensions.AddRange2(new List<string>(), new string[] {
				DiggerManager.GetLayerName(DiggerManager.DiggerLayer.Surface_Cut),
				DiggerManager.GetLayerName(DiggerManager.DiggerLayer.Surface_Fill)
			});
			if (includeOut)
				ls.Add(DiggerManager.GetLayerName(DiggerManager.DiggerLayer.Surface_Out));
			// The apply item's filter joins the layer names with plus signs, so cut and fill alone
			// give cutName+fillName.
			mNCZ.Add(new Sylarel.Surface.Model.SurfaceModelItem(true, DiggerSurfaceManager.SurName_Apply, SystemCollectionsGenericExtensions.CombineItems2(ls, "+")));
			var mNC = Sylarel.Surface.Model.SurfaceModel.LoadFromNCZ(ls.ToArray());
			// Reversing [terrain, z1, z2, apply] to [apply, z2, z1, terrain] means that inserting
			// each missing item at index zero restores the order terrain, z1, z2, apply ahead of
			// the loaded items.
			mNCZ.Reverse();
			foreach (var a in mNCZ) {
				found = false;
				// An item already present under that name only receives the new filter, and only
				// its first match is changed.
				foreach (var b in mNC.GetItemsByName(a.Name)) {
					b.Filter = a.Filter;
					found = true;
					break;
				}
				if (!found)
					mNC.Insert(0, a);
			}
			sort(mNC);
			return mNC;
		}
		private static void sort(SurfaceModel mNCZ) {
			string top = SurName_Terrain;
			string bottom = SurName_Apply;
			// Terrain comes before other items and apply after them, while two items that both
			// have a static Z sort by descending elevation, so Z=12 comes before Z=5. Any other
			// pair compares equal.
			mNCZ.Sort((a, b) => {
				double v;
				double v2;
				if (!object.ReferenceEquals(a, b)) {
					if (!top.Equals(a.Name, System.StringComparison.CurrentCultureIgnoreCase)) {
						if (!bottom.Equals(a.Name, System.StringComparison.CurrentCultureIgnoreCase)) {
							if (!top.Equals(b.Name, System.StringComparison.CurrentCultureIgnoreCase)) {
								if (!bottom.Equals(b.Name, System.StringComparison.CurrentCultureIgnoreCase)) {
									if (a.IsStaticZ(out v) && b.IsStaticZ(out v2))
										return v.CompareTo(v2) * -1;
								}
								else
									return -1;
							}
							else
								return 1;
						}
						else
							return 1;
					}
					else
						return -1;
				}
				return 0;
			});
		}
		#endregion
	}
}
