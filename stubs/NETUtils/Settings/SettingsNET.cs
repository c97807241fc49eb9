// Stand-in for the host maker's NETUtils library: global settings kept in a file under the data path (own code written from the module's calls).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;

namespace NETUtils
{
    /// <summary>
    /// Named values (GL_GetVariable / GL_SetVariable) kept as "name=value" lines in GL_Variables.txt
    /// under defaultDataPath: $SYLAREL_DATA_PATH when set, else ~/.sylarel/data, made on demand.
    /// </summary>
    public static class SettingsNET
    {
        /// <summary>How many decimals a value is shown and asked with; zero_allowed lets a dialog accept 0.</summary>
        [Flags]
        public enum SylarelSensibilityType { sens1 = 1, sens100 = 4, sens10000 = 16, Height = 0x40, Sensibility_Minimum_Print = 0x80, zero_allowed = 0x100 }

        public static string defaultDataPath
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("SYLAREL_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".sylarel", "data");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        static string file => Path.Combine(defaultDataPath, "GL_Variables.txt");
        static readonly object sync = new object();

        static Dictionary<string, string> load()
        {
            var d = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (File.Exists(file))
                foreach (var l in File.ReadAllLines(file))
                {
                    var i = l.IndexOf('=');
                    if (i > 0) d[l.Substring(0, i)] = Uri.UnescapeDataString(l.Substring(i + 1));
                }
            return d;
        }

        public static T GL_GetVariable<T>(string name, T defaultValue)
        {
            lock (sync)
            {
                if (!load().TryGetValue(name, out var s)) return defaultValue;
                try
                {
                    var conv = TypeDescriptor.GetConverter(typeof(T));
                    return (T)conv.ConvertFromString(null, CultureInfo.InvariantCulture, s);
                }
                catch (Exception) { return defaultValue; }
            }
        }
        public static void GL_SetVariable<T>(string name, T value)
        {
            lock (sync)
            {
                var d = load();
                d[name] = TypeDescriptor.GetConverter(typeof(T)).ConvertToString(null, CultureInfo.InvariantCulture, value);
                File.WriteAllLines(file, d.Select(kv => kv.Key + "=" + Uri.EscapeDataString(kv.Value ?? "")));
            }
        }
    }
}
