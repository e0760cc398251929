/*
 * Stand-in for the reporting library's Windows Forms menu bar (DotNetBar), GUI styles, Windows 7
 * taskbar integration and About form. The menu bar builds a real Windows Forms menu from its
 * items; the taskbar integration reports no Windows taskbar, as there is none here.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Stimulsoft.Controls
{
    public enum StiGuiStyle { Office2003, Office2013 }

    public static class StiGuiHelper
    {
        /// <summary>Gives every menu of the form the look of the style.</summary>
        public static void ApplyStyle(Control control, StiGuiStyle style)
        {
            foreach (Control child in control.Controls)
            {
                var strip = child as ToolStrip;
                if (strip != null)
                    strip.RenderMode = style == StiGuiStyle.Office2003 ? ToolStripRenderMode.Professional : ToolStripRenderMode.System;
                ApplyStyle(child, style);
            }
        }
    }
}

namespace Stimulsoft.Controls.Win.DotNetBar
{
    public enum eShortcut { F1, CtrlC, CtrlA, CtrlV, CtrlX, CtrlZ, CtrlY, Del, Ins }
    public enum eDockSide { None, Left, Right, Top, Bottom }
    public enum eDotNetBarStyle { Office2003, Office2007 }

    /// <summary>Items of a menu or bar; every change rebuilds the Windows Forms items they stand for.</summary>
    public class SubItemsCollection : Collection<BaseItem>
    {
        private readonly ToolStripItemCollection target;

        internal SubItemsCollection(ToolStripItemCollection target)
        {
            this.target = target;
        }

        public void Add(BaseItem item, int index)
        {
            Insert(index, item);
        }

        public void AddRange(BaseItem[] items)
        {
            foreach (var item in items) Add(item);
        }

        protected override void InsertItem(int index, BaseItem item) { base.InsertItem(index, item); item.Owner = this; Rebuild(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Rebuild(); }
        protected override void ClearItems() { base.ClearItems(); Rebuild(); }
        protected override void SetItem(int index, BaseItem item) { base.SetItem(index, item); item.Owner = this; Rebuild(); }

        /// <summary>A separator goes before each item that begins a group, except the first.</summary>
        internal void Rebuild()
        {
            target.Clear();
            for (int i = 0; i < Count; i++)
            {
                if (this[i].BeginGroup && i > 0) target.Add(new ToolStripSeparator());
                target.Add(this[i].MenuItem);
            }
        }
    }

    public abstract class BaseItem : Component
    {
        private bool beginGroup;

        protected BaseItem()
        {
            MenuItem = new ToolStripMenuItem();
            MenuItem.Click += (s, e) => Click?.Invoke(this, e);
            SubItems = new SubItemsCollection(MenuItem.DropDownItems);
        }

        internal ToolStripMenuItem MenuItem { get; }
        internal SubItemsCollection Owner { get; set; }
        public SubItemsCollection SubItems { get; }
        public event EventHandler Click;
        public string Name { get { return MenuItem.Name; } set { MenuItem.Name = value; } }
        public string Text { get { return MenuItem.Text; } set { MenuItem.Text = value; } }
        public bool Enabled { get { return MenuItem.Enabled; } set { MenuItem.Enabled = value; } }
        public bool Checked { get { return MenuItem.Checked; } set { MenuItem.Checked = value; } }
        public bool AutoCheckOnClick { get { return MenuItem.CheckOnClick; } set { MenuItem.CheckOnClick = value; } }
        public Image Image { get { return MenuItem.Image; } set { MenuItem.Image = value; } }
        public int ImageIndex { get; set; } = -1;
        public object Tag { get; set; }
        public bool PopupPositionAdjusted { get; set; }

        public bool BeginGroup
        {
            get { return beginGroup; }
            set { beginGroup = value; Owner?.Rebuild(); }
        }

        /// <summary>Takes the images that ImageIndex names from the list, for this item and all below it.</summary>
        internal void ApplyImages(ImageList images)
        {
            if (Image == null && ImageIndex >= 0 && ImageIndex < images.Images.Count) Image = images.Images[ImageIndex];
            foreach (var item in SubItems) item.ApplyImages(images);
        }
    }

    public class ButtonItem : BaseItem
    {
        public ButtonItem()
        {
        }

        public ButtonItem(string name, string text)
        {
            Name = name;
            Text = text;
        }
    }

    /// <summary>A bar; as a menu bar it shows its items in a Windows Forms menu strip.</summary>
    public class Bar : Control, ISupportInitialize
    {
        private readonly MenuStrip strip = new MenuStrip { Dock = DockStyle.Fill };

        public Bar()
        {
            Items = new SubItemsCollection(strip.Items);
            Controls.Add(strip);
        }

        public SubItemsCollection Items { get; }
        public eDockSide DockSide { get; set; }
        public bool MenuBar { get; set; }
        public eDotNetBarStyle Style { get; set; }

        /// <summary>A stretched bar fills the width of its dock site.</summary>
        public bool Stretch
        {
            get { return Dock == DockStyle.Fill; }
            set { Dock = value ? DockStyle.Fill : DockStyle.None; }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class DockSite : Panel
    {
    }

    /// <summary>Owns the bars of a form: gives their items the images of its list when the form loads.</summary>
    public class DotNetBarManager : Component
    {
        private Form parentForm;

        public DotNetBarManager(IContainer container)
        {
            container.Add(this);
        }

        public List<eShortcut> AutoDispatchShortcuts { get; } = new List<eShortcut>();
        public DockSite BottomDockSite { get; set; }
        public DockSite LeftDockSite { get; set; }
        public DockSite RightDockSite { get; set; }
        public DockSite TopDockSite { get; set; }
        public DockSite ToolbarBottomDockSite { get; set; }
        public DockSite ToolbarLeftDockSite { get; set; }
        public DockSite ToolbarRightDockSite { get; set; }
        public DockSite ToolbarTopDockSite { get; set; }
        public bool EnableFullSizeDock { get; set; }
        public ImageList Images { get; set; }
        public eDotNetBarStyle Style { get; set; }

        public Form ParentForm
        {
            get { return parentForm; }
            set
            {
                parentForm = value;
                parentForm.Load += (s, e) =>
                {
                    var sites = new[] { TopDockSite, BottomDockSite, LeftDockSite, RightDockSite, ToolbarTopDockSite, ToolbarBottomDockSite, ToolbarLeftDockSite, ToolbarRightDockSite };
                    foreach (var bar in sites.Where(d => d != null).SelectMany(d => d.Controls.OfType<Bar>()))
                        foreach (var item in bar.Items)
                            if (Images != null) item.ApplyImages(Images);
                };
            }
        }
    }
}

namespace Stimulsoft.Controls.DesktopIntegration
{
    /// <summary>Windows 7 taskbar: there is no Windows taskbar here, so it reports none.</summary>
    public static class Windows7Taskbar
    {
        public static bool IsWindowsVistaOrGreater => false;

        public static int TaskbarButtonCreatedMessage => 0;

        public static void SetThumbnailTooltip(IntPtr handle, string tooltip)
        {
        }
    }
}

namespace Stimulsoft.Controls.DesktopIntegration.ThumbnailButtons
{
    public class ThumbButton
    {
        /// <summary>The icon and tooltip are for the Windows taskbar, which there is none of here.</summary>
        public ThumbButton(int id, Icon icon, string tooltip)
        {
            Id = id;
        }

        public int Id { get; }
        public event EventHandler Clicked;

        internal void OnClicked()
        {
            Clicked?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>Taskbar thumbnail buttons of a window; a click message (WM_COMMAND with the id) reaches its button.</summary>
    public class ThumbButtonManager
    {
        private const int WM_COMMAND = 0x0111;
        private readonly List<ThumbButton> buttons = new List<ThumbButton>();

        public ThumbButtonManager(IntPtr handle)
        {
        }

        public ThumbButton CreateThumbButton(int id, Icon icon, string tooltip)
        {
            return new ThumbButton(id, icon, tooltip);
        }

        public void AddThumbButtons(params ThumbButton[] buttons)
        {
            this.buttons.AddRange(buttons);
        }

        public void DispatchMessage(ref Message m)
        {
            if (m.Msg != WM_COMMAND) return;
            var id = (int)m.WParam & 0xFFFF;
            buttons.FirstOrDefault(b => b.Id == id)?.OnClicked();
        }
    }
}

namespace Stimulsoft.Report.Win
{
    public class StiAboutForm : Form
    {
        public StiAboutForm()
        {
            Text = "About";
            Controls.Add(new Label { Dock = DockStyle.Fill, Text = "Reports Viewer " + typeof(StiAboutForm).Assembly.GetName().Version, TextAlign = ContentAlignment.MiddleCenter });
        }
    }
}
