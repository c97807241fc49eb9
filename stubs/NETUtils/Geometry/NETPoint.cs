// Stand-in for the host maker's NETUtils library: 3D point with tags (own code written from the module's calls).
using System;
using System.Collections.Generic;

namespace NETUtils.Geometry
{
    public class NETPoint
    {
        public double X, Y, Z;
        Dictionary<string, object> _tags;
        public Dictionary<string, object> Tags => _tags ?? (_tags = new Dictionary<string, object>());
        public object Tag { get; set; }
        // Drawing hints read by the graph panel.
        public double Graph_ExtraRadius { get; set; }
        public bool Graph_IsScaleIndependent { get; set; }

        public NETPoint() { }
        public NETPoint(double x, double y, double z = 0) { X = x; Y = y; Z = z; }

        public NETPoint GetCopy()
        {
            var p = (NETPoint)MemberwiseClone();
            if (_tags != null) p._tags = new Dictionary<string, object>(_tags);
            return p;
        }
        public object CloneShallow() => GetCopy();
        public void SetValues_OnlyXYZ(NETPoint p) { X = p.X; Y = p.Y; Z = p.Z; }
        public double DistanceTo_Squared(NETPoint p) => (X - p.X) * (X - p.X) + (Y - p.Y) * (Y - p.Y);
        public double DistanceTo(NETPoint p) => Math.Sqrt(DistanceTo_Squared(p));
        public double DistanceTo3D_Squared(NETPoint p) => DistanceTo_Squared(p) + (Z - p.Z) * (Z - p.Z);
        public bool Equals2D(NETPoint p, double tol = gConstants.Epsilon) => DistanceTo_Squared(p) <= tol * tol;
        public bool Equals3D(NETPoint p, double tol = gConstants.Epsilon) => DistanceTo3D_Squared(p) <= tol * tol;

        /// <summary>Turns the point around the vertical axis through c.</summary>
        public void Rotate_Zaxis_InDegrees(NETPoint c, double deg)
        {
            double a = deg * Math.PI / 180, dx = X - c.X, dy = Y - c.Y;
            X = c.X + dx * Math.Cos(a) - dy * Math.Sin(a);
            Y = c.Y + dx * Math.Sin(a) + dy * Math.Cos(a);
        }
        public static NETPoint operator +(NETPoint a, NETPoint b) => new NETPoint(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static NETPoint operator -(NETPoint a, NETPoint b) => new NETPoint(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static NETPoint operator *(NETPoint a, double f) => new NETPoint(a.X * f, a.Y * f, a.Z * f);
        public override string ToString() => $"{X:0.###},{Y:0.###},{Z:0.###}";
    }

    public static class gConstants
    {
        public const double Epsilon = 1e-6;
    }
}
