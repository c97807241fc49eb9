/*
 * Runs the digger's section command by handing the surface library's section builder a set of
 * callbacks bound to digger data. These cover axis selection, terrain with and without
 * out-of-limit parts, zero-level surfaces, selected and out-of-limit highlighters, and line-layer
 * indexes. The only state kept between calls is the cached selector.
 */
using System.Collections.Generic;
using MultiLang;
using Sylarel.Digger.Section;
using Sylarel.Digger.Utils;
using Sylarel.Digger.Volume;
using Sylarel.Digger.Surface;
using NETUtils;
using NETUtils.Geometry;
using Sylarel.Surface.Section;
using Sylarel.Surface;

namespace Sylarel.Digger.Section
{
    public static class SectionManager
    {
        #region MyRegion

        /// <summary>
        /// The selector delegate is built once and cached for every later BuildSection call.
        /// </summary>
        static axesSelectorHandler axesSelector = null;
        #endregion
        /// <summary>
        /// Each callback is passed unevaluated, so terrain, surfaces, highlighters and layer
        /// indexes are read only when the section builder invokes them, not at this call.
        /// </summary>
        public static void BuildSection(string cmdCaption)
        {
            if (axesSelector == null)
            {
                // The selector returns no highlighters; only the chosen axes matter for the
                // section.
                axesSelector = (out IEnumerable<NETUtils.Highlight.NETHighlighter> his) =>
                {
                    his = null;
                    // The chosen axes come straight from VolManager's selection, and the null
                    // argument is passed through unchanged.
                    return VolManager.SelectAxesFromSylarel(ml.ml_string(132, "Enkesitleri çizdirilecek tanımları seçin..."), null);
                };
            }
            Sylarel.Surface.Section.SectionManager.BuildSection(
                       cmdCaption,
                       axesSelector,
                       () =>
                       {
                           // This callback uses the terrain that leaves out-of-limit parts out,
                           // while the including variant is handed over later as a method group.
                           return Sylarel.Digger.Surface.DiggerSurfaceManager.GetTerrain_ExcludeOut(null);
                       },
                       Constants.LAYERNAMELINES_PREFIX + "*",
                       Constants.LAYERNAMELINES_PREFIX + "*",
                       (uint)(DefType.Plat_Left | DefType.Plat_Right | DefType.Cut_Right),
                       "NCDIGGER",
                       (zeroZ) =>
                       {
                           // Every zero-level request builds a fresh surface model from one zero-Z
                           // item named SurName_ZeroZ at the requested elevation.
                           return DiggerSurfaceManager.GetSurModel(false,
                               new SurZeroZItem(DiggerSurfaceManager.SurName_ZeroZ, zeroZ));
                       },
                       () => { return DiggerManager.GetNETHighlighter(Sylarel.Surface.HighlightType.Selected); },
                       () => { return DiggerManager.GetNETHighlighter(Sylarel.Surface.HighlightType.OutOfLimit); },
                       Sylarel.Digger.Surface.DiggerSurfaceManager.GetTerrain_IncludeOut,
                       NetproManager.Manager,
                       () => { return DiggerManager.GetLinesLayerIndexes().ToArray(); },WAutoStyle.CmndName_RemoveAutoNames);


            // The section tab page is added only when running under the 77 variant.
            if (Shared.IsSylarel77)
                DiggerManager.AddSectionTabPage();
        }

    }
}
