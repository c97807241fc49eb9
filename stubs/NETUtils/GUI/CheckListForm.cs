// Stand-in for the host's NETUtils library: the check-list chooser, answered through the host's prompts (own code written from the module's calls).
using System;
using System.Collections.Generic;
using System.Linq;
using Sylarel.Interop;

namespace NETUtils.GUI.HelperForms
{
    public static class CheckListForm
    {
        /// <summary>
        /// Lets the user check items of <paramref name="items"/> (those in <paramref name="preselected"/> start checked); on OK returns
        /// true with the checked items in <paramref name="selection"/>. The answer is one line: item numbers (from 1) or item texts
        /// separated by ',' or ';', "*" for all, "-" for none, an empty line keeps the preselection, "cancel" or no answer cancels.
        /// </summary>
        public static bool ShowSelectionDialog(int ownerHandle, List<object> items, List<object> preselected, string caption, ref List<object> selection)
        {
            items ??= new List<object>();
            var pre = items.Where(i => preselected != null && preselected.Any(p => Equals(p?.ToString(), i?.ToString()))).ToList();
            var listText = string.Join(", ", items.Select((x, i) => (i + 1) + "=" + x + (pre.Contains(x) ? "[x]" : "")));
            var ans = HostPrompt.Ask(caption + " (" + listText + ")");
            if (ans == null || ans.Trim().Equals("cancel", StringComparison.OrdinalIgnoreCase)) return false;
            ans = ans.Trim();
            List<object> chosen;
            if (ans.Length == 0) chosen = pre;
            else if (ans == "*") chosen = items.ToList();
            else if (ans == "-") chosen = new List<object>();
            else
            {
                chosen = new List<object>();
                foreach (var part in ans.Split(',', ';').Select(s => s.Trim()).Where(s => s.Length > 0))
                {
                    object hit = int.TryParse(part, out var n) && n >= 1 && n <= items.Count ? items[n - 1]
                        : items.FirstOrDefault(i => string.Equals(i?.ToString(), part, StringComparison.CurrentCultureIgnoreCase));
                    if (hit != null && !chosen.Contains(hit)) chosen.Add(hit);
                }
            }
            selection = chosen;
            return true;
        }
    }
}
