// Stand-in for the Netpro platform-definitions module: catalogue file and chooser (own code written from the module's calls).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Netpro.PlatformDefinitions.PD_File;
using Netpro.PlatformDefinitions.Controls;

namespace Netpro.PlatformDefinitions
{
    /// <summary>Chooses one definition text from the catalogue file, the project file and the custom categories.</summary>
    public class PD_Chooser
    {
        public List<PD_File_Category> CustomCategories { get; set; }

        /// <summary>rootCategoryFilter keeps the root categories of that name (any case); the side keeps categories
        /// of side 0 (both) or of that side. Cancel gives back initialDefinition and false.</summary>
        public bool Show(string prjFileName, int handle, string fileName, string rootCategoryFilter, string initialDefinition, Enum initialDisplaySide, out string result, string windowCaption)
        {
            int side = initialDisplaySide == null ? 0 : Convert.ToInt32(initialDisplaySide);
            var roots = PD_File_Category.Load(fileName).Concat(PD_File_Category.Load(prjFileName)).Concat(CustomCategories ?? new List<PD_File_Category>())
                .Where(c => string.IsNullOrEmpty(rootCategoryFilter) || string.Equals(c.Name, rootCategoryFilter, StringComparison.InvariantCultureIgnoreCase));
            var list = new List<KeyValuePair<string, PD_File_Definition>>();
            void walk(PD_File_Category c, string path)
            {
                if (c.Side != 0 && side != 0 && c.Side != side) return;
                path = path.Length == 0 ? c.Name : path + "/" + c.Name;
                foreach (var d in c.Definitions ?? new List<PD_File_Definition>()) list.Add(new KeyValuePair<string, PD_File_Definition>(path + "/" + d.Name, d));
                foreach (var s in c.SubCategories ?? new List<PD_File_Category>()) walk(s, path);
            }
            foreach (var r in roots) walk(r, "");
            int i = ChooserPrompt.Choose(string.IsNullOrEmpty(windowCaption) ? rootCategoryFilter : windowCaption, initialDefinition, list.Select(a => a.Key + " = " + a.Value.Text).ToList());
            result = i >= 0 && i < list.Count ? list[i].Value.Text : initialDefinition;
            return i >= 0 && i < list.Count;
        }
    }
}

namespace Netpro.PlatformDefinitions.PD_File
{
    public class PD_File_Definition
    {
        public string Name { get; set; }
        public string Statement { get; set; }
        /// <summary>The definition in the relative-definition text.</summary>
        public string Text { get; set; }
        public static PD_File_Definition Create(string text) => new PD_File_Definition { Text = text ?? "", Name = text ?? "" };
    }

    public class PD_File_Category
    {
        public string Name { get; set; }
        /// <summary>0: both sides, 1: left/out, 2: right/in.</summary>
        public int Side { get; set; }
        public List<PD_File_Category> SubCategories { get; set; } = new List<PD_File_Category>();
        public List<PD_File_Definition> Definitions { get; set; } = new List<PD_File_Definition>();

        /// <summary>Reads a catalogue file (format: stubs/Netpro/README.md); a missing file gives no categories.
        /// "[A]" opens root A, "[A/B]" its sub-category B ("[A] side=1" sets the side), "name | text | statement" a definition.</summary>
        public static List<PD_File_Category> Load(string path)
        {
            var roots = new List<PD_File_Category>();
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) return roots;
            PD_File_Category cur = null;
            foreach (var raw in File.ReadAllLines(path, Encoding.UTF8))
            {
                var line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (line.StartsWith("["))
                {
                    int e = line.IndexOf(']');
                    var names = line.Substring(1, (e < 0 ? line.Length : e) - 1).Split('/').Select(s => s.Trim()).ToArray();
                    var list = roots; cur = null;
                    foreach (var n in names)
                    {
                        cur = list.FirstOrDefault(c => c.Name == n);
                        if (cur == null) list.Add(cur = new PD_File_Category { Name = n });
                        list = cur.SubCategories;
                    }
                    var sd = e < 0 ? "" : line.Substring(e + 1).Trim();
                    if (sd.StartsWith("side=")) cur.Side = int.Parse(sd.Substring(5));
                    continue;
                }
                var f = line.Split('|');
                if (cur == null || f.Length < 2) throw new FormatException(path + ": " + raw);
                cur.Definitions.Add(new PD_File_Definition { Name = f[0].Trim(), Text = f[1].Trim(), Statement = f.Length > 2 ? f[2].Trim() : "" });
            }
            return roots;
        }
    }
}

namespace Netpro.PlatformDefinitions.Controls
{
    /// <summary>The chooser window of the stand-in: a list prompt through the host.</summary>
    public static class ChooserPrompt
    {
        public static int Choose(string caption, string current, IList<string> items)
        {
            return Sylarel.Interop.HostPrompt.Choose($"{caption} [{current}]", items);
        }
    }
}
