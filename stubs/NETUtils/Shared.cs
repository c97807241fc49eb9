// Stand-in for the host maker's NETUtils library: the static helpers of NETUtils.Shared that do not touch the host (own code written from the module's calls).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace NETUtils
{
    public static partial class Shared
    {
        public static IEnumerable<T> GetEnumerable<T>(params T[] items) => items ?? new T[0];

        public static double Conv_DegreesToRadians(double d) => d * Math.PI / 180;
        public static double Conv_RadiansToDegrees(double r) => r * 180 / Math.PI;
        /// <summary>Slope as a ratio (1.0 = 100 %) to its angle.</summary>
        public static double Conv_SlopeToRadians(double slope) => Math.Atan(slope);

        /// <summary>Culture-independent text of a number that reads back exactly enough (no exponent).</summary>
        public static string ConvertToString(this double v) => v.ToString("0.##########", CultureInfo.InvariantCulture);
        public static string ConvertToString(this double v, SettingsNET.SylarelSensibilityType st) => v.ToString2(st);

        public static string GetFileNameWithoutExtension(string fn) => Path.GetFileNameWithoutExtension((fn ?? "").Replace('\\', Path.DirectorySeparatorChar));

        public static void Save2File(string fn, string text)
        {
            fn = SystemExtensions.NormPath(fn);
            var dir = Path.GetDirectoryName(fn);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(fn, text ?? "");
        }

        public static string Serialize2XML(object o)
        {
            using (var sw = new StringWriter(CultureInfo.InvariantCulture))
            {
                new XmlSerializer(o.GetType()).Serialize(sw, o);
                return sw.ToString();
            }
        }
        public static bool TryDeserializeFromXML<T>(string xml, out T res)
        {
            res = default(T);
            try
            {
                if (string.IsNullOrEmpty(xml)) return false;
                using (var sr = new StringReader(xml)) res = (T)new XmlSerializer(typeof(T)).Deserialize(sr);
                return res != null;
            }
            catch (Exception) { res = default(T); return false; }
        }
        public static bool TryDeserializeFromFile<T>(string fn, out T res)
        {
            res = default(T);
            fn = SystemExtensions.NormPath(fn);
            return File.Exists(fn) && TryDeserializeFromXML(File.ReadAllText(fn), out res);
        }
        public static void SerializeToFile(this object o, string fn) => Save2File(fn, Serialize2XML(o));
        public static T NETClone_ByXMLSerialization<T>(this T o)
        {
            TryDeserializeFromXML<T>(Serialize2XML(o), out var r);
            return r;
        }
        /// <summary>Copies the public read/write properties and public fields of the static type T from src onto dst
        /// (what a derived object adds, e.g. a segment index, is not copied).</summary>
        public static void NETCloneTo<T>(this T src, T dst)
        {
            if (src == null || dst == null) return;
            foreach (var p in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance))
                if (p.CanRead && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0) p.SetValue(dst, p.GetValue(src));
            foreach (var f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (!f.IsInitOnly) f.SetValue(dst, f.GetValue(src));
        }

        internal sealed class ActionDisposable : IDisposable
        {
            Action a;
            public ActionDisposable(Action a) { this.a = a; }
            public void Dispose() { var x = a; a = null; x?.Invoke(); }
        }
    }
}
