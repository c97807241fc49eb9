// Stand-in for the host's NETUtils library: property-grid type converters (own code written from the module's calls).
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace NETUtils.GUI.PropertyGridUtils.TypeConvertors
{
    /// <summary>Shows an enum value by its DescriptionAttribute (the field name when it has none) and reads it back from either.</summary>
    public class NETEnumConverter : EnumConverter
    {
        public NETEnumConverter(Type type) : base(type) { }

        static string describe(Type t, object value)
        {
            var name = Enum.GetName(t, value);
            if (name == null) return value?.ToString();
            var a = t.GetField(name, BindingFlags.Public | BindingFlags.Static)?.GetCustomAttribute<DescriptionAttribute>();
            return a != null ? a.Description : name;
        }
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value != null && EnumType.IsInstanceOfType(value)) return describe(EnumType, value);
            return base.ConvertTo(context, culture, value, destinationType);
        }
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string s)
                foreach (var v in Enum.GetValues(EnumType))
                    if (string.Equals(describe(EnumType, v), s.Trim(), StringComparison.CurrentCultureIgnoreCase)) return v;
            return base.ConvertFrom(context, culture, value);
        }
    }
}
