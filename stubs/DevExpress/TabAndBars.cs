// Stand-in for DevExpress.XtraTab and DevExpress.XtraBars (tab control, popup menu, bar items) over WinForms (own code written from the module's calls).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraTab
{
    /// <summary>A TabControl whose pages may carry an Image.</summary>
    public class XtraTabControl : TabControl, ISupportInitialize
    {
        readonly List<Image> images = new List<Image>();
        public XtraTabControl() { Appearance.Changed += (s, e) => Look(); }
        public new AppearanceObject Appearance { get; } = new AppearanceObject();
        void Look() { foreach (TabPage p in TabPages) if (Appearance.Options.UseBackColor && !Appearance.BackColor.IsEmpty) p.BackColor = Appearance.BackColor; }
        public XtraTabPage SelectedTabPage { get => SelectedTab as XtraTabPage; set => SelectedTab = value; }
        public int SelectedTabPageIndex { get => SelectedIndex; set => SelectedIndex = value; }
        internal void UpdateImage(XtraTabPage p)
        {
            if (p.Image == null) { p.ImageIndex = -1; return; }
            // Unlike XtraTabControl, which draws each page image as it is, this stub puts all page
            // images in one ImageList sized to the first image it sees, and the ImageList scales
            // images of other sizes to that size.
            if (ImageList == null) ImageList = new ImageList { ColorDepth = ColorDepth.Depth32Bit, ImageSize = p.Image.Size };
            int i = images.IndexOf(p.Image);
            if (i < 0) { ImageList.Images.Add(p.Image); images.Add(p.Image); i = images.Count - 1; }
            p.ImageIndex = i;
        }
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control is XtraTabPage p) { UpdateImage(p); Look(); }
        }
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class XtraTabPage : TabPage
    {
        Image image;
        public XtraTabPage() { UseVisualStyleBackColor = true; }
        public Image Image { get => image; set { image = value; (Parent as XtraTabControl)?.UpdateImage(this); } }
        /// <summary>
        /// PageVisible is only stored in this stub, so a page set to false keeps its tab, whereas
        /// DevExpress hides the tab.
        /// </summary>
        public bool PageVisible { get; set; } = true;
    }
}

namespace DevExpress.XtraBars
{
    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item) { Item = item; }
        public BarItem Item { get; }
    }
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class BarItem : Component
    {
        public string Name { get; set; }
        public string Caption { get; set; } = "";
        public int Id { get; set; }
        public Image Glyph { get; set; }
        public bool Enabled { get; set; } = true;
        public BarManager Manager { get; set; }
        public event ItemClickEventHandler ItemClick;
        public void PerformClick() { if (Enabled) ItemClick?.Invoke(this, new ItemClickEventArgs(this)); }
    }
    public class BarButtonItem : BarItem { }

    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) { Item = item; }
        public LinkPersistInfo(BarItem item, bool beginGroup) { Item = item; BeginGroup = beginGroup; }
        public BarItem Item { get; }
        public bool BeginGroup { get; set; }
    }
    public class LinksInfo : List<LinkPersistInfo> { }
    public class BarItems : List<BarItem> { }

    /// <summary>Where bars would dock; there are no bars here, so it takes no room.</summary>
    public class BarDockControl : Control
    {
        public BarDockControl() { TabStop = false; }
        protected override Size DefaultSize => Size.Empty;
    }

    public class BarManager : Component, ISupportInitialize
    {
        public BarManager() { }
        public BarManager(IContainer container) { container?.Add(this); }
        public List<BarDockControl> DockControls { get; } = new List<BarDockControl>();
        public BarItems Items { get; } = new BarItems();
        public Control Form { get; set; }
        public int MaxItemId { get; set; }
        public void BeginInit() { }
        public void EndInit() { foreach (var i in Items) i.Manager = this; }
    }

    /// <summary>A popup menu of bar items shown as a ContextMenuStrip.</summary>
    public class PopupMenu : Component, ISupportInitialize
    {
        public PopupMenu() { }
        public PopupMenu(IContainer container) { container?.Add(this); }
        public string Name { get; set; }
        public LinksInfo LinksPersistInfo { get; } = new LinksInfo();
        public BarManager Manager { get; set; }
        public ContextMenuStrip Strip { get; private set; }
        public void ShowPopup(Point screenPoint)
        {
            Strip?.Dispose();
            Strip = new ContextMenuStrip();
            foreach (var l in LinksPersistInfo)
            {
                if (l.BeginGroup && Strip.Items.Count > 0) Strip.Items.Add(new ToolStripSeparator());
                var item = l.Item;
                var mi = new ToolStripMenuItem(item.Caption, item.Glyph) { Enabled = item.Enabled };
                mi.Click += (s, e) => item.PerformClick();
                Strip.Items.Add(mi);
            }
            Strip.Show(screenPoint);
        }
        public void HidePopup() => Strip?.Close();
        public void BeginInit() { }
        public void EndInit() { }
        protected override void Dispose(bool disposing) { if (disposing) Strip?.Dispose(); base.Dispose(disposing); }
    }
}
