// Stand-in for the host maker's NETUtils library: small extension helpers on strings, numbers and collections (own code written from the module's calls).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using static NETUtils.SettingsNET;

namespace NETUtils
{
    /// <summary>
    /// Extension helpers over strings, numbers, colours and collections, many of which turn a null
    /// input into an empty string, an empty sequence or a default value instead of throwing. They
    /// are built only on the base class library, plus the epsilon and sensibility settings the file
    /// imports.
    /// </summary>
    public static class SystemExtensions
    {
        internal static string NormPath(string fn) => Path.DirectorySeparatorChar == '\\' ? fn : fn?.Replace('\\', Path.DirectorySeparatorChar);

        public static string NullProof(this string s) => s ?? "";
        public static IEnumerable<T> NullProof<T>(this IEnumerable<T> s) => s ?? Enumerable.Empty<T>();
        public static IEnumerable<T> NullProofItems<T>(this IEnumerable<T> s) where T : class => s.NullProof().Where(a => a != null);
        public static bool IsNullOrEmpty2(this string s) => string.IsNullOrEmpty(s);
        public static bool IsNullOrEmpty2(this string s, bool trim) => string.IsNullOrEmpty(trim ? s?.Trim() : s);
        public static bool IsNullOrEmpty_Trim(this string s) => string.IsNullOrEmpty(s?.Trim());
        public static string FormatWith(this string f, params object[] args) => string.Format(f, args);
        public static bool Equals2(this string a, string b, StringComparison c) => string.Equals(a ?? "", b ?? "", c);
        public static string ReplaceFirst(this string s, string old, string with)
        {
            var i = string.IsNullOrEmpty(old) ? -1 : s.IndexOf(old, StringComparison.Ordinal);
            return i < 0 ? s : s.Substring(0, i) + with + s.Substring(i + old.Length);
        }
        /// <summary>Case-aware match where the star text stands for any run of characters.</summary>
        public static bool StarEquivalent(this string s, string pattern, StringComparison c, string star)
        {
            var rx = "^" + string.Join(".*", (pattern ?? "").Split(new[] { star }, StringSplitOptions.None).Select(Regex.Escape)) + "$";
            var ic = c == StringComparison.CurrentCultureIgnoreCase || c == StringComparison.InvariantCultureIgnoreCase || c == StringComparison.OrdinalIgnoreCase;
            return Regex.IsMatch(s ?? "", rx, ic ? RegexOptions.IgnoreCase : RegexOptions.None);
        }
        public static bool FileExists(this string fn) => !string.IsNullOrEmpty(fn) && File.Exists(NormPath(fn));

        public static bool Equivalent(this double a, double b, double tol) => Math.Abs(a - b) <= tol;
        public static bool IsZero(this double a) => Math.Abs(a) <= gEps;
        public static bool IsZero2(this double a, double tol) => Math.Abs(a) <= tol;
        const double gEps = Geometry.gConstants.Epsilon;

        static int decimals(SylarelSensibilityType st)
        {
            if ((st & SylarelSensibilityType.sens10000) != 0) return 4;
            if ((st & SylarelSensibilityType.sens100) != 0 || (st & SylarelSensibilityType.Height) != 0) return 2;
            if ((st & SylarelSensibilityType.sens1) != 0) return 0;
            return 3;
        }
        public static string ToString2(this double v, SylarelSensibilityType st) => v.ToString("F" + decimals(st), CultureInfo.InvariantCulture);
        /// <summary>Lengths in the drawing's working unit (metres), three decimals.</summary>
        public static string ToString_ConvertToSylarelWorkingUnit(this double v, Sylarel.Interop.Extensions.NMath.NcUnitType unit = Sylarel.Interop.Extensions.NMath.NcUnitType.AU_LENGTH)
            => v.ToString("F3", CultureInfo.InvariantCulture);

        public static bool HasItem<T>(this IEnumerable<T> s) => s != null && s.Any();
        public static int Count2<T>(this IEnumerable<T> s) => s == null ? 0 : s.Count();
        public static bool CountIsMoreThan<T>(this IEnumerable<T> s, int n) => s != null && s.Skip(n).Any();
        public static T Last2<T>(this IEnumerable<T> s) => s == null ? default(T) : s.LastOrDefault();
        public static T GetItem<T>(this IEnumerable<T> s, int i) => s == null || i < 0 ? default(T) : s.Skip(i).FirstOrDefault();
        public static T MostCommon<T>(this IEnumerable<T> s) => s.GroupBy(a => a).OrderByDescending(g => g.Count()).Select(g => g.Key).FirstOrDefault();
        public static List<T> ToList2<T>(this IEnumerable<T> s, bool copy) => s == null ? new List<T>() : (!copy && s is List<T> l ? l : s.ToList());
        public static IEnumerable<T> GetEnumerable<T>(this IEnumerable<T> s) => s.NullProof();
        public static IEnumerable<TOut> ConvertAll2_IEnumerable<TIn, TOut>(this IEnumerable<TIn> s) => s.NullProof().Cast<object>().Select(a => (TOut)a);
        public static List<TOut> ConvertAll2<TIn, TOut>(this IEnumerable<TIn> s) => s.ConvertAll2_IEnumerable<TIn, TOut>().ToList();
        public static IEnumerable<T> GetAllItems<T>(this IEnumerable<IEnumerable<T>> s, bool distinct)
        {
            var r = s.NullProof().SelectMany(a => a.NullProof());
            return distinct ? r.Distinct() : r;
        }
        public static IEnumerable<T> DistinctBy<T, K>(this IEnumerable<T> s, Func<T, K> key)
        {
            var seen = new HashSet<K>();
            foreach (var a in s) if (seen.Add(key(a))) yield return a;
        }
        public static void SortBy_ToString<T>(this List<T> l) => l.Sort((a, b) => string.Compare(a?.ToString(), b?.ToString(), StringComparison.CurrentCulture));
        public static void RemoveLast<T>(this List<T> l) { if (l.Count > 0) l.RemoveAt(l.Count - 1); }
        /// <summary>Keeps the first of equal items (strings compared without case when ignoreCase).</summary>
        public static void RemoveDuplicated(this List<string> l, bool ignoreCase)
        {
            var seen = new HashSet<string>(ignoreCase ? StringComparer.CurrentCultureIgnoreCase : StringComparer.CurrentCulture);
            l.RemoveAll(a => !seen.Add(a ?? ""));
        }
        public static void AddOrReplace<K, V>(this IDictionary<K, V> d, K key, V value) => d[key] = value;
        public static void AddRangeConv<TOut, TIn>(this ICollection<TOut> c, IEnumerable<TIn> items) { foreach (var a in items.NullProof()) c.Add((TOut)(object)a); }
        public static bool Has<T>(this T v, T flag) where T : struct, Enum => v.HasFlag(flag);
        /// <summary>The colour with its HSL lightness set to brightness (0..1).</summary>
        public static System.Drawing.Color SetBrightness2(this System.Drawing.Color c, double brightness)
        {
            double h = c.GetHue() / 360, s = c.GetSaturation(), l = Math.Max(0, Math.Min(1, brightness));
            double q = l < 0.5 ? l * (1 + s) : l + s - l * s, p = 2 * l - q;
            int ch(double t) { t = t < 0 ? t + 1 : t > 1 ? t - 1 : t; var v = t < 1 / 6.0 ? p + (q - p) * 6 * t : t < 0.5 ? q : t < 2 / 3.0 ? p + (q - p) * (2 / 3.0 - t) * 6 : p; return (int)Math.Round(v * 255); }
            return System.Drawing.Color.FromArgb(c.A, ch(h + 1 / 3.0), ch(h), ch(h - 1 / 3.0));
        }
        public static string ToHtml(this System.Drawing.Color c) => $"#{c.R:X2}{c.G:X2}{c.B:X2}";
    }

    public static class SystemCollectionsGenericExtensions
    {
        public static List<T> AddRange2<T>(this List<T> l, IEnumerable<T> items) { l.AddRange(items.NullProof()); return l; }
        public static string CombineItems2(this IEnumerable<string> items, string sep) => string.Join(sep, items.NullProof());
    }
}
