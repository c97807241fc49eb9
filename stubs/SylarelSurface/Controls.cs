// Stand-in for the host's surface module: the settings tab page control and the section width page (own code written from the module's calls).
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sylarel.Surface.Section;
using Sylarel.Surface.Volume;

namespace Sylarel.Surface
{
    /// <summary>The surface module's settings: a volume tab control and a section tab control that modules add
    /// pages to. ActivedTabPage fires when a page of either is selected.</summary>
    public class SylarelTabePageControl : UserControl
    {
        public delegate void ActiveTabPage_EventHandler(TabControl settingTab);
        public event ActiveTabPage_EventHandler ActivedTabPage;
        public VolParams volParams { get; set; } = new VolParams();
        public SecParams SectionParams { get; set; } = new SecParams();
        public TabControl VolumeTabs { get; } = new TabControl { Dock = DockStyle.Fill };
        public TabControl SectionTabs { get; } = new TabControl { Dock = DockStyle.Fill };

        public SylarelTabePageControl()
        {
            var split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
            split.Panel1.Controls.Add(VolumeTabs);
            split.Panel2.Controls.Add(SectionTabs);
            Controls.Add(split);
            Size = new Size(420, 360);
            var style = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
            style.Items.AddRange(Enum.GetValues(typeof(VolCalcStyle)).Cast<object>().ToArray());
            style.SelectedItem = volParams.Style;
            style.SelectedIndexChanged += (s, e) => { if (style.SelectedItem is VolCalcStyle v) volParams.Style = v; };
            VolumeTabs.TabPages.Add(new TabPage("Hacim") { Name = "Volume", Controls = { style } });
            VolumeTabs.SelectedIndexChanged += (s, e) => ActivedTabPage?.Invoke(VolumeTabs);
            SectionTabs.SelectedIndexChanged += (s, e) => ActivedTabPage?.Invoke(SectionTabs);
        }

        /// <summary>A new page, or null when a page of that name is already there.</summary>
        public TabPage AddNewTabPage(string name, string caption) =>
            VolumeTabs.TabPages.ContainsKey(name) || SectionTabs.TabPages.ContainsKey(name) ? null : new TabPage(caption) { Name = name };
        public void AddTabPageOnVolumeControl(TabPage page, DockStyle dock) => add(VolumeTabs, page, dock, "Hacim");
        public void AddTabPageOnSectionControl(TabPage page, DockStyle dock) => add(SectionTabs, page, dock, "Kesit");
        static void add(TabControl tc, TabPage page, DockStyle dock, string where)
        {
            foreach (Control c in page.Controls) c.Dock = dock;
            tc.TabPages.Add(page);
            Sylarel.Interop.HostPrompt.Out.WriteLine($"[tab page] {where}: {page.Text} ({string.Join(", ", page.Controls.Cast<Control>().Select(c => c.GetType().Name))})");
        }
    }
}

namespace Sylarel.Surface.Section
{
    /// <summary>Section width options of a volume or section run, bound to the SecParams it is given.</summary>
    public class UCtrlSectionWidthParams : UserControl
    {
        public enum OprType { Volume, Section }
        public Button cmdPackageList = new Button { Name = "cmdPackageList", Text = "Paket listesi...", AutoSize = true };
        public CheckEdit chkMaxSectionLine = new CheckEdit { Name = "chkMaxSectionLine", Text = "En geniş kesit çizgisi", AutoSize = true };
        public CheckEdit chkSectionLimit = new CheckEdit { Name = "chkSectionLimit", Text = "Kesit sınırı", AutoSize = true };
        public CheckEdit chkCalcDiffVolume = new CheckEdit { Name = "chkCalcDiffVolume", Text = "Fark hacmi hesapla", AutoSize = true };

        public UCtrlSectionWidthParams(OprType type, SecParams p)
        {
            var wAuto = new ComboBox { Name = "cbWAuto", DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
            wAuto.Items.AddRange(Enum.GetValues(typeof(WAutoStyle)).Cast<object>().ToArray());
            var flow = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoSize = true, WrapContents = false };
            flow.Controls.Add(wAuto);
            flow.Controls.AddRange(new Control[] { chkMaxSectionLine, chkSectionLimit, chkCalcDiffVolume, cmdPackageList });
            chkCalcDiffVolume.Visible = type == OprType.Volume;
            Controls.Add(flow);
            Height = 150;
            if (p == null) return;
            chkMaxSectionLine.Checked = p.SectionLine; chkSectionLimit.Checked = p.SectionLimit; chkCalcDiffVolume.Checked = p.calcDiffVolume;
            wAuto.SelectedItem = p.WAuto;
            wAuto.SelectedIndexChanged += (s, e) => { if (wAuto.SelectedItem is WAutoStyle w) p.WAuto = w; };
        }
    }
}
