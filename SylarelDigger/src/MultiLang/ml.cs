/*
 * Fetches localized UI strings by numeric ID from the assembly's embedded MultiLang resources. It
 * also wraps that lookup in category, display-name and description attributes, so property texts
 * come out in the current UI culture. ml_UseCulture sets that culture for the calling thread only,
 * and lookups take whatever UI culture the thread has at that moment.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading;
using NETUtils;


namespace MultiLang
{
    internal class ml
    {
        private static string RootNamespace = "Sylarel.Digger";
        private static ResourceManager ResMgr;

        static public string[] SupportedCultures = { "en", "pl", "ru", "tr", "az-Latn-AZ" };

        static ml()
        {
            // RootNamespace is a fixed non-empty value, so the resource base name used is
            // "Sylarel.Digger.MultiLang".
            if (RootNamespace.Length > 0)
                ResMgr = new ResourceManager(RootNamespace + ".MultiLang", System.Reflection.Assembly.GetExecutingAssembly());
            else
                ResMgr = new ResourceManager("MultiLang", System.Reflection.Assembly.GetExecutingAssembly());
        }

        internal static void ml_UseCulture(CultureInfo ci)
        {
            Thread.CurrentThread.CurrentUICulture = ci;
        }


        //== STRING
        internal static string ml_string(int StringID, string Text)
        {
            return ml_resource(StringID);
        }

        internal static string ml_resource(int StringID)
        {
            // The key is the ID with an underscore prefix; for example, ID 12 reads the resource
            // named "_12".
            return ResMgr.GetString("_" + StringID);
        }
    }


    //== .NET Attribute overwriting
    internal class ml_CategoryAttribute : CategoryAttribute
    {
        /// <summary>
        /// The text is resolved when the attribute instance is built through reflection, so the
        /// thread's UI culture at that moment decides the language.
        /// </summary>
        internal ml_CategoryAttribute(int StringID, string Text)
            : base(ml.ml_string(StringID, Text))
        {
        }
    }

    internal class ml_DisplayNameAttribute : DisplayNameAttribute
    {
        internal ml_DisplayNameAttribute(int StringID, string Text)
            : base(ml.ml_string(StringID, Text))
        {
        }
    }
    internal class ml_DescriptionAttribute : DescriptionAttribute
    {
        public ml_DescriptionAttribute(int StringID, string Text)
            : base(ml.ml_string(StringID, Text))
        {
        }
    }
}
