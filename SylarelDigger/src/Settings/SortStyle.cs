using MultiLang;
using NETUtils.GUI.PropertyGridUtils.TypeConvertors;
using System.ComponentModel;
namespace Sylarel.Digger.Settings
{
    /// <summary>
    /// Values appear in the property grid through their localised descriptions.
    /// </summary>
    [TypeConverter(typeof(NETEnumConverter))]
    public enum SortStyle
    {
        /// <summary>
        /// Seçim sırasına göre
        /// </summary>
        [ml_Description(130, "Seçim Sırasına Göre")]
        Selection = 0,
        /// <summary>
        /// Nesne adına göre
        /// </summary>
        [ml_Description(131, "Nesne Adına Göre")]
        Name = 1,
    }
}
