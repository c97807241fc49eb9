// Stand-in for the host's NETUtils library: relative-definition text and its details (own code written from the module's calls).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace NETUtils.Geometry.Relative
{
    public enum LoadingMode { Complete }

    /// <summary>One side of a definition: details separated by ';' (grammar in README.md).</summary>
    public class RelativeDefinition
    {
        string _text = "";
        readonly List<IRelativeDetail> _details = new List<IRelativeDetail>();

        public string AllText => _text;

        /// <summary>Copies, so callers changing a detail (e.g. its Code) do not change the definition.</summary>
        public List<IRelativeDetail> Details => _details.Select(a => (IRelativeDetail)a.Clone()).ToList();

        public void LoadFrom(string text, LoadingMode mode)
        {
            _text = text ?? "";
            _details.Clear();
            foreach (var part in _text.Split(';', '\n', '\r'))
                if (part.Trim().Length > 0)
                    _details.Add(RelativeDetail.Parse(part.Trim()));
        }

        public override string ToString() => AllText;
    }

    public interface IRelativeDetail : ICloneable
    {
        string Code { get; set; }
        bool IsValid { get; }
        string Text { get; }
        /// <summary>From (0,0) to the end point (X: offset out from the line, Y: height).</summary>
        NETPolyLine PolyLine { get; }
        List<NETPoint> GetRelativePoints();
    }

    public abstract class RelativeDetail : IRelativeDetail
    {
        public string Code { get; set; } = "";
        public abstract bool IsValid { get; }
        protected abstract string Body { get; }
        public string Text => string.IsNullOrEmpty(Code) ? Body : Body + "," + Code;
        protected abstract void End(out double x, out double y);

        public List<NETPoint> GetRelativePoints()
        {
            // an invalid detail has no end point (NaN), so no caller mistakes it for a step
            double x = double.NaN, y = double.NaN;
            if (IsValid) End(out x, out y);
            return new List<NETPoint> { new NETPoint(0, 0, 0), new NETPoint(x, y, 0) };
        }

        public NETPolyLine PolyLine
        {
            get
            {
                var pts = GetRelativePoints();
                if (!string.IsNullOrEmpty(Code)) pts[1].Tags["RelativeDetail_Code"] = Code;
                return new NETPolyLine(pts);
            }
        }

        public object Clone() => MemberwiseClone();
        public override string ToString() => Text;

        internal static double Num(string s)
        {
            s = (s ?? "").Trim();
            if (s.Length > 0 && s[0] == '+') s = s.Substring(1);
            if (s.Length == 0 || !(char.IsDigit(s[0]) || s[0] == '-' || s[0] == '.')) return double.NaN;
            return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) && !double.IsInfinity(v) ? v : double.NaN;
        }
        internal static bool Ok(params double[] v) => v.All(a => !double.IsNaN(a));

        /// <summary>Angle text "45D" (degrees), "50G" (grads) or "45" (degrees) in degrees; NaN when it does not parse.</summary>
        internal static double AngleDeg(string s)
        {
            s = (s ?? "").Trim().ToUpperInvariant();
            double f = 1;
            if (s.EndsWith("D")) s = s.Substring(0, s.Length - 1);
            else if (s.EndsWith("G")) { s = s.Substring(0, s.Length - 1); f = 0.9; }
            return Num(s) * f;
        }
        internal static double Tan(double deg) => Math.Tan(deg * Math.PI / 180);

        public static IRelativeDetail Parse(string text)
        {
            var f = text.Split(',');
            string code(int from) => string.Join(",", f.Skip(from)).Trim();
            var a = f[0].Trim();
            if (a.StartsWith("Z=", StringComparison.OrdinalIgnoreCase))
            {
                var b = a.Substring(2);
                int i = b.IndexOfAny(new[] { 'Y', 'y', 'A', 'a' });
                if (i > 0)
                {
                    var z = b.Substring(0, i);
                    var down = char.ToUpperInvariant(b[i]) == 'A';
                    var rest = b.Substring(i + 1).Trim();
                    if (rest.StartsWith("@"))
                        return new RelativeDetail_Angle_LimitZ { LimitZ_Text = z, ToDown = down, Angle_Text = rest.Substring(1), Code = code(1) };
                    if (rest.StartsWith("%"))
                        return new RelativeDetail_Percentage_LimitZ { LimitZ_Text = z, ToDown = down, Percentage_Text = rest.Substring(1), Code = code(1) };
                    if (rest.Length == 0 && f.Length >= 2)
                        return new RelativeDetail_dXdZ_LimitZ { LimitZ_Text = z, ToDown = down, DeltaX_Text = f[1].Trim(), Code = code(2) };
                }
                return new RelativeDetail_Invalid(text);
            }
            int at = a.IndexOf('@');
            if (at >= 0)
                return new RelativeDetail_Angle { DeltaX_Text = a.Substring(0, at).Trim(), Angle_Text = a.Substring(at + 1).Trim(), Code = code(1) };
            if (f.Length >= 2)
                return new RelativeDetail_dXdZ { DeltaX_Text = a, DeltaZ_Text = f[1].Trim(), Code = code(2) };
            return new RelativeDetail_Invalid(text);
        }
    }

    /// <summary>A text that does not parse: kept as typed, never valid.</summary>
    public class RelativeDetail_Invalid : RelativeDetail
    {
        readonly string _text;
        public RelativeDetail_Invalid(string text) { _text = text; }
        public override bool IsValid => false;
        protected override string Body => _text;
        protected override void End(out double x, out double y) { x = y = double.NaN; }
    }

    /// <summary>"dX,dZ[,CODE]": offset dX out, height dZ.</summary>
    public class RelativeDetail_dXdZ : RelativeDetail
    {
        public string DeltaX_Text { get; set; } = "0";
        public string DeltaZ_Text { get; set; } = "0";
        public double DeltaX => Num(DeltaX_Text);
        public double DeltaZ => Num(DeltaZ_Text);
        public override bool IsValid => Ok(DeltaX, DeltaZ);
        protected override string Body => DeltaX_Text + "," + DeltaZ_Text;
        protected override void End(out double x, out double y) { x = DeltaX; y = DeltaZ; }
    }

    /// <summary>"dX@A[D|G][,CODE]": offset dX out at angle A above (negative: below) the horizontal.</summary>
    public class RelativeDetail_Angle : RelativeDetail
    {
        public string DeltaX_Text { get; set; } = "0";
        public string Angle_Text { get; set; } = "0D";
        public double DeltaX => Num(DeltaX_Text);
        public double Angle_InDegrees => AngleDeg(Angle_Text);
        public override bool IsValid => Ok(DeltaX, Angle_InDegrees) && Math.Abs(Angle_InDegrees) < 90;
        protected override string Body => DeltaX_Text + "@" + Angle_Text;
        protected override void End(out double x, out double y) { x = DeltaX; y = DeltaX * Tan(Angle_InDegrees); }
    }

    /// <summary>Common part of the "Z=&lt;level&gt;Y|A..." kinds: up (Y) or down (A) to LimitZ.</summary>
    public abstract class RelativeDetail_LimitZ : RelativeDetail
    {
        public string LimitZ_Text { get; set; } = "0";
        public double LimitZ => Num(LimitZ_Text);
        public bool ToDown { get; set; }
        protected string Head => "Z=" + LimitZ_Text + (ToDown ? "A" : "Y");
        protected double Sgn => ToDown ? -1 : 1;
    }

    /// <summary>"Z=200Y@45D[,CODE]": to level 200 at 45 degrees (G: grads). Nominal end point: height 1 on that slope.</summary>
    public class RelativeDetail_Angle_LimitZ : RelativeDetail_LimitZ
    {
        public string Angle_Text { get; set; } = "45D";
        public double Angle_InDegrees => AngleDeg(Angle_Text);
        public override bool IsValid => Ok(LimitZ, Angle_InDegrees) && Angle_InDegrees > 0 && Angle_InDegrees < 90;
        protected override string Body => Head + "@" + Angle_Text;
        protected override void End(out double x, out double y) { x = 1 / Tan(Angle_InDegrees); y = Sgn; }
    }

    /// <summary>"Z=200Y,75[,CODE]": to level 200 with a 75 offset. Nominal end point: (75, ±1).</summary>
    public class RelativeDetail_dXdZ_LimitZ : RelativeDetail_LimitZ
    {
        public string DeltaX_Text { get; set; } = "0";
        public double DeltaX => Num(DeltaX_Text);
        public override bool IsValid => Ok(LimitZ, DeltaX) && DeltaX >= 0;
        protected override string Body => Head + "," + DeltaX_Text;
        protected override void End(out double x, out double y) { x = DeltaX; y = Sgn; }
    }

    /// <summary>"Z=100A%100[,CODE]": to level 100 at a 100 % slope. Nominal end point: height 1 on that slope.</summary>
    public class RelativeDetail_Percentage_LimitZ : RelativeDetail_LimitZ
    {
        public string Percentage_Text { get; set; } = "100";
        public double Percentage => Num(Percentage_Text);
        public override bool IsValid => Ok(LimitZ, Percentage) && Percentage > 0;
        protected override string Body => Head + "%" + Percentage_Text;
        protected override void End(out double x, out double y) { x = 100 / Percentage; y = Sgn; }
    }
}
