// Stand-in for the host maker's NETUtils library: small helpers (progress bar, variable replacement, tuples, a no-op disposable) (own code written from the module's calls).
using System.Text.RegularExpressions;

namespace NETUtils.NMathUtils
{
    /// <summary>The host's progress bar: a caption and a running value between Minimum and Maximum (kept, not drawn).</summary>
    public static class ProgressbarNP
    {
        public static string Caption { get; private set; }
        public static int Minimum { get; private set; }
        public static int Maximum { get; private set; }
        public static int Value { get; set; }
        public static System.IDisposable Show_BeginBlock(string caption, int min, int max, int value)
        {
            Caption = caption; Minimum = min; Maximum = max; Value = value < min ? min : value;
            return new Shared.ActionDisposable(() => Caption = null);
        }
    }
}

namespace NETUtils.MathNET
{
    public static class MathParser
    {
        /// <summary>Replaces the variable where it stands alone (not inside a number or a word: "45D" keeps its D).</summary>
        public static string ReplaceVariable(string expr, string variable, string value)
            => expr == null ? null : Regex.Replace(expr, (char.IsLetterOrDigit(variable[0]) ? @"(?<![\w.])" : "") + Regex.Escape(variable) + @"(?![\w.])", value.Replace("$", "$$"));
    }
}

namespace NETUtils.Utils
{
    public class Tuple2<T1, T2>
    {
        public T1 Item1 { get; set; }
        public T2 Item2 { get; set; }
        public Tuple2(T1 a, T2 b) { Item1 = a; Item2 = b; }
    }
    /// <summary>A disposable that does nothing.</summary>
    public sealed class DummyDisposer : System.IDisposable { public void Dispose() { } }
    public static class Tuple2
    {
        public static Tuple2<T1, T2> Create<T1, T2>(T1 a, T2 b) => new Tuple2<T1, T2>(a, b);
    }
}
