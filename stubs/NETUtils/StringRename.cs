// Stand-in for the host's NETUtils library: the next free name for a name (own code written from the module's calls).
using System.Text.RegularExpressions;

namespace NETUtils
{
    public static class StringRenameExtensions
    {
        /// <summary>"KP_1" gives "KP_2"; a name without a trailing number gets "_1".</summary>
        public static string Rename(this string name)
        {
            var m = Regex.Match(name ?? "", @"^(.*?)(\d+)$");
            return m.Success ? m.Groups[1].Value + (long.Parse(m.Groups[2].Value) + 1) : name + "_1";
        }
    }
}
