/*
 * Stand-in for the reporting library's Windows Forms viewer control and the printer. The viewer
 * shows the rendered pages of its report (single, continuous or multiple pages, zoom, page fit,
 * dot-matrix look, bookmarks and thumbnails panels, find bar, text editor) and does open, save,
 * send, print and page commands on it. Its dialogs go through StiDialogs. The printer is a device:
 * its stand-in draws each page as a printer would and says how many it printed.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Stimulsoft.Base;
using Stimulsoft.Report.Components;

namespace Stimulsoft.Report.Print
{
    public static class StiPrinter
    {
        public static int PrintedPages { get; private set; }

        public static void Print(StiPagesCollection pages)
        {
            foreach (var page in pages)
                using (page.GetImage(1)) { }
            PrintedPages += pages.Count;
            StiDialogs.Message(pages.Count + " page(s) printed");
        }
    }
}

namespace Stimulsoft.Report.Viewer
{
    public enum StiPageViewMode { SinglePage, Continuous, MultiplePages }

    public class StiViewerControl : UserControl
    {
        private enum ZoomMode { Percent, OnePage, TwoPages, PageWidth }
        private const int Gap = 10;

        private readonly PagesPanel pagesPanel = new PagesPanel { Dock = DockStyle.Fill, AutoScroll = true, BackColor = Color.DimGray };
        private readonly TreeView bookmarksPanel = new TreeView { Dock = DockStyle.Left, Width = 160, Visible = false };
        private readonly ListBox thumbsPanel = new ListBox { Dock = DockStyle.Left, Width = 120, Visible = false };
        private readonly Panel findBar = new Panel { Dock = DockStyle.Top, Height = 26, Visible = false };
        private readonly TextBox findText = new TextBox { Name = "findText", Width = 200, Left = 4, Top = 2 };
        private StiReport report;
        private StiPageViewMode pageViewMode = StiPageViewMode.Continuous;
        private ZoomMode zoomMode = ZoomMode.Percent;
        private float zoom = 1;
        private bool dotMatrix;
        private bool editor;
        private bool showFind;
        private bool showBookmarks;
        private bool showThumbs;
        private bool fullScreen;
        private FormBorderStyle savedBorder;
        private FormWindowState savedState;
        private RectangleF found;

        public StiViewerControl()
        {
            var findNext = new Button { Text = "Find Next", Left = 210, Top = 1, AutoSize = true };
            findNext.Click += (s, e) => FindNext(findText.Text);
            findBar.Controls.AddRange(new Control[] { findText, findNext });
            Controls.AddRange(new Control[] { pagesPanel, thumbsPanel, bookmarksPanel, findBar });
            pagesPanel.Paint += (s, e) => PaintPages(e.Graphics);
            pagesPanel.Resize += (s, e) => UpdateLayout();
            pagesPanel.MouseDoubleClick += (s, e) => EditAt(e.Location);
            bookmarksPanel.AfterSelect += (s, e) => CurrentPage = e.Node.Index;
            thumbsPanel.SelectedIndexChanged += (s, e) => { if (thumbsPanel.SelectedIndex >= 0) CurrentPage = thumbsPanel.SelectedIndex; };
        }

        public event EventHandler RefreshControlState;
        public event EventHandler Close;

        public bool ShowZoom { get; set; }
        public int CurrentPage { get; private set; }
        public float Zoom => zoom;
        private StiPagesCollection Pages => report?.RenderedPages;
        private bool HasReport => report != null;
        private bool HasPages => HasReport && Pages.Count > 0;

        public StiReport Report
        {
            get { return report; }
            set
            {
                report = value;
                if (report != null && !report.IsRendered) report.Render();
                CurrentPage = 0;
                RefreshPanels();
            }
        }

        public StiPageViewMode PageViewMode
        {
            get { return pageViewMode; }
            set { pageViewMode = value; UpdateLayout(); }
        }

        #region State
        public bool GetOpenEnabled => true;
        public bool GetPrintEnabled => HasPages;
        public bool GetSaveEnabled => HasReport;
        public bool GetSendEMailEnabled => HasReport;
        public bool GetBookmarksPanelEnabled => HasReport;
        public bool GetThumbsPanelEnabled => HasReport;
        public bool GetFindEnabled => HasReport;
        public bool GetEditorEnabled => HasReport;
        public bool GetEditorVisibility => true;
        public bool GetFullScreenEnabled => HasReport;
        public bool GetZoomOnePageEnabled => HasPages;
        public bool GetZoomTwoPagesEnabled => HasPages;
        public bool GetZoomPageWidthEnabled => HasPages;
        public bool GetViewModeSinglePageEnabled => HasReport;
        public bool GetViewModeContinuousEnabled => HasReport;
        public bool GetViewModeMultiplePagesEnabled => HasReport;
        public bool GetDotMatrixModeButtonEnabled => HasReport;
        public bool GetDotMatrixModeButtonVisibility => true;
        public bool GetPageControlEnabled => HasPages;
        public bool GetPageNewEnabled => HasReport;
        public bool GetPageDeleteEnabled => HasPages;
        public bool GetPageDesignEnabled => HasPages;
        public bool GetPageSizeEnabled => HasPages;
        public bool GetContextMenuEnabled => HasReport;
        public bool GetFindChecked => showFind;
        public bool GetEditorChecked => editor;
        public bool GetDotMatrixChecked => dotMatrix;
        public bool GetBookmarksChecked => showBookmarks;
        public bool GetThumbsChecked => showThumbs;
        public bool GetFullScreenChecked => fullScreen;
        public bool GetZoomOnePageChecked => zoomMode == ZoomMode.OnePage;
        public bool GetZoomTwoPagesChecked => zoomMode == ZoomMode.TwoPages;
        public bool GetZoomPageWidthChecked => zoomMode == ZoomMode.PageWidth;
        public bool GetZoom10Checked => IsZoom(10);
        public bool GetZoom25Checked => IsZoom(25);
        public bool GetZoom50Checked => IsZoom(50);
        public bool GetZoom75Checked => IsZoom(75);
        public bool GetZoom100Checked => IsZoom(100);
        public bool GetZoom150Checked => IsZoom(150);
        public bool GetZoom200Checked => IsZoom(200);

        private bool IsZoom(int percent)
        {
            return zoomMode == ZoomMode.Percent && Math.Abs(zoom * 100 - percent) < 0.01;
        }
        #endregion

        #region File commands
        public void InvokeOpen()
        {
            using (var dialog = new OpenFileDialog { Filter = "Reports (*.mrt;*.mdc)|*.mrt;*.mdc|All Files (*.*)|*.*" })
            {
                if (StiDialogs.Show(dialog) != DialogResult.OK) return;
                var newReport = new StiReport();
                newReport.Load(dialog.FileName);
                Report = newReport;
            }
        }

        public void InvokeClickOpenButton()
        {
            InvokeOpen();
        }

        public void InvokeClickSaveButton()
        {
            if (!HasReport) return;
            using (var dialog = new SaveFileDialog { Filter = "Document Files (*.mdc)|*.mdc", FileName = report.ReportName + ".mdc" })
                if (StiDialogs.Show(dialog) == DialogResult.OK)
                    report.SaveDocument(dialog.FileName);
        }

        /// <summary>There is no mail server here: the document is written to a file to attach, and its place is told.</summary>
        public void InvokeClickSendEMailButton()
        {
            if (!HasReport) return;
            var path = Path.Combine(Path.GetTempPath(), report.ReportName + ".mdc");
            report.SaveDocument(path);
            StiDialogs.Message("The file to send is ready: " + path);
        }

        public void InvokeClickPrintButton()
        {
            if (HasPages) Print.StiPrinter.Print(Pages);
        }
        #endregion

        #region Page commands
        public void InvokePageNew()
        {
            if (!HasReport) return;
            var index = HasPages ? CurrentPage + 1 : 0;
            Pages.Insert(index, new StiPage(report) { Name = "Page" + (Pages.Count + 1) });
            CurrentPage = index;
            RefreshPanels();
        }

        public void InvokePageDelete()
        {
            if (!HasPages) return;
            Pages.RemoveAt(CurrentPage);
            CurrentPage = Math.Max(0, Math.Min(CurrentPage, Pages.Count - 1));
            RefreshPanels();
        }

        public void InvokePageDesign()
        {
            if (!HasPages) return;
            using (var form = CreateDialog("Page Design", new PropertyGrid { Name = "properties", SelectedObject = Pages[CurrentPage], Height = 240, Width = 300 }))
                if (StiDialogs.Show(form) == DialogResult.OK) RefreshPanels();
        }

        public void InvokePageSize()
        {
            if (!HasPages) return;
            var page = Pages[CurrentPage];
            var width = new NumericUpDown { Name = "width", Maximum = 10000, Minimum = 1, Value = (decimal)page.Width };
            var height = new NumericUpDown { Name = "height", Maximum = 10000, Minimum = 1, Value = (decimal)page.Height };
            using (var form = CreateDialog("Page Size", width, height))
            {
                if (StiDialogs.Show(form) != DialogResult.OK) return;
                page.Width = (float)width.Value;
                page.Height = (float)height.Value;
                RefreshPanels();
            }
        }

        public void InvokeJumpToPage()
        {
            if (!HasPages) return;
            var number = new NumericUpDown { Name = "page", Minimum = 1, Maximum = Pages.Count, Value = CurrentPage + 1 };
            using (var form = CreateDialog("Go To Page", number))
                if (StiDialogs.Show(form) == DialogResult.OK)
                    CurrentPage = (int)number.Value - 1;
            RefreshPanels();
        }

        public void InvokePageFirst()
        {
            CurrentPage = 0;
            RefreshPanels();
        }

        public void InvokeToolFind()
        {
            findBar.Visible = showFind = !showFind;
            found = RectangleF.Empty;
            RefreshPanels();
        }

        /// <summary>Goes to the next text, after the current page and round again, that holds the words.</summary>
        public void FindNext(string text)
        {
            if (!HasPages || string.IsNullOrEmpty(text)) return;
            for (int i = 1; i <= Pages.Count; i++)
            {
                var index = (CurrentPage + i) % Pages.Count;
                var hit = Pages[index].Components.FirstOrDefault(c => c.Text != null && c.Text.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0);
                if (hit != null)
                {
                    CurrentPage = index;
                    found = hit.ClientRectangle;
                    RefreshPanels();
                    return;
                }
            }
            StiDialogs.Message("'" + text + "' was not found");
        }

        public void InvokeToolEditor()
        {
            editor = !editor;
            RefreshPanels();
        }

        /// <summary>In editor mode a double click on a text lets the user change it.</summary>
        private void EditAt(Point location)
        {
            if (!editor || !HasPages) return;
            foreach (var pair in GetLayout())
            {
                var point = new PointF((location.X - pair.Item2.X - pagesPanel.AutoScrollPosition.X) / zoom, (location.Y - pair.Item2.Y - pagesPanel.AutoScrollPosition.Y) / zoom);
                var text = pair.Item1.Components.LastOrDefault(c => c.ClientRectangle.Contains(point));
                if (text == null) continue;
                var box = new TextBox { Name = "text", Text = text.Text, Width = 300 };
                using (var form = CreateDialog("Editor", box))
                    if (StiDialogs.Show(form) == DialogResult.OK) text.Text = box.Text;
                RefreshPanels();
                return;
            }
        }
        #endregion

        #region View commands
        public void SwitchBookmarks()
        {
            bookmarksPanel.Visible = showBookmarks = !showBookmarks;
            RefreshPanels();
        }

        public void SwitchThumbnails()
        {
            thumbsPanel.Visible = showThumbs = !showThumbs;
            RefreshPanels();
        }

        public void SetZoom(int percent)
        {
            zoomMode = ZoomMode.Percent;
            zoom = percent / 100f;
            RefreshPanels();
        }

        public void InvokeDotMatrix()
        {
            dotMatrix = !dotMatrix;
            RefreshPanels();
        }

        /// <summary>Switches the window between full screen and the way it was.</summary>
        public void InvokeFullScreen()
        {
            var form = FindForm();
            if (form == null) return;
            if (fullScreen)
            {
                form.FormBorderStyle = savedBorder;
                form.WindowState = savedState;
            }
            else
            {
                savedBorder = form.FormBorderStyle;
                savedState = form.WindowState;
                form.FormBorderStyle = FormBorderStyle.None;
                form.WindowState = FormWindowState.Maximized;
            }
            fullScreen = !fullScreen;
            RefreshPanels();
        }

        public void InvokeZoomOnePage() { SetZoomMode(ZoomMode.OnePage); }
        public void InvokeZoomTwoPages() { SetZoomMode(ZoomMode.TwoPages); }
        public void InvokeZoomPageWidth() { SetZoomMode(ZoomMode.PageWidth); }
        public void InvokeViewModeSinglePage() { PageViewMode = StiPageViewMode.SinglePage; RefreshPanels(); }
        public void InvokeViewModeContinuous() { PageViewMode = StiPageViewMode.Continuous; RefreshPanels(); }
        public void InvokeViewModeMultiplePages() { PageViewMode = StiPageViewMode.MultiplePages; RefreshPanels(); }

        private void SetZoomMode(ZoomMode mode)
        {
            zoomMode = mode;
            RefreshPanels();
        }

        /// <summary>Escape leaves full screen, or else closes the viewer.</summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData != Keys.Escape) return base.ProcessCmdKey(ref msg, keyData);
            if (GetFullScreenChecked) InvokeFullScreen();
            else Close?.Invoke(this, EventArgs.Empty);
            return true;
        }
        #endregion

        #region Drawing
        private void RefreshPanels()
        {
            bookmarksPanel.Nodes.Clear();
            thumbsPanel.Items.Clear();
            if (HasReport)
                foreach (var page in Pages)
                {
                    bookmarksPanel.Nodes.Add(page.Name);
                    thumbsPanel.Items.Add(page.Name);
                }
            UpdateLayout();
            RefreshControlState?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Works out the zoom of a fit mode and each shown page's place at that zoom.</summary>
        private System.Collections.Generic.List<Tuple<StiPage, Point>> GetLayout()
        {
            var list = new System.Collections.Generic.List<Tuple<StiPage, Point>>();
            if (!HasPages) return list;
            var page = Pages[CurrentPage];
            var client = pagesPanel.ClientSize;
            if (zoomMode == ZoomMode.OnePage) zoom = Math.Min((client.Width - 2 * Gap) / page.Width, (client.Height - 2 * Gap) / page.Height);
            if (zoomMode == ZoomMode.TwoPages) zoom = Math.Min((client.Width - 3 * Gap) / (2 * page.Width), (client.Height - 2 * Gap) / page.Height);
            if (zoomMode == ZoomMode.PageWidth) zoom = (client.Width - 2 * Gap) / page.Width;
            zoom = Math.Max(zoom, 0.01f);

            var shown = pageViewMode == StiPageViewMode.SinglePage ? new[] { page } : Pages.ToArray();
            int x = Gap, y = Gap, rowHeight = 0;
            foreach (var p in shown)
            {
                int w = (int)(p.Width * zoom), h = (int)(p.Height * zoom);
                var wrap = pageViewMode == StiPageViewMode.Continuous || (x > Gap && x + w > client.Width);
                if (wrap && list.Count > 0) { x = Gap; y += rowHeight + Gap; rowHeight = 0; }
                list.Add(Tuple.Create(p, new Point(x, y)));
                x += w + Gap;
                rowHeight = Math.Max(rowHeight, h);
            }
            return list;
        }

        private void UpdateLayout()
        {
            var layout = GetLayout();
            pagesPanel.AutoScrollMinSize = layout.Count == 0 ? Size.Empty : new Size(
                layout.Max(l => l.Item2.X + (int)(l.Item1.Width * zoom)) + Gap, layout.Max(l => l.Item2.Y + (int)(l.Item1.Height * zoom)) + Gap);
            pagesPanel.Invalidate();
        }

        private void PaintPages(Graphics g)
        {
            foreach (var pair in GetLayout())
            {
                var state = g.Save();
                g.TranslateTransform(pair.Item2.X + pagesPanel.AutoScrollPosition.X, pair.Item2.Y + pagesPanel.AutoScrollPosition.Y);
                pair.Item1.Draw(g, zoom, dotMatrix);
                if (pair.Item1 == Pages[CurrentPage] && showFind && !found.IsEmpty)
                    g.DrawRectangle(Pens.Red, found.X * zoom, found.Y * zoom, found.Width * zoom, found.Height * zoom);
                g.Restore(state);
            }
        }

        private static Form CreateDialog(string title, params Control[] fields)
        {
            var form = new Form { Text = title, FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
            var panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Dock = DockStyle.Fill };
            panel.Controls.AddRange(fields);
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            panel.Controls.AddRange(new Control[] { ok, cancel });
            form.Controls.Add(panel);
            form.AcceptButton = ok;
            form.CancelButton = cancel;
            return form;
        }

        private class PagesPanel : Panel
        {
            public PagesPanel()
            {
                DoubleBuffered = true;
                ResizeRedraw = true;
            }
        }
        #endregion
    }
}
