// Stand-in for the Sylarel host's command line (CommandManager): the command parser syntax registry (own code written from the module's calls).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace CommandManager.SylarelKomutSatiri.SylarelCommandParserFactory
{
    /// <summary>Syntax: literal words, then arguments "&lt;name:index:type&gt;", e.g. "DIGGER SURFACE &lt;tabakalar:0:string&gt;".</summary>
    public class SylarelCommandParser
    {
        static readonly SylarelCommandParser instance = new SylarelCommandParser();
        readonly List<string> syntaxes = new List<string>();
        public static SylarelCommandParser GetSylarelCommandParser() => instance;
        public void RegisterSyntax(string syntax) { if (!syntaxes.Contains(syntax)) syntaxes.Add(syntax); }
        public static string Literal(string syntax) => Regex.Replace(syntax, "<[^>]*>", "").Trim();
        /// <summary>The registered syntax whose literal part starts the line (longest first); its arguments by name.</summary>
        public bool TryParse(string line, out string literal, out Dictionary<string, string> args)
        {
            args = new Dictionary<string, string>();
            literal = syntaxes.Select(Literal).OrderByDescending(s => s.Length).FirstOrDefault(s => line.Trim().StartsWith(s, StringComparison.OrdinalIgnoreCase) && (line.Trim().Length == s.Length || char.IsWhiteSpace(line.Trim()[s.Length])));
            if (literal == null) return false;
            var lit = literal;
            var rest = line.Trim().Substring(lit.Length).Trim();
            var names = Regex.Matches(syntaxes.First(s => Literal(s) == lit), "<([^:>]*)").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            var vals = names.Count <= 1 ? new[] { rest } : rest.Split(new[] { ' ' }, names.Count, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < names.Count; i++) args[names[i]] = i < vals.Length ? vals[i] : "";
            return true;
        }
    }
}
