using System;

namespace Sylarel.Digger.Utils
{
    /// <summary>
    /// Each side and kind uses its own bit so values can be OR-combined into one mask, such as the
    /// uint passed for sections.
    /// </summary>
    [Flags]
    enum DefType
    {
        /// <summary>
        /// Hiçbirşey
        /// </summary>
        None = 0,
        /// <summary>
        /// Sol platform
        /// </summary>
        Plat_Left = 1 << 0,
        /// <summary>
        /// Sağ platform
        /// </summary>
        Plat_Right = 1 << 1,
        /// <summary>
        /// Sol kazı
        /// </summary>
        Cut_Left = 1 << 2,
        /// <summary>
        /// Sağ kazı
        /// </summary>
        Cut_Right = 1 << 3,
        /// <summary>
        /// Sol dolgu
        /// </summary>
        Fill_Left = 1 << 4,
        /// <summary>
        /// Sağ dolgu
        /// </summary>
        Fill_Right = 1 << 5,

    }
}
