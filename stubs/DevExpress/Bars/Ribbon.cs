// Stand-in for DevExpress (not served by any registry): bar items, the ribbon, its status bar
// and the ribbon form, built on plain WinForms buttons and labels.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars.Ribbon;

namespace DevExpress.XtraBars
{
    public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item) { Item = item; }
        public BarItem Item { get; }
    }

    public class BarShortcut
    {
        public BarShortcut(Keys key) { Key = key; }
        public Keys Key { get; }
    }

    /// <summary>A command shown by links in ribbon groups and status bars; Changed tells them to refresh.</summary>
    public class BarItem : Component
    {
        private string caption = "";
        private bool enabled = true;
        private BarItemVisibility visibility;

        public BarItem() { ImageOptions.Changed += (s, e) => OnChanged(); }

        public string Caption { get => caption; set { caption = value ?? ""; OnChanged(); } }
        public bool Enabled { get => enabled; set { enabled = value; OnChanged(); } }
        public BarItemVisibility Visibility { get => visibility; set { visibility = value; OnChanged(); } }
        public int Id { get; set; }
        public string Name { get; set; }
        public BarShortcut ItemShortcut { get; set; }
        public ImageOptions ImageOptions { get; } = new ImageOptions();
        public event ItemClickEventHandler ItemClick;
        internal event EventHandler Changed;

        internal bool Shown => visibility == BarItemVisibility.Always || visibility == BarItemVisibility.OnlyInRuntime;

        /// <summary>Raises ItemClick when the item is enabled and shown.</summary>
        internal void PerformClick()
        {
            if (enabled && Shown) ItemClick?.Invoke(this, new ItemClickEventArgs(this));
        }

        private void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);
    }

    public class BarButtonItem : BarItem
    {
    }

    public class BarStaticItem : BarItem
    {
    }

    public class BarItems : List<BarItem>
    {
    }

    public class BarItemLinkCollection : List<BarItem>
    {
        internal event EventHandler Changed;
        /// <summary>
        /// Add stores the item itself and returns nothing, while DevExpress wraps the item in a new
        /// BarItemLink and returns that link.
        /// </summary>
        public new void Add(BarItem item) { base.Add(item); Changed?.Invoke(this, EventArgs.Empty); }
    }
}

namespace DevExpress.XtraBars.Ribbon
{
    public enum RibbonControlStyle { Default, Office2007, Office2010, Office2013, Office2019, Office365, TabletOffice, OfficeUniversal }
    public enum RibbonQuickAccessToolbarLocation { Default, Above, Below, Hidden }
    public enum ShowPageHeadersMode { Default, Show, ShowOnMultiplePages, Hide }

    public class RibbonQuickAccessToolbar
    {
        public bool ShowCustomizeItem { get; set; }
    }

    public class RibbonPageGroupCollection : List<RibbonPageGroup>
    {
    }

    public class RibbonPageCollection : List<RibbonPage>
    {
    }

    public class RibbonPage : Component
    {
        public RibbonPageGroupCollection Groups { get; } = new RibbonPageGroupCollection();
        public string Name { get; set; }
        public string Text { get; set; }
    }

    /// <summary>A captioned group of item links on a ribbon page; Visible hides it with its items.</summary>
    public class RibbonPageGroup : Component
    {
        private bool visible = true;
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
        public string Name { get; set; }
        public string Text { get; set; }
        public bool Visible { get => visible; set { visible = value; VisibleChanged?.Invoke(this, EventArgs.Empty); } }
        internal event EventHandler VisibleChanged;
    }

    /// <summary>
    /// The ribbon, docked at the top: page headers, then the selected page's groups, each a row of
    /// buttons (one per item link, following the item's Caption, Enabled and Visibility) over the
    /// group's caption.
    /// </summary>
    public class RibbonControl : Control, ISupportInitialize, IDXMenuManager
    {
        private readonly FlowLayoutPanel headers = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 24, Padding = new Padding(6, 2, 0, 0) };
        private readonly FlowLayoutPanel groups = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false, Padding = new Padding(4, 2, 0, 0) };
        private RibbonPage selectedPage;

        public RibbonControl()
        {
            Dock = DockStyle.Top;
            Height = 126;
            BackColor = SystemColors.ControlLightLight;
            Controls.Add(groups);
            Controls.Add(headers);
        }

        public BarItems Items { get; } = new BarItems();
        public RibbonPageCollection Pages { get; } = new RibbonPageCollection();
        public BarItem ExpandCollapseItem { get; } = new BarButtonItem();
        public int MaxItemId { get; set; }
        /// <summary>
        /// RibbonStyle, ShowApplicationButton, ShowPageHeadersMode, ShowToolbarCustomizeItem,
        /// Toolbar and ToolbarLocation are stored but never read in this stub, so unlike DevExpress
        /// they do not change the ribbon's look, and page headers always show.
        /// </summary>
        public RibbonControlStyle RibbonStyle { get; set; }
        public DefaultBoolean ShowApplicationButton { get; set; }
        public ShowPageHeadersMode ShowPageHeadersMode { get; set; }
        public bool ShowToolbarCustomizeItem { get; set; }
        public RibbonStatusBar StatusBar { get; set; }
        public RibbonQuickAccessToolbar Toolbar { get; } = new RibbonQuickAccessToolbar();
        public RibbonQuickAccessToolbarLocation ToolbarLocation { get; set; }

        public void BeginInit() { }
        /// <summary>
        /// Pages, groups and item links are read only when EndInit runs or a page header is
        /// clicked, so Pages, Groups or ItemLinks added later and later changes to a page's or
        /// group's Text do not show, unlike DevExpress, which updates the ribbon at once.
        /// </summary>
        public void EndInit() { Build(); }

        /// <summary>Clicks the shown, enabled item whose ItemShortcut is keys; false when there is none.</summary>
        internal bool ProcessShortcut(Keys keys)
        {
            BarItem item = Items.FirstOrDefault(i => i.ItemShortcut?.Key == keys && i.Enabled && i.Shown);
            item?.PerformClick();
            return item != null;
        }

        private void Build()
        {
            if (selectedPage == null || !Pages.Contains(selectedPage)) selectedPage = Pages.FirstOrDefault();
            headers.Controls.Clear();
            foreach (RibbonPage page in Pages)
            {
                var header = new Label
                {
                    Text = page.Text, AutoSize = true, Padding = new Padding(8, 3, 8, 3), Cursor = Cursors.Hand,
                    Font = new Font(Font, page == selectedPage ? FontStyle.Bold : FontStyle.Regular)
                };
                RibbonPage target = page;
                header.Click += (s, e) => { selectedPage = target; Build(); };
                headers.Controls.Add(header);
            }
            foreach (Control old in groups.Controls.Cast<Control>().ToList()) old.Dispose();
            if (selectedPage == null) return;
            foreach (RibbonPageGroup group in selectedPage.Groups) groups.Controls.Add(new GroupPanel(group));
        }

        /// <summary>One ribbon group: its item buttons over its caption, with a separator line at the right.</summary>
        private sealed class GroupPanel : Panel
        {
            private readonly RibbonPageGroup group;
            private readonly FlowLayoutPanel buttons = new FlowLayoutPanel { WrapContents = false, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Location = new Point(0, 0) };
            private readonly Label caption = new Label { AutoSize = false, TextAlign = ContentAlignment.MiddleCenter, ForeColor = SystemColors.GrayText };

            public GroupPanel(RibbonPageGroup group)
            {
                this.group = group;
                Margin = new Padding(0, 0, 4, 0);
                caption.Text = group.Text;
                Controls.Add(caption);
                Controls.Add(buttons);
                foreach (BarItem item in group.ItemLinks) buttons.Controls.Add(new ItemButton(item));
                group.VisibleChanged += GroupChanged;
                buttons.SizeChanged += GroupChanged;
                GroupChanged(null, EventArgs.Empty);
            }

            private void GroupChanged(object sender, EventArgs e)
            {
                Visible = group.Visible;
                Size = new Size(Math.Max(buttons.Width, TextRenderer.MeasureText(group.Text ?? "", Font).Width + 8) + 2, 96);
                caption.Bounds = new Rectangle(0, Height - 18, Width - 2, 16);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                e.Graphics.DrawLine(SystemPens.ControlDark, Width - 1, 4, Width - 1, Height - 4);
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing) group.VisibleChanged -= GroupChanged;
                base.Dispose(disposing);
            }
        }
    }

    /// <summary>The button of one item link: caption under the image; hidden when the item is.</summary>
    internal sealed class ItemButton : Button
    {
        private readonly BarItem item;

        public ItemButton(BarItem item)
        {
            this.item = item;
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
            TextImageRelation = TextImageRelation.ImageAboveText;
            TabStop = false;
            Margin = new Padding(1);
            item.Changed += ItemChanged;
            ItemChanged(null, EventArgs.Empty);
        }

        private void ItemChanged(object sender, EventArgs e)
        {
            Text = item.Caption;
            Enabled = item.Enabled;
            Visible = item.Shown;
            Image = item.ImageOptions.GetImage() is Image image ? new Bitmap(image, 32, 32) : null;
            // A long caption wraps onto two lines, as in a ribbon.
            int full = TextRenderer.MeasureText(Text, Font).Width;
            int word = Text.Split(' ').Max(w => TextRenderer.MeasureText(w, Font).Width);
            Size = new Size(Math.Max(48, (full > 70 ? Math.Max(word, full / 2 + 10) : full) + 16), 74);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            item.PerformClick();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) item.Changed -= ItemChanged;
            base.Dispose(disposing);
        }
    }

    /// <summary>The status bar, docked at the bottom: one label per static item, a button per button item.</summary>
    public class RibbonStatusBar : Control
    {
        private readonly FlowLayoutPanel links = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false, Padding = new Padding(4, 3, 0, 0) };

        public RibbonStatusBar()
        {
            Dock = DockStyle.Bottom;
            Height = 24;
            BackColor = SystemColors.Control;
            Controls.Add(links);
            ItemLinks.Changed += (s, e) => Build();
        }

        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
        public RibbonControl Ribbon { get; set; }

        private void Build()
        {
            foreach (Control old in links.Controls.Cast<Control>().ToList()) old.Dispose();
            foreach (BarItem item in ItemLinks)
            {
                if (item is BarStaticItem) links.Controls.Add(new StaticLabel(item));
                else links.Controls.Add(new ItemButton(item) { TextImageRelation = TextImageRelation.ImageBeforeText });
            }
        }

        /// <summary>The label of a static item, following its Caption and Visibility.</summary>
        private sealed class StaticLabel : Label
        {
            private readonly BarItem item;

            public StaticLabel(BarItem item)
            {
                this.item = item;
                AutoSize = true;
                Margin = new Padding(0, 0, 24, 0);
                item.Changed += ItemChanged;
                ItemChanged(null, EventArgs.Empty);
            }

            private void ItemChanged(object sender, EventArgs e)
            {
                Text = item.Caption;
                Visible = item.Shown;
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing) item.Changed -= ItemChanged;
                base.Dispose(disposing);
            }
        }
    }

    /// <summary>A form with a ribbon; pressing an item's ItemShortcut anywhere in the form clicks it
    /// (through KeyPreview, which Mono honours where it skips the form's ProcessCmdKey).</summary>
    public class RibbonForm : XtraEditors.XtraForm
    {
        public RibbonForm() { KeyPreview = true; }

        public RibbonControl Ribbon { get; set; }
        public RibbonStatusBar StatusBar { get; set; }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (Ribbon != null && Ribbon.ProcessShortcut(e.KeyData)) e.Handled = e.SuppressKeyPress = true;
            base.OnKeyDown(e);
        }
    }
}
