/*
 * Holds this module's link to the platform host and its shared constants. A single
 * NetproManagerBase instance, of a private nested subclass, reports the module's DLL path (read
 * from DiggerManager), a fixed internal module name and a localized display name. Other code
 * reaches the host's file names through it; PD_Chooser reads the project and definition file names
 * this way. Constants gathers object and layer name prefixes, command names and colors. Most of
 * the colors forward to SurfaceManager, so both modules show the same colors.
 */
using MultiLang;
using Sylarel.Surface;
using Netpro.PlatformDefinitions;
using Netpro.PlatformDefinitions.Controls;
using Netpro.PlatformDefinitions.PD_File;
using NETUtils;
using NETUtils.MathNET;
using System;
using System.Windows.Forms;

namespace Sylarel.Digger
{
    internal static class NetproManager
    {
        /// <summary>
        /// Created once at type initialization and shared by every caller.
        /// </summary>
        internal static NetproManagerBase Manager = new _NetproManager();

        class _NetproManager : NetproManagerBase
        {
            public override string ModuleDllPath { get { return DiggerManager.ModuleDllPath; } }

            public override string ModuleName { get { return "NCDIGGER"; } }

            /// <summary>
            /// A getter, so the localized name is looked up on each read.
            /// </summary>
            public override string ModuleGUIName { get { return ml.ml_string(104, "Excanet"); } }
        }

    }

    public static class Constants
    {
        #region Object
        internal const string OBJNAME_PREFIX = "KP_";

        public static string CmdName_ToGround { get { return ml.ml_string(11, "Araziye Uzat"); } }

        /// <summary>
        /// Unlike the other command names, this one does not go through ml.ml_string.
        /// </summary>
        public static string CmdName_ToGround_Segment { get { return "Araziye Uzat - Segment"; } }

        public static string CmdName_ToLine { get { return ml.ml_string(19, "Objeye Uzat"); } }
        #endregion

        #region Layer
        /// <summary>
        /// These readonly fields are set once at type initialization, so they keep whatever text
        /// ml.ml_string returned at that time, while the const prefixes are fixed at compile time.
        /// </summary>
        internal static readonly string CODE_START = ml.ml_string(42, "BAŞLANGIÇ");
        internal static readonly string LAYERNAMESURFACE_PREFIX = "KP_YÜZEY";
        internal static readonly string LAYERNAMELINES_PREFIX = ml.ml_string(44, "KPÇİZ_");
        internal static readonly string LAYERNAMELINES_GROUP = ml.ml_string(45, "@KPÇİZ");
        internal static readonly string LAYERNAMEHATCH_PREFIX = ml.ml_string(46, "KPŞEV_");
        internal static readonly string LAYERNAMEHATCH_GROUP = ml.ml_string(47, "@KPŞEV");
        internal const string LAYERNAME_PREFIX = "KP_";
        internal const string LAYERNAME_GROUP = "@KP";
        /// <summary>
        /// Built by joining the "KP_" prefix with the localized suffix.
        /// </summary>
        internal static readonly string LAYERNAME_AXIS = LAYERNAME_PREFIX + ml.ml_string(220, "ENKESİT");
        #endregion

        #region Color

        internal static System.Drawing.Color COL_Platform { get { return SurfaceManager.COL_Platform; } }

        internal static System.Drawing.Color COL_Cut { get { return SurfaceManager.COL_Cut; } }

        internal static System.Drawing.Color COL_Fill { get { return SurfaceManager.COL_Fill; } }

        /// <summary>
        /// COL_Out is fixed here and COL_NoData comes from Shared; the other colors read
        /// SurfaceManager on each access.
        /// </summary>
        internal static System.Drawing.Color COL_Out { get { return System.Drawing.Color.YellowGreen; } }

        internal static System.Drawing.Color COL_NoData { get { return Shared.NcIconColor_DarkBlue; } }

        internal static System.Drawing.Color COL_Terrain_3D { get { return SurfaceManager.COL_Terrain_3D; } }

        internal static System.Drawing.Color COL_Terrain_CrossSection { get { return SurfaceManager.COL_Terrain_CrossSection; } }

        internal static System.Drawing.Color COL_Apply { get { return SurfaceManager.COL_Apply; } }

        internal static System.Drawing.Color COL_ZeroZ { get { return SurfaceManager.COL_ZeroZ; } }

        internal static System.Drawing.Color COL_Lines { get { return SurfaceManager.COL_Lines; } }


        #endregion
    }
}
